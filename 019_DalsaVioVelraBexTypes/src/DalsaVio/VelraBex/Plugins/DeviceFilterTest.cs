/*
 * Builds one condition on device events from three parts: a column chosen by Info, a comparison
 * and a value. ToFilterString turns it into a T-SQL fragment and Label into a readable sentence,
 * both through the static tables of FilterTest. When Info is LogMode, the value is kept in
 * AgentMode and mirrored into the inherited Name as its integer text. For that reason the Info
 * setter, both AgentMode accessors and UpdateFilterValue can each rewrite Name. XML output adds
 * AgentMode and Info to the attributes written by the base classes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;

using DalsaVio.VelraBex.Types.Monitoring.Logs;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// DeviceFilter
	/// </summary>
	public class DeviceFilterTest : FilterTest
	{
		/// <summary>
		/// Selected device column. It is the key into Columns and MonitoringLabels, so each
		/// EDeviceInfo value used here needs an entry in both.
		/// </summary>
		EDeviceInfo _Info;

		#region Constructor

		public DeviceFilterTest() : base()
		{ }

		public DeviceFilterTest(DeviceFilterTest filter) : base(filter)
		{
			if (filter == null)
			{
				throw new ArgumentNullException("filter");
			}
			// AgentMode is copied before Info. When Info is set to LogMode, its setter then writes
			// Name from the copied agent mode and not from the default one.
			AgentMode = filter.AgentMode;
			Info = filter.Info;

		}
		#endregion
		
		#region Properties

		[LocalizableCategory("Filter criteria", 0, "generic_action_settings"),
		LocalizableName("Type"),
		LocalizableEnumTypeConverter(new string[] {"__g_column_action__",
		                             			   "__g_column_status__",
		                             			   "__g_column_source__",
		                             			   "__g_column_destination__",
		                             			   "__g_column_destination2__",
		                             			   "__g_column_size__",
		                             			   "__g_column_type__",
		                                		   "__g_column_class__",
		                                		   "__g_column_enrollmentstate__",
		                                		   "__g_column_ownername__",
		                                		   "__g_column_vendorid__",
		                                		   "__g_column_productid__",
		                                		   "__g_column_serialid__",
		                                		   "__g_column_vendorname__",
		                                		   "__g_column_productname__",
		                                		   "__g_column_username__",
		                                		   "__g_column_logmode__",
		                                		   "__g_column_rid__",
		                                		   "__g_column_ip__",
		                                		   "__g_column_hostname__",
		                                		   "__g_column_ad__",
		                                		   "__g_column_hostid__"}, typeof(EDeviceInfo)),
		EnumDisplayControl(null, typeof(EDeviceInfo)),
		Rank(1)]
		public EDeviceInfo Info
		{
			get
			{
				return _Info;
			}
			set
			{
				_Info = value;
				// Switching to LogMode replaces the free-text value with the agent mode number.
				// Switching to another column leaves Name as it was.
				if (_Info == EDeviceInfo.LogMode)
				{
					_Name = AgentModeValue;
				}

			}
		}


		[LocalizableCategory("Filter criteria", 0, "generic_action_settings"),
		EnumDisplayControl(new string[] {}, typeof(ECnxStates)),
		LocalizableEnumTypeConverter(new string[] {"__cnx_state_normal__",
		                             			   "__cnx_state_warning__",
		                             			   "__cnx_state_standby__",
		                             			   "__cnx_state_rulewarning__"}, typeof(ECnxStates)),
		Rank(3),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ShowIf),
		LocalizableName("Value")
		]
		public ECnxStates AgentMode
		{
			get
			{
				// Reading AgentMode in LogMode resyncs Name through its setter and so through
				// UpdateFilterValue, which stores AgentModeValue again.
				if (_Info == EDeviceInfo.LogMode)
				{
					Name = AgentModeValue;
				}
				return _AgentMode;
			}
			set
			{
				_AgentMode = value;
				// The field is written directly, bypassing UpdateFilterValue, so Name follows the
				// new agent mode only while Info is LogMode.
				if (_Info == EDeviceInfo.LogMode)
				{
					_Name = AgentModeValue;
				}

			}
		}

		[Browsable(false)]
		public override string Label
		{
			get
			{
				try
				{
					string str = Name;
					// In LogMode the label shows the display text of the agent mode, not the
					// stored number.
					if (_Info == EDeviceInfo.LogMode)
					{
						str = DalsaVio.VelraBex.Types.Monitoring.Logs.Log.GetAgentModeDisplayValue(_AgentMode);
					}

					// Result is column label, comparison text and value. For Size with EQUALS and
					// Name "1024", it is the localized size label, the localized "is" text, then
					// 1024.
					return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}",
					                                 MonitoringLabels(_Info),
					                                 Messages.GetString(MonitoringLabels(Comparison), true),
					                                 str);
				}
				catch(FormatException fe1)
				{
					Logger.Instance.ShowException(fe1, Logger.eLogMode.ExceptionDisplay, false);
				}
				catch(ArgumentNullException ane1)
				{
					Logger.Instance.ShowException(ane1, Logger.eLogMode.ExceptionDisplay, false);
				}
				// Format errors and null arguments are reported through Logger and give an empty
				// label instead of propagating to the caller.
				return string.Empty;
			}
		}

		[Browsable(false)]
		public override string FilterLogType
		{
			get
			{
				return Messages.GetString("__g_rbutton_deviceevent__");
			}
		}
		
		#endregion

		#region Methods

		public override string ToFilterString(bool colorize)
		{
			try
			{
				// An empty value adds no clause to the query.
				if (string.IsNullOrEmpty(Name))
				{
					return string.Empty;
				}
				// The flag passed to ParseForTSQL is true only for LIKE and NOT LIKE comparisons.
				string name = SQLWildcard.ParseForTSQL(Name, ((Comparison == EComparison.LIKE) || (Comparison == EComparison.NOT_LIKE)));

				// Size is compared as text: the column is wrapped in CONVERT(varchar, ...). The
				// current culture's currency group separator is removed from the value, so with a
				// comma separator 1,024 becomes 1024.
				if (_Info == EDeviceInfo.Size)
				{
					return string.Format(CultureInfo.InvariantCulture, "CONVERT(varchar, {0}) {1} {2}", Columns[_Info],
					                     Comparisons[Comparison],
					                     name.Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator, ""));
				}
				// Other columns give "column operator value". For example, Status with NOT_EQUALS
				// yields "[status] <> " followed by the parsed value.
				return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", Columns[_Info], Comparisons[Comparison], name);
			}
			catch(FormatException fe1)
			{
				Logger.Instance.ShowException(fe1, Logger.eLogMode.ExceptionDisplay, false);
			}
			catch(ArgumentNullException ane1)
			{
				Logger.Instance.ShowException(ane1, Logger.eLogMode.ExceptionDisplay, false);
			}
			return string.Empty;
		}

		// The agent mode is stored as a number: the value can be either the enum name or the stored value
		public override void UpdateFilterValue(string newValue)
		{
			// In LogMode the stored value is always the agent mode number, whatever text was
			// passed in.
			if (Info == EDeviceInfo.LogMode)
			{
				
				// Only a name defined in ECnxStates changes AgentMode. Any other text, including a
				// numeric string, leaves AgentMode as it was.
				if (Enum.IsDefined(typeof(ECnxStates), newValue))
				{
					AgentMode = (ECnxStates)Enum.Parse(typeof(ECnxStates), newValue);
				}
				// Storing AgentModeValue means Name never holds the enum name form while in
				// LogMode.
				base.UpdateFilterValue(AgentModeValue);
				return;
			}
			base.UpdateFilterValue(newValue);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// AgentMode is written even when Info is not LogMode.
			XmlUtils.WriteAttribute(this, "AgentMode", AgentMode, w);
			XmlUtils.WriteAttribute(this, "Info", Info, w);
			base.ToXmlCallBack(sender, w);
		}
		
		#endregion
	}
}
