/*
 * Describes an action that carries one string in Name, which is also its label.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Action String Value
	/// </summary>
	public class ActionStringValue : Action
	{
		#region constructors
		public ActionStringValue() {}

		public ActionStringValue(ActionStringValue action)
			: base(action)
		{
		}
		#endregion

		#region Properties

		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Value")]
		[Rank(1)]
		public override string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the label parameters.
		/// </summary>
		/// <value>The label parameters.</value>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// The label is the bare string, with no prefix.
				return Name;
			}
		}
		#endregion

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			// Undoes the doubling done on write, after the base load has filled Name: the stored
			// a::b reads back as a:b.
			Name = Name.Replace("::", ":");
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			// Doubles every colon before writing, so a:b is stored as a::b.
			XmlUtils.WriteAttribute(this, "Name", Name.Replace(":", "::"), w);
		}
	}
}
