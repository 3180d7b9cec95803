/*
 * Checks an IP address or subnet given as a host collection whose first entry must be a subnet.
 * The IP setter accepts only such a collection, and the validator empties any collection it
 * rejects. The first subnet entry becomes the label parameters, and those are written as the
 * IPConf XML attribute. The Default, Dns and Gate variants add no state and differ only by type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.HostConfiguration.Enums;
using DalsaVio.VelraBex.Types.HostConfiguration.Editors;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network
{
    public class TestIP : Test
	{
		private HostCollection _ip = new HostCollection();

	    #region Constructors
		// Default
		public TestIP() : base()
		{
		}

		// Copy
		public TestIP(TestIP test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			IP = null;
			// Only a copy whose first host is a subnet is kept. Otherwise the copy is emptied and
			// the default empty collection stays.
			IP = new HostCollection(test.IP);
		}
		#endregion

		#region Properties
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[TypeConverter(typeof(SubnetTypeConverter))]
		[Editor(typeof(HostCollectionTypeEditorSubnet), typeof(UITypeEditor))]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("IP/Netmask")]
		[Rank(1)]
		public HostCollection IP
		{
			get { return _ip; }
			set
			{
				if (ValidateIP(value) != null)
					_ip = value;
			}
		}

		/// <summary>
		/// Takes only the first entry into account. When it is not a subnet Host, the passed
		/// collection itself is cleared, so callers lose its contents.
		/// </summary>
		private static Host ValidateIP(HostCollection ips)
		{
			if (ips == null || ips.Count <= 0)
				return null;

			var host = ips[0] as Host;
			if (host != null && host.Type == EHostType.Subnet)
				return host;

			ips.Clear();
			return null;
		}
		#endregion

		#region private
		private string GetParameters()
		{
			Host ip = ValidateIP(_ip);
			if (ip == null)
				return string.Empty;

			string[] parts = ip.strHost.Split('/');
			if (parts == null || parts.Length != 2)
				return string.Empty;

			return parts[0] + _escapes +
				NetworkUtils.SlashToIP(ip.Mask);
		}
		#endregion

		#region Behaviour
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return GetConfParameters(GetParameters());
			}
		}
		#endregion

		#region public
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "IP", IP, w);
			// Saves the computed label next to the raw collection, so an invalid IP writes an
			// empty IPConf.
			XmlUtils.WriteAttribute(this, "IPConf", ToLabelParameters, w);
		}
		#endregion
	}

    /// <summary>
    /// Defines the variants as distinct types that share TestIP behaviour entirely.
    /// </summary>
    public class TestIPDefault : TestIP
    {
        #region Constructors
        // Default
        public TestIPDefault()
            : base()
		{
		}

        // Copy
        public TestIPDefault(TestIPDefault test)
            : base(test)
		{
		}
		#endregion
    }

    public class TestIPDns : TestIP
    {
        #region Constructors
        // Default
        public TestIPDns()
            : base()
        {
        }

        // Copy
        public TestIPDns(TestIPDns test)
            : base(test)
        {
        }
        #endregion
    }

    public class TestIPGate : TestIP
    {
        #region Constructors
        // Default
        public TestIPGate()
            : base()
        {
        }

        // Copy
        public TestIPGate(TestIPGate test)
            : base(test)
        {
        }
        #endregion
    }
}
