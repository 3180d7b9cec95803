/*
 * Defines a named access entry that pairs a rule name with a device access right, and a collection
 * that holds these entries and writes them to XML. The right is stored once in _Rights and exposed
 * two ways: Rights gives the full EDeviceAccess value, while CDDvdRights gives a two-state
 * denied/authorized view of the same field. Identity rests on Guid alone. The copy constructors
 * give every copy a fresh Guid, so a copy never equals its source under Equals. Copying a
 * collection copies each entry and binds it to the new collection.
 */
using System;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers
{
    #region Documentation
    // Individual Removable Media ACL book
    #endregion
    public class DeviceGroupAcl : ApplicationConfBase, IEquatable<DeviceGroupAcl>
    {
        #region members
        private string _RuleName = "";
        [LocalizableName("__g_column_extension__")]
        [Rank(2)]
        public string RuleName
        {
            get
            {
                return _RuleName;
            }
            set
            {
                // A null name becomes an empty string and surrounding whitespace is removed, so "
                // usb " is stored as "usb".
                _RuleName = value != null ? value.Trim() : "";
            }
        }

        private EDeviceAccess _Rights;
        [LocalizableName("__g_column_rights__")]
        [Rank(3)]
        [EnumDisplayControl(new string[] { }, typeof(EDeviceAccess), typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "__enum_denied__", "__enum_read__", "__enum_write__" }, typeof(EDeviceAccess))]
        public EDeviceAccess Rights
        {
            get
            {
                return _Rights;
            }
            set
            {
                _Rights = value;
            }
        }

        [EnumDisplayControl(new string[] { }, typeof(EDeniedAuthorized), typeof(EnumDisplayControl))]
        [LocalizableEnumTypeConverter(new[] { "__enum_denied__", "__enum_authorized__" }, typeof(EDeniedAuthorized))]
        [Rank(3)]
        ///<summary> This property is used for CD/DVD gpos.
        /// it's an &lt;EDeniedAuthorized&gt; shadow property of Rights.</summary>
        public EDeniedAuthorized CDDvdRights
        {
            get
            {
                // Every value other than Denied, Write included, reads as Read, and the setter
                // writes only Denied or Read. Setting this property when Rights was Write
                // therefore turns Write into Read.
                return _Rights == EDeviceAccess.Denied ? EDeniedAuthorized.Denied : EDeniedAuthorized.Read;
            }
            set
            {
                _Rights = value == EDeniedAuthorized.Denied ? EDeviceAccess.Denied : EDeviceAccess.Read;
            }
        }
        #endregion
        #region Basic methods
        public override string ToString()
        {
            // An empty name is shown as a single space, so ToString gives "[ ]" rather than "[]".
            string s = String.IsNullOrEmpty(RuleName) ? " " : RuleName;
            return String.Format(CultureInfo.InvariantCulture, "[{0}]", s);
        }
        #endregion

        #region ctor
        public DeviceGroupAcl()
        {
        }

        public DeviceGroupAcl(DeviceGroupAcl from, ApplicationConfBaseCollection collection)
            : base(from, collection)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            RuleName = from.RuleName;
            _Rights = from._Rights;
            // The copy takes a new Guid, so Equals, which compares only Guid, never matches it
            // with its source.
            Guid = Guid.NewGuid();
        }
        #endregion

        #region ToXml
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "RuleName", RuleName, w);
            XmlUtils.WriteAttribute(this, "State", State, w);
            XmlUtils.WriteAttribute(this, "Rights", Rights, w);
            // The right is written both by name and as its invariant-culture number, so either
            // form can be read back.
            XmlUtils.WriteAttribute(this, "RightsInt", ((int)Rights).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "Description", Description, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }
        #endregion

        #region IEquatable<DeviceGroupAcl> Members

        public bool Equals(DeviceGroupAcl other)
        {
            if (other == null)
            {
                return false;
            }

            // Two entries with the same name and rights but different Guids are not equal.
            return Guid.Equals(other.Guid);
        }

        #endregion
    }

    #region Documentation
    // Individual Removable Media ACLs book collection
    #endregion
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class DeviceGroupAclCollection : ApplicationConfBaseCollection
    {
        #region ctor
        public DeviceGroupAclCollection() { }

        public DeviceGroupAclCollection(DeviceGroupRule parent)
            : base(parent)
        {
        }

        public DeviceGroupAclCollection(DeviceGroupAclCollection from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            foreach (DeviceGroupAcl entry in from)
            {
                // Each copy is built with this new collection as its owner and gets its own Guid.
                Add(new DeviceGroupAcl(entry, this));
            }
        }
        #endregion

        #region ToXml
        public override void ToXml(XmlTextWriter writer)
        {
            XmlUtils.WriteCollectionToXml(this, writer);
        }

        #endregion

        /// <summary>
        /// Type names the element class the collection holds, and the property is hidden from the
        /// property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Type Type => typeof(DeviceGroupAcl);
    }
}
