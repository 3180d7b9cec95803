/*
 * Describes one device by vendor ID, product ID and serial ID, along with display names, a device
 * type and an enrollment type. CloneTo copies the identifying values into a DeviceRule, and
 * DisplayRule adds a row for the object to a ListViewEx. Equal checks identity and IsValid checks
 * completeness. Setting VendorName or ProductName rebuilds Description from the two names, so the
 * order of these setters decides the final Description.
 */
namespace DalsaVio.VelraBex.Wizards
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using DalsaVio._Controls;
    using DalsaVio.VelraBex._Types;

    public sealed class DeviceIdentification
    {
        /// <summary>
        /// Starts true, so DisplayRule shows a new identification as selected until this is
        /// cleared.
        /// </summary>
        private bool _SelectedItem = true;
        private VelraBex._Types.eDeviceType _DeviceType = VelraBex._Types.eDeviceType.All;
        private uint _VendorID = 0;
        private uint _ProductID = 0;
        /// <summary>
        /// For IsValid, an empty serial means no serial is required.
        /// </summary>
        private string _SerialID = string.Empty;
        private string _VendorName = string.Empty;
        private string _ProductName = string.Empty;
        private string _Description = string.Empty;
        /// <summary>
        /// Has no initializer, so it holds the enum's default (zero) value until it is set.
        /// </summary>
        private VelraBex._Types.eDeviceEnrollmentType _DeviceEnrollmentType;
        /// <summary>
        /// Stays null until assigned through Drives; nothing else in this class reads it.
        /// </summary>
        private IDictionary<string, string> _Drives;

        public DeviceIdentification()
        {
        }

        /// <summary>
        /// Copies the device type, the three IDs, the enrollment type and Description into rule.
        /// The names, Drives and SelectedItem are not copied, and a null rule is ignored.
        /// </summary>
        public void CloneTo(DeviceRule rule)
        {
            if (rule != null)
            {
                rule.DeviceType = this.DeviceType;
                rule.VendorID = this.VendorID;
                rule.ProductID = this.ProductID;
                rule.SerialID = this.SerialID;
                rule.DeviceEnrollmentType = this.DeviceEnrollmentType;
                rule.Description = this.Description;
            }
        }

        public void DisplayRule(ListViewEx list)
        {
            // Builds a row bound to this object, where each item names a property to show;
            // Description and Drives are not among them.
            ListViewLineEx line = new ListViewLineEx(7, list.Lines, this, new Rectangle(0, 0, 0, 20));
            line.Items.Add(new ListViewItemEx("DeviceType", eItemInfo.Property));
            line.Items.Add(new ListViewItemEx("VendorID", eItemInfo.Property));
            line.Items.Add(new ListViewItemEx("ProductID", eItemInfo.Property));
            line.Items.Add(new ListViewItemEx("SerialID", eItemInfo.Property));
            line.Items.Add(new ListViewItemEx("VendorName", eItemInfo.Property));
            line.Items.Add(new ListViewItemEx("ProductName", eItemInfo.Property));
            line.Items.Add(new ListViewItemEx("DeviceEnrollmentType", eItemInfo.Property));
            // Only selected identifications are marked and added to the list's SelectedLines.
            if (this.SelectedItem)
            {
                line.Selected = true;
                list.SelectedLines.Add(line);
            }
        }

        /// <summary>
        /// Identity is the triple of ProductID, VendorID and SerialID; type, enrollment and names
        /// are ignored. Anything that is not a DeviceIdentification, including null, is unequal,
        /// and SerialID is compared with string.Equals, so the match is case-sensitive.
        /// </summary>
        public bool Equal(object obj)
        {
            DeviceIdentification identification = obj as DeviceIdentification;
            if (identification == null)
            {
                return false;
            }
            if ( (this._ProductID.Equals(identification.ProductID) && this._VendorID.Equals(identification.VendorID)) && this._SerialID.Equals(identification.SerialID))
            {
                return true;
            }
            return false;
        }

        public bool IsValid()
        {
            // A narrower ID needs the broader one: ProductID needs VendorID, and a non-empty
            // SerialID needs ProductID. For example, vendor 0x10 with product 0 and no serial is
            // valid; vendor 0 with product 0x20 is invalid; vendor 0x10 with product 0 and serial
            // "A1" is invalid.
            if (((this._ProductID != 0) && (this._VendorID == 0)) || ((this._SerialID.CompareTo(string.Empty) != 0) && (this._ProductID == 0)))
            {
                return false;
            }
            return true;
        }

        public DalsaVio.VelraBex._Types.eDeviceEnrollmentType DeviceEnrollmentType
        {
            get
            {
                return this._DeviceEnrollmentType;
            }
            set
            {
                this._DeviceEnrollmentType = value;
            }
        }

        public DalsaVio.VelraBex._Types.eDeviceType DeviceType
        {
            get
            {
                return this._DeviceType;
            }
            set
            {
                this._DeviceType = value;
            }
        }

        public System.Collections.Generic.IDictionary<string, string> Drives
        {
            get
            {
                return this._Drives;
            }
            set
            {
                this._Drives = value;
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        public bool SelectedItem
        {
            get
            {
                return this._SelectedItem;
            }
            set
            {
                this._SelectedItem = value;
            }
        }

        public string SerialID
        {
            get
            {
                return this._SerialID;
            }
            set
            {
                this._SerialID = value;
            }
        }

        public uint ProductID
        {
            get
            {
                return this._ProductID;
            }
            set
            {
                this._ProductID = value;
            }
        }

        public string ProductName
        {
            get
            {
                return this._ProductName;
            }
            set
            {
                this._ProductName = value;
                // Rebuilds Description as "VendorName ProductName", overwriting any value set
                // directly. With VendorName still empty, setting ProductName "X" yields " X" with
                // a leading space.
                this._Description = string.Format("{0} {1}", this._VendorName, this._ProductName);
            }
        }

        public uint VendorID
        {
            get
            {
                return this._VendorID;
            }
            set
            {
                this._VendorID = value;
            }
        }

        public string VendorName
        {
            get
            {
                return this._VendorName;
            }
            set
            {
                this._VendorName = value;
                // Does the same rebuild as ProductName, so whichever name is set last leaves
                // Description holding both current names.
                this._Description = string.Format("{0} {1}", this._VendorName, this._ProductName);
            }
        }
    }
}
