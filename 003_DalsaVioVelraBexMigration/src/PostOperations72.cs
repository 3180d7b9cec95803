using System;
using System.Xml;
using System.Xml.XPath;
using DalsaVio.Extensions;

namespace DalsaVio.VelraBex.Migration
{
	/// <summary>
	/// This abstract class defines a few helper functions that are used by the transform and database
	/// post operation handlers.
	/// </summary>
	public abstract class PostOperations72
	{
		#region Protected Constants
		/// <summary>
		/// Name of the guid attribute of an application identifier link markup
		/// </summary>
		protected const string GuidAttribute = "Guid";
		/// <summary>
		/// Name of the identifier name attribute for version 4.0 of dataset
		/// </summary>
		protected const string IdentifierNameAttribute = "IdentifierName";
		/// <summary>
		/// Name of the description attribute for version 4.0 of dataset
		/// </summary>
		protected const string DescriptionAttribute = "Description";
		/// <summary>
		/// Name of the application identifier link markup
		/// </summary>
		private const string _ApplicationIdentifierLinkMarkup = "ApplicationIdentifierLink";
		/// <summary>
		/// This int represents the maximum lenght of an identifier name (db-wise)
		/// </summary>
		protected const int IdentifierNameAttributeMaxLength = 100;
		/// <summary>
		/// This int represents the maximum lenght of an identifier description (db-wise)
		/// </summary>
		protected const int DescriptionAttributeMaxLength = 100;
		/// <summary>
		/// This int represents the maximum lenght of an identifier guid (db-wise)
		/// </summary>
		protected const int GuidAttributeMaxLength = 36;
		#endregion

		#region Protected Methods
		/// <summary>
		/// Finds all the application identifier links (in v.4.0) of the given document.
		/// </summary>
		/// <param name="xmlDoc">Specifies the document.</param>
		/// <returns>Returns a node list of application identifier links.</returns>
		protected static XmlNodeList GetIdentifierNodes(IXPathNavigable xmlDoc)
		{
			if (xmlDoc == null) 
			{
				throw new ArgumentNullException("xmlDoc");
			}
			XmlDocument doc = xmlDoc as XmlDocument;
			if (!(xmlDoc is XmlDocument))
			{
				throw new InvalidCastException();
			}
			// The XPath matches link markup at any depth, not only directly below the root.
			return doc.SelectNodes("//" + _ApplicationIdentifierLinkMarkup);
		}

		/// <summary>
		/// Updates the value of a specified attribute
		/// </summary>
		/// <param name="xmlNode">Specifies node of the document.</param>
		/// <param name="attributeName">Specifies the name of the attribute to change.</param>
		/// <param name="newValue">Specifies the new value.</param>
		/// <param name="maxLength">Specifies the maximum length of the attribute value.</param>
		/// <returns>True if the specified attribute was updated.</returns>
		protected static bool UpdateNodeAttribute(IXPathNavigable xmlNode, string attributeName, string newValue, int maxLength)
		{
			if (xmlNode == null) 
			{
				throw new ArgumentNullException("xmlNode");
			}
			XmlNode xNode = xmlNode as XmlNode;
			if (xNode == null)
			{
				throw new InvalidCastException();
			}

			// A missing attribute is first created with newValue; a null newValue then falls back
			// to the existing (or just created) value, so the call can trim without setting
			// anything new.
			XmlNode attributeNode = xNode.Attributes.GetNamedItem(attributeName) ?? xNode.UpdateAttribute(attributeName, newValue, true);
			if (attributeNode == null)
			{ // odd funny case
				return false;
			}

			// A null or empty newValue keeps the current value, so passing null only trims to the
			// limit.
			if (string.IsNullOrEmpty(newValue))
			{
				newValue = attributeNode.Value;
			}
			// Zero or a negative maxLength turns truncation off, as used for the Console
			// attribute.
			if (maxLength > 0)
			{
				newValue = TrimAttributeValue(newValue, maxLength);
			}
			// set the new value as the attribute, truncated if necessary
			attributeNode.Value = newValue;

			return true;
		}

		/// <summary>
		/// Truncates the given string value to a maximum length using the library ellipsis extension method.
		/// </summary>
		/// <param name="value">Specifies the value to be truncated.</param>
		/// <param name="maxLength">Specifies the maximum length of return value.</param>
		/// <returns>Returns the value, truncated when it is longer than maxLength.</returns>
		protected static string TrimAttributeValue(string value, int maxLength)
		{
			string trimedValue = value;

			// truncate the value if necessary to match the column length
			if (!string.IsNullOrEmpty(value) && (value.Length > maxLength))
			{
				trimedValue = value.MakeEllipsis(maxLength);
			}
			return trimedValue;
		}
		#endregion
	}
}
