/*
 * Holds a device's identity: vendor and product numbers, serial, vendor and product names, and a
 * hidden MD5 string. The property grid shows the visible fields under the Device category, ordered
 * by Rank.
 */
using System.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types {
	public class DeviceIDLog {
		protected int _VendorID;
		protected int _ProductID;
		/// <summary>
		/// MD5 starts as "0" rather than empty, and Browsable(false) keeps it out of the property
		/// grid.
		/// </summary>
		protected string _MD5 = "0";
		protected string _SerialID = string.Empty;
		protected string _VendorName = string.Empty;
		protected string _ProductName = string.Empty;

		public DeviceIDLog() {
		}

		[LocalizableName("__g_column_vendorid__"),  Rank(0), LocalizableCategory("Device")]
		public int VendorID {
			get {return _VendorID;}
			set {_VendorID = value;}
		}
		[LocalizableName("__g_column_productid__"), Rank(1), LocalizableCategory("Device")]
		public int ProductID {
			get {return _ProductID;}
			set {_ProductID = value;}
		}
		[LocalizableName("__g_column_serialid__"), Rank(2), LocalizableCategory("Device")]
		public string SerialID {
			get {return _SerialID;} 
			set {_SerialID = value;}
		}

		[LocalizableName("__g_column_vendorname__"), Rank(3), LocalizableCategory("Device")]
		public string VendorName {
			get {return _VendorName;} 
			set {_VendorName = value;}
		}

		[LocalizableName("__g_column_productname__"), Rank(4), LocalizableCategory("Device")]
		public string ProductName {
			get {return _ProductName;} 
			set {_ProductName = value;}
		}

		[Browsable(false)]
		public string MD5 {
			get {return _MD5;}
			set {_MD5 = value;}
		}
	}
}
