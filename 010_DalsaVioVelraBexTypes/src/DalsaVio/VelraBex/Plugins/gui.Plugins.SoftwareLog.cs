/*
 * Filters software-log rows for the GUI: SoftwareFilter is a named group of tests kept in a
 * SoftwareFilterCollection, and each SoftwareFilterTest picks one software-log column (Info) plus
 * a value and turns them into a display label, a T-SQL condition and XML attributes. Within a
 * test, _Info, _logtype and the inherited _Name are shared state. When Info is Type, the sender
 * kind chosen in NameType is stored into _Name as "A" or "S". When Info is LogMode, the agent mode
 * goes through UpdateLogMode. Setters and some getters re-sync this state, so the order in which
 * fields are assigned matters.
 */
namespace DalsaVio.VelraBex.Plugins {
    using System;
    using System.Xml;
    using DalsaVio._Localization;
    using DalsaVio.VelraBex._Types;
    using DalsaVio._Utils;
    
    public class SoftwareFilter : LogFilterParent {
        
        public SoftwareFilter() {
            // The default name is the localized "Software Filter"; the copy constructor leaves
            // naming to the base copy.
            _Name = Messages.GetString("Software Filter");
        }
        
        public SoftwareFilter(SoftwareFilter filter) : 
                base(filter) {
        }
    }
    
    public class SoftwareFilterCollection : LogFilterCollection {
        
        public SoftwareFilterCollection(): base() {
        }
        
        public SoftwareFilterCollection(SoftwareFilterCollection filters): base(filters){
        }
        
        /// <summary>
        /// Names the element type of the collection; FromXml passes it on so each XML child is
        /// built as a SoftwareFilter.
        /// </summary>
        public override Type Type {
            get {
                return typeof(SoftwareFilter);
            }
        }
        
        /// <summary>
        /// The ev argument is not used; filling is done entirely by XmlUtils.FillCollectionFromXml
        /// with the Type above.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
            XmlUtils.FillCollectionFromXml(this, Type, node);
        }
    }
    
    public class SoftwareFilterTest : FilterTest {
        
        protected eSoftwareInfo _Info;
        
        /// <summary>
        /// Starts as agent, so choosing Info = Type without touching NameType yields the name "A".
        /// </summary>
        private eLogSoftFilter _logtype = eLogSoftFilter.agent;
        
        public SoftwareFilterTest() : base() {
        }
        
        public SoftwareFilterTest(SoftwareFilterTest filter) : base(filter){
            // _AgentMode and _logtype are copied before Info is assigned because the Info setter
            // calls UpdateNameEvent, which reads them; in the other order _Name would be
            // recomputed from the defaults.
            _AgentMode = filter._AgentMode;
            _logtype = filter._logtype;
            Info = filter.Info;
        }
        
        [LocalizableName("Type"),
         Rank(1),
         LocalizableCategory("Filter criteria", 0, 37),
         LocalizableEnumTypeConverter(new String[] {"Action", "Status", "Type", "Cnx State", "Log", "User Name"},
                                      typeof(eSoftwareInfo),
                                      typeof(GenericEnumTypeConverter)),
         EnumDisplayControl(null, typeof(eSoftwareInfo), typeof(DalsaVio._Controls.EnumDisplayControl))]
        public eSoftwareInfo Info {
            get {
                return _Info;
            }
            set {
                _Info = value;
                // Switching the column re-syncs _Name at once, e.g. setting Info to Type while
                // _logtype is server sets _Name to "S".
                UpdateNameEvent();
            }
        }
        
        [DalsaVio.ComponentModel.DynamicBrowsable((DalsaVio.ComponentModel.DynamicBrowsableAttribute.eItemState) 0),
         LocalizableName("Value"),
         Rank(3),
         LocalizableCategory("Filter criteria", 0, 37),
         LocalizableEnumTypeConverter(new String[] {"Server", "Agent"},
                                      typeof(eLogSoftFilter),
                                      typeof(GenericEnumTypeConverter)),
         EnumDisplayControl(null, typeof(eLogSoftFilter), typeof(DalsaVio._Controls.EnumDisplayControl))]
        public eLogSoftFilter NameType {
            get {
                // Reading the value also re-syncs _Name, or the log mode, with the current Info.
                UpdateNameEvent();
                return _logtype;
            }
            set {
                _logtype = value;
                // The name code is written only when Info is Type; for any other column, changing
                // NameType stores _logtype but leaves _Name alone.
                if(_Info == eSoftwareInfo.Type) {
                    if(_logtype == eLogSoftFilter.agent) {
                        _Name = "A";
                    }
                    else {
                        if(_logtype == eLogSoftFilter.server) {
                            _Name = "S";
                        }
                    }
                }
            }
        }
        
        [DalsaVio.ComponentModel.DynamicBrowsable((DalsaVio.ComponentModel.DynamicBrowsableAttribute.eItemState) 0),
         LocalizableName("Value"),
         Rank(3),
         LocalizableCategory("Filter criteria", 0, 37),
         LocalizableEnumTypeConverter(new String[] {"Normal", "Warning", "StandBy"}, typeof(DalsaVio.VelraBex._Types.eAgentMode), typeof(GenericEnumTypeConverter)),
         EnumDisplayControl(new object[0], typeof(DalsaVio.VelraBex._Types.eAgentMode), typeof(DalsaVio._Controls.EnumDisplayControl))]
        public DalsaVio.VelraBex._Types.eAgentMode AgentMode {
            get {
                UpdateNameEvent();
                return _AgentMode;
            }
            set {
                _AgentMode = value;
                // Only the LogMode column passes the agent mode on; this setter passes true, while
                // the read path through UpdateNameEvent passes false.
                if(_Info == eSoftwareInfo.LogMode)
                    UpdateLogMode(true);
            }
        }
        
        /// <summary>
        /// Maps the state into _Name: Info Type with agent gives "A", with server gives "S", and
        /// the Equals checks skip the write when the name already matches. Other columns leave
        /// _Name as is, except LogMode, which hands over to UpdateLogMode(false).
        /// </summary>
        private void UpdateNameEvent() {
            if(_Info == eSoftwareInfo.Type) {
                if(_logtype == eLogSoftFilter.agent) {
                    if(!_Name.Equals("A", StringComparison.InvariantCulture)) {
                        _Name = "A";
                    }
                }
                else {
                    if(_logtype == eLogSoftFilter.server) {
                        if(!_Name.Equals("S", StringComparison.InvariantCulture)) {
                            _Name = "S";
                        }
                    }
                }
            }
            else if(_Info == eSoftwareInfo.LogMode)
                UpdateLogMode(false);
        }
        
        [System.ComponentModel.Browsable(false)]
        public override String Label {
            get {
                try {
                    // Builds "column comparison value" from the display tables, localizing only
                    // the comparison text; on any error the exception is shown to the user and an
                    // empty label is returned.
                    return String.Format("{0} {1} {2}",
                                         sColumns[_Info],
                                         Messages.GetString(sComparisons[_Comparison] as String),
                                         _Name);
                } catch(Exception e90) { Logger.Instance.ShowException(e90, Logger.eLogMode.LOG_MSGBOX_USER); }
                return String.Empty;
            }
        }
        
        public override String ToFilterString(bool colorize) {
            try {
                // An empty or null value produces no condition, so the test contributes nothing to
                // the filter string.
                if(String.IsNullOrEmpty(_Name))
                    return String.Empty;
                // The wildcard flag is true only for LIKE and NOT_LIKE, so pattern handling
                // applies just in those two cases.
                String m = SQLWildcard.ParseForTSQL(_Name,
                                         (_Comparison == eComparison.LIKE || _Comparison == eComparison.NOT_LIKE));
                return String.Format("{0} {1} {2}", Columns[_Info], Comparisons[_Comparison], m);
            } catch(Exception e91) { Logger.Instance.ShowException(e91, Logger.eLogMode.LOG_MSGBOX_USER); }
            return String.Empty;
        }
        
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w) {
            // The three test-specific attributes are written before the base ones; NameType is
            // read from the field, so the getter's re-sync is not triggered here.
            XmlUtils.WriteAttribute(this, "NameType", _logtype, w);
            XmlUtils.WriteAttribute(this, "AgentMode", _AgentMode, w);
            XmlUtils.WriteAttribute(this, "Info", Info, w);
            base.ToXmlCallBack(sender, w);
        }
    }
}
