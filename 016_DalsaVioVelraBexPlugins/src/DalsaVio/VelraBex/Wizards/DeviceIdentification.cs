/*
 * Holds one device's identification (type, vendor, product and serial IDs, with names) for a
 * wizard. It copies these into a DeviceGroupRule, shows them as one list-view row, and checks that
 * the IDs are consistent. Equal is the duplicate test DeviceIdentificationCollection uses before
 * adding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Wizards
{
	public sealed class DeviceIdentification
	{
		/// <summary>
		/// When true, DisplayRule selects the row it creates.
		/// </summary>
		public bool SelectedItem { get; set; } = true;

		//
		// Device identiqfication
		//
		public EDeviceType DeviceType { get; set; } = EDeviceType.DUT_USB;
		public UInt32 VendorID { get; set; }
		public UInt32 ProductID { get; set; }
		public string SerialID { get; set; } = String.Empty;
		private String _VendorName = String.Empty;
		public String VendorName
		{
			get
			{
				return _VendorName;
			}
			set
			{
				_VendorName = value;
				// Description is rebuilt on every set of either name. VendorName "VendorA" with
				// ProductName "Key" gives "VendorA Key"; with an empty product name it gives
				// "VendorA " with a trailing space.
				Description = string.Format("{0} {1}", _VendorName, _ProductName);
			}
		}

		private String _ProductName = String.Empty;
		public String ProductName
		{
			get
			{
				return _ProductName;
			}
			set
			{
				_ProductName = value;
				Description = String.Format("{0} {1}", _VendorName, _ProductName);
			}
		}
		public string Description { get; set; } = String.Empty;


		//
		// Device Management
		//

		public EDeviceEnrollmentType DeviceEnrollmentType { get; set; }

		//
		// not use
		//
		public IDictionary<String,String> Drives { get; set; }


		// Clone to a device rule
		public void CloneTo(DeviceGroupRule rule)
		{
			// A null rule is ignored. The names are passed only through Description, and Drives is
			// not copied.
			if(rule != null)
			{
				rule.DeviceType = DeviceType;
				rule.VendorId = VendorID;
				rule.ProductId = ProductID;
				rule.SerialId = SerialID;
				rule.DeviceEnrollmentType = DeviceEnrollmentType;
				rule.Description = Description;
			}
		}

		public void DisplayRule( ListViewEx list )
		{
			// Builds a seven-column row bound to this object; each item names a property, and the
			// row is protected from editing.
			ListViewLineEx line = new ListViewLineEx
			(
				 7 /*nb colums*/
				,list.Lines
				,this
			);

			line.Items.Add( new ListViewItemEx("DeviceType" , eItemInfo.Protected , false) );
			line.Items.Add( new ListViewItemEx("VendorID" , eItemInfo.Protected , false) );
			line.Items.Add( new ListViewItemEx("ProductID" , eItemInfo.Protected , false) );
			line.Items.Add( new ListViewItemEx("SerialID" , eItemInfo.Protected , false) );
			line.Items.Add( new ListViewItemEx("VendorName"  , eItemInfo.Protected , false) );
			line.Items.Add( new ListViewItemEx("ProductName" , eItemInfo.Protected , false) );
			
			line.Items.Add( new ListViewItemEx("DeviceEnrollmentType" , eItemInfo.Protected , false) );

			// then select it in the list view if required
			if(this.SelectedItem)
			{
				line.Selected = true;
				list.SelectedLines.Add(line);
			}
			line = null;
		}

		/// <summary>
		/// The IDs must be filled in order: vendor, then product, then serial. VendorID 0 with
		/// ProductID 5 fails, and serial "X" with ProductID 0 fails. All-zero IDs with an empty
		/// serial pass.
		/// </summary>
		public bool IsValid()
		{
			// checker its valid or not
			// device product id  = 0 and vendor id not 0 is not ok
			if(this.ProductID != 0 && this.VendorID == 0)
				return false;

			// serial number nor ot null  and product id =0  is not ok
			if(this.SerialID.CompareTo(String.Empty) != 0 && this.ProductID == 0)
				return false;

			return true;
		}

		/// <summary>
		/// Two identifications match on product ID, vendor ID and serial alone, so differing
		/// DeviceType or names still count as duplicates.
		/// </summary>
		public bool Equal( object obj)
		{
			DeviceIdentification r = obj as DeviceIdentification;
			if(r == null)
				return false;
			if(this.ProductID == r.ProductID && this.VendorID == r.VendorID && this.SerialID == r.SerialID)
				return true;
			return false;
		}
	}
}
