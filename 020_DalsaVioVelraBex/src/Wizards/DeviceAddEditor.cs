/*
 * Dialog that produces one or more DeviceIdentification entries, either built from typed fields
 * (type, vendor, product, serial, description, enrollment) or picked from devices currently
 * attached. In Plugged mode DetectDevices fills a shared collection: it enumerates USB devices,
 * then walks WMI PnP entities to pick up USB storage and FireWire disks along with their drive
 * letters. The collection's AfterAdd event, handled here, draws each added device in the list. A
 * WMI device-change watcher reruns detection on the UI thread whenever hardware changes. On OK the
 * chosen entries are placed in DeviceIdentificationList and DialogResult is set to OK, and callers
 * read that list after the dialog returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DalsaVio.VelraBex.Wizards;
using DalsaVio.VelraBex.Wizards.Devices;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;


namespace DalsaVio.VelraBex.Wizards
{
    /// <summary>
    /// Two modes share one form: with Custom checked, panelCustom edits
    /// _CustomDeviceIdentification; with Plugged checked, listViewMedia lists detected devices.
    /// radioButtonCustom_CheckedChanged keeps only one of the two enabled.
    /// </summary>
    public class DeviceAddEditor : DalsaVio._Controls.SkyForm
    {
        #region controls
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBoxDevice;
        private System.Windows.Forms.Panel panelDevice;
        private System.Windows.Forms.GroupBox groupBoxMedia;
        private System.Windows.Forms.TextBox textBoxSerialID;
        private System.Windows.Forms.Label labelSerialID;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxProductID;
        private System.Windows.Forms.Label labelProductID;
        private System.Windows.Forms.TextBox textBoxVendorID;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.RadioButton radioButtonPlugged;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private DalsaVio._Controls.ListViewEx listViewMedia;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExType;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExVendorID;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExProductID;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExSerialID;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExVendorName;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExProductName;
        private System.Windows.Forms.Panel panel1;
        private DalsaVio._Controls.ButtonEx buttonExOK;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private System.Windows.Forms.Label labelVendorID;
        private System.Windows.Forms.Panel panelCustom;
        private System.Windows.Forms.Label labelEnrollment;
        private System.Windows.Forms.ComboBox comboBoxEnrollment;
        private System.ComponentModel.Container components;
        #endregion

        #region attributes
        /// <summary>
        /// Result of the dialog, filled only by buttonExOK_Click, which clears it first, so it
        /// holds either the selected plugged devices or the single custom device.
        /// </summary>
        ArrayList _DeviceIdentificationList = new ArrayList();
        /// <summary>
        /// One instance for the whole life of the dialog; comboBoxType_Leave overwrites its fields
        /// on every edit, and OK hands this same object to the caller.
        /// </summary>
        DeviceIdentification _CustomDeviceIdentification = new DeviceIdentification();

        /// <summary>
        /// Devices found by DetectDevices accumulate here; collection_AfterAdd draws each added
        /// device, and RefreshAllList redraws them all after the list is cleared.
        /// </summary>
        DeviceIdentificationCollection collection = new DeviceIdentificationCollection();
        /// <summary>
        /// Set before InitComboBox runs, since it decides which device types are offered and
        /// whether Plugged mode is available.
        /// </summary>
        eDeviceFamily _family;

        /// <summary>
        /// Created in InitializeEvents; stays null if WMI setup throws before it is assigned, which
        /// Dispose checks for.
        /// </summary>
        ManagementEventWatcher deviceChangeWatcher;
        WqlEventQuery deviceChangeQuery;
        #endregion

        #region constructor
		public DeviceAddEditor(eDeviceFamily family)
		{
            _family = family;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Replaces the designer's fixed captions with localized strings, so it must run after
            // InitializeComponent has created the controls.
            DalsavioLoadComponent();

            InitializeEvents();

            // Runs last because it selects the first type, which raises comboBoxType_Leave and so
            // needs the controls and the custom device in place.
            InitComboBox();
		}
        private void DalsavioLoadComponent()
        {
            // Both the outer group and the inner media group box take the same device caption.
            groupBoxDevice.Label = Messages.GetString("__g_label_device__");
            groupBoxMedia.Text = Messages.GetString("__g_label_device__");
            
            labelDescription.Text = Messages.GetString("__g_label_description__");
            labelProductID.Text = Messages.GetString("__g_label_productid__");
            labelVendorID.Text = Messages.GetString("__g_label_vendorid__");
            labelSerialID.Text = Messages.GetString("__g_label_serialid__");
            labelType.Text = Messages.GetString("__g_label_type__");
            labelEnrollment.Text = Messages.GetString("__g_label_enrollment__");
            
            listViewColumnExProductID.Text = Messages.GetString("__g_column_productid__");
            listViewColumnExProductName.Text = Messages.GetString("__g_column_productname__");
            listViewColumnExSerialID.Text = Messages.GetString("__g_column_serialid__");
            listViewColumnExType.Text = Messages.GetString("__g_column_type__");
            listViewColumnExVendorID.Text = Messages.GetString("__g_column_vendorid__");
            listViewColumnExVendorName.Text = Messages.GetString("__g_column_vendorname__");
            
            radioButtonCustom.Text = Messages.GetString("__g_rbutton_custom1__");
            radioButtonPlugged.Text = Messages.GetString("__g_rbutton_plugged__");
            
            buttonExOK.Text = Messages.GetString("__g_button_ok__");
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__"); ;

        }
        private void InitComboBox()
        {
            // For the PnP family these two remain the choices; the other families clear them and
            // offer a single type of their own.
            comboBoxType.Items.Add(eDeviceType.usb);
            comboBoxType.Items.Add(eDeviceType.firewire);
            
            // Plugged mode is off unless the PnP branch below turns it on, so wireless, PCMCIA and
            // ExpressCard devices can only be defined by hand.
            radioButtonPlugged.Enabled = false;
            
            if (_family == eDeviceFamily.Wireless)
            {
                comboBoxType.Items.Clear();
                comboBoxType.Items.Add(eDeviceType.usb_other);
            }
            else if (_family == eDeviceFamily.pcmcia)
            {
				comboBoxType.Items.Clear();
                comboBoxType.Items.Add(eDeviceType.pcmcia);
            }
            else if (_family == eDeviceFamily.ExpressCard)
            {
				comboBoxType.Items.Clear();
                comboBoxType.Items.Add(eDeviceType.ExpressCard);
            }
            else //PnP
            {
                radioButtonPlugged.Enabled = true;
            }
            // Each item pairs the enum with its localized label; DisplayMember "Value" shows the
            // label, and buttonExOK_Click casts SelectedItem back to read Key. Index 0 (all) is
            // where comboBoxType_Leave resets the combo for non-USB types.
            comboBoxEnrollment.Items.Add(new KeyValuePair<eDeviceEnrollmentType, string>(eDeviceEnrollmentType.all, DalsaVio._Localization.Messages.GetString("enrollmenttype_all")));
            comboBoxEnrollment.Items.Add(new KeyValuePair<eDeviceEnrollmentType, string>(eDeviceEnrollmentType.enrolled, DalsaVio._Localization.Messages.GetString("enrollmenttype_enrolled")));
            comboBoxEnrollment.Items.Add(new KeyValuePair<eDeviceEnrollmentType, string>(eDeviceEnrollmentType.trusted, DalsaVio._Localization.Messages.GetString("enrollmenttype_trusted")));
            comboBoxEnrollment.SelectedIndex = 0;

            // Items[0] is always present: it is either RemovableMedia or the single
            // family-specific type. Setting the text raises SelectedIndexChanged, which loads the
            // custom device from the fields; it comes after the enrollment items, which that
            // handler selects for the non-removable types.
            comboBoxType.Text = comboBoxType.Items[0].ToString();
        }
        #endregion

        #region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on explicit disposal. The watcher is stopped before it is disposed so no
			// further events queue work, and nulling it keeps a second call from touching it.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
                if (deviceChangeWatcher != null)
                {
                    deviceChangeWatcher.Stop();
                    deviceChangeWatcher.Dispose();
                    deviceChangeWatcher = null;
                }
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBoxDevice = new DalsaVio._Controls.GroupBox();
            this.panelDevice = new System.Windows.Forms.Panel();
            this.listViewMedia = new DalsaVio._Controls.ListViewEx();
            this.listViewColumnExType = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExVendorID = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExProductID = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExSerialID = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExVendorName = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExProductName = new DalsaVio._Controls.ListViewColumnEx();
            this.groupBoxMedia = new System.Windows.Forms.GroupBox();
            this.panelCustom = new System.Windows.Forms.Panel();
            this.comboBoxEnrollment = new System.Windows.Forms.ComboBox();
            this.labelEnrollment = new System.Windows.Forms.Label();
            this.labelProductID = new System.Windows.Forms.Label();
            this.textBoxProductID = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelSerialID = new System.Windows.Forms.Label();
            this.textBoxSerialID = new System.Windows.Forms.TextBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelVendorID = new System.Windows.Forms.Label();
            this.textBoxVendorID = new System.Windows.Forms.TextBox();
            this.radioButtonPlugged = new System.Windows.Forms.RadioButton();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonExOK = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBoxDevice.SuspendLayout();
            this.panelDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewMedia)).BeginInit();
            this.groupBoxMedia.SuspendLayout();
            this.panelCustom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBoxDevice);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBoxDevice});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(710, 333);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBoxDevice
            // 
            this.groupBoxDevice.Control = this.panelDevice;
            this.groupBoxDevice.Controls.Add(this.panelDevice);
            this.groupBoxDevice.ImageIndex = 154;
            this.groupBoxDevice.Label = "Device:";
            this.groupBoxDevice.Location = new System.Drawing.Point(0, 0);
            this.groupBoxDevice.Name = "groupBoxDevice";
            this.groupBoxDevice.Size = new System.Drawing.Size(710, 333);
            this.groupBoxDevice.TabIndex = 1;
            // 
            // panelDevice
            // 
            this.panelDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelDevice.Controls.Add(this.listViewMedia);
            this.panelDevice.Controls.Add(this.groupBoxMedia);
            this.panelDevice.Controls.Add(this.panel1);
            this.panelDevice.Location = new System.Drawing.Point(3, 25);
            this.panelDevice.Name = "panelDevice";
            this.panelDevice.Size = new System.Drawing.Size(704, 306);
            this.panelDevice.TabIndex = 0;
            // 
            // listViewMedia
            // 
            this.listViewMedia.AutoScroll = true;
            this.listViewMedia.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.listViewMedia.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExType,
            this.listViewColumnExVendorID,
            this.listViewColumnExProductID,
            this.listViewColumnExSerialID,
            this.listViewColumnExVendorName,
            this.listViewColumnExProductName});
            this.listViewMedia.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewMedia.Enabled = false;
            this.listViewMedia.Location = new System.Drawing.Point(0, 102);
            this.listViewMedia.Name = "listViewMedia";
            this.listViewMedia.Size = new System.Drawing.Size(704, 172);
            this.listViewMedia.TabIndex = 1;
            this.listViewMedia.SelectedIndexChanged += new System.EventHandler(this.listViewMedia_SelectedIndexChanged);
            this.listViewMedia.DoubleClick += new System.EventHandler(this.listViewMedia_DoubleClick);
            // 
            // listViewColumnExType
            // 
            this.listViewColumnExType.Bounds = new System.Drawing.Rectangle(0, 0, 60, 172);
            this.listViewColumnExType.Text = "Type";
            // 
            // listViewColumnExVendorID
            // 
            this.listViewColumnExVendorID.Bounds = new System.Drawing.Rectangle(60, 0, 70, 172);
            this.listViewColumnExVendorID.Text = "Vendor ID";
            // 
            // listViewColumnExProductID
            // 
            this.listViewColumnExProductID.Bounds = new System.Drawing.Rectangle(130, 0, 70, 172);
            this.listViewColumnExProductID.Text = "Product ID";
            // 
            // listViewColumnExSerialID
            // 
            this.listViewColumnExSerialID.Bounds = new System.Drawing.Rectangle(200, 0, 150, 172);
            this.listViewColumnExSerialID.Text = "Serial ID";
            // 
            // listViewColumnExVendorName
            // 
            this.listViewColumnExVendorName.Bounds = new System.Drawing.Rectangle(350, 0, 150, 172);
            this.listViewColumnExVendorName.Text = "Vendor Name";
            // 
            // listViewColumnExProductName
            // 
            this.listViewColumnExProductName.Bounds = new System.Drawing.Rectangle(500, 0, 180, 172);
            this.listViewColumnExProductName.Text = "Product Name";
            // 
            // groupBoxMedia
            // 
            this.groupBoxMedia.Controls.Add(this.panelCustom);
            this.groupBoxMedia.Controls.Add(this.radioButtonPlugged);
            this.groupBoxMedia.Controls.Add(this.radioButtonCustom);
            this.groupBoxMedia.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxMedia.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMedia.Name = "groupBoxMedia";
            this.groupBoxMedia.Size = new System.Drawing.Size(704, 102);
            this.groupBoxMedia.TabIndex = 1;
            this.groupBoxMedia.TabStop = false;
            this.groupBoxMedia.Text = "Device:";
            // 
            // panelCustom
            // 
            this.panelCustom.Controls.Add(this.comboBoxEnrollment);
            this.panelCustom.Controls.Add(this.labelEnrollment);
            this.panelCustom.Controls.Add(this.labelProductID);
            this.panelCustom.Controls.Add(this.textBoxProductID);
            this.panelCustom.Controls.Add(this.labelDescription);
            this.panelCustom.Controls.Add(this.textBoxDescription);
            this.panelCustom.Controls.Add(this.labelSerialID);
            this.panelCustom.Controls.Add(this.textBoxSerialID);
            this.panelCustom.Controls.Add(this.labelType);
            this.panelCustom.Controls.Add(this.comboBoxType);
            this.panelCustom.Controls.Add(this.labelVendorID);
            this.panelCustom.Controls.Add(this.textBoxVendorID);
            this.panelCustom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCustom.Location = new System.Drawing.Point(3, 33);
            this.panelCustom.Name = "panelCustom";
            this.panelCustom.Size = new System.Drawing.Size(698, 66);
            this.panelCustom.TabIndex = 12;
            // 
            // comboBoxEnrollment
            // 
            this.comboBoxEnrollment.DisplayMember = "Value";
            this.comboBoxEnrollment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnrollment.Location = new System.Drawing.Point(593, 40);
            this.comboBoxEnrollment.Name = "comboBoxEnrollment";
            this.comboBoxEnrollment.Size = new System.Drawing.Size(99, 21);
            this.comboBoxEnrollment.TabIndex = 14;
            this.comboBoxEnrollment.ValueMember = "Key";
            // 
            // labelEnrollment
            // 
            this.labelEnrollment.Location = new System.Drawing.Point(505, 42);
            this.labelEnrollment.Name = "labelEnrollment";
            this.labelEnrollment.Size = new System.Drawing.Size(82, 13);
            this.labelEnrollment.TabIndex = 13;
            this.labelEnrollment.Text = "Enrollment state";
            this.labelEnrollment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelProductID
            // 
            this.labelProductID.Location = new System.Drawing.Point(322, 10);
            this.labelProductID.Name = "labelProductID";
            this.labelProductID.Size = new System.Drawing.Size(65, 16);
            this.labelProductID.TabIndex = 6;
            this.labelProductID.Text = "Product ID";
            this.labelProductID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxProductID
            // 
            this.textBoxProductID.Location = new System.Drawing.Point(394, 8);
            this.textBoxProductID.Name = "textBoxProductID";
            this.textBoxProductID.Size = new System.Drawing.Size(70, 20);
            this.textBoxProductID.TabIndex = 7;
            this.textBoxProductID.Text = "*";
            this.textBoxProductID.TextChanged += new System.EventHandler(this.comboBoxType_Leave);
            this.textBoxProductID.Leave += new System.EventHandler(this.textBoxProductID_Leave);
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(2, 42);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(68, 16);
            this.labelDescription.TabIndex = 10;
            this.labelDescription.Text = "Description";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(74, 40);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(390, 20);
            this.textBoxDescription.TabIndex = 11;
            this.textBoxDescription.TextChanged += new System.EventHandler(this.comboBoxType_Leave);
            // 
            // labelSerialID
            // 
            this.labelSerialID.Location = new System.Drawing.Point(470, 10);
            this.labelSerialID.Name = "labelSerialID";
            this.labelSerialID.Size = new System.Drawing.Size(65, 16);
            this.labelSerialID.TabIndex = 8;
            this.labelSerialID.Text = "Serial ID";
            this.labelSerialID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxSerialID
            // 
            this.textBoxSerialID.Location = new System.Drawing.Point(540, 8);
            this.textBoxSerialID.Name = "textBoxSerialID";
            this.textBoxSerialID.Size = new System.Drawing.Size(152, 20);
            this.textBoxSerialID.TabIndex = 9;
            this.textBoxSerialID.TextChanged += new System.EventHandler(this.comboBoxType_Leave);
            // 
            // labelType
            // 
            this.labelType.Location = new System.Drawing.Point(14, 10);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(54, 16);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            this.labelType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new System.Drawing.Point(74, 10);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(72, 21);
            this.comboBoxType.TabIndex = 3;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_Leave);
            // 
            // labelVendorID
            // 
            this.labelVendorID.Location = new System.Drawing.Point(160, 10);
            this.labelVendorID.Name = "labelVendorID";
            this.labelVendorID.Size = new System.Drawing.Size(80, 16);
            this.labelVendorID.TabIndex = 4;
            this.labelVendorID.Text = "Vendor ID";
            this.labelVendorID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxVendorID
            // 
            this.textBoxVendorID.Location = new System.Drawing.Point(246, 10);
            this.textBoxVendorID.Name = "textBoxVendorID";
            this.textBoxVendorID.Size = new System.Drawing.Size(70, 20);
            this.textBoxVendorID.TabIndex = 5;
            this.textBoxVendorID.Text = "*";
            this.textBoxVendorID.TextChanged += new System.EventHandler(this.comboBoxType_Leave);
            this.textBoxVendorID.Leave += new System.EventHandler(this.textBoxVendorID_Leave);
            // 
            // radioButtonPlugged
            // 
            this.radioButtonPlugged.Location = new System.Drawing.Point(232, 16);
            this.radioButtonPlugged.Name = "radioButtonPlugged";
            this.radioButtonPlugged.Size = new System.Drawing.Size(192, 16);
            this.radioButtonPlugged.TabIndex = 1;
            this.radioButtonPlugged.Text = "Plugged";
            this.radioButtonPlugged.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.Checked = true;
            this.radioButtonCustom.Location = new System.Drawing.Point(16, 16);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(192, 16);
            this.radioButtonCustom.TabIndex = 0;
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.Text = "Custom";
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonExCancel);
            this.panel1.Controls.Add(this.buttonExOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 274);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(704, 32);
            this.panel1.TabIndex = 2;
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExCancel.Location = new System.Drawing.Point(626, 4);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonExCancel.TabIndex = 1;
            this.buttonExCancel.Text = "&Cancel";
            // 
            // buttonExOK
            // 
            this.buttonExOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonExOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExOK.Location = new System.Drawing.Point(548, 4);
            this.buttonExOK.Name = "buttonExOK";
            this.buttonExOK.Size = new System.Drawing.Size(75, 23);
            this.buttonExOK.TabIndex = 0;
            this.buttonExOK.Text = "&OK";
            this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
            // 
            // DeviceAddEditor
            // 
            this.AcceptButton = this.buttonExOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(710, 333);
            this.Controls.Add(this.groupBoxContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceAddEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBoxDevice.ResumeLayout(false);
            this.panelDevice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewMedia)).EndInit();
            this.groupBoxMedia.ResumeLayout(false);
            this.panelCustom.ResumeLayout(false);
            this.panelCustom.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        #region methods

        /// <summary>
        /// Parses the group's text as hexadecimal; any failure (empty group, non-hex characters, a
        /// value above FFFFFFFF) returns 0. For example, a group "0A1B" gives 2587.
        /// </summary>
        private static uint HexRegEx2Decimal(Group val)
        {
            try
            {
                return UInt32.Parse(val.ToString(), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                return 0;
            }

        }
        /// <summary>
        /// Parses decimal text for the vendor and product fields; anything unparsable becomes 0, so
        /// the default "*" yields 0, as do "-5" and the overflowing "4294967296".
        /// </summary>
        private static uint IntString2Decimal(string val)
        {
            try
            {
                return UInt32.Parse(val);
            }
            catch
            {
                return 0;
            }

        }

        /// <summary>
        /// Runs detection against the shared collection; results reach the list only through
        /// collection_AfterAdd. The watcher invokes it through BeginInvoke, so it always runs on
        /// the UI thread.
        /// </summary>
        private void listViewMedia_Populate()
        {
            DetectDevices(collection);

        }

        /// <summary>
        /// Public and static, it needs no dialog instance. The first pass adds every USB device and
        /// indexes it by the instance segment of its PnP ID. The second pass checks every WMI PnP
        /// entity: USB storage is accepted only if it matches an indexed USB device, and a FireWire
        /// SBP2 disk is built from the ID itself. Each accepted entry is added and given its drive
        /// letters. A failure in the USB pass is logged and the WMI pass still runs.
        /// </summary>
        public static void DetectDevices(DeviceIdentificationCollection collection)
        {
            // Keyed by the upper-cased instance segment of a USB PnP ID, so a USBSTOR entry with
            // the same segment can be tied back to the richer USB record; a repeated key keeps the
            // last device.
            Dictionary<string, DeviceIdentification> identified_hard_devices = new Dictionary<string, DeviceIdentification>();

            // List all connected USB devices
            try
            {
                // Matches USB\VID_xxxx&PID_yyyy\instance; group 3 is the instance segment up to
                // the next '&' or backslash. For USB\VID_05AC&PID_1234\ABC123 it is ABC123.
                Regex usbDeviceRegex = new Regex(@"USB\\VID_([^&\\]*)&PID_([^&\\]*)\\([^&\\]*).*", RegexOptions.IgnoreCase);

                List<UsbDevice> UsbDeviceList = UsbEnumerator.Enumerate();
                foreach (UsbDevice di in UsbDeviceList)
                {
                    DeviceIdentification dID = new DeviceIdentification();
                    dID.DeviceType = eDeviceType.usb;
                    dID.VendorName = di.VendorName;
                    dID.ProductName = di.ProductName;
                    dID.VendorID = (uint)di.VendorId;
                    dID.ProductID = (uint)di.ProductId;
                    dID.SerialID = di.SerialId;

                    // Every enumerated device is added even when its PnP ID does not match; only
                    // the index entry below depends on the match.
                    collection.Add(dID);

                    Match m = usbDeviceRegex.Match(di.PNPDeviceId);
                    if (m.Success)
                    {
                        string hardware_uid = m.Groups[3].ToString().ToUpperInvariant();
                        identified_hard_devices[hardware_uid] = dID;
                    }
                }
            }
            catch (Exception e)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(e);
            }

            // Wmi Query PnP devices.
                Regex mscdRegex = new Regex(@"USBSTOR\\DISK&VEN_([^&\\]*)&PROD_([^&\\]*).*\\([^&\\]*).*", RegexOptions.IgnoreCase);
                // For SBP2 IDs, groups 1 and 2, split at the first '&', become vendor and product
                // name. After the rightmost backslash followed by at least 16 characters free of
                // '&' and backslash, the next 8 become the serial, then 4 hex digits the vendor ID
                // and 4 the product ID.
                Regex mstpRegex = new Regex(@"SBP2\\([^&\\]*)&([^&\\]*).*\\([^&\\]{8})([^&\\]{4})([^&\\]{4}).*", RegexOptions.IgnoreCase);

            try
            {

                // Only PNPDeviceID is selected; the whole Win32_PnPEntity set is scanned once, and
                // the using blocks dispose the searcher and its results.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select PNPDeviceID from Win32_PnPEntity"))
                {
                    using (ManagementObjectCollection hdCollection = searcher.Get())
                    {
                        foreach (ManagementObject hd in hdCollection)
                        {
                            // The as cast yields null when the property is missing or not a
                            // string.
                            string pnpDeviceId = hd["PNPDeviceID"] as string;

                            //
                            // Look for USB devices already identified through
                            // third-party code (which provides more information)
                            // that will get merged later on.
                            //

                            //
                            // Windows 2000: PNPDeviceID from Win32_PnPEntity is either like:
                            // USBSTOR\DISK&VEN_&PROD_USB_MEMORY_STICK&REV_5.00\0147010003034E2F&0
                            // \\?\usb#vid_05ac&pid_df0c&mi_00#a&a5466b9&0&0000#{53f56307-b6bf-11d0-94f2-00a0c91efb8b}
                            //

                            Match m = mscdRegex.Match(pnpDeviceId);
                            DeviceIdentification dID = null;
                            // mscdRegex matches USBSTOR\DISK&VEN_..&PROD_..; its group 3 is the
                            // segment after the last backslash, up to '&', which is
                            // 0147010003034E2F for the sample above. A storage entry with no USB
                            // record under that key is skipped.
                            if (m.Success)
                            {
                                string hardware_uid = m.Groups[3].ToString().ToUpperInvariant();
                                // On a hit dID is the same object added in the USB pass; it goes
                                // through collection.Add again below and receives its drive
                                // letters.
                                if (!identified_hard_devices.TryGetValue(hardware_uid, out dID))
                                    continue;
                            }
                            else
                            {
                                //
                                // Firewire Disk.
                                // SBP2\ASM104___25E6010000001A09\6&39C3802E&0&020001004D1F5800
                                // SBP2\GENERIC_____USB_DISK______PMAP\3&20F0102B&0&02000A000C1200
                                //
                                Match ma = mstpRegex.Match(pnpDeviceId);
                                // Not USB storage. A FireWire disk gets a fresh entry built from
                                // the ID, with any hex field that fails to parse left as 0; all
                                // other entities leave dID null and are ignored.
                                if (ma.Success)
                                {
                                    dID = new DeviceIdentification();
                                    dID.DeviceType = eDeviceType.firewire;
                                    dID.VendorID = HexRegEx2Decimal(ma.Groups[4]);
                                    dID.ProductID = HexRegEx2Decimal(ma.Groups[5]);
                                    dID.SerialID = ma.Groups[3].ToString();
                                    dID.VendorName = ma.Groups[1].ToString();
                                    dID.ProductName = ma.Groups[2].ToString();
                                }
                            }

                            // Drive lookup runs after Add, so AfterAdd sees the entry before its
                            // Drives are filled. An exception from DetectLogicalDisks ends the
                            // rest of this pass through the catch below.
                            if (dID != null)
                            {
                                collection.Add(dID);
                                DetectLogicalDisks(pnpDeviceId, dID);
                            }
                        }
                    }
                }
            }
            catch (ManagementException ee)
            {
                // WMI errors go to the user message log; anything else, including a null
                // PNPDeviceID reaching Regex.Match, is shown as an exception. Either way the scan
                // ends with whatever was added so far.
                Logger.Instance.LogUserMessage(ee.Message, eMessageSeverity.error);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        /// <summary>
        /// Follows the Win32_DiskDrive to its partitions and from each partition to its logical
        /// disks, recording every drive name. Drives is created only when a drive is found, so if
        /// it was null and no volume exists it stays null. A name is both key and value, so "E:"
        /// maps to "E:" and a letter reached twice is stored once. Exceptions are not caught here.
        /// </summary>
        private static void DetectLogicalDisks(string pnpDeviceId, DeviceIdentification device)
        {
            // Escapes backslash and both quote kinds so the ID can sit inside the double-quoted
            // WQL string; USBSTOR\DISK becomes USBSTOR\\DISK. Backslashes are doubled first so the
            // escapes added afterwards are not doubled again.
            string pnpDeviceId2 = pnpDeviceId.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher
                ("SELECT * from Win32_DiskDrive WHERE PNPDeviceId=\"" + pnpDeviceId2 + "\""))
            {
                using (ManagementObjectCollection diskCollection = searcher.Get())
                    foreach (ManagementObject disk in diskCollection)
                    {
                        using (ManagementObjectCollection partitions = disk.GetRelated("Win32_DiskPartition"))
                        {
                            foreach (ManagementObject partition in partitions)
                            {
                                using (ManagementObjectCollection drives = partition.GetRelated("Win32_LogicalDisk"))
                                {
                                    foreach (ManagementObject drive in drives)
                                    {
                                        if (device.Drives == null)
                                        {
                                            device.Drives = new Dictionary<string, string>();
                                        }
                                        string name = (string)drive["Name"];
                                        device.Drives[name] = name;
                                    }
                                }
                            }
                        }
                    }
            }
        }
        /// <summary>
        /// Redraws every device already in the collection after the list was cleared. When lines
        /// exist, OK is disabled and the selection handler runs so the button and the SelectedItem
        /// flags match the current selection.
        /// </summary>
        private void RefreshAllList()
        {
            listViewMedia.BeginRefresh();
            foreach (DeviceIdentification dev in collection)
            {
                if (dev != null)
                    dev.DisplayRule(listViewMedia);
            }
            if (listViewMedia.Lines.Count != 0)
            {

                buttonExOK.Enabled = false;
                listViewMedia_SelectedIndexChanged(listViewMedia, null);
            }
            listViewMedia.EndRefresh();

        }
        /// <summary>
        /// Both radio buttons share this handler, and a switch raises it twice (one unchecked, one
        /// checked); the sender checks limit the mode-specific work to the button that became
        /// checked. The list is emptied each time, so returning to Plugged redraws from the
        /// collection and then detects again.
        /// </summary>
        private void radioButtonCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                listViewMedia.Lines.Clear();
                listViewMedia.SelectedLines.Clear();
                panelCustom.Enabled = radioButtonCustom.Checked;
                listViewMedia.Enabled = radioButtonPlugged.Checked;
                // Rereads the custom fields so OK reflects whether the custom device is valid.
                if (sender == radioButtonCustom && radioButtonCustom.Checked)
                    comboBoxType_Leave(null, null);
                if (sender == radioButtonPlugged && radioButtonPlugged.Checked)
                {
                    // OK stays off until a line is selected; known devices are shown first, then
                    // detection adds new ones through collection_AfterAdd.
                    buttonExOK.Enabled = false;
                    RefreshAllList();
                    listViewMedia_Populate();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

        /// <summary>
        /// Copies each line's selection into its device's SelectedItem flag, then enables OK only
        /// while something is selected, and copies the first selected device into the custom
        /// fields.
        /// </summary>
        private void listViewMedia_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                foreach (ListViewLineEx lwl in listViewMedia.Lines)
                {
                    DeviceIdentification dev = lwl.Tag as DeviceIdentification;
                    dev.SelectedItem = lwl.Selected;
                }

                if (listViewMedia.SelectedLines.Count == 0)
                {
                    buttonExOK.Enabled = false;
                    return;
                }
                buttonExOK.Enabled = true;
                DeviceIdentification device = listViewMedia.SelectedLines[0].Tag as DeviceIdentification;
                if (device == null)
                    return;

                // IDs are written in decimal so IntString2Decimal reads them back unchanged (1452
                // stays 1452). Each changed value raises comboBoxType_Leave, which rebuilds
                // _CustomDeviceIdentification and sets OK from IsValid, so OK ends as the validity
                // of the copied values whenever a field changed.
                comboBoxType.Text = device.DeviceType.ToString();
                textBoxVendorID.Text = device.VendorID.ToString();
                textBoxProductID.Text = device.ProductID.ToString();
                textBoxSerialID.Text = device.SerialID;
                comboBoxEnrollment.Text = device.DeviceEnrollmentType.ToString();
                textBoxDescription.Text = device.Description;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Read by the caller after the dialog returns OK. A list passed to the setter is cleared
        /// and refilled by buttonExOK_Click.
        /// </summary>
        public ArrayList DeviceIdentificationList
        {
            get
            {
                return _DeviceIdentificationList;
            }

            set
            {
                _DeviceIdentificationList = value;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the result from the current mode, then stores the enrollment on the custom
        /// device; writing it after the Add works because the list holds the same object. The OK
        /// button has no DialogResult of its own, so setting it here is what closes the dialog; if
        /// anything throws, the dialog stays open. Double-clicking a list line also lands here.
        /// </summary>
        private void buttonExOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                _DeviceIdentificationList.Clear();
                if (radioButtonPlugged.Checked)
                {
                    foreach (ListViewLineEx di in listViewMedia.SelectedLines)
                    {
                        DeviceIdentification dev = di.Tag as DeviceIdentification;
                        if (dev != null)
                            _DeviceIdentificationList.Add(dev);
                    }
                }
                if (radioButtonCustom.Checked)
                    _DeviceIdentificationList.Add(_CustomDeviceIdentification);

                // Only a USB custom device keeps the selected enrollment key; other types, or no
                // selection, fall back to all. This also runs in Plugged mode, touching only the
                // custom device.
                if (_CustomDeviceIdentification.DeviceType == eDeviceType.usb && comboBoxEnrollment.SelectedItem != null)
                {
                    _CustomDeviceIdentification.DeviceEnrollmentType = ((KeyValuePair<eDeviceEnrollmentType, string>)comboBoxEnrollment.SelectedItem).Key;
                }
                else
                    _CustomDeviceIdentification.DeviceEnrollmentType = eDeviceEnrollmentType.all;

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Handles type selection and every text change in the custom panel, so the custom device
        /// tracks the fields as they are typed. The selected enum item is turned back into
        /// eDeviceType through its name; IDs are decimal, so "*" or "0x10" become 0.
        /// </summary>
        private void comboBoxType_Leave(object sender, EventArgs e)
        {
            try
            {
                TypeConverter converter = new EnumConverter(typeof(eDeviceType));
                if (comboBoxType.SelectedItem != null)
                    _CustomDeviceIdentification.DeviceType = (eDeviceType)converter.ConvertFromString(comboBoxType.SelectedItem.ToString());

                _CustomDeviceIdentification.VendorID = IntString2Decimal(textBoxVendorID.Text);
                _CustomDeviceIdentification.ProductID = IntString2Decimal(textBoxProductID.Text);
                _CustomDeviceIdentification.SerialID = textBoxSerialID.Text;
                _CustomDeviceIdentification.Description = textBoxDescription.Text;
                // Enrollment applies only to USB; for other types the combo is locked on index 0,
                // the all entry added first in InitComboBox.
                if (_CustomDeviceIdentification.DeviceType == eDeviceType.usb)
                {
                    comboBoxEnrollment.Enabled = true;
                }
                else
                {
                    comboBoxEnrollment.Enabled = false;
                    comboBoxEnrollment.SelectedIndex = 0;
                }
                // OK follows IsValid of the custom device after every edit.
                buttonExOK.Enabled = _CustomDeviceIdentification.IsValid();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

        /// <summary>
        /// Double-click acts as OK only in Plugged mode with a selection; buttonExOK_Click reads
        /// SelectedLines, not the clicked line.
        /// </summary>
        private void listViewMedia_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonPlugged.Checked && listViewMedia.SelectedLines.Count != 0)
                    buttonExOK_Click(listViewMedia, null);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

        /// <summary>
        /// On leaving, the box shows the parsed value, so "*" or "abc" becomes "0". Setting Text
        /// raises TextChanged again, which reparses the same value.
        /// </summary>
        private void textBoxVendorID_Leave(object sender, EventArgs e)
        {
            textBoxVendorID.Text = _CustomDeviceIdentification.VendorID.ToString();
        }

        /// <summary>
        /// Same normalization for the product ID.
        /// </summary>
        private void textBoxProductID_Leave(object sender, EventArgs e)
        {
            textBoxProductID.Text = _CustomDeviceIdentification.ProductID.ToString();
        }

        // Initialize events to watch any device event.
        private void InitializeEvents()
        {
            // Subscribes to the collection before any detection can add to it. If WMI setup
            // throws, the error is shown and the dialog works without automatic refresh.
            try
            {
                collection.AfterAdd += new DeviceIdentificationAddEventHandler(collection_AfterAdd);

                // Win32_DeviceChangeEvent fires on any device arrival or removal. It arrives on a
                // WMI thread; its handler posts detection to the UI thread. The watcher is
                // stopped and disposed in Dispose.
                deviceChangeQuery = new WqlEventQuery("Select * from Win32_DeviceChangeEvent");
                deviceChangeWatcher = new ManagementEventWatcher(deviceChangeQuery);
                deviceChangeWatcher.EventArrived += new EventArrivedEventHandler(deviceChangeWatcher_EventArrived);
                deviceChangeWatcher.Start();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        /// <summary>
        /// Draws one newly added device only while Plugged is checked; in Custom mode detected
        /// devices collect silently and appear when RefreshAllList runs.
        /// </summary>
        void collection_AfterAdd(DeviceIdentification device)
        {
            if (device != null && radioButtonPlugged.Checked)
            {
                listViewMedia.BeginRefresh();
                device.DisplayRule(listViewMedia);
                listViewMedia.EndRefresh();
            }
        }

        /// <summary>
        /// Called on a WMI thread. BeginInvoke needs a window handle, so events arriving before the
        /// handle exists or after it is gone are dropped. Detection is queued without waiting and
        /// runs even in Custom mode.
        /// </summary>
        private void deviceChangeWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // handle devices plugged event on the UI thread, which owns the list and the collection.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(listViewMedia_Populate));
        }
    }
}
