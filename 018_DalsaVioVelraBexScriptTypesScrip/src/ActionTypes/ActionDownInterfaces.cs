/*
 * Models a script action that holds a whitelist or blacklist choice together with a collection of
 * network interfaces. An editor fills both properties, and they feed three outputs: a short tree
 * label, a compact colon-separated parameter string, and the XML written by ToXmlCallBack. FromXml
 * rebuilds the object by filling its properties from the node and then handing the same node to
 * the interface collection, so reading restores what writing produced.
 */
using System;
using System.Text;
using System.Globalization;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    public class ActionDownInterfaces : Action
    {
        /// <summary>
        /// Holds whether the interface list is treated as a whitelist or a blacklist; its integer
        /// value leads the parameter string.
        /// </summary>
        private EWhitelistBlacklist _ListType;
 
        #region Public Properties
        [EnumDisplayControl(typeof(EWhitelistBlacklist), true)]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "__enum_whitelist__",
                "__enum_blacklist__"
            },
            typeof(EWhitelistBlacklist),
            typeof(GenericEnumTypeConverter))]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Type")]
        [Rank(1)]
        public EWhitelistBlacklist ListType
        {
            get { return _ListType; }
            set { _ListType = value; }
        }

        /// <summary>
        /// Starts non-null, and the property setter never replaces it with null, so Count and
        /// enumeration below can use it without a null check.
        /// </summary>
        private NetInterfaceCollection _interfaceCollection = new NetInterfaceCollection();

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [Editor(
            "DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors.MultiNetInterfaceUIEditor, DalsaVio.VelraBex.PluginArea, PublicKeyToken=52d66d70ab8a351a",
            typeof(UITypeEditor))]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("Values")]
        [Rank(2)]
        public NetInterfaceCollection InterfaceCollection
        {
            get { return _interfaceCollection; }
            set
            {
                // A null assignment is ignored and the current collection is kept, so the property
                // never returns null.
                if (value != null)
                {
                    _interfaceCollection = value;
                }
            }
        }
        #endregion
        
        #region Public Methods
        public ActionDownInterfaces()
        {
        }

        /// <summary>
        /// Builds a new collection from the source's collection rather than sharing the source's
        /// reference, so editing the copy's list does not change the original's list object.
        /// </summary>
        public ActionDownInterfaces(ActionDownInterfaces action) : base(action)
        {
            _ListType = action._ListType;
            _interfaceCollection = new NetInterfaceCollection(action._interfaceCollection);
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                // For example, two interfaces give the list type name, a colon, 2 and the shared
                // interface label. The result is never empty, so the base Label always shows it
                // after the action name.
                return string.Format(CultureInfo.InvariantCulture,
                    "{0}:{1} {2}",
                    ListType,
                    _interfaceCollection.Count,
                    NetInterfaceCollection._netInterfaceLabel);
            }
        }

        /// <summary>
        /// Gets srx parameters for Action
        /// </summary>
        [Browsable(false)]
        [VelraBex.Types.SkyDiffBrowsable(false)]
        string srxConfParameters
        {
            get
            {                
                // The capacity is only a starting size guess of about eight characters per
                // interface; the builder grows if names are longer.
                StringBuilder sb = new StringBuilder(_interfaceCollection.Count * 8 + 1);
                sb.Append(((int)ListType).ToString(CultureInfo.InvariantCulture));

                foreach (NetInterfaceInfo interfaceInfo in _interfaceCollection)
                {
                    // Each interface name is appended after a colon; for names eth0 and eth1 the
                    // result is the list type's integer followed by ":eth0:eth1", and an empty
                    // collection yields the integer alone.
                    sb.AppendFormat(CultureInfo.InvariantCulture, ":{0}", interfaceInfo.Name);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets an object from an configuration xml object.
        /// </summary>
        /// <param name="node">Root node of your configuration.</param>
        /// <param name="ev"><see cref="XmlGenerableEvent">XmlGenerableEvent</see> object associated.</param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(_interfaceCollection, node);
        }

        /// <summary>
        /// Saves the
        /// <see cref="ActionDownInterfaces"/> object to disk.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="w"><see cref="XmlTextWriter">XmlTextWriter</see> object where data has to be written into.</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class code
            base.ToXmlCallBack(sender, w);

            // Now write whatever you need
            XmlUtils.WriteAttribute(this, "ListType", ListType, w);
            // Writes the flattened parameter string next to the structured attributes, so a reader
            // can use either form.
            XmlUtils.WriteAttribute(this, "srxParam", srxConfParameters, w);
            // Keep this after the attribute writes, because an XmlTextWriter cannot add attributes
            // to an element once child content has been written.
            _interfaceCollection.ToXml(w);
        }
        #endregion
    }
}
