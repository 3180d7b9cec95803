/*
 * Groups six filter collections (identification, device ID, system, network, software, device)
 * with a start date, an end date and a time span, and round-trips them through XML. Reading first
 * fills the manager's own attributes from the node, then hands the same node to each collection.
 * Writing emits the three attributes, then each collection. Both directions use the same
 * collection order.
 */
using System;
using System.ComponentModel;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;


namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	///
	/// </summary>
	public sealed class LogFilterManager : XmlGenerable
	{
		private IdentificationFilterCollection _IdentificationFilters = new IdentificationFilterCollection();
		private SystemFilterCollection _SystemFilters = new SystemFilterCollection();
		private NetworkFilterCollection _NetworkFilters = new NetworkFilterCollection();
		private SoftwareFilterCollection _SoftwareFilters = new SoftwareFilterCollection();
		private DeviceIDFilterCollection _DeviceIDFilters = new DeviceIDFilterCollection();
		private DeviceFilterCollection _DeviceFilters= new DeviceFilterCollection();
		/// <summary>
		/// Both ends are computed at construction from separate DateTime.Now reads, so a new
		/// manager covers roughly the hour before it was created.
		/// </summary>
		private LearningDate _StartPeriod = new LearningDate( DateTime.Now.Subtract( System.TimeSpan.FromHours( 1 ) ) );
		private LearningDate _EndPeriod = new LearningDate( DateTime.Now );
		/// <summary>
		/// Has no initializer, so TimeSpan starts at its type's default value and is still passed
		/// to WriteAttribute on save.
		/// </summary>
		private DalsaVioTimeSpan _TimeSpan;

		public IdentificationFilterCollection IdentificationFilters
		{
			get
			{
				return _IdentificationFilters;
			}

			// The collection setters accept null, but ToXmlCallBack calls ToXml on every
			// collection without a null check, so a null collection makes saving throw
			// NullReferenceException.
			set
			{
				_IdentificationFilters = value;
			}
		}

		public SystemFilterCollection SystemFilters
		{
			get
			{
				return _SystemFilters;
			}

			set
			{
				_SystemFilters = value;
			}
		}

		public NetworkFilterCollection NetworkFilters
		{
			get
			{
				return _NetworkFilters;
			}

			set
			{
				_NetworkFilters = value;
			}
		}

		public SoftwareFilterCollection SoftwareFilters
		{
			get
			{
				return _SoftwareFilters;
			}

			set
			{
				_SoftwareFilters = value;
			}
		}

		public DeviceIDFilterCollection DeviceIDFilters
		{
			get
			{
				return _DeviceIDFilters;
			}

			set
			{
				_DeviceIDFilters = value;
			}
		}

		public DeviceFilterCollection DeviceFilters
		{
			get
			{
				return _DeviceFilters;
			}

			set
			{
				_DeviceFilters = value;
			}
		}

		[TypeConverter( typeof( DateTypeConverter ) )]
		public LearningDate StartPeriod
		{
			get
			{
				return _StartPeriod;
			}

			set
			{
				_StartPeriod = value;
			}
		}

		[TypeConverter( typeof( DateTypeConverter ) )]
		public LearningDate EndPeriod
		{
			get
			{
				return _EndPeriod;
			}

			set
			{
				_EndPeriod = value;
			}
		}

		public DalsaVioTimeSpan TimeSpan
		{
			get
			{
				return _TimeSpan;
			}

			set
			{
				_TimeSpan = value;
			}
		}

		/// <summary>
		/// Attributes are filled before any collection loads, and the collections load in the same
		/// order that ToXmlCallBack writes them.
		/// </summary>
		public override void FromXml( XmlNode node, XmlGenerableEvent ev )
		{
			XmlUtils.FillObjectFromXml( this, node );
			XmlUtils.CallFromXmlFor( _IdentificationFilters, node );
			XmlUtils.CallFromXmlFor( _DeviceIDFilters, node );
			XmlUtils.CallFromXmlFor( _SystemFilters, node );
			XmlUtils.CallFromXmlFor( _NetworkFilters, node );
			XmlUtils.CallFromXmlFor( _SoftwareFilters, node );
			XmlUtils.CallFromXmlFor( _DeviceFilters, node );
		}

		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			// A null StartPeriod or EndPeriod is left out, while TimeSpan is written even when it
			// holds its default.
			if ( StartPeriod != null ) XmlUtils.WriteAttribute( this, "StartPeriod", StartPeriod, w );
			if ( EndPeriod != null ) XmlUtils.WriteAttribute( this, "EndPeriod", EndPeriod, w );
			XmlUtils.WriteAttribute( this, "TimeSpan", TimeSpan, w );

			_IdentificationFilters.ToXml( w );
			_DeviceIDFilters.ToXml( w );
			_SystemFilters.ToXml( w );
			_NetworkFilters.ToXml( w );
			_SoftwareFilters.ToXml( w );
			_DeviceFilters.ToXml( w );
		}

		#region Constructor / Destructor

		public LogFilterManager()
		{
		}

		#endregion
	}
}
