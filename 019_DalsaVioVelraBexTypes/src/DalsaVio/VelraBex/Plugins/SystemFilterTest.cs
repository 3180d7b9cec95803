/*
 * Defines a log-filter criterion for system events that turns a chosen column, comparison and
 * value into a label, a filter-string clause and XML attributes. When Info is LogMode, the base
 * filter value is kept in step with AgentMode: the Info setter, both AgentMode accessors and
 * UpdateFilterValue push AgentModeValue to the base. ToFilterString gives the four source columns
 * special handling: equality becomes a LIKE pattern and the value is wrapped in a wildcard
 * template, while other columns pass Name straight to the wildcard parser.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Filter test for system events
	/// </summary>
	public class SystemFilterTest : FilterTest
	{
		#region Properties
		private ESystemInfo _Info;
		#endregion

		#region properties 
		[LocalizableCategory("Filter criteria", 0, "generic_action_settings")]
		[LocalizableEnumTypeConverter(new string[] { "__g_column_action__", "__g_column_status__", "__g_column_source_path__", "__g_column_source_md5__", "__g_column_source_sha1__", "__g_column_source_issuer__", "__g_column_detail__","__g_column_option__",  "__g_column_username__", "__g_column_logmode__", "__g_column_rid__", "__g_column_ip__", "__g_column_hostname__", "__g_column_ad__", "__g_column_hostid__" }, typeof(ESystemInfo), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(typeof(ESystemInfo), typeof(EnumDisplayControl))]
		[LocalizableName("Type")]
		[Rank(1)]
		public ESystemInfo Info
		{
			get { return _Info; }
			set 
			{
				_Info = value;
				// Calls the base method directly, which skips the enum parsing in this class's
				// override.
				if (_Info == ESystemInfo.LogMode)
				{
					base.UpdateFilterValue(AgentModeValue);
				}
			}
		}

		[LocalizableCategory("Filter criteria", 0, "generic_action_settings")]
		[EnumDisplayControl(new string[]{}, typeof(ECnxStates), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "__cnx_state_normal__", "__cnx_state_warning__", "__cnx_state_standby__", "__cnx_state_rulewarning__" }, typeof(ECnxStates), typeof(GenericEnumTypeConverter))]
		[LocalizableName("Value")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hidden)]
		[Rank(3)]
		public ECnxStates AgentMode
		{
			get 
			{
				// Reading AgentMode also refreshes the base filter value whenever Info is LogMode,
				// so ToXmlCallBack, which reads this property, re-syncs that value as it
				// serializes.
				if (_Info == ESystemInfo.LogMode)
				{
					base.UpdateFilterValue(AgentModeValue);
				}
				return _AgentMode;
			}
			set
			{
				_AgentMode = value;
				if (_Info==ESystemInfo.LogMode)
				{
					base.UpdateFilterValue(AgentModeValue);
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
					// Falls back to Name except for LogMode, which shows the agent mode's display
					// text; either caught exception is logged and gives an empty label.
					if (_Info == ESystemInfo.LogMode)
					{
						val = Types.Monitoring.Logs.Log.GetAgentModeDisplayValue(_AgentMode);
					}
					return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", MonitoringLabels(_Info), Messages.GetString(MonitoringLabels(Comparison), true), val);
				}
				catch (ArgumentNullException ane)
				{
					Logger.Instance.ShowException(ane);
				}
				catch (FormatException fe)
				{
					Logger.Instance.ShowException(fe);
				}
				return string.Empty;
			}
		}

		[Browsable(false)]
		public override string FilterLogType
		{
			get
			{
				return Messages.GetString("__g_rbutton_systemevent__", true);
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public SystemFilterTest()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="filter"></param>
		public SystemFilterTest(SystemFilterTest filter)
			: base(filter)
		{
			if (filter == null)
				throw new ArgumentNullException("filter");
			// AgentMode is assigned before Info so that, when the copied Info is LogMode, the Info
			// setter pushes the copied mode.
			AgentMode = filter.AgentMode;
			Info = filter.Info;
		}

		public override string ToFilterString(bool colorize)
		{
			try
			{
				if (string.IsNullOrEmpty(Name))
				{
					return string.Empty;
				}
				string newValue = Name;
				// This flag comes from the original Comparison and is not affected by the EQUALS
				// and NOT_EQUALS rewrite below, so it alone picks the wildcard template.
				bool comparison = Comparison == EComparison.LIKE || Comparison == EComparison.NOT_LIKE;
				EComparison compar = Comparison;

				if (Info== ESystemInfo.SourcePath || Info==ESystemInfo.SourceMd5 || Info ==ESystemInfo.SourceSHA1 || Info==ESystemInfo.SourceIssuer)
				{
					// For source columns the operator always becomes a pattern match; comparisons
					// other than EQUALS and NOT_EQUALS are kept as they are.
					if (compar == EComparison.EQUALS)
					compar = EComparison.LIKE;
					if (compar == EComparison.NOT_EQUALS) 
					compar = EComparison.NOT_LIKE;
					string format = string.Empty;
					
					if (Info==ESystemInfo.SourcePath)
					{
						if (comparison)
						{
							// For a path, LIKE or NOT_LIKE matches anywhere in the value; any
							// other comparison matches values that start with it.
							format = "%{0}%";
						}
						else
						{
							// Under EQUALS on SourcePath the operator becomes LIKE with this
							// template, so the value "C:\app" matches any path that begins with
							// it.
							format = "{0}%";
						}
					}
					else
					{
						// Formatting happens in two stages. This step places a "{0}" placeholder
						// in the selected slot only, and the Format call further down puts Name
						// into it. Under LIKE, an MD5 test with value ab becomes "%<%><%ab%><%>".
						string val =comparison?"%{0}%":"{0}";
						// The source value is stored as "<issuer><md5><sha1>". For an MD5 test
						// with value ab under EQUALS, the pattern is "%<%><ab><%>".
						format = string.Format(CultureInfo.InvariantCulture, "%<{0}><{1}><{2}>", Info==ESystemInfo.SourceIssuer?val:"%", Info == ESystemInfo.SourceMd5 ? val : "%", Info == ESystemInfo.SourceSHA1 ? val : "%");
					}
					// Name is passed as a format argument rather than as the format itself, so
					// braces in the value do not disturb formatting.
					newValue = SQLWildcard.ParseForTSQL(string.Format(CultureInfo.InvariantCulture, format, newValue), comparison);
				}
				else
				{
					newValue = SQLWildcard.ParseForTSQL(Name, comparison);
				}
				// The operator comes from compar, so the rewritten LIKE or NOT_LIKE is what
				// appears in the clause.
				return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", Columns[Info], Comparisons[compar], newValue);
			}
			catch (ArgumentNullException ane)
			{
				Logger.Instance.ShowException(ane);
			}
			catch (FormatException fe)
			{
				Logger.Instance.ShowException(fe);
			}
			return string.Empty;
		}

		public override void UpdateFilterValue(string newValue)
		{
			if (Info == ESystemInfo.LogMode)
			{
				if (Enum.IsDefined(typeof(ECnxStates), newValue))
				{
					// Going through the setter already pushes the new mode when Info is LogMode.
					// The push below still runs for an unrecognized name, which keeps the previous
					// mode as the filter value.
					AgentMode = (ECnxStates)Enum.Parse(typeof(ECnxStates), newValue);
				}
				base.UpdateFilterValue(AgentModeValue);
			}
			else
			{
				base.UpdateFilterValue(newValue);
			}
		}

		/// <summary>
		/// Filter test to XML callback
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="w"></param>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Goes through the AgentMode getter, which updates the base filter value for LogMode
			// before the base attributes are written.
			XmlUtils.WriteAttribute(this, "AgentMode", AgentMode, w);
			XmlUtils.WriteAttribute(this, "Info", Info, w);
			base.ToXmlCallBack(sender, w);
		}
	}
}
