using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;

using DalsaVio._Utils;
using DalsaVio._Controls;


namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
    /// <summary>
    /// Class DeviceIdentification - Logical representation of a device instance.
    /// </summary>
    public sealed class DeviceIdentification
    {
        #region Fields

        /// <summary>
        /// New instances start selected, so DisplayRule selects their line unless this is cleared
        /// first.
        /// </summary>
        private bool _SelectedItem = true;
        private EDeviceType _DeviceType = EDeviceType.USB;
        private uint _VendorID;
        private uint _ProductID;
        private string _SerialID = string.Empty;
        private string _VendorName = string.Empty;
        private string _ProductName = string.Empty;
        private string _Description = string.Empty;
        private EDeviceEnrollmentType _DeviceEnrollmentType;
        /// <summary>
        /// Stays null until assigned; nothing in this class creates the dictionary.
        /// </summary>
        private IDictionary<string, string> _Drives;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIdentification"/> class.
        /// </summary>
        public DeviceIdentification()
        {

        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether [selected item].
        /// </summary>
        /// <value><c>true</c> if [selected item]; otherwise, <c>false</c>.</value>
        public bool SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                this._SelectedItem = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public EDeviceType DeviceType
        {
            get
            {
                return _DeviceType;
            }
            set
            {
                this._DeviceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the vendor ID.
        /// </summary>
        /// <value>The vendor ID.</value>
        public uint VendorID
        {
            get
            {
                return _VendorID;
            }
            set
            {
                this._VendorID = value;
            }
        }

        /// <summary>
        /// Gets or sets the product ID.
        /// </summary>
        /// <value>The product ID.</value>
        public uint ProductID
        {
            get
            {
                return _ProductID;
            }
            set
            {
                this._ProductID = value;
            }
        }

        /// <summary>
        /// Gets or sets the serialID.
        /// </summary>
        /// <value>The serial.</value>
        public string SerialID
        {
            get
            {
                return _SerialID;
            }
            set
            {
                this._SerialID = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the vendor.
        /// </summary>
        /// <value>The name of the vendor.</value>
        public string VendorName
        {
            get
            {
                return _VendorName;
            }
            set
            {
                this._VendorName = value;
                // Description is rebuilt from both names on every change, e.g. vendor "Acme" with
                // no product yet gives "Acme " with a trailing space.
                this._Description = string.Format("{0} {1}", this._VendorName, this._ProductName);
            }
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName
        {
            get
            {
                return _ProductName;
            }
            set
            {
                this._ProductName = value;
                // Setting either name overwrites any Description assigned earlier, so an explicit
                // Description must be set after both names.
                this._Description = string.Format("{0} {1}", this._VendorName, this._ProductName);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                this._Description = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the device enrollment.
        /// </summary>
        /// <value>The type of the device enrollment.</value>
        public EDeviceEnrollmentType DeviceEnrollmentType
        {
            get
            {
                return _DeviceEnrollmentType;
            }
            set
            {
                this._DeviceEnrollmentType = value;
            }
        }

        /// <summary>
        /// Gets the drives.
        /// </summary>
        /// <value>The drives.</value>
        public IDictionary<string, string> Drives
        {
            get
            {
                return _Drives;
            }
            set
            {
                this._Drives = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clones the device identification to device rule.
        /// 
        /// </summary>
        /// <param name="rule">The destination rule.</param>
        public void CloneTo(DeviceGroupRule rule)
        {
            // A null rule is ignored without an error; vendor and product names are not copied,
            // only the combined Description.
            if (rule != null)
            {
                rule.DeviceType = this.DeviceType;
                rule.VendorId = this.VendorID;
                rule.ProductId = this.ProductID;
                rule.SerialId = this.SerialID;
                rule.DeviceEnrollmentType = this.DeviceEnrollmentType;
                rule.Description = this.Description;
            }
        }

        /// <summary>
        /// Update the list view to display this instance.
        /// </summary>
        /// <param name="list">The destination list view.</param>
        public void DisplayRule(DalsaVio._Controls.ListViewEx list)
        {
            // The line is built with seven cells, one for each field added below; the cell count
            // and the Add calls must change together.
            ListViewLineEx tam = new ListViewLineEx(7, list.Lines, this);

            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("DeviceType", eItemInfo.Empty, false));
            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("VendorID", eItemInfo.Empty, false));
            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("ProductID", eItemInfo.Empty, false));
            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("SerialID", eItemInfo.Empty, false));
            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("VendorName", eItemInfo.Empty, false));
            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("ProductName", eItemInfo.Empty, false));
            tam.Items.Add(new DalsaVio._Controls.ListViewItemEx("DeviceEnrollmentType", eItemInfo.Empty, false));

            // Only a selected device is also added to the list's selected lines; others are
            // displayed but not selected.
            if (SelectedItem)
            {
                tam.Selected = true;
                list.SelectedLines.Add(tam);
            }
            tam = null;
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
        public bool IsValid()
        {
            // A product ID means nothing without a vendor ID, so a nonzero product with a zero
            // vendor is rejected.
            if (_ProductID != 0)
            {
                if (_VendorID == 0)
                    return false;
            }

            // A serial number requires a product ID, which by the check above also requires a
            // vendor ID; all-zero IDs with an empty serial pass as valid.
            if (_SerialID.CompareTo(string.Empty) != 0)
            {
                if (_ProductID == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Equals the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>true if the specified object is equal to this instance; otherwise, false.</returns>
        public bool Equal(object obj)
        {
            DeviceIdentification deviceObject = obj as DeviceIdentification;

            if (deviceObject == null)
                return false;
            // Identity is vendor, product and serial only; device type, names and enrollment type
            // do not take part, so two records differing only in those count as the same device.
            if (this._ProductID.Equals(deviceObject.ProductID) && this._VendorID.Equals(deviceObject.VendorID) && this._SerialID.Equals(deviceObject.SerialID))
                return true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Class DeviceIdentificationCollection - Collection of <see cref="DeviceIdentification"/> items.
    /// </summary>
    public sealed class DeviceIdentificationCollection : DalsaVioCollectionBase
    {
        #region Events

        /// <summary>
        /// Occurs when an element is added.
        /// </summary>
        public event DeviceIdentificationAddEventHandler AfterAdd;

        #endregion

        #region Collection mathods override

        /// <summary>
        /// Adds an instance.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void Add(object value)
        {
            DeviceIdentification device = value as DeviceIdentification;

            // Items that are not a DeviceIdentification, null, or equal to an item already held
            // are silently dropped, and AfterAdd is not raised for them.
            if (!this.Exist(device) && device != null)
            {
                base.Add(value);

                // AfterAdd fires only after the item is stored, so handlers already see it in the
                // collection.
                if (this.AfterAdd != null)
                    this.AfterAdd(device);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Determines whether list contains specified Device,
        /// </summary>
        /// <param name="device">Device instance.</param>
        public bool Exist(DeviceIdentification device)
        {
            // A null device is never reported as present.
            if (device == null)
                return false;
            // Linear scan over every item; cost grows with the collection size on each Add.
            foreach (DeviceIdentification tmp_device in this)
            {
                if (device.Equal(tmp_device))
                    return true;
            }
            return false;
        }
        #endregion
    }
}
