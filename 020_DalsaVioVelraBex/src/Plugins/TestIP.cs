/*
 * Defines tests on an IP subnet held in a HostCollection, plus TestIPDefault, a subclass that adds
 * nothing. ValidateIP is the shared check. The IP setter only replaces the collection when its
 * first entry is a Subnet host, and GetParameters runs the same check before splitting that host
 * into address and mask for label and configuration output. XML output adds the collection as an
 * IP attribute after the base attributes.
 */
using System;
using System.ComponentModel;

using System.Drawing.Design;
using System.Xml;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Localization;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
    public class TestIP : Test
    {
        #region Members

        private HostCollection _ip = new HostCollection(); // we don't want Property Editor to recreate a new instance each time

        #endregion // Members

        #region Constructors

        public TestIP()
            : base()
        {
            // Initialization.
        }

        public TestIP(TestIP test)
            : base(test)
        {
            // Copy.
            IP = null;
            // Accepted only if the source's first entry is a Subnet host. Otherwise ValidateIP
            // clears the new collection, and _ip stays the empty one from the field initializer.
            IP = new HostCollection(test.IP);
        }

        #endregion // Constructors

        #region Properties

        [LocalizableName("IP/Netmask")]
        [LocalizableCategory("Properties", 0x00, 0x25)]
        [Rank(0x01)]
        [Editor(typeof(HostCollectionTypeEditorSubNet), typeof(UITypeEditor))]
        [TypeConverter(typeof(SubnetTypeConverter))]
        public HostCollection IP
        {
            get
            {
                return _ip;
            }

            // Rejected values are not stored. Null or empty collections are ignored, and a
            // collection whose first entry is not a Subnet host is also cleared by ValidateIP.
            set
            {
                Host host = ValidateIP(value);
                if (host != null)
                {
                    _ip = value;
                }
            }
        }

        /// <summary>
        /// Only the first entry is checked; later entries are not inspected.
        /// </summary>
        private Host ValidateIP(HostCollection ips)
        {
            if (ips == null || ips.Count <= 0)
            {
                return null;
            }

            Host host = ips[0] as Host;
            if (host != null && host.Type == eHostType.Subnet)
            {
                return host;
            }

            // Clears the collection that was passed in. When GetParameters calls this, that is _ip
            // itself, so reading the parameters can empty the stored collection.
            ips.Clear();
            return null;
        }

        private string GetParameters()
        {
            try
            {
                Host host = ValidateIP(_ip);
                if (host == null)
                {
                    return string.Empty;
                }
                
                string[] tokens = host.strHost.Split('/');
                if (tokens == null || tokens.Length != 2)
                {
                    return string.Empty;
                }

                // Keeps the address part from strHost, takes the mask from host.Mask through
                // NetworkUtils.SlashToIP, and joins the two with the separator.
                return tokens[0] + TestIP._escapes + NetworkUtils.SlashToIP(host.Mask);
            }
            catch (Exception e)
            {
                // Errors are logged, and the method falls back to an empty string.
                Logger.Instance.ShowException(e);
            }

            return string.Empty;
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return GetConfParameters(GetParameters()); }
        }

        [Browsable(false)]
        public override string ToConfParameters
        {
            get { return GetConfParameters(GetParameters()); }
        }

        #endregion Properties
        #region XML Members

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class first.
            base.ToXmlCallBack(sender, w);

            // write specific attributes
            XmlUtils.WriteAttribute(this, "IP", IP, w);
        }

        #endregion // XML Members
    }

    #region Template

    /// <summary>
    /// Template type with no behavior of its own; copying goes through TestIP's constructor.
    /// </summary>
    public class TestIPDefault : TestIP
    {
        // Constructors
        public TestIPDefault() : base() { }
        public TestIPDefault(TestIPDefault test) : base(test) { }
        // No distinctions here.
    }

    #endregion // Template
}
