/*
 * Shows the license details of one environment in a fixed dialog and lets a permitted user replace
 * that license from a file. The constructor lays out the form, records its full height, localizes
 * the labels and stores the environment id. On Load, the product for that id is fetched and
 * ReloadForm fills the value labels, hides rows whose count is zero and shrinks the form by the
 * space they freed. The Update click decrypts a chosen file and asks for confirmation where
 * needed. It then stores the file's text for the environment, redisplays it, rebuilds the
 * in-memory license set from the database and notifies the server.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.Workstation;
using DalsaVio.VelraBex._Utils;
using DalsaVio.Utils.Crypto;
using DalsaVio.Utils.FileDialog;
using DalsaVio.Utils.License;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using LicenseManager = DalsaVio.VelraBex.Types.License.LicenseManager;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Summary description for LicenseInfoBox.
    /// </summary>
    public class LicenseInfoBox : SkyForm
    {
        /// <summary>
        /// Form height with every row visible; ReloadForm restores it before measuring so that
        /// repeated reloads do not keep shrinking the dialog.
        /// </summary>
        private int initial_height;

        #region Private members

        private IContainer components;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private ButtonEx buttonExUpdate;
        private ButtonEx buttonEx2;
        private Panel panelBottom;
        private Panel panelFill;
        private Label labelOwner;
        private ColumnHeader columnHeaderLicense;
        private ColumnHeader columnHeaderCount;
        private Label _professional;
        private Label _professionalValue;
        private Label _validityValue;
        private Label _ownerValue;
        private Label _secureEditionValue;
        private Label _secureEdition;
        private Panel panel2;
        private Panel panelSecure;
        private Panel panelPro;
        private Panel panel3;
        private Panel panelSSP;
        private Label _ssp;
        private Label _sspValue;
        private Panel panelSerial;
        private Label labelSerialNumber;
        private Label labelSerialNumberValue;
        private Label _validity;
        #endregion

        /// <summary>
        /// Keys every license lookup, duplicate check and database write done by this dialog.
        /// </summary>
        private Guid _EnvironmentID = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseInfoBox"/> class.
        /// </summary>
        public LicenseInfoBox(Guid environmentID)
        {
            InitializeComponent();

            // Captured right after InitializeComponent, before Load can hide any row, so it is the
            // full designer height.
            initial_height = Height;

            DalsavioLoadComponent();

            _EnvironmentID = environmentID;

            // The Update button is shown when the user holds either the delete or the modify
            // permission for environments.
            buttonExUpdate.Visible = Core.Instance.Permissions.IsPermitted(Types.CommonConfiguration.Enums.EPermission.AP_ENVIRONMENT_DELETE) ||
                Core.Instance.Permissions.IsPermitted(Types.CommonConfiguration.Enums.EPermission.AP_ENVIRONMENT_MODIFY);
        }

        private void DalsavioLoadComponent()
        {
            buttonEx2.Text = Messages.GetString("__g_button_ok__");
            buttonExUpdate.Text = Messages.GetString("__g_button_update__");

            labelOwner.Text = Messages.GetString("__g_label_licence__");
            _validity.Text = Messages.GetString("__g_label_validity__");
            _professional.Text = Messages.GetString("__g_label_licence_standard__");
            _secureEdition.Text = Messages.GetString("__g_label_licence_secure__");
            _ssp.Text = Messages.GetString("__g_label_licence_ssp__");
            groupBox1.Label = Messages.GetString("__g_groupbox_licenceeditor__");

            columnHeaderLicense.Text = Messages.GetString("__g_column_licence_options__");
            columnHeaderCount.Text = Messages.GetString("__g_column_licence_count__");

            labelSerialNumber.Text = Messages.GetString("__g_lic_serial__");
        }

        #region Update Form

        /// <summary>
        /// A null product blanks only the owner, validity and professional texts; the serial,
        /// secure and SSP texts, the row visibility and the height keep their earlier state.
        /// </summary>
        private void ReloadForm(Product2 product)
        {
            if (product != null)
            {
                _ownerValue.Text = product.Owner;

                if (string.IsNullOrEmpty(product.Serial))
                {
                    labelSerialNumberValue.Text = Messages.GetString("__g_lic_serial_none__");
                }
                else
                {
                    labelSerialNumberValue.Text = product.Serial;
                }

                // DateTime.MaxValue is treated as a license without an expiry date.
                if (product.ExpiredDate.Equals(DateTime.MaxValue))
                {
                    _validityValue.Text = Messages.GetString("__g_desc_unlimited__");
                }
                else
                {
                    _validityValue.Text = product.ExpiredDate.ToShortDateString();
                }

                _professionalValue.Text = product.ProfessionalEdition.ToString();
                _secureEditionValue.Text = product.USS.ToString();
                _sspValue.Text = product.SSP.ToString();

                Height = initial_height;

                // panelSerial is the last Top-docked row, so its bottom edge measures how much
                // vertical space the stacked rows use.
                int old_bottom = panelSerial.Bottom;

                panelPro.Visible = product.ProfessionalEdition != 0;
                panelSecure.Visible = product.USS != 0;
                panelSSP.Visible = product.SSP != 0;

                // Forces docking to recompute now, so that panelSerial has moved up past the
                // hidden rows before its bottom is read again.
                PerformLayout();

                int new_bottom = panelSerial.Bottom;

                // With all three optional rows hidden, panelSerial moves from a bottom of 192 to
                // 102, so the form loses 90 pixels, three rows of 30.
                Height -= old_bottom - new_bottom;

                Invalidate();
            }
            else
            {
                _ownerValue.Text = string.Empty;
                _validityValue.Text = string.Empty;
                _professionalValue.Text = string.Empty;
            }
        }

        #endregion

        #region Events
        #region LicenseInfoBox
        /// <summary>
        /// Runs after the constructor has set _EnvironmentID, so the lookup uses the environment
        /// passed in.
        /// </summary>
        private void LicenseInfoBox_Load(object sender, EventArgs e)
        {
            this.ReloadForm(LicenseManager.Instance.GetProduct(_EnvironmentID));
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Events
        private void buttonEx2_Click(object sender, EventArgs e)
        {
            // buttonEx2 is also the form's CancelButton, so Escape closes the dialog the same way.
            this.Close();
        }
        #endregion
        /// <summary>
        /// Nothing is written unless a file is chosen, its decryption yields data and every
        /// confirmation is accepted.
        /// </summary>
        private void buttonExUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dialog = FileDialogFactory.CreateOpenFileDialog())
                {
                    dialog.Title = Text;
                    dialog.Multiselect = false;
                    // The localized filter text is a format string that receives "lic" as its
                    // argument.
                    dialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "lic");
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // Read before the new license is stored, so that the FDE check below
                        // compares against the environment's current version.
                        var usedEnvironementVersion = LicenseManager.Instance.GetEnvironmentVersion(_EnvironmentID);

                        Product2 license = new Product2();
                        // A null result is treated as an invalid file and handled by the else
                        // branch, which leaves the database untouched.
                        byte[] licensSerialize = DalsaVio._Utils.CryptoUtils.DecryptData(dialog.FileName);

                        if (licensSerialize != null)
                        {
                            license.MyData = licensSerialize;
                            // Answering No returns before anything is stored; the prompt appears
                            // only when the license id is reported as already in use for this
                            // environment id.
                            if (LicenseManager.Instance.IsLicenseAlreadyUse(license.ID, _EnvironmentID) && MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("License is already assigned to another environment.\\r\\nAre you certain you want to apply this license?")) == DialogResult.No)
                            {
                                return;
                            }

                            // Advert to user that important data will be lost if that license is apply.
                            if ((license.ProductVersion & EVersions.USE_FDE_ONLY) == 0 && (usedEnvironementVersion & EVersions.USE_FDE_ONLY) == EVersions.USE_FDE_ONLY)
                            {
                                // The warning appears only when the current version has the
                                // USE_FDE_ONLY bit set and the new license has it clear; answering
                                // No aborts.
                                if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("The license you want to assign to this environment does not support the FDE option.\\r\\nIf you assign this license, the master encryption configuration information will be lost.\\r\\nAre you certain you want to apply this license?")) == DialogResult.No)
                                {
                                    return;
                                }
                            }

                            // Assign to a new environment license
                            using (StreamReader reader = new StreamReader(dialog.FileName))
                            {
                                // Stores the file's raw text as ASCII bytes, not the decrypted
                                // bytes used for the checks above.
                                string encryptedXmlLic = reader.ReadToEnd();
                                // new Guid throws if license.ID is not a valid GUID string; the
                                // outer catch then shows the exception and nothing is stored.
                                LicStoredProcedure.AddNewLicence(Core.Instance.DatabaseConnection, new Guid(license.ID), Encoding.ASCII.GetBytes(encryptedXmlLic), _EnvironmentID);

                                // The form shows the license parsed from the file, not a copy read
                                // back from LicenseManager.
                                ReloadForm(license);
                            }

                            // Reload license in memory
                            DateTime date = DateTime.MaxValue;
                            // The database clock, not the local one, is passed to Clear as the
                            // reference date.
                            date = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);

                            LicenseManager.Instance.Clear(date);
                            // Reloads every license from the database into the manager, so that
                            // later lookups see the new assignment.
                            LicStoredProcedure.GetLicenceCollection(Core.Instance.DatabaseConnection, LicenseManager.Instance);

                            // Send Server notification to update the new license
                            Services.Server.NotifyServerRessourcesChange();
                        }
                        else
                        {
                            // An undecryptable file only produces a user message at info level.
                            Logger.Instance.LogUserMessage(Messages.GetString("Invalid license file !"), eMessageSeverity.MSG_INFO_CONSEQUENCES);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure from the dialog, decryption, database or notification is shown here;
                // steps that completed before the failure are not undone.
                Logger.Instance.ShowException(exc, Logger.eLogMode.LM_PROD_MODE);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.panelFill = new System.Windows.Forms.Panel();
            this.panelSerial = new System.Windows.Forms.Panel();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelSerialNumberValue = new System.Windows.Forms.Label();
            this.panelSSP = new System.Windows.Forms.Panel();
            this._ssp = new System.Windows.Forms.Label();
            this._sspValue = new System.Windows.Forms.Label();
            this.panelSecure = new System.Windows.Forms.Panel();
            this._secureEdition = new System.Windows.Forms.Label();
            this._secureEditionValue = new System.Windows.Forms.Label();
            this.panelPro = new System.Windows.Forms.Panel();
            this._professional = new System.Windows.Forms.Label();
            this._professionalValue = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this._validity = new System.Windows.Forms.Label();
            this._validityValue = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelOwner = new System.Windows.Forms.Label();
            this._ownerValue = new System.Windows.Forms.Label();
            this.columnHeaderLicense = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCount = new System.Windows.Forms.ColumnHeader();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonExUpdate = new DalsaVio._Controls.ButtonEx();
            this.buttonEx2 = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelFill.SuspendLayout();
            this.panelSerial.SuspendLayout();
            this.panelSSP.SuspendLayout();
            this.panelSecure.SuspendLayout();
            this.panelPro.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(375, 227);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.panelFill;
            this.groupBox1.Controls.Add(this.panelFill);
            this.groupBox1.Image = global::DalsaVio._Resources.Shared.policy_settings_encryption_policy;
            this.groupBox1.Label = "License information";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 227);
            this.groupBox1.TabIndex = 1;
            // 
            // panelFill
            // 
            this.panelFill.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFill.Controls.Add(this.panelSerial);
            this.panelFill.Controls.Add(this.panelSSP);
            this.panelFill.Controls.Add(this.panelSecure);
            this.panelFill.Controls.Add(this.panelPro);
            this.panelFill.Controls.Add(this.panel3);
            this.panelFill.Controls.Add(this.panel2);
            this.panelFill.Location = new System.Drawing.Point(4, 31);
            this.panelFill.Name = "panelFill";
            this.panelFill.Size = new System.Drawing.Size(367, 193);
            this.panelFill.TabIndex = 0;
            // 
            // panelSerial
            // 
            this.panelSerial.Controls.Add(this.labelSerialNumber);
            this.panelSerial.Controls.Add(this.labelSerialNumberValue);
            this.panelSerial.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSerial.Location = new System.Drawing.Point(0, 162);
            this.panelSerial.Name = "panelSerial";
            this.panelSerial.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.panelSerial.Size = new System.Drawing.Size(367, 30);
            this.panelSerial.TabIndex = 19;
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelSerialNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSerialNumber.Location = new System.Drawing.Point(12, 0);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(157, 30);
            this.labelSerialNumber.TabIndex = 10;
            this.labelSerialNumber.Text = "Serial Number";
            this.labelSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSerialNumberValue
            // 
            this.labelSerialNumberValue.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelSerialNumberValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSerialNumberValue.Location = new System.Drawing.Point(169, 0);
            this.labelSerialNumberValue.Name = "labelSerialNumberValue";
            this.labelSerialNumberValue.Size = new System.Drawing.Size(198, 30);
            this.labelSerialNumberValue.TabIndex = 11;
            this.labelSerialNumberValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelSSP
            // 
            this.panelSSP.Controls.Add(this._ssp);
            this.panelSSP.Controls.Add(this._sspValue);
            this.panelSSP.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSSP.Location = new System.Drawing.Point(0, 132);
            this.panelSSP.Name = "panelSSP";
            this.panelSSP.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.panelSSP.Size = new System.Drawing.Size(367, 30);
            this.panelSSP.TabIndex = 18;
            // 
            // _ssp
            // 
            this._ssp.Dock = System.Windows.Forms.DockStyle.Left;
            this._ssp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._ssp.Location = new System.Drawing.Point(12, 0);
            this._ssp.Name = "_ssp";
            this._ssp.Size = new System.Drawing.Size(157, 30);
            this._ssp.TabIndex = 4;
            this._ssp.Text = "SSP";
            this._ssp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _sspValue
            // 
            this._sspValue.Dock = System.Windows.Forms.DockStyle.Right;
            this._sspValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._sspValue.Location = new System.Drawing.Point(169, 0);
            this._sspValue.Name = "_sspValue";
            this._sspValue.Size = new System.Drawing.Size(198, 30);
            this._sspValue.TabIndex = 5;
            this._sspValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelSecure
            // 
            this.panelSecure.Controls.Add(this._secureEdition);
            this.panelSecure.Controls.Add(this._secureEditionValue);
            this.panelSecure.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSecure.Location = new System.Drawing.Point(0, 102);
            this.panelSecure.Name = "panelSecure";
            this.panelSecure.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.panelSecure.Size = new System.Drawing.Size(367, 30);
            this.panelSecure.TabIndex = 16;
            // 
            // _secureEdition
            // 
            this._secureEdition.Dock = System.Windows.Forms.DockStyle.Left;
            this._secureEdition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._secureEdition.Location = new System.Drawing.Point(12, 0);
            this._secureEdition.Name = "_secureEdition";
            this._secureEdition.Size = new System.Drawing.Size(157, 30);
            this._secureEdition.TabIndex = 4;
            this._secureEdition.Text = "Secure Edition";
            this._secureEdition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _secureEditionValue
            // 
            this._secureEditionValue.Dock = System.Windows.Forms.DockStyle.Right;
            this._secureEditionValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._secureEditionValue.Location = new System.Drawing.Point(169, 0);
            this._secureEditionValue.Name = "_secureEditionValue";
            this._secureEditionValue.Size = new System.Drawing.Size(198, 30);
            this._secureEditionValue.TabIndex = 5;
            this._secureEditionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelPro
            // 
            this.panelPro.Controls.Add(this._professional);
            this.panelPro.Controls.Add(this._professionalValue);
            this.panelPro.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPro.Location = new System.Drawing.Point(0, 72);
            this.panelPro.Name = "panelPro";
            this.panelPro.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.panelPro.Size = new System.Drawing.Size(367, 30);
            this.panelPro.TabIndex = 15;
            // 
            // _professional
            // 
            this._professional.Dock = System.Windows.Forms.DockStyle.Left;
            this._professional.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._professional.Location = new System.Drawing.Point(12, 0);
            this._professional.Name = "_professional";
            this._professional.Size = new System.Drawing.Size(157, 30);
            this._professional.TabIndex = 4;
            this._professional.Text = "Professional";
            this._professional.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _professionalValue
            // 
            this._professionalValue.Dock = System.Windows.Forms.DockStyle.Right;
            this._professionalValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._professionalValue.Location = new System.Drawing.Point(169, 0);
            this._professionalValue.Name = "_professionalValue";
            this._professionalValue.Size = new System.Drawing.Size(198, 30);
            this._professionalValue.TabIndex = 5;
            this._professionalValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this._validity);
            this.panel3.Controls.Add(this._validityValue);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 42);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.panel3.Size = new System.Drawing.Size(367, 30);
            this.panel3.TabIndex = 14;
            // 
            // _validity
            // 
            this._validity.Dock = System.Windows.Forms.DockStyle.Left;
            this._validity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._validity.Location = new System.Drawing.Point(12, 0);
            this._validity.Name = "_validity";
            this._validity.Size = new System.Drawing.Size(157, 30);
            this._validity.TabIndex = 2;
            this._validity.Text = "Validity :";
            this._validity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _validityValue
            // 
            this._validityValue.Dock = System.Windows.Forms.DockStyle.Right;
            this._validityValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._validityValue.Location = new System.Drawing.Point(169, 0);
            this._validityValue.Name = "_validityValue";
            this._validityValue.Size = new System.Drawing.Size(198, 30);
            this._validityValue.TabIndex = 3;
            this._validityValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelOwner);
            this.panel2.Controls.Add(this._ownerValue);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.panel2.Size = new System.Drawing.Size(367, 42);
            this.panel2.TabIndex = 13;
            // 
            // labelOwner
            // 
            this.labelOwner.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelOwner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelOwner.Location = new System.Drawing.Point(12, 0);
            this.labelOwner.Name = "labelOwner";
            this.labelOwner.Size = new System.Drawing.Size(157, 42);
            this.labelOwner.TabIndex = 0;
            this.labelOwner.Text = "License owner :";
            this.labelOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _ownerValue
            // 
            this._ownerValue.Dock = System.Windows.Forms.DockStyle.Right;
            this._ownerValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._ownerValue.Location = new System.Drawing.Point(169, 0);
            this._ownerValue.Name = "_ownerValue";
            this._ownerValue.Size = new System.Drawing.Size(198, 42);
            this._ownerValue.TabIndex = 1;
            this._ownerValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // columnHeaderLicense
            // 
            this.columnHeaderLicense.Text = "License information";
            this.columnHeaderLicense.Width = 250;
            // 
            // columnHeaderCount
            // 
            this.columnHeaderCount.Text = "Count";
            this.columnHeaderCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonExUpdate);
            this.panelBottom.Controls.Add(this.buttonEx2);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 227);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(375, 40);
            this.panelBottom.TabIndex = 1;
            // 
            // buttonExUpdate
            // 
            this.buttonExUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExUpdate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExUpdate.Location = new System.Drawing.Point(162, 6);
            this.buttonExUpdate.Name = "buttonExUpdate";
            this.buttonExUpdate.Size = new System.Drawing.Size(100, 26);
            this.buttonExUpdate.TabIndex = 1;
            this.buttonExUpdate.Text = "Update ...";
            this.buttonExUpdate.Click += new System.EventHandler(this.buttonExUpdate_Click);
            // 
            // buttonEx2
            // 
            this.buttonEx2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEx2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonEx2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonEx2.Location = new System.Drawing.Point(268, 6);
            this.buttonEx2.Name = "buttonEx2";
            this.buttonEx2.Size = new System.Drawing.Size(100, 26);
            this.buttonEx2.TabIndex = 0;
            this.buttonEx2.Text = "OK";
            this.buttonEx2.Click += new System.EventHandler(this.buttonEx2_Click);
            // 
            // LicenseInfoBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonEx2;
            this.ClientSize = new System.Drawing.Size(375, 267);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LicenseInfoBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Load += new System.EventHandler(this.LicenseInfoBox_Load);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panelFill.ResumeLayout(false);
            this.panelSerial.ResumeLayout(false);
            this.panelSSP.ResumeLayout(false);
            this.panelSecure.ResumeLayout(false);
            this.panelPro.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
