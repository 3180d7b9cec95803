/*
 * Base for actions that work on one file path: the path is edited with an open-file dialog, shown
 * as the label and stored in XML with every colon doubled, then halved again on load.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.Utils.FileDialog;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Wizards.BatchPanel.Converter;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File
{
	public class ActionFile : Action
	{
		#region constructor
		public ActionFile()
		{
		}

		public ActionFile(ActionFile action)
			: base(action)
		{
		}
		#endregion

		#region properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[TypeConverter(typeof(FilePathStringConverter))]
		[Editor(typeof(UIFileEditor.OpenFileEditor), typeof(UITypeEditor))]
		[Rank(1)]
		public virtual string File { get; set; }

		/// <summary>
		/// Gets the label parameters.
		/// </summary>
		/// <value>The label parameters.</value>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return File;
			}
		}
		#endregion

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			File = File.Replace("::", ":");
		}
		
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			// Doubles every colon, so C:\a.txt is written as C::\a.txt.
			XmlUtils.WriteAttribute(this, "File", File.Replace(":", "::"), w);
		}
	}
}
