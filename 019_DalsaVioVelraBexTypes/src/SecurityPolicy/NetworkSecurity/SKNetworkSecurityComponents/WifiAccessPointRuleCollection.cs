using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents
{
    /// <summary>
    /// WifiAccessPointRuleCollection.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wifi")]
    public class WifiAccessPointRuleCollection : RuleCollection, IGroup, IEquatable<IGroup>, IGuidIdentifiable, IIdBrowsable
    {
        #region --------------------------------- Fields & Props

        [Browsable(false)]
        private static readonly Color EnabledColor = Colors.OK;
        [Browsable(false)]
        private static readonly Color DisabledColor = Colors.Failure;
        /// <summary>
        /// Gets the StateColor.
        /// </summary>
        /// <value>The state color.</value>
        [Browsable(false)]
        public Color StateColor =>
            State == EEnableState.Disabled ? DisabledColor :
            State == EEnableState.Enabled ? EnabledColor : Colors.ControlText;

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        [LocalizableName("__g_column_group__")]
        public string Name
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public EEnableState State
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IGroupCollection ParentCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public override Type Type => typeof(WifiAccessPointRule);

        /// <summary>
        /// Gets or sets the accessor for the list of WifiAccessPointRule object to export.
        /// The only purpose of this accessor is to translate strings inside the Wifi Access Point Rules.
        /// </summary>
        /// <value>The accessor.</value>
        [LocalizableCategory("Rules")]
        [Browsable(false)]
        public XmlGenerableCollection EventLoggerListAccessor => this;
        #endregion

        #region --------------------------------- Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiAccessPointRuleCollection"/> class.
        /// </summary>
        public WifiAccessPointRuleCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WifiAccessPointRuleCollection"/> class.
        /// </summary>
        /// <param name="wifiAccessPointRuleCollection">The wifi access point rule collection.</param>
        /// <exception cref="System.ArgumentNullException">wifiAccessPointRuleCollection</exception>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "wifi")]
        public WifiAccessPointRuleCollection(WifiAccessPointRuleCollection wifiAccessPointRuleCollection)
        {
            if (wifiAccessPointRuleCollection == null)
                throw new ArgumentNullException(nameof(wifiAccessPointRuleCollection));

            // Name, State and the rules are copied. ParentCollection keeps its default, and Guid
            // gets a new value from its initializer, so a DeepCopy never equals its source under
            // Equals.
            Name = wifiAccessPointRuleCollection.Name;
            State = wifiAccessPointRuleCollection.State;
            
            foreach (WifiAccessPointRule f in wifiAccessPointRuleCollection)
            {
                // Each rule is copied rather than shared, and the copy is tied to this new group.
                // Add sets ParentGroup again, so the initializer only matters to the copy before
                // it is added.
                WifiAccessPointRule t = new WifiAccessPointRule(f) { ParentGroup = this };

                Add(t);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">rule</exception>
        /// <exception cref="System.ArgumentException"></exception>
        public override void Add(object value)
        {
            // Anything that is not a Rule, null included, is rejected here, so every stored item
            // can be given a ParentGroup below.
            if (!(value is Rule rule))
                throw new ArgumentNullException(nameof(value));

            // Rules are keyed by Guid. A copy made with the same Guid as a rule already present is
            // refused, so callers must give copies a fresh Guid or add them to a different
            // collection.
            if (Rules.Any(r => r.Guid == rule.Guid))
                throw new ArgumentException(Messages.GetString("Duplicate_Rule", true), nameof(value));

            // Add to the collection
            base.Add(value);

            // Update parent
            rule.ParentGroup = this;
        }

        /// <summary>
        /// Writes information to xml file
        /// </summary>
        /// <param name="sender">The object that call the function</param>
        /// <param name="w">The text writter</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The base attributes go first, then State, Name and Guid. FromXml relies on the base
            // to read these back.
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }

        /// <summary>
        /// Converts a WifiAccessPointRuleCollection object to an xml file
        /// </summary>
        /// <param name="writer">XmlTextWriter in use for the serialization in an xml file</param>
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void ToXml(XmlTextWriter writer)
        {
            try
            {
                // The this == null test never holds in C#, so only a null writer returns early.
                if (this == null || writer == null)
                    return;

                writer.WriteStartElement(GetType().Name);

                // A failure while writing attributes is logged and the element is still filled and
                // closed. This keeps the surrounding document well formed.
                try
                {
                    ToXmlCallBack(this, writer);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex);
                }

                // Items that are not IXmlGenerable are skipped without notice. One rule that fails
                // is logged and does not stop the rest.
                foreach (object rule in this)
                {
                    try
                    {
                        // Cast into IXmlGenerable and generate the xml file
                        (rule as IXmlGenerable)?.ToXml(writer);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
                }
                // This is reached only when the start element was written, so start and end stay
                // paired unless an exception escapes the loop itself.
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString() => 
            string.Format(CultureInfo.InvariantCulture, "[Wifi Access Point Rule Collection][Guid: {0}]", Guid);

        /// <summary>
        /// Loads the collection from xml.
        /// </summary>
        /// <param name="node">The xml Node.</param>
        /// <param name="ev">The xml events.</param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);

            // Loading can create rules without going through Add, so the parent link is restored
            // for each rule after the base has read them.
            Rules.ForEach(r => r.ParentGroup = this);
        }

        #endregion

        #region IGroup Members

        /// <summary>
        /// Two groups are equal only by Guid. Name, State and the rules are not compared, and other
        /// group types never match.
        /// </summary>
        public bool Equals(IGroup other)
        {
            var t = other as WifiAccessPointRuleCollection;
            if (t == null)
                return false;

            return Guid.Equals(t.Guid);
        }

        /// <summary>
        /// The copy has a new Guid, as described for the copy constructor.
        /// </summary>
        public IGroup DeepCopy() => new WifiAccessPointRuleCollection(this);

        public RuleCollection RuleCollection => this;
        public string DefaultRuleName => string.Empty;

        /// <summary>
        /// A fresh Guid is made for every instance. Loading from XML is expected to overwrite it.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        #endregion
    }
}
