using System;
using System.Xml;
using DalsaVio._Utils;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.RuleUtilities;
namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents
{
    /// <summary>
    /// <para>Represents a kernel component</para>
    /// </summary>
    public sealed class KernelRule : Rule
    {
        private string _driverName = string.Empty;
        private string _driverHashCode = string.Empty;
        private EKernelRight _Right;

        public KernelRule()
            :base()
        {
        }
        /// <summary>
        /// driverName must not be null, but hash may be.
        /// </summary>
        public KernelRule(string driverName, string hash)
            :base()
        {
            if (driverName == null)
                throw new ArgumentNullException("driverName");
            DriverHashCode = hash;
            // Only the file-name part of a path is stored, and the backslash before it is kept.
            // For example, "C:\drivers\x.sys" gives "\x.sys". A name with no backslash, or one
            // only at index 0, is stored unchanged.
            int i = driverName.LastIndexOf("\\",StringComparison.Ordinal);
            DriverName = ((i > 0) ? driverName.Substring(i) : driverName);
        }
        public KernelRule(KernelRule from)
            : base(from)
        {
            if (from == null)
                throw new ArgumentNullException("from");
            _driverName = from._driverName;
            _driverHashCode = from.DriverHashCode;
            _Right = from._Right;
            // The log settings get their own RuleLid instance, so editing the clone's logging does
            // not alter the original.
            _Lid = new RuleLid(from._Lid);
        }
        /// <summary>
        /// <para>Gets/sets the name of this kernel rule, which is the checksum of the driver.</para>
        /// </summary>
        public override string RuleName
        {
            get { return _driverHashCode; }
            set { _driverHashCode = value; }
        }
        /// <summary>
        /// <para>Gets/sets the filename of the driver</para>
        /// </summary>
        [LocalizableName("__g_column_name__")]
        [Rank(2)]
        public string DriverName
        {
            get { return _driverName; }
            set { _driverName = value; }
        }
        /// <summary>
        /// <para>Gets/sets the checksum of the driver</para>
        /// </summary>
        [LocalizableName("__g_column_checksum__")]
        [Rank(3)]
        public string DriverHashCode
        {
            get { return _driverHashCode; }
            set { _driverHashCode = value; }
        }
        /// <summary>
        /// <para>Gets/sets the authorization of the driver</para>
        /// </summary>
        [LocalizableName("__g_column_loading__")]
        [Rank(4)]
        [EnumDisplayControl(new String[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, false)]
        [LocalizableEnumTypeConverter(new string[] {"Trusted", "Blocked" }, typeof (EKernelRight), typeof (GenericEnumTypeConverter))]
        public EKernelRight Right
        {
            get { return _Right; }
            set { _Right = value; }
        }
        /// <summary>
        /// <para>Gets/sets the Log informations</para>
        /// </summary>
        [LocalizableName("__g_column_log__")]
        [Rank(5)]
        [TypeConverter(typeof(RuleLidTypeConverter))]
        [Editor(typeof(RuleLidTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizableCategory("__g_column_log__", 3, "generic_data_file_log")]
        public RuleLid Lid
        {
            get { return _Lid; }
            set { _Lid = value; }
        }
        /// <summary>
        /// <para>Implements <see cref="Rule.CompareTo"/></para>
        /// </summary>
        public override int CompareTo(Rule rule)
        {
            // A rule that is not a KernelRule becomes null here and therefore compares as greater.
            return CompareTo(rule as KernelRule);
        }
        /// <summary>
        /// <para>Implements <see cref="CompareTo(Rule)"/></para>
        /// </summary>
        public int CompareTo(KernelRule from)
        {
            // Rules are ordered and matched only by checksum, using an ordinal, case-sensitive
            // comparison. Two rules for differently named drivers with the same hash compare
            // equal.
            if (from != null)
                return String.Compare(_driverHashCode, from._driverHashCode, StringComparison.Ordinal);
            return (1);
        }
        /// <summary>
        /// <para>Formats the rule as a string</para>
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} Hash={1}", base.ToString(), _driverHashCode);
        }
        /// <summary>
        /// <para>Initializes (or reinitializes) the rule from a node of a document</para>
        /// </summary>
        /// <param name="node">Node that provides rule data</param>
        /// <param name="ev">Event occuring where it is called</param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Fills the rule's properties from the node first, then lets Lid read its own part of
            // the same node.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.Lid, node);
        }
        /// <summary>
        /// <para>Called when framework generate an xml file </para>
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Rank", Rank, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "DriverName", DriverName, w);
            XmlUtils.WriteAttribute(this, "DriverHashCode", DriverHashCode, w);
            XmlUtils.WriteAttribute(this, "Right", Right, w);
            // Right is written twice, once by name and once as its integer value. Readers may rely
            // on either attribute, so both must be kept in step.
            XmlUtils.WriteAttribute(this, "RightInt", ((int) Right).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "Rid", Rid, w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            Lid.ToXml(w);
        }
        /// <summary>
        /// Creates a new object that is a copy of this instance.
        /// </summary>
        /// <returns>A clone of this instance</returns>
        public override Rule Clone()
        {
            // Goes through the copy constructor, so the clone's Lid is a separate instance.
            return (new KernelRule(this));
        }
    }
}
