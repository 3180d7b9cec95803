/*
 * Filters system-log rows in the same shape as the software-log version: SystemFilter groups tests
 * in a SystemFilterCollection, and each SystemFilterTest selects a system-log column (Info) and a
 * value, then renders a label, a T-SQL condition and XML attributes. There is no sender mapping
 * here. The only coupling is that the LogMode column keeps the agent mode in step through
 * UpdateLogMode. It is called with false on reads and on column changes, and with true when the
 * agent mode is set.
 */
namespace DalsaVio.VelraBex.Plugins {
    using System;
    using System.Xml;
    using System.Data;
    using DalsaVio._Localization;
    using DalsaVio.VelraBex._Types;
    using DalsaVio._Utils;
    
    public class SystemFilter : LogFilterParent {
        
        public SystemFilter() {
            // The default name is the localized "System Filter".
            _Name = Messages.GetString("System Filter");
        }
        
        public SystemFilter(SystemFilter filter) : 
                base(filter) {
        }
    }
    
    public class SystemFilterCollection : LogFilterCollection {
        
        public SystemFilterCollection(): base() {
        }
        
        public SystemFilterCollection(SystemFilterCollection filters): base(filters){
        }
        
        public override Type Type {
            get {
                return typeof(SystemFilter);
            }
        }
        
        public override void FromXml(XmlNode node, XmlGenerableEvent ev) {
            // ev is unused; each XML child is built as a SystemFilter, the type named by the Type
            // property.
            XmlUtils.FillCollectionFromXml(this, Type, node);
        }
    }
    
    public class SystemFilterTest : FilterTest {
        
        protected eSystemInfo _Info;
        
        public SystemFilterTest() : base() {
        }
        
        public SystemFilterTest(SystemFilterTest filter) : base(filter) {
            // _AgentMode is copied before Info so that, when the copied column is LogMode, the
            // Info setter's UpdateLogMode call sees the copied mode.
            _AgentMode = filter._AgentMode;
            Info = filter.Info;
        }
        
        [EnumDisplayControl(null, typeof(eSystemInfo), typeof(DalsaVio._Controls.EnumDisplayControl)),
         LocalizableCategory("Filter criteria", 0, 37),
         LocalizableName("Type"),
         Rank(1),
         LocalizableEnumTypeConverter(new String[] {"Action", "Status", "Source", "Destination", "Option", "User Name", "Cnx State", "RID"},
                                      typeof(eSystemInfo),
                                      typeof(GenericEnumTypeConverter))]
        public eSystemInfo Info {
            get {
                return _Info;
            }
            set {
                _Info = value;
                // Choosing the LogMode column syncs right away with false, as the getter does.
                if(_Info == eSystemInfo.LogMode)
                    UpdateLogMode(false);
            }
        }
                
        [EnumDisplayControl(new object[0], typeof(DalsaVio.VelraBex._Types.eAgentMode), typeof(DalsaVio._Controls.EnumDisplayControl)),
         DalsaVio.ComponentModel.DynamicBrowsable((DalsaVio.ComponentModel.DynamicBrowsableAttribute.eItemState) 0),
         Rank(3),
         LocalizableCategory("Filter criteria", 0, 37),
         LocalizableEnumTypeConverter(new String[] {"Normal", "Warning", "StandBy"}, typeof(DalsaVio.VelraBex._Types.eAgentMode), typeof(GenericEnumTypeConverter)),
         LocalizableName("Value")]
        public DalsaVio.VelraBex._Types.eAgentMode AgentMode {
            get {
                // Only the LogMode column syncs before returning; for other columns the stored
                // field is returned untouched.
                if(_Info == eSystemInfo.LogMode)
                    UpdateLogMode(false);
                return _AgentMode;
            }
            set {
                _AgentMode = value;
                if(_Info == eSystemInfo.LogMode)
                    UpdateLogMode(true);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public override String Label {
            get {
                try {
                    // Gives "column comparison value", localizing only the comparison word; an
                    // error is shown to the user and yields an empty label.
                    return String.Format("{0} {1} {2}",
                                         sColumns[_Info],            
                                         Messages.GetString(sComparisons[_Comparison] as string),
                                         _Name);
                } catch(Exception e90) { Logger.Instance.ShowException(e90, Logger.eLogMode.LOG_MSGBOX_USER); }
                return String.Empty;
            }
        }
        
        public override String ToFilterString(bool colorize) {
            try {
                // With no value the test contributes nothing to the filter string.
                if(String.IsNullOrEmpty(_Name))
                    return String.Empty;
                // Wildcard handling is requested only for LIKE and NOT_LIKE comparisons.
                String m = SQLWildcard.ParseForTSQL(_Name,
                                         (_Comparison == eComparison.LIKE || _Comparison == eComparison.NOT_LIKE));
                return String.Format("{0} {1} {2}", Columns[_Info], Comparisons[_Comparison], m);
            } catch(Exception e91) { Logger.Instance.ShowException(e91, Logger.eLogMode.LOG_MSGBOX_USER); }
            return String.Empty;
        }
        
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w) {
            // Attributes are written before the base ones; system tests have no NameType
            // attribute.
            XmlUtils.WriteAttribute(this, "AgentMode", _AgentMode, w);
            XmlUtils.WriteAttribute(this, "Info", Info, w);
            base.ToXmlCallBack(sender, w);
        }
    }
}
