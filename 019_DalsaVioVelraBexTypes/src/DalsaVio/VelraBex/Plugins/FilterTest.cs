/*
 * Serves as the shared base for single-column log filter tests. It owns the lookup tables that map
 * a log column enum value to a bracketed SQL column name, a comparison to a SQL operator, and
 * either one to a localization key for display text. The static constructor fills the three
 * Hashtables through InitializeFilterText before any member is used, and subclasses read them in
 * ToFilterString and Label. Each instance holds its chosen comparison and an agent mode, while the
 * filter value lives in Name. The Name setter goes through the overridable UpdateFilterValue. XML
 * output writes the comparison before the base attributes.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Resources;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Filters on a monitoring log on a source, destination and/or an option field.
	/// </summary>
	public abstract class FilterTest : LogFilter
	{
		#region Constants

		public const string DBSystem     = "vw_SystemLog";
		public const string DBNetwork    = "vw_NetworkLog";
		public const string DBSoftware   = "vw_SoftwareLog";
		public const string DBIdentification = "db_identification";
		public const string DBMediaLog      = "vw_MediaLog";
		public const string DBMediaId        = "db_MediaID";
		/// <summary>
		/// Same text as the category given to the property attributes of these filters.
		/// </summary>
		public const string Properties   = "Filter criteria";
		/// <summary>
		/// IFFilter.ToFilterString joins child clauses with And or Or. IfAnd, IfOr and IfNot are
		/// the names IFFilter gives its three conditions.
		/// </summary>
		public const string And          = "AND";
		public const string Or           = "OR";
		public const string IfAnd        = "IF AND";
		public const string IfOr         = "IF OR";
		public const string IfNot        = "IF NOT";
		/// <summary>
		/// Display texts for the comparisons. MonitoringLabels passes them to Messages.GetString as
		/// keys.
		/// </summary>
		public const string TextLike     = "contains";
		public const string TextNotLike  = "doesn't contain";
		public const string TextEquals   = "is";
		public const string TextNotEquals = "is not";
		/// <summary>
		/// SQL operators that Comparisons returns to ToFilterString for each comparison.
		/// </summary>
		public const string SqlLike      = "LIKE";
		public const string SqlNotLike   = "NOT LIKE";
		public const string SqlEquals    = "=";
		public const string SqlNotEquals = "<>";
		/// <summary>
		/// Bracketed column names that form the values of the Columns table and are put straight
		/// into the generated SQL.
		/// </summary>
		public const string Id = "[id]";
		public const string LTimestamp = "[ltimestamp]";
		public const string Action = "[action]";
		public const string Status = "[status]";
		public const string Source = "[source]";
		public const string Destination = "[dest]";
		public const string Option = "[option]";
		public const string Rid = "[rid]";
		public const string Metadata = "[metadata]";
		public const string IPDst = "[ipdst]";
		public const string IPSrc = "[ipsrc]";
		public const string Code = "[code]";
		public const string Proto1 = "[proto1]";
		public const string Proto2 = "[proto2]";
		public const string Type = "[type]";
		public const string ModName = "[modname]";
		public const string Log = "[log]";
		
		public const string Dest1 = "[Dest1]";
		/// <summary>
		/// The second destination column.
		/// </summary>
		public const string Dest2 = "[Dest2]";
		public const string Size = "[Size]";
		public const string ClassId = "[ClassID]";
		public const string EnrollmentState = "[EnrollmentState]";
		public const string OwnerName = "[OwnerName]";
		public const string UserName = "[UserName]";
		/// <summary>
		/// LogMode filters compare against this column using the integer text of the agent mode
		/// (see AgentModeValue).
		/// </summary>
		public const string LogMode = "[cnx_state]";
		public const string MD5 = "[MD5]";
		public const string VendorId = "[VendorID]";
		public const string ProductId = "[ProductID]";
		public const string SerialId = "[SerialID]";
		public const string VendorName = "[VendorName]";
		public const string ProductName = "[ProductName]";
		public const string Index = "[index]";
		public const string IP = "[IP]";
		public const string HostId = "[HostId]";
		public const string HostName = "[HostName]";
		
		/// <summary>
		/// The AD entry of each info enum, including the older identification enum, maps to this
		/// column.
		/// </summary>
		public const string LDAP = "[LDAP]";
		
		#endregion

		#region Variables
		/// <summary>
		/// Keys are boxed enum values of several enum types. A boxed enum equals only a value of
		/// its own enum type, so ESystemInfo.Action and EDeviceInfo.Action stay separate keys even
		/// if their numbers match.
		/// </summary>
		private static Hashtable _Columns;
		private static Hashtable _Comparisons;
		/// <summary>
		/// Holds localization keys for both comparisons and columns; MonitoringLabels reads it.
		/// </summary>
		private static Hashtable _MonitoringLabels;
		
		/// <summary>
		/// Selected comparison, starting at the zero value of EComparison.
		/// </summary>
		EComparison _Comparison;
		
		#endregion
		
		#region Constructor

		// suppressed because simple assignation
        [SuppressMessage("Microsoft.Performance",
                         "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static FilterTest()
		{
			// The tables must exist before InitializeFilterText writes into them. The static
			// constructor runs before any static member or first instance, so subclasses always
			// find them filled.
			_Columns      = new Hashtable();
			_Comparisons  = new Hashtable();
			_MonitoringLabels = new Hashtable();
			InitializeFilterText();
		}

        [SuppressMessage("Microsoft.Design",
                         "CA1051:DoNotDeclareVisibleInstanceFields")]
		protected DalsaVio.VelraBex.Types.Monitoring.Logs.ECnxStates _AgentMode = DalsaVio.VelraBex.Types.Monitoring.Logs.ECnxStates.Normal;

		protected FilterTest() : base()
		{ }

		/// <summary>
		/// At this level only the comparison is copied, after a null source is rejected.
		/// </summary>
		protected FilterTest(FilterTest filter) : base(filter)
		{
			if (filter == null)
			{
				throw new ArgumentNullException("filter");
			}
			_Comparison = filter.Comparison;
		}
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Returns the shared table itself, so writing through it changes the lookups for every
		/// filter.
		/// </summary>
		public static Hashtable Columns
		{
			get
			{
				return _Columns;
			}
		}
		
		public static Hashtable Comparisons
		{
			get
			{
				return _Comparisons;
			}
		}
		
		
		
		/// <summary>
		/// The value must be a key set in InitializeFilterText; an unregistered key yields null,
		/// and ToString then throws NullReferenceException. The key found is localized, so
		/// EComparison.EQUALS gives the localized text for "is".
		/// </summary>
		public static string MonitoringLabels(Enum value)
		{
			return Messages.GetString(_MonitoringLabels[value].ToString(), true);
		}

		/// <summary>
		/// Assignments overwrite by key, so calling this again leaves the tables as they were. A
		/// new info enum value needs a Columns entry for ToFilterString and a _MonitoringLabels
		/// entry for Label.
		/// </summary>
		public static void InitializeFilterText()
		{
			_Columns[ESystemInfo.Action] = Action;
			_Columns[ESystemInfo.Status] = Status;
			// All four source variants filter on the same [source] column; only their label keys
			// differ.
			_Columns[ESystemInfo.SourcePath] = Source;
			_Columns[ESystemInfo.SourceMd5] = Source;
			_Columns[ESystemInfo.SourceSHA1] = Source;
			_Columns[ESystemInfo.SourceIssuer] = Source;
			_Columns[ESystemInfo.Destination] = Destination;
			_Columns[ESystemInfo.Option] = Option;
			_Columns[ESystemInfo.UserName] = UserName;
			_Columns[ESystemInfo.LogMode] = LogMode;
			_Columns[ESystemInfo.Rid] = Rid;
			_Columns[ESystemInfo.IP] = IP;
			_Columns[ESystemInfo.HostName] = HostName;
			_Columns[ESystemInfo.AD] = LDAP;
			_Columns[ESystemInfo.HostId] = HostId;
			
			_Columns[ENetworkInfo.Action] = Action;
			_Columns[ENetworkInfo.Status] = Status;
			_Columns[ENetworkInfo.Metadata] = Metadata;
			_Columns[ENetworkInfo.IpDst] = IPDst;
			_Columns[ENetworkInfo.IpSrc] = IPSrc;
			_Columns[ENetworkInfo.Code] = Code;
			_Columns[ENetworkInfo.Proto1] = Proto1;
			_Columns[ENetworkInfo.Proto2] = Proto2;
			_Columns[ENetworkInfo.UserName] = UserName;
			_Columns[ENetworkInfo.LogMode] = LogMode;
			_Columns[ENetworkInfo.Rid] = Rid;
			_Columns[ENetworkInfo.IP] = IP;
			_Columns[ENetworkInfo.HostName] = HostName;
			_Columns[ENetworkInfo.AD] = LDAP;
			_Columns[ENetworkInfo.HostId] = HostId;
			
			_Columns[ESoftwareInfo.Action] = Action;
			_Columns[ESoftwareInfo.Status] = Status;
			_Columns[ESoftwareInfo.Type] = Type;
			_Columns[ESoftwareInfo.ModName] = ModName;
			_Columns[ESoftwareInfo.Log] = Log;
			_Columns[ESoftwareInfo.UserName] = UserName;
			_Columns[ESoftwareInfo.LogMode] = LogMode;
			_Columns[ESoftwareInfo.IP] = IP;
			_Columns[ESoftwareInfo.HostName] = HostName;
			_Columns[ESoftwareInfo.AD] = LDAP;
			_Columns[ESoftwareInfo.HostId] = HostId;

			_Columns[EDeviceInfo.Action] = Action;
			_Columns[EDeviceInfo.Status] = Status;
			_Columns[EDeviceInfo.Source] = Source;
			_Columns[EDeviceInfo.Dest1] = Dest1;
			_Columns[EDeviceInfo.Dest2] = Dest2;
			_Columns[EDeviceInfo.Size] = Size;
			_Columns[EDeviceInfo.Type] = Type;
			_Columns[EDeviceInfo.ClassId] = ClassId;
			_Columns[EDeviceInfo.EnrollmentState] = EnrollmentState;
			_Columns[EDeviceInfo.OwnerName] = OwnerName;
			_Columns[EDeviceInfo.UserName] = UserName;
			_Columns[EDeviceInfo.LogMode] = LogMode;
			_Columns[EDeviceInfo.Rid] = Rid;
			_Columns[EDeviceInfo.IP] = IP;
			_Columns[EDeviceInfo.HostName] = HostName;
			_Columns[EDeviceInfo.AD] = LDAP;
			_Columns[EDeviceInfo.HostId] = HostId;
			_Columns[EDeviceInfo.VendorId] = VendorId;
			_Columns[EDeviceInfo.ProductId] = ProductId;
			_Columns[EDeviceInfo.SerialId] = SerialId;
			_Columns[EDeviceInfo.VendorName] = VendorName;
			_Columns[EDeviceInfo.ProductName] = ProductName;

			// Identification and media ID tests of the older enums (the legacy log panel)
			_Columns[eIdentificationInfo.IP] = IP;
			_Columns[eIdentificationInfo.HostID] = HostId;
			_Columns[eIdentificationInfo.HostName] = HostName;
			_Columns[eIdentificationInfo.AD] = LDAP;
			// No label keys are registered for eIdentificationInfo or eDeviceIDInfo values, so
			// they work with Columns but not with MonitoringLabels.
			_Columns[eDeviceIDInfo.VendorID] = VendorId;
			_Columns[eDeviceIDInfo.ProductID] = ProductId;
			_Columns[eDeviceIDInfo.SerialID] = SerialId;
			_Columns[eDeviceIDInfo.VendorName] = VendorName;
			_Columns[eDeviceIDInfo.ProductName] = ProductName;

			// Each EComparison value needs an entry here for ToFilterString and another in
			// _MonitoringLabels for Label.
			_Comparisons[EComparison.LIKE]         = SqlLike;
			_Comparisons[EComparison.NOT_LIKE]     = SqlNotLike;
			_Comparisons[EComparison.EQUALS]       = SqlEquals ;
			_Comparisons[EComparison.NOT_EQUALS]   = SqlNotEquals  ;
			
			// Comparison keys and column keys share this table; their different boxed enum types
			// keep them apart.
			_MonitoringLabels[EComparison.LIKE]         = TextLike;
			_MonitoringLabels[EComparison.NOT_LIKE]     = TextNotLike;
			_MonitoringLabels[EComparison.EQUALS]       = TextEquals ;
			_MonitoringLabels[EComparison.NOT_EQUALS]   = TextNotEquals  ;
			
			_MonitoringLabels[ESystemInfo.Action] = "__g_column_action__";
			_MonitoringLabels[ESystemInfo.Status] = "__g_column_status__";
			_MonitoringLabels[ESystemInfo.SourcePath] = "__g_column_source_path__";
			_MonitoringLabels[ESystemInfo.SourceMd5] = "__g_column_source_md5__";
			_MonitoringLabels[ESystemInfo.SourceSHA1] = "__g_column_source_sha1__";
			_MonitoringLabels[ESystemInfo.SourceIssuer] = "__g_column_source_issuer__";
			_MonitoringLabels[ESystemInfo.Destination] = "__g_column_detail__";
			_MonitoringLabels[ESystemInfo.Option] = "__g_column_option__";
			_MonitoringLabels[ESystemInfo.UserName] = "__g_column_username__";
			_MonitoringLabels[ESystemInfo.LogMode] = "__g_column_logmode__";
			_MonitoringLabels[ESystemInfo.Rid] = "__g_column_rid__";
			_MonitoringLabels[ESystemInfo.IP] = "__g_column_ip__";
			_MonitoringLabels[ESystemInfo.HostName] = "__g_column_hostname__";
			_MonitoringLabels[ESystemInfo.AD] = "__g_column_ad__";
			_MonitoringLabels[ESystemInfo.HostId] = "__g_column_hostId__";
			
			_MonitoringLabels[ENetworkInfo.Action] = "__g_column_action__";
			_MonitoringLabels[ENetworkInfo.Status] = "__g_column_status__";
			_MonitoringLabels[ENetworkInfo.Metadata] = "__g_column_macaddress__";
			_MonitoringLabels[ENetworkInfo.IpDst] = "__g_column_ip_flow__";
			_MonitoringLabels[ENetworkInfo.IpSrc] = "__g_column_portsrc__";
			_MonitoringLabels[ENetworkInfo.Code] = "__g_column_portdst__";
			_MonitoringLabels[ENetworkInfo.Proto1] = "__g_column_protocol__";
			_MonitoringLabels[ENetworkInfo.Proto2] = "__g_column_overip__";
			_MonitoringLabels[ENetworkInfo.UserName] = "__g_column_username__";
			_MonitoringLabels[ENetworkInfo.LogMode] = "__g_column_logmode__";
			_MonitoringLabels[ENetworkInfo.Rid] = "__g_column_rid__";
			_MonitoringLabels[ENetworkInfo.IP] = "__g_column_ip__";
			_MonitoringLabels[ENetworkInfo.HostName] = "__g_column_hostname__";
			_MonitoringLabels[ENetworkInfo.AD] = "__g_column_ad__";
			_MonitoringLabels[ENetworkInfo.HostId] = "__g_column_hostId__";

			_MonitoringLabels[ESoftwareInfo.Action] = "__g_column_action__";
			_MonitoringLabels[ESoftwareInfo.Status] = "__g_column_status__";
			_MonitoringLabels[ESoftwareInfo.Type] = "__g_column_type__";
			_MonitoringLabels[ESoftwareInfo.ModName] = "__g_column_modname__";
			_MonitoringLabels[ESoftwareInfo.Log] = "__g_column_log__";
			_MonitoringLabels[ESoftwareInfo.UserName] = "__g_column_username__";
			_MonitoringLabels[ESoftwareInfo.LogMode] = "__g_column_logmode__";
			_MonitoringLabels[ESoftwareInfo.IP] = "__g_column_ip__";
			_MonitoringLabels[ESoftwareInfo.HostName] = "__g_column_hostname__";
			_MonitoringLabels[ESoftwareInfo.AD] = "__g_column_ad__";
			_MonitoringLabels[ESoftwareInfo.HostId] = "__g_column_hostId__";

			// Each EDeviceInfo value given a column above also gets a label key below, so
			// DeviceFilterTest.Label works for each of them.
			_MonitoringLabels[EDeviceInfo.Action] = "__g_column_action__";
			_MonitoringLabels[EDeviceInfo.Status] = "__g_column_status__";
			_MonitoringLabels[EDeviceInfo.Source] = "__g_column_source__";
			_MonitoringLabels[EDeviceInfo.Dest1] = "__g_column_destination__";
			_MonitoringLabels[EDeviceInfo.Dest2] = "__g_column_destination2__";
			_MonitoringLabels[EDeviceInfo.Size] = "__g_column_size__";
			_MonitoringLabels[EDeviceInfo.Type] = "__g_column_type__";
			_MonitoringLabels[EDeviceInfo.ClassId] = "__g_column_class__";
			_MonitoringLabels[EDeviceInfo.EnrollmentState] = "__g_column_enrollmentstate__";
			_MonitoringLabels[EDeviceInfo.OwnerName] = "__g_column_ownername__";
			
			_MonitoringLabels[EDeviceInfo.VendorId] = "__g_column_vendorid__";
			_MonitoringLabels[EDeviceInfo.ProductId] = "__g_column_productid__";
			_MonitoringLabels[EDeviceInfo.SerialId] = "__g_column_serialid__";
			_MonitoringLabels[EDeviceInfo.VendorName] = "__g_column_vendorname__";
			_MonitoringLabels[EDeviceInfo.ProductName] = "__g_column_productname__";
			_MonitoringLabels[EDeviceInfo.UserName] = "__g_column_username__";
			_MonitoringLabels[EDeviceInfo.LogMode] = "__g_column_logmode__";
			_MonitoringLabels[EDeviceInfo.Rid] = "__g_column_rid__";
			_MonitoringLabels[EDeviceInfo.IP] = "__g_column_ip__";
			_MonitoringLabels[EDeviceInfo.HostName] = "__g_column_hostname__";
			_MonitoringLabels[EDeviceInfo.AD] = "__g_column_ad__";
			_MonitoringLabels[EDeviceInfo.HostId] = "__g_column_hostId__";
		}

		
		[LocalizableCategory("Filter criteria", 0, "generic_action_settings"),
		LocalizableName("Comparison"),
		LocalizableEnumTypeConverter(new string[] {"contains",
		                             			   "doesn't contain",
		                             			   "is",
		                                		   "is not"}, typeof(EComparison)),
		EnumDisplayControl(null, typeof(EComparison)),
		Rank(2)]
		public EComparison Comparison
		{
			get
			{
				return _Comparison;
			}
			set
			{
				_Comparison = value;
			}
		}
		
		#endregion Properties

		#region Methods

		[LocalizableCategory("Filter criteria", 0, "generic_action_settings"),
		LocalizableName("Value"),
		Rank(3),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.ShowIf)]
		public override string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				UpdateFilterValue(value);
			}
		}
		
		/// <summary>
		/// Stores the text as given by default. DeviceFilterTest overrides this to store the agent
		/// mode number when in LogMode.
		/// </summary>
		public virtual void UpdateFilterValue(string newValue)
		{
			_Name = newValue;
		}
		
						
		/// <summary>
		/// Integer value of _AgentMode as invariant text; a member with underlying value 2 gives
		/// "2". LogMode filters hold this in Name and send it to SQL.
		/// </summary>
		protected string AgentModeValue
		{
			get
			{
				return ((int)_AgentMode).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		#endregion Methods

		#region Xml Serialization
		
		/// <summary>
		/// Comparison is written first, then the base class adds its own attributes.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Comparison", Comparison, w);
			base.ToXmlCallBack(sender, w);
		}
		#endregion
	}
}
