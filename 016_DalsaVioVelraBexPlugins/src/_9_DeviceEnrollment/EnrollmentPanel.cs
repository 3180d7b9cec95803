/*
 * A modal dialog that gathers one device enrollment. The constructor translates the captions,
 * copies the date and device id from the given enrollment, and shows the administrator reported by
 * the service. The Select button fills the read-only owner box from a user search dialog. It also
 * stores that user's display-to-id pair in the caller's dictionary. Enroll runs IsValid, which
 * checks the required fields and then the service-backed rules, and closes with OK only when all
 * of them pass. After that the caller reads GetEnrollment, which builds a new enrollment from the
 * current field values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services;
using DalsaVio.VelraBex.DirectoryInterface.Entities;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    public class EnrollmentPanel : SkyForm
    {
        private readonly IDeviceEnrollmentSrv _deviceEnrollmentSrv;
        /// <summary>
        /// Maps an owner display name to a user id. IsValid treats a null result as "owner not
        /// found", and GetEnrollment stores the result as the owner id.
        /// </summary>
        private readonly GetUserIdByDisplay _getUserIdByDisplay;
        /// <summary>
        /// This is the caller's own dictionary instance, so the pairs that buttonSelectOwner_Click
        /// adds to it are still there after the dialog closes.
        /// </summary>
        private readonly Dictionary<string, string> _usersIdByDisplay;

        private readonly Dictionary<string, string> _autoCompleteNames = new Dictionary<string, string>();

        public EnrollmentPanel(DeviceEnrollment enrollment, IDeviceEnrollmentSrv deviceEnrollmentSrv, GetUserIdByDisplay getUserIdByDisplay, Dictionary<string, string> usersIdByDisplay)
        {
            _deviceEnrollmentSrv = deviceEnrollmentSrv;
            _getUserIdByDisplay = getUserIdByDisplay;
            _usersIdByDisplay = usersIdByDisplay;

            InitializeComponent();

            labelDevice.Text = Messages.GetString("__g_label_enroll_device");
            labelOwner.Text = Messages.GetString("__g_label_enroll_owner");
            labelDate.Text = Messages.GetString("__g_label_enroll_date");
            labelAdministrator.Text = Messages.GetString("__g_label_enroll_administrator");
            labelComment.Text = Messages.GetString("__g_label_enroll_comment");
            buttonEnroll.Text = Messages.GetString("__g_button_enroll_enroll");
            buttonDetectDevice.Text = Messages.GetString("__g_button_enroll_detectdevice");
            buttonSelectOwner.Text = Messages.GetString("__g_button_enroll_selectuser");
            buttonCancel.Text = Messages.GetString("__g_button_cancel__");

            Text = Messages.GetString("__g_title_enroll_enroll");

            // Only DateString and KeyId are taken from the incoming enrollment. Its other fields
            // are not shown in the form.
            textDate.Text = enrollment.DateString;
            comboDeviceId.Text = enrollment.KeyId;

            // With no administrator, a severe user message is logged and the administrator box
            // stays empty. The dialog still opens.
            var admin = _deviceEnrollmentSrv.GetAdministrator();
            if (admin != null)
            {
                textAdministratorDisplayName.Text = admin.Display;
            }
            else
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_msg_enroll_noadministrator"), eMessageSeverity.Severe);
            }
        }

        /// <summary>
        /// Each call builds a new object, and every empty text box becomes null. Date is the UTC
        /// time of the call, not the text in textDate. When the service returns an administrator,
        /// its name and id replace the text-box value. The owner id is resolved through the
        /// delegate, so it can be null unless IsValid has already passed.
        /// </summary>
        public DeviceEnrollment GetEnrollment()
        {
            var enrollment = new DeviceEnrollment();

            enrollment.OwnerDisplayName = string.IsNullOrEmpty(textOwnerDisplayName.Text) ? null : textOwnerDisplayName.Text;
            enrollment.KeyId = string.IsNullOrEmpty(comboDeviceId.Text) ? null : comboDeviceId.Text;
            enrollment.Date = DateTime.UtcNow;
            enrollment.AdministratorDisplayName = string.IsNullOrEmpty(textAdministratorDisplayName.Text) ? null : textAdministratorDisplayName.Text;
            enrollment.Comment = string.IsNullOrEmpty(textComment.Text) ? null : textComment.Text;

            User administrator = _deviceEnrollmentSrv.GetAdministrator();
            if (administrator != null)
            {
                enrollment.AdministratorDisplayName = administrator.Display;
                enrollment.AdministratorId = administrator.Id;
            }

            enrollment.OwnerId = _getUserIdByDisplay(enrollment.OwnerDisplayName);
            return enrollment;
        }

        /// <summary>
        /// The first pass checks both required fields and clears each error once its field is
        /// filled, so old messages go away and both errors can show together. The service lookups
        /// run only when both fields are present.
        /// </summary>
        private bool IsValid()
        {
            bool isValid = true;

            // Whitespace-only input counts as missing, for example "   " trims to length 0.
            if (string.IsNullOrEmpty(comboDeviceId.Text) || comboDeviceId.Text.Trim().Length == 0)
            {
                errorKeyId.SetErrorAndPadding(comboDeviceId, "The device is required");
                isValid = false;
            }
            else
            {
                errorKeyId.SetErrorAndPadding(comboDeviceId, "");
            }

            if (string.IsNullOrEmpty(textOwnerDisplayName.Text) || textOwnerDisplayName.Text.Trim().Length == 0)
            {
                errorOwnerId.SetErrorAndPadding(textOwnerDisplayName, Messages.GetString("__g_error_enroll_ownerrequired"));
                isValid = false;
            }
            else
            {
                errorOwnerId.SetErrorAndPadding(textOwnerDisplayName, "");
            }

            if (isValid)
            {
                // Check enrollment
                DeviceEnrollmentFilter enrollmentFilter = new DeviceEnrollmentFilter();
                enrollmentFilter.KeyId = comboDeviceId.Text;
                // The search asks for enrollments of this key with Enrolled set to true and
                // History set to false. Any result means the device is treated as already
                // enrolled. The key text is passed untrimmed.
                enrollmentFilter.Enrolled = true;
                enrollmentFilter.History = false;
                IList<DeviceEnrollment> foundEnrollments = _deviceEnrollmentSrv.SearchEnrollments(enrollmentFilter);
                if (foundEnrollments != null && foundEnrollments.Count > 0)
                {
                    errorKeyId.SetErrorAndPadding(comboDeviceId, Messages.GetString("__g_error_enroll_alreadyenrolled"));
                    isValid = false;
                }

                // This uses the same resolver as GetEnrollment, so an owner who passes this check
                // will get a non-null OwnerId there.
                if (_getUserIdByDisplay(textOwnerDisplayName.Text) == null)
                {
                    errorOwnerId.SetErrorAndPadding(textOwnerDisplayName, Messages.GetString("__g_error_enroll_ownernotfound"));
                    isValid = false;
                }
            }

            return isValid;
        }

        #region GUI CALLBACKs

        private void buttonDetectKey_Click(object sender, EventArgs e)
        {
            DeviceEnrollmentMainPanel.DetectKeys(comboDeviceId, _deviceEnrollmentSrv);
        }

        private void buttonEnroll_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open and shows the error markers.
            if (IsValid())
            {
                Close();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The owner box is read-only, so this handler is the only way to set the owner. Any
        /// exception from the search dialog is passed to Logger.ShowException and does not
        /// propagate.
        /// </summary>
        private void buttonSelectOwner_Click(object sender, EventArgs e)
        {
            try
            {
                using (SearchUser dlgOwner = new SearchUser(_deviceEnrollmentSrv))
                {
                    if (dlgOwner.ShowDialog(this) == DialogResult.OK)
                    {
                        var user = dlgOwner.SelectedUser;
                        if (user != null)
                        {
                            textOwnerDisplayName.Text = user.Display;
                            // Indexer assignment replaces an existing entry with the same display
                            // name instead of throwing on a duplicate.
                            _usersIdByDisplay[user.Display] = user.Id;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is the container for both ErrorProviders, so they are disposed with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelAdministrator = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelOwner = new System.Windows.Forms.Label();
            this.labelDevice = new System.Windows.Forms.Label();
            this.buttonCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonEnroll = new DalsaVio._Controls.ButtonEx();
            this.buttonSelectOwner = new DalsaVio._Controls.ButtonEx();
            this.comboDeviceId = new System.Windows.Forms.ComboBox();
            this.buttonDetectDevice = new DalsaVio._Controls.ButtonEx();
            this.textDate = new System.Windows.Forms.TextBox();
            this.textAdministratorDisplayName = new System.Windows.Forms.TextBox();
            this.errorKeyId = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorOwnerId = new System.Windows.Forms.ErrorProvider(this.components);
            this.textOwnerDisplayName = new System.Windows.Forms.TextBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.textComment = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorKeyId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorOwnerId)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAdministrator
            // 
            this.labelAdministrator.AutoSize = true;
            this.labelAdministrator.Location = new System.Drawing.Point(14, 110);
            this.labelAdministrator.Name = "labelAdministrator";
            this.labelAdministrator.Size = new System.Drawing.Size(66, 15);
            this.labelAdministrator.TabIndex = 20;
            this.labelAdministrator.Text = "Enrolled by";
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new System.Drawing.Point(14, 80);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(63, 15);
            this.labelDate.TabIndex = 19;
            this.labelDate.Text = "Enroll date";
            // 
            // labelOwner
            // 
            this.labelOwner.AutoSize = true;
            this.labelOwner.Location = new System.Drawing.Point(14, 47);
            this.labelOwner.Name = "labelOwner";
            this.labelOwner.Size = new System.Drawing.Size(42, 15);
            this.labelOwner.TabIndex = 18;
            this.labelOwner.Text = "Owner";
            // 
            // labelDevice
            // 
            this.labelDevice.AutoSize = true;
            this.labelDevice.Location = new System.Drawing.Point(14, 14);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(42, 15);
            this.labelDevice.TabIndex = 17;
            this.labelDevice.Text = "Device";
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(234, 240);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 27);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonEnroll
            // 
            this.buttonEnroll.Location = new System.Drawing.Point(140, 240);
            this.buttonEnroll.Name = "buttonEnroll";
            this.buttonEnroll.Size = new System.Drawing.Size(87, 27);
            this.buttonEnroll.TabIndex = 5;
            this.buttonEnroll.Text = "Enroll";
            this.buttonEnroll.UseVisualStyleBackColor = true;
            this.buttonEnroll.Click += new System.EventHandler(this.buttonEnroll_Click);
            // 
            // buttonSelectOwner
            // 
            this.buttonSelectOwner.CausesValidation = false;
            this.buttonSelectOwner.Location = new System.Drawing.Point(609, 42);
            this.buttonSelectOwner.Name = "buttonSelectOwner";
            this.buttonSelectOwner.Size = new System.Drawing.Size(87, 27);
            this.buttonSelectOwner.TabIndex = 3;
            this.buttonSelectOwner.Text = "Select";
            this.buttonSelectOwner.UseVisualStyleBackColor = true;
            this.buttonSelectOwner.Click += new System.EventHandler(this.buttonSelectOwner_Click);
            // 
            // comboDeviceId
            // 
            this.comboDeviceId.CausesValidation = false;
            this.comboDeviceId.FormattingEnabled = true;
            this.comboDeviceId.Location = new System.Drawing.Point(140, 10);
            this.comboDeviceId.Name = "comboDeviceId";
            this.comboDeviceId.Size = new System.Drawing.Size(461, 23);
            this.comboDeviceId.TabIndex = 0;
            // 
            // buttonDetectDevice
            // 
            this.buttonDetectDevice.CausesValidation = false;
            this.buttonDetectDevice.Location = new System.Drawing.Point(609, 8);
            this.buttonDetectDevice.Name = "buttonDetectDevice";
            this.buttonDetectDevice.Size = new System.Drawing.Size(87, 27);
            this.buttonDetectDevice.TabIndex = 1;
            this.buttonDetectDevice.Text = "Detect";
            this.buttonDetectDevice.UseVisualStyleBackColor = true;
            this.buttonDetectDevice.Click += new System.EventHandler(this.buttonDetectKey_Click);
            // 
            // textDate
            // 
            this.textDate.Location = new System.Drawing.Point(140, 76);
            this.textDate.Name = "textDate";
            this.textDate.ReadOnly = true;
            this.textDate.Size = new System.Drawing.Size(461, 23);
            this.textDate.TabIndex = 27;
            // 
            // textAdministratorDisplayName
            // 
            this.textAdministratorDisplayName.Location = new System.Drawing.Point(140, 106);
            this.textAdministratorDisplayName.Name = "textAdministratorDisplayName";
            this.textAdministratorDisplayName.ReadOnly = true;
            this.textAdministratorDisplayName.Size = new System.Drawing.Size(461, 23);
            this.textAdministratorDisplayName.TabIndex = 28;
            // 
            // errorKeyId
            // 
            this.errorKeyId.ContainerControl = this;
            // 
            // errorOwnerId
            // 
            this.errorOwnerId.ContainerControl = this;
            // 
            // textOwnerDisplayName
            // 
            this.textOwnerDisplayName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textOwnerDisplayName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textOwnerDisplayName.Location = new System.Drawing.Point(140, 44);
            this.textOwnerDisplayName.Name = "textOwnerDisplayName";
            this.textOwnerDisplayName.ReadOnly = true;
            this.textOwnerDisplayName.Size = new System.Drawing.Size(461, 23);
            this.textOwnerDisplayName.TabIndex = 2;
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.Location = new System.Drawing.Point(14, 140);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(61, 15);
            this.labelComment.TabIndex = 29;
            this.labelComment.Text = "Comment";
            // 
            // textComment
            // 
            this.textComment.Location = new System.Drawing.Point(140, 136);
            this.textComment.MaxLength = 2048;
            this.textComment.Multiline = true;
            this.textComment.Name = "textComment";
            this.textComment.Size = new System.Drawing.Size(461, 96);
            this.textComment.TabIndex = 4;
            // 
            // EnrollmentPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(709, 279);
            this.Controls.Add(this.labelDevice);
            this.Controls.Add(this.comboDeviceId);
            this.Controls.Add(this.buttonDetectDevice);
            this.Controls.Add(this.labelOwner);
            this.Controls.Add(this.textOwnerDisplayName);
            this.Controls.Add(this.buttonSelectOwner);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.textDate);
            this.Controls.Add(this.labelAdministrator);
            this.Controls.Add(this.textAdministratorDisplayName);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.textComment);
            this.Controls.Add(this.buttonEnroll);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnrollmentPanel";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.errorKeyId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorOwnerId)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private Label labelAdministrator;
        private Label labelDate;
        private Label labelOwner;
        private Label labelDevice;
        private ButtonEx buttonCancel;
        private ButtonEx buttonEnroll;
        private ButtonEx buttonSelectOwner;
        private ComboBox comboDeviceId;
        private ButtonEx buttonDetectDevice;
        private TextBox textDate;
        private TextBox textAdministratorDisplayName;
        private ErrorProvider errorKeyId;
        private ErrorProvider errorOwnerId;
        private TextBox textOwnerDisplayName;
        private TextBox textComment;
        private Label labelComment;
    }
}
