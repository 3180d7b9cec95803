using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Encapsulation et Héritage
    /// </summary>
    public class LogFilter : XmlGenerable
    {
        /// <summary>
        ///  Filter export file extension.
        /// </summary>
        public const string FilterExportExtension = "scef";
        #region 2) PROTECTED FIELDS (minimise their use)
        /// <summary>
        /// Filter name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected string _Name = string.Empty;

        #endregion 2) FIELDS

        #region 3) PRIVATE FIELDS (may be given a specialised accessor)

        /// <summary>
        /// Parent filter.
        /// </summary>
        private LogFilter _Parent;

        /// <summary>
        /// Filter state.
        /// </summary>
        private ELogState _State;

        /// <summary>
        /// Filter expanded.
        /// </summary>
        private bool _Expanded;

        /// <summary>
        /// Filter unique ID.
        /// </summary>
        private Guid _Guid = Guid.NewGuid();

        /// <summary>
        /// Items.
        /// </summary>
        private LogFilterCollection _Items = new LogFilterCollection();

        #endregion 3) PRIVATE FIELDS

        #region 4) PUBLIC PROPERTIES
        /// <summary>
        /// Filter observable criterium unique ID.
        /// </summary>
        [Browsable(false)]
        public Guid Guid { get { return _Guid; } }

        /// <summary>
        /// Items.
        /// </summary>
        [Browsable(false)]        
        public LogFilterCollection Items { get { return _Items; } set { _Items = value; } }

        /// <summary>
        /// Parent.
        /// </summary>        
        [Browsable(false)]        
        public LogFilter Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

       
        #endregion 4) PROPERTIES

       

        #region 5) CONSTRUCTORS

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogFilter()
        {
            // New filters start as permanent. Only filters marked Temporary are dropped when a
            // filter collection is written to XML.
            Temporary = false;
        }        
        #endregion 5c) CONSTRUCTOR

        
        #region Public properties
        /// <summary>
        /// State of filter object.
        /// </summary>        
        [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(ELogState), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { @"Enabled", @"Disabled" }, typeof(ELogState), typeof(GenericEnumTypeConverter))]
        [LocalizableCategory(@"Filter criteria", 0, "generic_action_settings")]
        [LocalizableName("__g_column_state__")]
        [Rank(0)]
        public virtual ELogState State
        {
            get { return _State; }
            set
            {
                _State = value;
            }
        }

        /// <summary>
        /// Filter criterium name.
        /// </summary>
        [LocalizableCategory("Filter criteria", 0, "generic_action_settings")]
        [LocalizableName(@"Name")]
        [Rank(1)]
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        

        /// <summary>
        /// Get the Full Filter Name
        /// </summary>
        [Browsable(false)]
        public virtual string Label
        {
            // The base label is just the name. Test filters override it to show column, comparison
            // and value.
            get { return _Name; }
        }

        /// <summary>
        /// Display filter expanded in tool tip
        /// </summary>
        [Browsable(false)]
        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; }
        }

        /// <summary>
        /// Filter criterium module type name.
        /// </summary>        
        [Browsable(false)]
        public virtual string FilterLogType
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Is_a temporary filter
        /// </summary>
        [Browsable(false)]
        public bool Temporary { get; set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Generate a string from filter object.
        /// Usefull for requests.
        /// </summary>        
        public virtual string ToFilterString(bool colorize)
        {
            // A plain filter has no condition of its own. Its string is only its children's
            // conditions, joined with AND.
            return Items.ToFilterString(FilterTest.And, colorize);
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        public LogFilter(LogFilter filter)
        {
            // This constructor is also what LogFilterCollection.Clone calls through Activator,
            // with the filter's runtime type.
            if (filter == null) throw new ArgumentNullException("filter");

            Temporary = filter.Temporary;
            _Name = filter.Name;
            _State = filter.State;
            Expanded = filter.Expanded;
            // Clone rebuilds every child through its own copy constructor, so the copy shares no
            // child objects with the source.
            Items.Clone(filter.Items);
            // Cloned children come out with no parent, because the copy constructor does not copy
            // Parent. They are pointed at this copy here.
            foreach (object o in Items)
                ((LogFilter)o).Parent = this;
        }

        #endregion
                
        #region XmlGenerable Members

        /// <summary>
        /// XInitializeModule from the xml generable.
        /// </summary>
        /// <param name="node"></param>        
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = @"System.Xml.XmlNode")]
        protected virtual void OnAfterFillObjectFromXml(XmlNode node) { }


        /// <summary>
        /// InitializeModule using xml generable.
        /// </summary>
        /// <param name="node"></param>        
        /// <param name="ev"></param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {            
            // Own attributes are filled first, then the subclass hook, then the children. Children
            // read from XML have no parent, so the links are set last.
            XmlUtils.FillObjectFromXml(this, node);
            OnAfterFillObjectFromXml(node);
            XmlUtils.CallFromXmlFor(Items, node);            
            // Null children are skipped, so a child that failed to load does not stop the parent
            // links of the others.
            if (Items != null)
                foreach (LogFilter filter in Items)
                    if (filter != null) filter.Parent = this;
        }

        /// <summary>
        /// ToXml from the xml generable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="w"></param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Only Name, State and Expanded are written. Guid and Temporary are not saved, so a
            // reloaded filter gets a fresh Guid and is permanent.
            XmlUtils.WriteAttribute(this, @"Name", Name, w);
            XmlUtils.WriteAttribute(this, @"State", State, w);
            XmlUtils.WriteAttribute(this, @"Expanded", Expanded, w);
            // Writing the children also removes temporary children from the live collection, not
            // just from the output.
            Items.ToXml(w);
        }
        #endregion    
    }
}
