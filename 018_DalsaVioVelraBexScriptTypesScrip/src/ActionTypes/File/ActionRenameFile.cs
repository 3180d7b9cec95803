/*
 * Describes a rename action in which the base file path is the current file and NewFile, chosen
 * with a save dialog, is the new name. Both paths appear in the label and have their colons
 * doubled in XML, File by the base class and NewFile here.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.Utils.FileDialog;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Wizards.BatchPanel.Converter;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
	public sealed class ActionRenameFile : ActionFile
	{
		#region constructor
		public ActionRenameFile()
		{
			// Empty defaults keep the colon replacement on write from meeting null on a new
			// action.
			File = String.Empty;
			NewFile = String.Empty;
		}

		public ActionRenameFile(ActionRenameFile action)
			: base(action)
		{
			if (action == null)
                throw new ArgumentNullException("action");

			File = action.File;
			NewFile = action.NewFile;
		}
		#endregion

		#region properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("New Name")]
		[TypeConverter(typeof(FilePathStringConverter))]
		[Editor(typeof(UIFileEditor.SaveFileEditor), typeof(UITypeEditor))]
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
				// With C:\a.txt and C:\b.txt the label reads C:\a.txt:C:\b.txt.
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}", File, NewFile);
			}
		}
		#endregion

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			// Halves the doubled colons once the base load has filled NewFile.
			NewFile = NewFile.Replace("::", ":");
		}
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "NewFile", NewFile.Replace(":", "::"), w);
		}
	}
}
