/*
 * Defines a log-filter criterion for software events that turns a chosen column, comparison and
 * value into a label, a filter-string clause and XML attributes. Info selects the column. For the
 * Type column the value is a sender code ("A" or "S") derived from LogType, and for LogMode it is
 * derived from AgentMode; both are written into _Name whenever Info, LogType, AgentMode or
 * UpdateFilterValue changes the relevant state. Other columns keep whatever value the base class
 * holds.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Monitoring.Logs;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Filter test for software events
	/// </summary>
	public class SoftwareFilterTest : FilterTest
	{
		#region Properties
		private ESoftwareInfo _Info;
		private ELogSender	_logtype;
		#endregion

		#region properties 
		[LocalizableCategory("Filter criteria", 0, "generic_action_settings")]
		[LocalizableEnumTypeConverter(new string[] { "__g_column_action__", "__g_column_status__", "__g_column_type__", "__g_column_modname__", "__g_column_log__", "__g_column_username__", "__g_column_logmode__", "__g_column_ip__", "__g_column_hostname__",  "__g_column_ad__", "__g_column_hostid__"}, typeof(ESoftwareInfo), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(typeof(ESoftwareInfo), typeof(EnumDisplayControl))]
		[LocalizableName("Type")]
		[Rank(1)]
		public ESoftwareInfo Info
		{
			get { return _Info; }
			set
			{
				_Info = value;
				if (_Info==ESoftwareInfo.Type)
				{
					_Name = GetLogSenderValue();
				}
				else if (_Info == ESoftwareInfo.LogMode)
				{
					_Name = AgentModeValue;
				}
			}
		}

		[LocalizableCategory("Filter criteria", 0, "generic_action_settings")]
		[EnumDisplayControl(typeof(ELogSender), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[]{"Agent","Server"},typeof(ELogSender), typeof(GenericEnumTypeConverter))]
		[LocalizableName("Value")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hidden)]
		[Rank(3)]
		public ELogSender LogType
		{
			get { return _logtype; }
			set
			{
				_logtype = value;
				_Name = GetLogSenderValue();				
			}
		}

		[LocalizableCategory("Filter criteria", 0, "generic_action_settings")]
		[EnumDisplayControl(new string[] {}, typeof(ECnxStates), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "__cnx_state_normal__", "__cnx_state_warning__", "__cnx_state_standby__", "__cnx_state_rulewarning__" }, typeof(ECnxStates), typeof(GenericEnumTypeConverter))]
		[LocalizableName("Value")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hidden)]
		[Rank(3)]
		public ECnxStates AgentMode
		{
			get { return _AgentMode; }
			set
			{
				_AgentMode = value;
				if (_Info == ESoftwareInfo.LogMode)
				{
					_Name = AgentModeValue;
				}

			}
		}
		#endregion

		[Browsable(false)]
		public override string Label
		{
			get
			{
				try
				{
					string val = Name;
					if (_Info==ESoftwareInfo.LogMode)
					{
						val = Types.Monitoring.Logs.Log.GetAgentModeDisplayValue(_AgentMode);
					}
					else if (_Info == ESoftwareInfo.Type)
					{
						val = _logtype.ToString();
					}
					return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", MonitoringLabels(_Info), Messages.GetString(MonitoringLabels(Comparison), true), val);
				}
				catch (FormatException fe)
				{
					Logger.Instance.ShowException(fe);
					return string.Empty;
				}
			}
		}

		[Browsable(false)]
		public override string FilterLogType
		{
			get
			{
				return Messages.GetString("__g_rbutton_softwareevent__", true);
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public SoftwareFilterTest()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="filter"></param>
		public SoftwareFilterTest(SoftwareFilterTest filter)
			: base(filter)
		{
			if (filter != null)
			{
				_AgentMode = filter.AgentMode;
				_logtype = filter._logtype;
				// The fields are copied first and Info last, so the Info setter rebuilds _Name
				// from the copied sender and mode.
				Info = filter.Info;
			}
		}

		/// <summary>
		/// Maps the sender to its one-letter code; an undefined value gives an empty string, and
		/// ToFilterString then returns no clause when Name is empty.
		/// </summary>
		private string GetLogSenderValue()
		{
			switch (_logtype)
			{
				case ELogSender.Agent:
					return "A";
				case ELogSender.Server:
					return "S";
				default:
					return string.Empty;
			}
		}

		public override void UpdateFilterValue(string newValue)
		{
			if (Info == ESoftwareInfo.LogMode)
			{
				// Enum.IsDefined on a string matches only exact member names. An unknown value
				// keeps the current mode, and the next line still resets _Name to it.
				if (Enum.IsDefined(typeof(ECnxStates), newValue))
				{
					AgentMode = (ECnxStates)Enum.Parse(typeof(ECnxStates), newValue);
				}
				_Name = AgentModeValue;
			}
			else if (Info == ESoftwareInfo.Type)
			{
				if (Enum.IsDefined(typeof(ELogSender), newValue))
				{
					// The field is set directly, bypassing the LogType setter; _Name is recomputed
					// on the next line either way.
					_logtype = (ELogSender)Enum.Parse(typeof(ELogSender), newValue);
				}
				_Name = GetLogSenderValue();
			}
			else
			{
				base.UpdateFilterValue(newValue);
			}
		}

		/// <summary>
		/// Filter test to filter string
		/// </summary>
		/// for log viewer
		public override string ToFilterString(bool colorize)
		{
			try
			{				
				if (string.IsNullOrEmpty(Name))
				{
					return string.Empty;
				}
				// LIKE and NOT_LIKE are passed as true to the wildcard parser; every other
				// comparison is passed as false.
				string newValue = SQLWildcard.ParseForTSQL(Name, Comparison == EComparison.LIKE || Comparison == EComparison.NOT_LIKE);
                // Produces "column operator value", with the column chosen by _Info and the
                // operator by Comparison; either exception is logged, and the method then returns
                // an empty string.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", Columns[_Info], Comparisons[Comparison], newValue);
			}
			catch (FormatException fe)
			{
				Logger.Instance.ShowException(fe);
			}
			catch (ArgumentNullException ane)
			{
				Logger.Instance.ShowException(ane);
			}
			return string.Empty;
		}

		/// <summary>
		/// Filter test to XML callback
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="w"></param>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Writes the raw fields rather than the derived _Name, with the base attributes
			// written after these.
			XmlUtils.WriteAttribute(this, "LogType", _logtype, w);
			XmlUtils.WriteAttribute(this, "AgentMode", _AgentMode, w);
			XmlUtils.WriteAttribute(this, "Info", Info, w);
			base.ToXmlCallBack(sender, w);
		}
	}
}
