/*
 * Holds one host identification record: IP, MAC, host id, host name and AD values plus a row
 * index. A copy constructor duplicates all six fields.
 */
using System;
using System.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types {
	public class IdentificationLog {
		protected int _index;
		protected string _ip = string.Empty;
		protected string _mac = string.Empty;
		protected string _HostId = string.Empty;
		protected string _HostName = string.Empty;
		protected string _AD = string.Empty;

		public IdentificationLog() {
		}

		public IdentificationLog(IdentificationLog id) {
			_index = id._index;
			_ip = id._ip;
			_mac = id._mac;
			_HostId = id._HostId;
			_HostName = id._HostName;
			_AD = id._AD;
		}

		/// <summary>
		/// Index and MAC are hidden from the property grid. IP, HostId, HostName and AD appear
		/// under Identification, ranked 0 to 3.
		/// </summary>
		[Browsable(false)]
		public int Index {
			get {return _index;} 
			set {_index = value;}
		}
		[LocalizableName("IP"), Rank(0), LocalizableCategory("Identification")]
		public string IP {
			get {return _ip;} 
			set {_ip = value;}
		}
		[Browsable(false)]
		public string MAC {
			get {return _mac;} 
			set {_mac = value;}
		}
		[LocalizableName("HostId"), Rank(1), LocalizableCategory("Identification")]
		public string HostId {
			get {return _HostId;} 
			set {_HostId = value;}
		}
		[LocalizableName("HostName"), Rank(2), LocalizableCategory("Identification")]
		public string HostName {
			get {return _HostName;} 
			set {_HostName = value;}
		}
		[LocalizableName("AD"), Rank(3), LocalizableCategory("Identification")]
		public string AD {
			get {return _AD;} 
			set {_AD = value;}
		}
	}
}
