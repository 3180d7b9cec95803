/*
 * Defines the device-log filter tree. LogFilterParent is a filter node that starts disabled and
 * shows its name in the property grid, and DeviceFilter is that node with a localized default
 * name. DeviceFilterCollection refills itself from XML using DeviceFilter as its element type.
 * DeviceFilterTest is one criterion that turns a chosen column, a comparison and a typed value
 * into a T-SQL condition, and it saves its agent mode and column as XML attributes before the base
 * output.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins {

	#region Areas
	public class LogFilterParent : LogFilter {
		public LogFilterParent():base() {
			State = eLogState.Disabled;
		}

		public LogFilterParent(LogFilterParent filter):base(filter) {
		}
		[Rank(1), LocalizableCategory("Filter criteria"), LocalizableName("Name")]
		public override string Name {
			get {return _Name;} 
			set {_Name = value;}
		}
	}
	#endregion

	#region Filter
	public class DeviceFilter:LogFilterParent {

		public DeviceFilter():base() {
			_Name = Messages.GetString("Media Filter");
		}

		public DeviceFilter(DeviceFilter filter):base(filter) {
		}
	}
	
	public class DeviceFilterCollection : LogFilterCollection {

		public DeviceFilterCollection() {
		}

		public DeviceFilterCollection(DeviceFilterCollection filters):base(filters) {
		}

		/// <summary>
		/// This type is what FromXml hands to XmlUtils.FillCollectionFromXml.
		/// </summary>
		public override Type Type {
			get {return typeof(DeviceFilter);}
		}

		public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev) {
			XmlUtils.FillCollectionFromXml(this,Type,node);
		}
	}
	#endregion

	#region FilterTest
	public class DeviceFilterTest: FilterTest {
		protected eDeviceInfo _Info;

		public DeviceFilterTest():base() {
		}

		public DeviceFilterTest(DeviceFilterTest filter) : base(filter) {
			// _AgentMode is copied before Info because assigning a LogMode Info calls
			// UpdateLogMode. That call then already sees the copied agent mode.
			_AgentMode = filter._AgentMode;
			Info = filter.Info;
		}

		[LocalizableEnumTypeConverter(new string[]{"Action", "Status", "Source", "Destination 1", "Destination 2", "Size", "Type", "ClassID", "EnrollmentState", "OwnerName", "User Name", "Cnx State", "RID"}, typeof(eDeviceInfo), typeof(GenericEnumTypeConverter))]
		[LocalizableName("Type"), Rank(1), LocalizableCategory("Filter criteria")]
		[EnumDisplayControlAttribute(null, typeof(eDeviceInfo), typeof(EnumDisplayControl), true, false, false, false)]
		public eDeviceInfo Info {
			get {return _Info;}
			set {
				_Info=value;
				if (_Info==eDeviceInfo.LogMode)
					UpdateLogMode(false);
			}
		}
		[LocalizableEnumTypeConverter(new string[]{"Normal", "Warning", "StandBy"}, typeof(eAgentMode), typeof(GenericEnumTypeConverter)), LocalizableName("Value"), Rank(3), LocalizableCategory("Filter criteria")]
		[EnumDisplayControlAttribute(new object[]{}, typeof(eAgentMode), typeof(EnumDisplayControl), true, false, false, false)]
		[DynamicBrowsable(default(DynamicBrowsableAttribute.eItemState))]
		public eAgentMode AgentMode {
			// While Info is LogMode, every read calls UpdateLogMode(false) and every write calls
			// UpdateLogMode(true). For any other column the field is returned or stored as is.
			get {
				if (_Info==eDeviceInfo.LogMode)
					UpdateLogMode(false);
				return _AgentMode;
			}
			set {
				_AgentMode=value;
				if (_Info==eDeviceInfo.LogMode)
					UpdateLogMode(true);
			}
		}

		[Browsable(false)]
		public override string Label {
			get {
				try {
					// The display text comes from sColumns and sComparisons. Any exception is
					// logged and the label becomes empty.
					return string.Format("{0} {1} {2}", sColumns[_Info], Messages.GetString(sComparisons[_Comparison] as string),_Name);
				} catch (Exception e) {
					Logger.Instance.ShowException(e);
				}
				return string.Empty;
			}
		}
		public override string ToFilterString(bool colorize) {
			try {
				if (string.IsNullOrEmpty(_Name))
					return string.Empty;

				// An empty value produces no condition. Otherwise the value goes through
				// SQLWildcard.ParseForTSQL, which is told whether the comparison is LIKE or NOT
				// LIKE.
				string s = SQLWildcard.ParseForTSQL(_Name, _Comparison == eComparison.LIKE || _Comparison == eComparison.NOT_LIKE);
				// Size is compared as text through CONVERT(varchar, ...). The current culture's
				// currency group separator is first removed from the value, so with a separator of
				// ',' a typed 1,024 becomes 1024.
				if(_Info == eDeviceInfo.Size)
					return string.Format("CONVERT(varchar, {0}) {1} {2}", FilterTest.Columns[_Info], FilterTest.Comparisons[_Comparison], s.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator,""));
				return string.Format("{0} {1} {2}", FilterTest.Columns[_Info], FilterTest.Comparisons[_Comparison], s);
			} catch (Exception e) {
				Logger.Instance.ShowException(e);
			}
			return string.Empty;
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w) {
			XmlUtils.WriteAttribute(this, "AgentMode", _AgentMode, w);
			XmlUtils.WriteAttribute(this, "Info", Info, w);
			base.ToXmlCallBack(sender, w);
		}
	}

}
#endregion
