/*
 * Represents an IF AND / IF OR grouping node. The chosen condition sets both the node's hidden
 * name and the operator that ToFilterString passes to Items.ToFilterString. The condition is saved
 * as a Type attribute ahead of the base XML output.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins {
	#region Filter
	public class IFFilter:LogFilter {
		private eCondition _Type;

		public IFFilter():base() {
		}

		public IFFilter(IFFilter filter):base(filter) {
			Type = filter.Type;
		}
		[Browsable(false)]
		public override string Name {
			get {return _Name;}
			set {_Name = value;}
		}
		[LocalizableName("Condition"), Rank(1), LocalizableCategory("Filter criteria"),
		 LocalizableEnumTypeConverter(new string[]{"IF"+" AND", "IF"+" OR"}, typeof(eCondition), typeof(GenericEnumTypeConverter)),
		 EnumDisplayControlAttribute(new object[]{StaticImageList.eImages.POWER_CONDITION, StaticImageList.eImages.POWER_CONDITION}, typeof(eCondition), typeof(EnumDisplayControl), true, false, false, false)]
		public eCondition Type {
			get {return _Type;}
			set {
				// The name follows the condition: IF_AND gives "IF AND", IF_OR gives "IF OR" and
				// any other value clears it. The copy constructor sets Type through this setter,
				// so the copied node's name is rebuilt the same way.
				_Type = value;
				try {
					if (_Type==eCondition.IF_AND)
						_Name = "IF"+" AND";
					else if (_Type==eCondition.IF_OR)
						_Name = "IF"+" OR";
					else
						_Name = string.Empty;
				} catch (Exception e) {
					Logger.Instance.ShowException(e);
				}
			}
		}

		public override string ToFilterString(bool colorize) {
			try {
				string s = string.Empty;
				if (Type==eCondition.IF_AND)
					s = "AND";
				else if (Type==eCondition.IF_OR)
					s = "OR";
				// Any condition other than IF_AND or IF_OR yields no filter text.
				if (string.IsNullOrEmpty(s))
					return string.Empty;
				
				return Items.ToFilterString(s, colorize);
			} catch (Exception e) {
				Logger.Instance.ShowException(e);
			}
			return string.Empty;
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w) {
			XmlUtils.WriteAttribute(this, "Type", Type, w);
			base.ToXmlCallBack(sender, w);
		}
	}
}
#endregion
