/*
 * Serves as the base for single filter conditions that compare one log column with a value. A
 * static constructor fills four shared Hashtables once. Two map values of the system, network,
 * software, identification, device and device ID info enums to bracketed SQL column names and to
 * display titles. The other two map comparison values to SQL operators and to display labels.
 * Subclasses look up the column and operator in these tables in ToFilterString, while the
 * inherited Name holds the compared value. Comparison is copied by the copy constructor and
 * written as an XML attribute ahead of the LogFilter attributes and children.
 */
using System;
using System.Collections;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Plugins
{
	public abstract class FilterTest : LogFilter
	{

		#region Database tables
		/// <summary>
		/// Names of database views and tables, kept as plain strings without brackets.
		/// </summary>
		public const string _db_system = "vw_SystemLog";
		public const string _db_network = "vw_NetworkLog";
		public const string _db_software = "vw_SoftwareLog";
		public const string _db_identification = "db_identification";
		public const string _db_medialog = "vw_MediaLog";
		public const string _db_mediaid = "db_MediaID";
		#endregion

		#region columns titles
		/// <summary>
		/// The _s constants are labels for the UI, while the _c comparison constants are the SQL
		/// operators placed into the condition text; for example, _cNOT_LIKE gives "NOT LIKE".
		/// </summary>
		public const string _sProperties = "Filter criteria";
		public const string _sAND = "AND";
		public const string _sOR = "OR";
		public const string _sIF_AND = "IF AND";
		public const string _sIF_OR = "IF OR";
		/// <summary>
		/// These four labels are the same strings listed in the converter attribute on Comparison.
		/// </summary>
		public const string _sLIKE = "contains";
		public const string _sNOT_LIKE = "doesn't contain";
		public const string _sEQUALS = "is";
		public const string _sNOT_EQUALS = "is not";
		public const string _cLIKE = "LIKE";
		public const string _cNOT_LIKE = "NOT LIKE";
		public const string _cEQUALS = "=";
		public const string _cNOT_EQUALS = "<>";
		#endregion

		#region SQL columns
		/// <summary>
		/// Display titles for columns, stored in _sColumns. They are not SQL and may differ from
		/// the column names, as "User Name" does from [UserName].
		/// </summary>
		public const string _sAction = "Action";
		public const string _sStatus = "Status";
		public const string _sSource = "Source";
		public const string _sDestination = "Destination";
		public const string _sOption = "Option";
		public const string _sRid = "RID";
		public const string _sMetaData = "MetaData";
		public const string _sIpDst = "Ip";
		public const string _sIpSrc = "Port Src";
		public const string _sCode = "Port Dst";
		public const string _sProto1 = "Proto 1";
		public const string _sProto2 = "Proto 2";
		public const string _sType = "Type";
		public const string _sModName = "Mod Name";
		public const string _sLog = "Log";
		public const string _sDest1 = "Destination 1";
		public const string _sDest2 = "Destination 2";
		public const string _sSize = "Size";
		public const string _sClassID = "ClassID";
		public const string _sEnrollmentState = "EnrollmentState";
		public const string _sOwnerName = "OwnerName";
		public const string _sUserName = "User Name";
		public const string _sLogMode = "Cnx State";
		public const string _sMD5 = "MD5";
		public const string _sVendorID = "VendorID";
		public const string _sProductID = "ProductID";
		public const string _sSerialID = "SerialID";
		public const string _sVendorName = "VendorName";
		public const string _sProductName = "ProductName";
		public const string _sIndex = "Index";
        public const string _sIP = "IP";
        public const string _sMAC = "MAC";
        public const string _sHostID = "HostID";
        public const string _sHostName = "HostName";
        public const string _sAD = "AD";
        #endregion

		#region constants enumeration columns names
		/// <summary>
		/// SQL column names in square brackets, placed verbatim into condition text. The device ID
		/// names match the labels in DeviceIDFilterTest's converter attribute, minus the brackets.
		/// </summary>
		public const string _cID = "[id]";
		public const string _cltimestamp = "[ltimestamp]";
		public const string _cAction = "[action]";
		public const string _cStatus = "[status]";
		public const string _cSource = "[source]";
		public const string _cDestination = "[dest]";
		public const string _cOption = "[option]";
		public const string _cRid = "[rid]";
		public const string _cMetaData = "[metadata]";
		public const string _cIpDst = "[ipdst]";
		public const string _cIpSrc = "[ipsrc]";
		public const string _cCode = "[code]";
		public const string _cProto1 = "[proto1]";
		public const string _cProto2 = "[proto2]";
		public const string _cType = "[type]";
		public const string _cModName = "[modname]";
		public const string _cLog = "[log]";
		public const string _cDest1 = "[Dest1]";
		/// <summary>
		/// The second destination column.
		/// </summary>
		public const string _cDest2 = "[Dest2]";
		public const string _cSize = "[Size]";
		public const string _cCLassID = "[ClassID]";
		public const string _cEnrollmentState = "[EnrollmentState]";
		public const string _cOwnerName = "[OwnerName]";
		public const string _cUserName = "[UserName]";
		public const string _cLogMode = "[cnx_state]";
		public const string _cMD5 = "[MD5]";
		public const string _cVendorID = "[VendorID]";
		public const string _cProductID = "[ProductID]";
		public const string _cSerialID = "[SerialID]";
		public const string _cVendorName = "[VendorName]";
		public const string _cProductName = "[ProductName]";
		public const string _cIndex = "[index]";
		public const string _cIP = "[IP]";
		public const string _cHostId = "[HostId]";
		public const string _cHostName = "[HostName]";
		public const string _cLDAP = "[LDAP]";
		#endregion

		/// <summary>
		/// Maps a boxed info enum value to its SQL column. Boxed enums of different types never
		/// compare equal, so eSystemInfo.Action and eNetworkInfo.Action are separate keys even
		/// though both map to [action].
		/// </summary>
		protected static Hashtable _Columns;
		/// <summary>
		/// Maps a comparison value to its SQL operator; for example, NOT_EQUALS maps to "&lt;&gt;".
		/// </summary>
		protected static Hashtable _Comparisons;
		/// <summary>
		/// Maps the same enum keys as _Columns to display titles. A key with no entry, such as
		/// eSystemInfo.LogMode, reads back as null from the Hashtable indexer.
		/// </summary>
		protected static Hashtable _sColumns;
		/// <summary>
		/// Maps a comparison value to its display label.
		/// </summary>
		protected static Hashtable _sComparisons;
		/// <summary>
		/// Operator for this instance, copied by the copy constructor and serialized as the
		/// Comparison attribute.
		/// </summary>
		protected eComparison _Comparison;
       
		/// <summary>
		/// UpdateLogMode turns this value into a code stored in _Name.
		/// </summary>
		protected DalsaVio.VelraBex._Types.eAgentMode _AgentMode;

		/// <summary>
		/// Runs once before the class is first used, so the tables are filled before any subclass
		/// looks up a column or operator.
		/// </summary>
		static FilterTest()
		{
			// The four tables are static and the properties below hand out these same objects, so
			// every instance shares them.
			_Columns = new Hashtable();
			_Comparisons = new Hashtable();
			_sColumns = new Hashtable();
			_sComparisons = new Hashtable();

			//columns names
			//system log
			_Columns[eSystemInfo.Action] = _cAction;
			_Columns[eSystemInfo.Status] = _cStatus;
			_Columns[eSystemInfo.Source] = _cSource;
			_Columns[eSystemInfo.Destination] = _cDestination;
			_Columns[eSystemInfo.Option] = _cOption;
			_Columns[eSystemInfo.UserName] = _cUserName;
            // LogMode, Rid, IP, HostName and AD get SQL columns here, but _sColumns has no system
            // log titles for LogMode, IP, HostName or AD.
            _Columns[eSystemInfo.LogMode] = _cLogMode;
            _Columns[eSystemInfo.Rid] = _cRid;
            _Columns[eSystemInfo.IP] = _cIP;
            _Columns[eSystemInfo.HostName] = _cHostName;
            _Columns[eSystemInfo.AD] = _cLDAP;

			//network log
			_Columns[eNetworkInfo.Action] = _cAction;
			_Columns[eNetworkInfo.Status] = _cStatus;
			_Columns[eNetworkInfo.MetaData] = _cMetaData;
			_Columns[eNetworkInfo.IpDst] = _cIpDst;
			_Columns[eNetworkInfo.IpSrc] = _cIpSrc;
			_Columns[eNetworkInfo.Code] = _cCode;
			_Columns[eNetworkInfo.Proto1] = _cProto1;
			_Columns[eNetworkInfo.Proto2] = _cProto2;
			_Columns[eNetworkInfo.UserName] = _cUserName;
            _Columns[eNetworkInfo.LogMode] = _cLogMode;
            _Columns[eNetworkInfo.Rid] = _cRid;

			//software log
			_Columns[eSoftwareInfo.Action] = _cAction;
			_Columns[eSoftwareInfo.Status] = _cStatus;
			_Columns[eSoftwareInfo.Type] = _cType;
			_Columns[eSoftwareInfo.Log] = _cLog;
			_Columns[eSoftwareInfo.UserName] = _cUserName;
            _Columns[eSoftwareInfo.LogMode] = _cLogMode;
            _Columns[eSoftwareInfo.IP] = _cIP;
            _Columns[eSoftwareInfo.HostName] = _cHostName;
            _Columns[eSoftwareInfo.AD] = _cLDAP;

            // Identification info has entries in both tables; AD maps to the [LDAP] column and is
            // titled "AD".
            _Columns[eIdentificationInfo.IP] = _cIP;
            _Columns[eIdentificationInfo.HostID] = _cHostId;
            _Columns[eIdentificationInfo.HostName] = _cHostName;
            _Columns[eIdentificationInfo.AD] = _cLDAP;

			//device log
			_Columns[eDeviceInfo.Action] = _cAction;
			_Columns[eDeviceInfo.Status] = _cStatus;
			_Columns[eDeviceInfo.Source] = _cSource;
			_Columns[eDeviceInfo.Dest1] = _cDest1;
			// Dest2 uses _cDest2, the second destination column.
			_Columns[eDeviceInfo.Dest2] = _cDest2;
			_Columns[eDeviceInfo.Size] = _cSize;
			_Columns[eDeviceInfo.Type] = _cType;
			_Columns[eDeviceInfo.ClassID] = _cCLassID;
			_Columns[eDeviceInfo.EnrollmentState] = _cEnrollmentState;
			_Columns[eDeviceInfo.OwnerName] = _cOwnerName;
			_Columns[eDeviceInfo.UserName] = _cUserName;
            _Columns[eDeviceInfo.LogMode] = _cLogMode;
            _Columns[eDeviceInfo.Rid] = _cRid;

			//device id
			_Columns[eDeviceIDInfo.VendorID] = _cVendorID;
			// These five are the columns DeviceIDFilterTest looks up through Info.
			_Columns[eDeviceIDInfo.ProductID] = _cProductID;
			_Columns[eDeviceIDInfo.SerialID] = _cSerialID;
			_Columns[eDeviceIDInfo.VendorName] = _cVendorName;
			_Columns[eDeviceIDInfo.ProductName] = _cProductName;

			//comparisons
			_Comparisons[eComparison.LIKE] = _cLIKE;
			// LIKE and NOT_LIKE are the two comparisons for which DeviceIDFilterTest passes true
			// to SQLWildcard.ParseForTSQL.
			_Comparisons[eComparison.NOT_LIKE] = _cNOT_LIKE;
			_Comparisons[eComparison.EQUALS] = _cEQUALS;
			_Comparisons[eComparison.NOT_EQUALS] = _cNOT_EQUALS;

			//comparisons ui
			_sComparisons[eComparison.LIKE] = _sLIKE;
			_sComparisons[eComparison.NOT_LIKE] = _sNOT_LIKE;
			_sComparisons[eComparison.EQUALS] = _sEQUALS;
			_sComparisons[eComparison.NOT_EQUALS] = _sNOT_EQUALS;

			//columns titles
			//system log
			_sColumns[eSystemInfo.Action] = _sAction;
			// Titles use the same enum keys as _Columns, so one key finds both a column and its
			// title.
			_sColumns[eSystemInfo.Status] = _sStatus;
			_sColumns[eSystemInfo.Source] = _sSource;
			_sColumns[eSystemInfo.Destination] = _sDestination;
			_sColumns[eSystemInfo.Option] = _sOption;
			_sColumns[eSystemInfo.UserName] = _sUserName;
            _sColumns[eSystemInfo.Rid] = _sRid;

			//network log
			_sColumns[eNetworkInfo.Action] = _sAction;
			_sColumns[eNetworkInfo.Status] = _sStatus;
			_sColumns[eNetworkInfo.MetaData] = _sMetaData;
			_sColumns[eNetworkInfo.IpDst] = _sIpDst;
			_sColumns[eNetworkInfo.IpSrc] = _sIpSrc;
			_sColumns[eNetworkInfo.Code] = _sCode;
			_sColumns[eNetworkInfo.Proto1] = _sProto1;
			_sColumns[eNetworkInfo.Proto2] = _sProto2;
			_sColumns[eNetworkInfo.UserName] = _sUserName;
            _sColumns[eNetworkInfo.Rid] = _sRid;

			//software log
			_sColumns[eSoftwareInfo.Action] = _sAction;
			_sColumns[eSoftwareInfo.Status] = _sStatus;
			_sColumns[eSoftwareInfo.Type] = _sType;
			_sColumns[eSoftwareInfo.Log] = _sLog;
			_sColumns[eSoftwareInfo.UserName] = _sUserName;

            _sColumns[eIdentificationInfo.IP] = _sIP;
            _sColumns[eIdentificationInfo.HostID] = _sHostID;
            _sColumns[eIdentificationInfo.HostName] = _sHostName;
            _sColumns[eIdentificationInfo.AD] = _sAD;

			//device log
			_sColumns[eDeviceInfo.Action] = _sAction;
			_sColumns[eDeviceInfo.Status] = _sStatus;
			_sColumns[eDeviceInfo.Source] = _sSource;
			_sColumns[eDeviceInfo.Dest1] = _sDest1;
			_sColumns[eDeviceInfo.Dest2] = _sDest2;
			_sColumns[eDeviceInfo.Size] = _sSize;
			_sColumns[eDeviceInfo.Type] = _sType;
			_sColumns[eDeviceInfo.ClassID] = _sClassID;
			_sColumns[eDeviceInfo.EnrollmentState] = _sEnrollmentState;
			_sColumns[eDeviceInfo.OwnerName] = _sOwnerName;
			_sColumns[eDeviceInfo.UserName] = _sUserName;
            _sColumns[eDeviceInfo.Rid] = _sRid;

			//device id
			_sColumns[eDeviceIDInfo.VendorID] = _sVendorID;
			_sColumns[eDeviceIDInfo.ProductID] = _sProductID;
			_sColumns[eDeviceIDInfo.SerialID] = _sSerialID;
			_sColumns[eDeviceIDInfo.VendorName] = _sVendorName;
			_sColumns[eDeviceIDInfo.ProductName] = _sProductName;

		}

		protected FilterTest() : base()
		{
		}

		/// <summary>
		/// Only Comparison is copied here. Name, State, Expanded and the child list are copied by
		/// the LogFilter constructor, and _AgentMode is left at its default.
		/// </summary>
		protected FilterTest(FilterTest filter)
			: base(filter)
		{
			this._Comparison = filter.Comparison;
		}


		#region Static properties
		/// <summary>
		/// Returns the shared table itself, not a copy, so any change made through it affects the
		/// lookups of every filter.
		/// </summary>
		public static Hashtable Columns
		{
			get { return _Columns; }
		}

		public static Hashtable Comparisons
		{
			get { return _Comparisons; }
		}

		public static Hashtable sColumns
		{
			get { return _sColumns; }
		}

		public static Hashtable sComparisons
		{
			get { return _sComparisons; }
		}
		#endregion


		#region Properties
		[EnumDisplayControl(null, typeof(eComparison), typeof(EnumDisplayControl), true, false, false, false),LocalizableCategory("Filter criteria", 0, 37), LocalizableName("Comparison")]
		[LocalizableEnumTypeConverter(new string[] {"contains", "doesn't contain", "is", "is not"}, typeof(eComparison), typeof(GenericEnumTypeConverter))]
		[Rank(2)
		]
		public eComparison Comparison
		{
			get { return _Comparison; }
			set {_Comparison = value;}
		}

        /// <summary>
        /// Overrides Name only to change its property-grid attributes so that it shows as "Value";
        /// storage is still the base _Name.
        /// </summary>
        [LocalizableCategory("Filter criteria", 0, 37), LocalizableName("Value"), Rank(3), DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Hidden)]
        public override string Name
		{
            get { return base.Name; }
            set { base.Name = value; }
		}

        #region Protected methods
        /// <summary>
        /// Maps _AgentMode to a code in _Name: Normal gives "1", StandBy gives "4" and Warning
        /// gives "2". For these three modes _Name ends up holding the code whether set_value is
        /// true or false; any other mode leaves _Name unchanged.
        /// </summary>
        protected void UpdateLogMode(bool set_value)
        {
            switch (this._AgentMode)
            {
                case DalsaVio.VelraBex._Types.eAgentMode.Normal: if (set_value || !_Name.Equals("1", StringComparison.InvariantCulture)) { _Name = "1"; } break;
                case DalsaVio.VelraBex._Types.eAgentMode.StandBy: if (set_value || !_Name.Equals("4", StringComparison.InvariantCulture)) { _Name = "4"; } break;
                case DalsaVio.VelraBex._Types.eAgentMode.Warning: if (set_value || !_Name.Equals("2", StringComparison.InvariantCulture)) { _Name = "2"; } break;
                default:
                    break;
            }
        }
        #endregion

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Comparison is written before the base call, which writes Name, State and Expanded
            // and then the child items.
            XmlUtils.WriteAttribute(this, "Comparison", this.Comparison, w);
            base.ToXmlCallBack(sender, w);
        }

        #endregion
    }
}
