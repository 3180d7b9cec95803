using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.Extensions;
using DalsaVio.VelraBex.Xslt.Migration;
using DalsaVio.VelraBex.Xslt.Migration.Loaders;

namespace DalsaVio.VelraBex.Migration
{
	/// <summary>
	/// This post transform operation does the 2 following things:
	/// 1) It inserts a console attribute to the current markup with the current version of the console
	/// 2) It ensures the IdentifierName, Description and Guid attributes of each application identifier link markup exist, fit their database length and get a new guid
	/// </summary>
	public sealed class PostXsltTransform72 : PostOperations72
    {
		#region Private Constants
		/// <summary>
		/// Name of the console attribute of the main node
		/// </summary>
		private const string _ConsoleAttribute = "Console";
		#endregion

		#region Constructor
		private PostXsltTransform72()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Main method to reverse schema modifications (including new markup) made in version 5.0
		/// </summary>
		/// <param name="sender">Specifies the information about the object that is invoking the operation</param>
		/// <param name="eventArgs">Specifies the information on the operation that was pocessed</param>
		/// <exception cref="ArgumentNullException">Thrown when eventArgs are invalid</exception>
		/// <exception cref="InvalidOperationException">Thrown when eventOperation come from the wrong operation posthandler</exception>
		/// <exception cref="XmlException">Thrown when invalid XML data is cached</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "IdentifierName")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ApplicationFileName")]
		public static void Perform(object sender, OperationEventArgs eventArgs)
		{
			if (eventArgs == null)
			{
				throw new ArgumentNullException("eventArgs");
			}
			if (eventArgs.Operation != EXsltConversionOperation.postXsltTransform)
			{
				throw new InvalidOperationException("This conversion operation does not match this post transform operation");
			}
			if (eventArgs.Document == null)
			{
				throw new ArgumentNullException(
					"eventArgs", "The XML document was not set");
			}

			XmlNode rootNode = XsltConverter.GetRootNode(eventArgs.Document) as XmlNode;
            if (rootNode == null)
            {
                throw new XmlException("Failed to retrieve the root node");
            }
			// The console version is stamped before the source type check, so every source type
			// gets it.
			if (!UpdateNodeAttribute(rootNode,
				_ConsoleAttribute, DatabaseMigration.Version.ToString(), -1))
			{
				throw new XmlException(
					Messages.FormatString("Failed to update the {0} attribute of node '{1}'",
					_ConsoleAttribute, rootNode.Name));
			}
			
			if (eventArgs.SourceType == XsltSourceType.file)
			{
				// Only file sources have their identifier links normalised; other sources get only
				// the console version.
				XmlNodeList nodes = GetIdentifierNodes(eventArgs.Document);
				if (nodes.Count == 0)
				{
					return;
				}
				foreach (XmlNode node in nodes)
				{
					// Passing null keeps the existing name and only shortens it to the 100
					// character column limit, creating the attribute if it is missing.
					if (!UpdateNodeAttribute(
						node,
						IdentifierNameAttribute,
						null,
						IdentifierNameAttributeMaxLength))
					{
						throw new XmlException(
							Messages.FormatString("Failed to update the {0} attribute of node '{1}'",
							IdentifierNameAttribute, node.Name));
					}
					if (!UpdateNodeAttribute(
						node,
						DescriptionAttribute,
						null,
						DescriptionAttributeMaxLength))
					{
						throw new XmlException(
							Messages.FormatString(
							"Failed to update the {0} attribute of node '{1}'",
							DescriptionAttribute, node.Name));
					}
					// Each link gets a new placeholder guid of 36 characters; PostDatabase72 later
					// replaces it with the database identifier guid.
					if (!UpdateNodeAttribute(
						node,
						GuidAttribute,
						Guid.NewGuid().ToString(),
						GuidAttributeMaxLength))
					{
						throw new XmlException(string.Format(
							CultureInfo.InvariantCulture, "Failed to update the {0} attribute of node '{1}'",
							GuidAttribute, node.Name));
					}
				}
			}
		}
		#endregion
    }
}
