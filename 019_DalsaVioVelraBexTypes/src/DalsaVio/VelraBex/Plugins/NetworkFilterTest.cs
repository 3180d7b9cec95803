/*
 * Builds one condition on a single network column. Info chooses the column, and Name holds the
 * compared text. When Info is LogMode, the AgentMode enum supplies the value instead. The Info
 * setter, the AgentMode getter and setter, and UpdateFilterValue all push AgentModeValue into the
 * base filter value whenever Info is LogMode, so the stored value follows the chosen mode.
 * ToFilterString turns the column, comparison and value into a "column comparison value" request
 * fragment. Label builds a similar readable text for display. ToXmlCallBack writes AgentMode and
 * Info and then the base attributes.
 */
using System;
using System.Text;
using System.Xml;
using DalsaVio._Utils;
using System.ComponentModel;
using DalsaVio._Types;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using System.Globalization;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// A filter on a NetworkInfo.
    /// </summary>
    public class NetworkFilterTest : FilterTest
    {
        #region Private variables
        /// <summary>
        /// Filter on network element.
        /// </summary>
        private ENetworkInfo _Info;



        #endregion

        #region Properties

        /// <summary>
        /// Network filter criterium.
        /// </summary>        
        [LocalizableEnumTypeConverter(
            new string[] 
            { 
                "__g_column_action__", 
                "__g_column_status__", 
                "__g_column_macaddress__", 
                "__g_column_ip_flow__", 
                "__g_column_portsrc__", 
                "__g_column_portdst__", 
                "__g_column_protocol__", 
                "__g_column_overip__", 
                "__g_column_username__", 
                "__g_column_logmode__", 
                "__g_column_rid__", 
                "__g_column_ip__", 
                "__g_column_hostname__", 
                "__g_column_ad__",
                "__g_column_hostid__"
            }, 
            typeof(ENetworkInfo), 
            typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(null, typeof(ENetworkInfo), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableCategory(@"Filter criteria", 0, "generic_action_settings")]
        [LocalizableName(@"Type")]
        [Rank(1)]
        public ENetworkInfo Info
        {
            get
            {
                return _Info;
            }
            set
            {
                _Info = value;
                // Only LogMode triggers this sync; for any other column the base value is left as
                // it was.
                if (_Info == ENetworkInfo.LogMode)
                    base.UpdateFilterValue(AgentModeValue);
            }
        }


        /// <summary>
        /// Filter value.
        /// </summary>        
        [LocalizableCategory(@"Filter criteria", 0, "generic_action_settings")]
        [EnumDisplayControl(new string[] { }, typeof(ECnxStates), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { @"__cnx_state_normal__", @"__cnx_state_warning__", @"__cnx_state_standby__", "__cnx_state_rulewarning__" }, typeof(ECnxStates), typeof(GenericEnumTypeConverter))]
        [LocalizableName(@"Value")]
        [DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ShowWhenAdvancedMode)]
        [Rank(3)]
        public ECnxStates AgentMode
        {
            get
            {
                // Reading AgentMode has a side effect: in LogMode, each read also rewrites the
                // base filter value.
                if (_Info == ENetworkInfo.LogMode)
                    base.UpdateFilterValue(AgentModeValue);
                return _AgentMode;
            }
            set
            {
                _AgentMode = value;
                if (_Info == ENetworkInfo.LogMode)
                    base.UpdateFilterValue(AgentModeValue);
            }
        }

        /// <summary>
        /// Get the Full Filter Name
        /// </summary>
        [Browsable(false)]
        public override string Label
        {
            get
            {
                try
                {
                    string name = Name;
                    // In LogMode the label shows the display text of the agent mode in place of
                    // Name.
                    if (_Info == ENetworkInfo.LogMode)
                        name = Types.Monitoring.Logs.Log.GetAgentModeDisplayValue(_AgentMode);
                    // Only the comparison label goes through Messages.GetString; the Info label is
                    // used as returned. The result reads as "info-label comparison value".
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", MonitoringLabels(_Info), Messages.GetString(MonitoringLabels(Comparison), true), name);
                }
                catch (System.FormatException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
                catch (ArgumentNullException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
                return string.Empty;
            }
        }

        /// <summary>
        /// Display filter expanded in tool tip
        /// </summary>
        [Browsable(false)]
        public override string FilterLogType
        {
            get
            {
                return Messages.GetString("__g_rbutton_networkevent__", true);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Generate a string from filter object.
        /// Usefull for requests.
        /// </summary>        
        public override string ToFilterString(bool colorize)
        {
            try
            {
                // An empty Name yields an empty string, which LogFilterCollection.ToFilterString
                // then leaves out of the join.
                if (string.IsNullOrEmpty(Name))
                    return string.Empty;
                // The wildcard flag is true only for LIKE and NOT_LIKE comparisons.
                string filterString = SQLWildcard.ParseForTSQL(Name, (Comparison == EComparison.LIKE || Comparison == EComparison.NOT_LIKE));
                // The column text is looked up by _Info and the operator text by Comparison.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", Columns[_Info], Comparisons[Comparison], filterString);
            }
            catch (System.FormatException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
            catch (ArgumentNullException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
            return string.Empty;
        }

        public override void UpdateFilterValue(string newValue)
        {
            // In LogMode, newValue changes AgentMode only when it matches a defined ECnxStates
            // name. In every case the base then receives AgentModeValue, so an unmatched string
            // never becomes the stored value.
            if (Info == ENetworkInfo.LogMode)
            {
                if (Enum.IsDefined(typeof(ECnxStates), newValue))
                    AgentMode = (ECnxStates)Enum.Parse(typeof(ECnxStates), newValue);
                base.UpdateFilterValue(AgentModeValue);
            }
            else
                base.UpdateFilterValue(newValue);
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filter"></param>
        public NetworkFilterTest(NetworkFilterTest filter)
            : base(filter)
        {
            if (filter != null)
            {
                AgentMode = filter.AgentMode;
                // Info is set after AgentMode, so its setter can sync the base value from the mode
                // that was just copied.
                Info = filter.Info;
            }
        }

        public NetworkFilterTest() : base() { }
        #endregion

        #region XmlGenerable Members
        /// <param name="sender"></param>
        /// <param name="w"></param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The AgentMode getter runs here, so in LogMode the base value is resynced before the
            // base attributes are written.
            XmlUtils.WriteAttribute(this, @"AgentMode", AgentMode, w);
            XmlUtils.WriteAttribute(this, @"Info", Info, w);
            base.ToXmlCallBack(sender, w);
        }
        #endregion

    }

}
