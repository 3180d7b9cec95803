/*
 * Holds one log row. Log carries the fields common to every entry: timestamp, host identity,
 * action, status, connection mode and record id. DeviceLog adds source, destinations, size, type,
 * class, enrollment state and owner. A static brush table picks a row background from the action
 * and status, and the same pair builds the key for a localized description. The raw timestamp
 * becomes the row's LearningDate when it is set, and the connection mode is mapped onto
 * eAgentMode.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types {
	public class Log {
		/// <summary>
		/// Shared by all rows and filled once in the static constructor. Keys are either
		/// ACTION_STATUS pairs or a bare status or action. Nothing in this class changes the
		/// entries after that.
		/// </summary>
		private static Hashtable _Brushs = new Hashtable();
		protected long _id;
		protected int _index;
		protected long _TimeStamp;
		private string _AD = string.Empty;
		private string _Hostname = string.Empty;
		private string _IP = string.Empty;
		protected string _MD5 = "0";
		/// <summary>
		/// Each row is dated at its creation time until TimeStamp or Date replaces the value.
		/// </summary>
		protected LearningDate _Date = new LearningDate(DateTime.Now);
		protected string _Action = string.Empty;
		protected string _Status = string.Empty;
		protected string _UserName = string.Empty;
		protected eCnxState _LogMode = eCnxState.normal;
		protected uint _Rid;

		static Log() {
			_Brushs["IN"] = new SolidBrush(Color.FromArgb(244, 249, 255));
			_Brushs["OUT"] = new SolidBrush(Color.FromArgb(255, 245, 255));
			_Brushs["FLOOD"] = new SolidBrush(Color.FromArgb(255, 255, 255));
			_Brushs["INFO"] = new SolidBrush(Color.FromArgb(217, 255, 244));
			_Brushs["WARN"] = new SolidBrush(Color.FromArgb(252, 232, 148));
			_Brushs["DEBUG"] = new SolidBrush(Color.FromArgb(255, 255, 255));
			_Brushs["ERROR"] = new SolidBrush(Color.FromArgb(245, 179, 179));
			_Brushs["DEFAULT"] = new SolidBrush(Color.FromArgb(237, 232, 201));
			_Brushs["OPEN_BLK"] = new SolidBrush(Color.FromArgb(222, 210, 255));
			_Brushs["OPEN_EXT-BLK"] = new SolidBrush(Color.FromArgb(222, 210, 255));
			_Brushs["CREATE_BLK"] = new SolidBrush(Color.FromArgb(222, 210, 255));
			_Brushs["CREATE_EXT-BLK"] = new SolidBrush(Color.FromArgb(222, 210, 255));
			_Brushs["CREATE_BLKCREATE"] = new SolidBrush(Color.FromArgb(222, 210, 255));
			_Brushs["SOCK-RAWIP_BLK"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-RAWIP_PROFIL-BLK"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-BIND_WARN"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-BIND_BLK"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-BIND_PROFIL-BLK"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-CONNECT_WARN"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-CONNECT_BLK"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["SOCK-CONNECT_PROFIL-BLK"] = new SolidBrush(Color.FromArgb(183, 237, 255));
			_Brushs["ACCESS-REG_BLK"] = new SolidBrush(Color.FromArgb(255, 255, 174));
			_Brushs["ACCESS-REG_PROFIL-BLK"] = new SolidBrush(Color.FromArgb(255, 255, 174));
			_Brushs["ACCESS-REG_RDONLY"] = new SolidBrush(Color.FromArgb(255, 255, 174));
			_Brushs["PROCESS-INFORMATION_BLK"] = new SolidBrush(Color.FromArgb(254, 205, 244));
			_Brushs["OPEN-PROCESS_BLK"] = new SolidBrush(Color.FromArgb(254, 205, 244));
			_Brushs["OPEN-PROCESS_PROFIL-BLK"] = new SolidBrush(Color.FromArgb(254, 205, 244));
			_Brushs["ATTACH-PROCESS_BLK"] = new SolidBrush(Color.FromArgb(254, 205, 244));
			_Brushs["ATTACH-PROCESS_PROFIL-BLK"] = new SolidBrush(Color.FromArgb(254, 205, 244));
			_Brushs["AP_WIFI_WARN"] = new SolidBrush(Color.FromArgb(200, 226, 255));
			_Brushs["AP_INSECURE_WARN"] = new SolidBrush(Color.FromArgb(200, 226, 255));
			_Brushs["AP_ADHOC_WARN"] = new SolidBrush(Color.FromArgb(200, 226, 255));
			_Brushs["AP_ACL_WARN"] = new SolidBrush(Color.FromArgb(200, 226, 255));
			_Brushs["IDS_ARP"] = new SolidBrush(Color.FromArgb(255, 218, 193));
			_Brushs["IDS_RULE"] = new SolidBrush(Color.FromArgb(255, 255, 210));
			_Brushs["IDS_FINGER"] = new SolidBrush(Color.FromArgb(255, 218, 193));
		}

		public Log() {
		}

		/// <summary>
		/// Looks up the most specific key first. Action SOCK-BIND with status BLK hits
		/// SOCK-BIND_BLK. OPEN with WARN has no OPEN_WARN entry, so it falls back to WARN. A null
		/// action or status, no match or an exception returns the DEBUG brush. The brush returned
		/// is the shared instance.
		/// </summary>
		public static SolidBrush GetBrush(string action, string status) {
			try {
				if (action!=null && status!=null) {
					// Action_Status
					if (_Brushs[action + "_" + status]!=null)
						return _Brushs[action + "_" + status] as SolidBrush;

					// Status only
					if (_Brushs[status]!=null)
						return _Brushs[status] as SolidBrush;

					// Action only
					if (_Brushs[action]!=null)
						return _Brushs[action] as SolidBrush;
				}
			} catch (Exception e) {
				Logger.Instance.ShowException(e);
			}
			// Default
			return _Brushs["DEBUG"] as SolidBrush;
		}
		public string AD {
			get {return _AD;}
			set {_AD = value;}
		}
		public string Hostname {
			get {return _Hostname;}
			set {_Hostname = value;}
		}
		public string IP {
			get {return _IP;}
			set {_IP = value;}
		}
		public long Id {
			get {return _id;} 
			set {_id = value;}
		}
		public int Index {
			get {return _index;} 
			set {_index = value;}
		}
		public string MD5 {
			get {return _MD5;}
			set {_MD5 = value;}
		}

		public long TimeStamp {
			// Write-only. The raw value is kept, and it is also converted with
			// DateUtils.DateTimeFromUnixTime and then DateTimeLocalToUtc into the Time of the
			// current Date object.
			set {
				_TimeStamp = value;
				_Date.Time = DateUtils.DateTimeLocalToUtc(DateUtils.DateTimeFromUnixTime(value));
			}
		}

		public LearningDate Date {
			get {return _Date;}
			set {_Date = value;}
		}
		public string Action {
			get {return _Action;}
			set {_Action = value;}
		}

		public string Status {
			get {return _Status;}
			set {_Status = value;}
		}
		public string UserName {
			get {return _UserName;}
			set {_UserName = value;}
		}

		public eCnxState LogMode {
			get {return _LogMode;}
			set {_LogMode = value;}
		}

		public eAgentMode AgentMode {
			get {
				// Maps the three connection states one to one. Any other eCnxState value throws
				// ArgumentOutOfRangeException.
				switch(LogMode) {
					case eCnxState.normal:
						return eAgentMode.Normal;
					case eCnxState.warning:
						return eAgentMode.Warning;
					case eCnxState.standby:
						return eAgentMode.StandBy;
					default:
						throw new ArgumentOutOfRangeException("logMode");
				}
			}
		}

		public uint Rid {
			get {return _Rid;}
			set {_Rid = value;}
		}

		public string URid {
			// The uint is cast to int before formatting. In the default unchecked context, values
			// above int.MaxValue therefore print as negative: 4294967295 shows as -1.
			get {return ((int)Rid).ToString();}
		}
	
		public virtual string Description {
			get {
				// For action OPEN and status BLK the key is __OPEN_BLK__. When Messages.GetString
				// returns that same key, it is treated as no translation and the description is
				// empty.
				string key = string.Format("__{0}_{1}__", Action, Status);
				string l = _Localization.Messages.GetString(key);
				return (string.CompareOrdinal(key, l)!=0)? l:string.Empty;
			}
		}
	}

	public class DeviceLog : Log {
		protected ulong _Size;
		protected string _Source = string.Empty;
		protected string _Dest1 = string.Empty;
		protected string _Dest2 = string.Empty;
		protected string _Type = string.Empty;
		protected string _Class = string.Empty;
		protected string _EnrollmentState = string.Empty;
		protected string _OwnerName = string.Empty;

		public DeviceLog() {
		}

		public string Source {
			get {return _Source;}
			set {_Source = value;}
		}
		public string Dest1 {
			get {return _Dest1;}
			set {_Dest1 = value;}
		}
		public string Dest2 {
			get {return _Dest2;}
			set {_Dest2 = value;}
		}
		public ulong Size {
			get {return _Size;}
			set {_Size = value;}
		}
		public string FormatedSize {
			get {
				// The culture's format is cloned so the decimal digit count can be set to zero
				// without touching the culture's own object. 1234567 then prints as 1,234,567
				// under a culture whose group separator is a comma.
				NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
				nfi.NumberDecimalDigits = 0;
				return _Size.ToString("N", nfi);
			}
		}
		public string Type {
			get {return _Type;}
			set {_Type = value;}
		}
		public string Class {
			get {return _Class;}
			set {_Class = value;}
		}
		public string EnrollmentState {
			get {return _EnrollmentState;}
			set {_EnrollmentState = value;}
		}
		public string OwnerName {
			get {return _OwnerName;}
			set {_OwnerName = value;}
		}
	}
}
