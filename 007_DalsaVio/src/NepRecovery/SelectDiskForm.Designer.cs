using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio._Localization;

namespace NepRecovery
{
    partial class SelectDiskForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
           this.components = new System.ComponentModel.Container();
            this.selectedRecoveryFileGgroupBox = new System.Windows.Forms.GroupBox();
            this.selectedFiletextBox = new System.Windows.Forms.TextBox();
            this.selectDiskGroupBox = new System.Windows.Forms.GroupBox();
            this.lockInfosCheckBox = new System.Windows.Forms.CheckBox();
            this.physicalComboBox = new System.Windows.Forms.ComboBox();
            this.diskListView = new DalsaVio._Controls.ListViewEx();
            this.columnHeaderHostId = new DalsaVio._Controls.ListViewColumnEx();
            this.columnHeaderProductId = new DalsaVio._Controls.ListViewColumnEx();
            this.columnHeaderVendorId = new DalsaVio._Controls.ListViewColumnEx();
            this.columnHeaderSerialNumber = new DalsaVio._Controls.ListViewColumnEx();
            this.columnHeaderDatetime = new DalsaVio._Controls.ListViewColumnEx();
            this.selectActionGroupBox = new System.Windows.Forms.GroupBox();
            this.labelConfirmPassword = new System.Windows.Forms.Label();
            this.textBoxConfirmPassword = new System.Windows.Forms.TextBox();
            this.labelNewPassword = new System.Windows.Forms.Label();
            this.textBoxNewPassword = new System.Windows.Forms.TextBox();
            this.radioButtonChangeUserPassword = new System.Windows.Forms.RadioButton();
            this.radioButtonRecover = new System.Windows.Forms.RadioButton();
            this.okButton = new DalsaVio._Controls.ButtonEx();
            this.cancelButton = new DalsaVio._Controls.ButtonEx();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.selectedRecoveryFileGgroupBox.SuspendLayout();
            this.selectDiskGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.diskListView)).BeginInit();
            this.selectActionGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // selectedRecoveryFileGgroupBox
            // 
            this.selectedRecoveryFileGgroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedRecoveryFileGgroupBox.Controls.Add(this.selectedFiletextBox);
            this.selectedRecoveryFileGgroupBox.Location = new System.Drawing.Point(12, 12);
            this.selectedRecoveryFileGgroupBox.Name = "selectedRecoveryFileGgroupBox";
            this.selectedRecoveryFileGgroupBox.Size = new System.Drawing.Size(600, 64);
            this.selectedRecoveryFileGgroupBox.TabIndex = 0;
            this.selectedRecoveryFileGgroupBox.TabStop = false;
            this.selectedRecoveryFileGgroupBox.Text = "__selected_file__";
            // 
            // selectedFiletextBox
            // 
            this.selectedFiletextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedFiletextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selectedFiletextBox.Location = new System.Drawing.Point(12, 26);
            this.selectedFiletextBox.Name = "selectedFiletextBox";
            this.selectedFiletextBox.ReadOnly = true;
            this.selectedFiletextBox.Size = new System.Drawing.Size(577, 23);
            this.selectedFiletextBox.TabIndex = 0;
            this.selectedFiletextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // selectDiskGroupBox
            // 
            this.selectDiskGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectDiskGroupBox.Controls.Add(this.lockInfosCheckBox);
            this.selectDiskGroupBox.Controls.Add(this.physicalComboBox);
            this.selectDiskGroupBox.Controls.Add(this.diskListView);
            this.selectDiskGroupBox.Location = new System.Drawing.Point(12, 83);
            this.selectDiskGroupBox.Name = "selectDiskGroupBox";
            this.selectDiskGroupBox.Size = new System.Drawing.Size(600, 208);
            this.selectDiskGroupBox.TabIndex = 1;
            this.selectDiskGroupBox.TabStop = false;
            this.selectDiskGroupBox.Text = "__selected_disk__";
            // 
            // lockInfosCheckBox
            // 
            this.lockInfosCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lockInfosCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.lockInfosCheckBox.Checked = true;
            this.lockInfosCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.lockInfosCheckBox.Location = new System.Drawing.Point(11, 169);
            this.lockInfosCheckBox.Name = "lockInfosCheckBox";
            this.lockInfosCheckBox.Size = new System.Drawing.Size(103, 25);
            this.lockInfosCheckBox.TabIndex = 1;
            this.lockInfosCheckBox.Text = "__locked__";
            this.lockInfosCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lockInfosCheckBox.UseVisualStyleBackColor = true;
            this.lockInfosCheckBox.CheckedChanged += new System.EventHandler(this.lockInfosCheckBox_CheckedChanged);
            // 
            // physicalComboBox
            // 
            this.physicalComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.physicalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.physicalComboBox.FormattingEnabled = true;
            this.physicalComboBox.Location = new System.Drawing.Point(121, 170);
            this.physicalComboBox.Name = "physicalComboBox";
            this.physicalComboBox.Size = new System.Drawing.Size(468, 23);
            this.physicalComboBox.TabIndex = 2;
            this.physicalComboBox.SelectedIndexChanged += new System.EventHandler(this.physicalComboBox_SelectedIndexChanged);
            this.physicalComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // diskListView
            // 
            this.diskListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.diskListView.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.diskListView.CanBrowseItem = null;
            this.diskListView.ClickableHeader = true;
            this.diskListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.columnHeaderHostId,
            this.columnHeaderProductId,
            this.columnHeaderVendorId,
            this.columnHeaderSerialNumber,
            this.columnHeaderDatetime});
            this.diskListView.Location = new System.Drawing.Point(12, 24);
            this.diskListView.Module = ((long)(0));
            this.diskListView.MultipleSelection = false;
            this.diskListView.Name = "diskListView";
            this.diskListView.Object = null;
            this.diskListView.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.diskListView.Size = new System.Drawing.Size(577, 137);
            this.diskListView.TabIndex = 0;
            this.diskListView.SelectedIndexChanged += new System.EventHandler(this.diskListView_SelectedIndexChanged);
            this.diskListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.diskListView_ColumnClick);
            this.diskListView.DoubleClick += new System.EventHandler(this.diskListView_DoubleClick);
            this.diskListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // columnHeaderHostId
            // 
            this.columnHeaderHostId.Text = "__hostId__";
            this.columnHeaderHostId.VisibleIndex = 0;
            this.columnHeaderHostId.Width = 100;
            // 
            // columnHeaderProductId
            // 
            this.columnHeaderProductId.Text = "__productId__";
            this.columnHeaderProductId.VisibleIndex = 1;
            this.columnHeaderProductId.Width = 100;
            // 
            // columnHeaderVendorId
            // 
            this.columnHeaderVendorId.Text = "__vendorId__";
            this.columnHeaderVendorId.VisibleIndex = 2;
            this.columnHeaderVendorId.Width = 100;
            // 
            // columnHeaderSerialNumber
            // 
            this.columnHeaderSerialNumber.Text = "__serialId__";
            this.columnHeaderSerialNumber.VisibleIndex = 3;
            this.columnHeaderSerialNumber.Width = 100;
            // 
            // columnHeaderDatetime
            // 
            this.columnHeaderDatetime.Text = "__datetime__";
            this.columnHeaderDatetime.VisibleIndex = 4;
            this.columnHeaderDatetime.Width = 158;
            // 
            // selectActionGroupBox
            // 
            this.selectActionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectActionGroupBox.Controls.Add(this.labelConfirmPassword);
            this.selectActionGroupBox.Controls.Add(this.textBoxConfirmPassword);
            this.selectActionGroupBox.Controls.Add(this.labelNewPassword);
            this.selectActionGroupBox.Controls.Add(this.textBoxNewPassword);
            this.selectActionGroupBox.Controls.Add(this.radioButtonChangeUserPassword);
            this.selectActionGroupBox.Controls.Add(this.radioButtonRecover);
            this.selectActionGroupBox.Location = new System.Drawing.Point(12, 299);
            this.selectActionGroupBox.Name = "selectActionGroupBox";
            this.selectActionGroupBox.Size = new System.Drawing.Size(600, 131);
            this.selectActionGroupBox.TabIndex = 2;
            this.selectActionGroupBox.TabStop = false;
            this.selectActionGroupBox.Text = "__choose_action__";
            // 
            // labelConfirmPassword
            // 
            this.labelConfirmPassword.AutoSize = true;
            this.labelConfirmPassword.Location = new System.Drawing.Point(52, 101);
            this.labelConfirmPassword.Name = "labelConfirmPassword";
            this.labelConfirmPassword.Size = new System.Drawing.Size(124, 15);
            this.labelConfirmPassword.TabIndex = 4;
            this.labelConfirmPassword.Text = "__confirm_password__";
            this.labelConfirmPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxConfirmPassword
            // 
            this.textBoxConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxConfirmPassword.Location = new System.Drawing.Point(216, 98);
            this.textBoxConfirmPassword.MaxLength = 64;
            this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
            this.textBoxConfirmPassword.Size = new System.Drawing.Size(319, 23);
            this.textBoxConfirmPassword.TabIndex = 5;
            this.textBoxConfirmPassword.UseSystemPasswordChar = true;
            this.textBoxConfirmPassword.TextChanged += new System.EventHandler(this.textBoxNewPassword_TextChanged);
            this.textBoxConfirmPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // labelNewPassword
            // 
            this.labelNewPassword.AutoSize = true;
            this.labelNewPassword.Location = new System.Drawing.Point(52, 75);
            this.labelNewPassword.Name = "labelNewPassword";
            this.labelNewPassword.Size = new System.Drawing.Size(104, 15);
            this.labelNewPassword.TabIndex = 2;
            this.labelNewPassword.Text = "__new_password__";
            this.labelNewPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxNewPassword
            // 
            this.textBoxNewPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNewPassword.Location = new System.Drawing.Point(216, 72);
            this.textBoxNewPassword.MaxLength = 64;
            this.textBoxNewPassword.Name = "textBoxNewPassword";
            this.textBoxNewPassword.Size = new System.Drawing.Size(319, 23);
            this.textBoxNewPassword.TabIndex = 3;
            this.textBoxNewPassword.UseSystemPasswordChar = true;
            this.textBoxNewPassword.TextChanged += new System.EventHandler(this.textBoxNewPassword_TextChanged);
            this.textBoxNewPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // radioButtonChangeUserPassword
            // 
            this.radioButtonChangeUserPassword.AutoSize = true;
            this.radioButtonChangeUserPassword.Location = new System.Drawing.Point(22, 48);
            this.radioButtonChangeUserPassword.Name = "radioButtonChangeUserPassword";
            this.radioButtonChangeUserPassword.Size = new System.Drawing.Size(166, 19);
            this.radioButtonChangeUserPassword.TabIndex = 1;
            this.radioButtonChangeUserPassword.TabStop = true;
            this.radioButtonChangeUserPassword.Text = "__change_user_password__";
            this.radioButtonChangeUserPassword.UseVisualStyleBackColor = true;
            this.radioButtonChangeUserPassword.CheckedChanged += new System.EventHandler(this.radioButtonRecover_CheckedChanged);
            this.radioButtonChangeUserPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // radioButtonRecover
            // 
            this.radioButtonRecover.AutoSize = true;
            this.radioButtonRecover.Location = new System.Drawing.Point(22, 25);
            this.radioButtonRecover.Name = "radioButtonRecover";
            this.radioButtonRecover.Size = new System.Drawing.Size(84, 19);
            this.radioButtonRecover.TabIndex = 0;
            this.radioButtonRecover.TabStop = true;
            this.radioButtonRecover.Text = "__recover__";
            this.radioButtonRecover.UseVisualStyleBackColor = true;
            this.radioButtonRecover.CheckedChanged += new System.EventHandler(this.radioButtonRecover_CheckedChanged);
            this.radioButtonRecover.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recoveryFileTextBox_KeyDown);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(456, 440);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "__perform__";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(537, 440);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "__cancel__";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // SelectDiskForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(624, 480);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.selectActionGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.selectDiskGroupBox);
            this.Controls.Add(this.selectedRecoveryFileGgroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "SelectDiskForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.SelectDiskForm_Activated);
            this.Deactivate += new System.EventHandler(this.SelectDiskForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectDiskForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectDiskForm_Load);
            this.InputLanguageChanged += new System.Windows.Forms.InputLanguageChangedEventHandler(this.SelectDiskForm_InputLanguageChanged);
            this.Shown += new System.EventHandler(this.SelectDiskForm_Shown);
            this.selectedRecoveryFileGgroupBox.ResumeLayout(false);
            this.selectedRecoveryFileGgroupBox.PerformLayout();
            this.selectDiskGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.diskListView)).EndInit();
            this.selectActionGroupBox.ResumeLayout(false);
            this.selectActionGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox selectedRecoveryFileGgroupBox;
        private TextBox selectedFiletextBox;
        private GroupBox selectDiskGroupBox;
        private DalsaVio._Controls.ListViewEx diskListView;
        private DalsaVio._Controls.ListViewColumnEx columnHeaderProductId;
        private DalsaVio._Controls.ListViewColumnEx columnHeaderVendorId;
        private DalsaVio._Controls.ListViewColumnEx columnHeaderSerialNumber;
        private GroupBox selectActionGroupBox;
        private DalsaVio._Controls.ButtonEx okButton;
        private DalsaVio._Controls.ButtonEx cancelButton;
        private RadioButton radioButtonRecover;
        private RadioButton radioButtonChangeUserPassword;
        private Label labelConfirmPassword;
        private TextBox textBoxConfirmPassword;
        private Label labelNewPassword;
        private TextBox textBoxNewPassword;
        private ErrorProvider errorProvider;
        private DalsaVio._Controls.ListViewColumnEx columnHeaderHostId;
        private DalsaVio._Controls.ListViewColumnEx columnHeaderDatetime;
        private ComboBox physicalComboBox;
        private CheckBox lockInfosCheckBox;
    }
}
