/*
 * Network entity made of a name and a host collection of IP addresses, read from and written to
 * XML, and ordered by the text of its addresses. IPAddress and IPAddressSimple expose the same
 * field and differ only in their editing, display and diff attributes, so setting either one
 * replaces both.
 */
namespace DalsaVio.VelraBex._Types
{
    using Microsoft.Win32;
    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Xml;

    public class NetworkIdentifier : skEntity, System.IComparable<NetworkIdentifier>
    {
        /// <summary>
        /// Starts as an empty collection, so IPAddress is non-null unless a caller assigns null.
        /// </summary>
        private HostCollection _IPAddress = new HostCollection();

        public NetworkIdentifier()
        {
        }

        [LocalizableName("__g_column_name__"), Browsable(true)]
        public override string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }
        [SkyDiffKey(SkyDiffKeyAttribute.eDiffProperty.convertible), TypeConverter(typeof(HostCollectionTypeConverter)), Editor(typeof(HostCollectionTypeEditorNetwork), typeof(UITypeEditor))]
        public HostCollection IPAddress
        {
            get
            {
                return this._IPAddress;
            }
            set
            {
                this._IPAddress = value;
            }
        }
        [Editor(typeof(HostCollectionTypeEditorMaster), typeof(UITypeEditor)), LocalizableName("__g_column_ip__"), TypeConverter(typeof(HostCollectionTypeConverter))]
        public HostCollection IPAddressSimple
        {
            get
            {
                return this._IPAddress;
            }
            set
            {
                this._IPAddress = value;
            }
        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            // The object's own fields are filled from the node first, then the host collection
            // reads its entries from the same node.
            XmlUtils.CallFromXmlFor(this.IPAddress, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {   
            // Name goes out as an attribute before the host collection writes its address entries.
            XmlUtils.WriteAttribute(this, "Name", this.Name, w);
            this.IPAddress.ToXml(w);

        }

        /// <summary>
        /// Culture-sensitive comparison of the address text without type, so two identifiers with
        /// the same addresses compare equal whatever their names; a null other throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(NetworkIdentifier other)
        {
            // Compare on IP
            return IPAddress.ToStringWithoutType().CompareTo(other.IPAddress.ToStringWithoutType());
        }
    }
}
