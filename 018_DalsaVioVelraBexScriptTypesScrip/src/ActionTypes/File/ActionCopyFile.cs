/*
 * Describes a file action that also has a destination path, NewFile, chosen with a save dialog.
 * The label joins both paths with a colon. Each path has its colons doubled in XML, File by the
 * base class and NewFile here.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Wizards.BatchPanel.Converter;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File
{
	public sealed class ActionCopyFile : ActionFile
	{
		#region constructor
		public ActionCopyFile()
		{
			// Both paths start empty so the colon replacement on write never meets null for a new
			// action.
			File = String.Empty;
			NewFile = String.Empty;
		}

		public ActionCopyFile(ActionCopyFile action)
			: base(action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			File = action.File;
			NewFile = action.NewFile;
		}
		#endregion

		#region properties
		[TypeConverter(typeof(FilePathStringConverter))]
		[Editor(typeof(UIFileEditor.SaveFileEditor), typeof(UITypeEditor))]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("New Name")]
		[Rank(2)]
		public string NewFile { get; set; }

		/// <summary>
		/// Gets the label parameters.
		/// </summary>
		/// <value>The label parameters.</value>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}", File, NewFile);
			}
		}
		#endregion

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			// Runs after the base load so NewFile holds the stored text; C::\b.txt reads back as
			// C:\b.txt.
			NewFile = NewFile.Replace("::", ":");
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "NewFile", NewFile.Replace(":", "::"), w);
		}
	}
}
