/*
 * Builds identification filters. IdentificationFilter is a node that starts disabled and passes OR
 * to its items' ToFilterString. IdentificationFilterCollection refills itself from XML with
 * IdentificationFilter as its element type. IdentificationFilterTest compares one of four
 * identification columns with the typed value as a T-SQL condition.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins {
	#region Filter
	public class IdentificationFilter:LogFilter {

		public IdentificationFilter():base() {
			State = ELogState.Disabled;
		}
		public IdentificationFilter(IdentificationFilter filter):base(filter) {
		}
		[Browsable(false)]
		public override string Name {
			get {return _Name;}
			set {_Name = value;}
		}

		public override string ToFilterString(bool colorize) {
			try {
				return Items.ToFilterString("OR", colorize);
			} catch (Exception e) {
				Logger.Instance.ShowException(e);
			}
			return string.Empty;
		}
	}
	
	public class IdentificationFilterCollection : LogFilterCollection {

		public IdentificationFilterCollection() {
		}

		public IdentificationFilterCollection(IdentificationFilterCollection filters):base(filters) {
		}

		public override Type Type {
			get {return typeof(IdentificationFilter);}
		}

		public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev) {
			XmlUtils.FillCollectionFromXml(this,Type,node);
		}
	}
	#endregion

	#region FilterTest
	public class IdentificationFilterTest: FilterTest {
		protected eIdentificationInfo _Info;

		public IdentificationFilterTest():base() {
			// New tests start as an equality check in the Disabled state, with a localized default
			// name.
			Comparison = EComparison.EQUALS;
			State = ELogState.Disabled;
			Name = _Localization.Messages.GetString("Identification Filter");
		}
		
		public IdentificationFilterTest(IdentificationFilterTest filter) : base(filter) {
			Info = filter.Info;
		}

		[LocalizableName("Type"), Rank(1), LocalizableCategory("Filter criteria"),
		LocalizableEnumTypeConverter(new string[]{"IP", "HostID", "HostName", "AD"}, typeof(eIdentificationInfo), typeof(GenericEnumTypeConverter)),
		EnumDisplayControlAttribute(null, typeof(eIdentificationInfo), typeof(EnumDisplayControl), true, false, false, false)]
		public eIdentificationInfo Info {
			get {return _Info;}
			set {_Info=value;}
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w) {
			XmlUtils.WriteAttribute(this, "Info", Info, w);
			base.ToXmlCallBack(sender, w);
		}

		public override string ToFilterString(bool colorize) {
			try {
				// The compared value is _Name itself, and an empty one produces no condition.
				if (string.IsNullOrEmpty(_Name))
					return string.Empty;
				
				// Duplicate to escape
				string s = _Name.Replace("'","''");
				// Single quotes are doubled. A LIKE or NOT LIKE value with no % or _ is wrapped in
				// % so it matches as a substring: ab'c becomes N'%ab''c%', while a%c under LIKE
				// stays N'a%c'. Every other comparison just wraps the value as an N'...' Unicode
				// literal.
				if ((Comparison==EComparison.LIKE || Comparison==EComparison.NOT_LIKE) && s.IndexOf("%")<0 && s.IndexOf("_")<0)
					s = "N'%" + s + "%'";
				else
					s = "N'" + s + "'";
				
				return string.Format("{0} {1} {2}", FilterTest.Columns[_Info], FilterTest.Comparisons[Comparison], s);
			} catch (Exception e) {
				Logger.Instance.ShowException(e);
			}
			return string.Empty;
		}
	}
}
#endregion
