namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    partial class RevokeEnrollmentPanel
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

        private void InitializeComponent()
        {
            this.buttonRevoke = new DalsaVio._Controls.ButtonEx();
            this.buttonCancel = new DalsaVio._Controls.ButtonEx();
            this.labelOwner = new System.Windows.Forms.Label();
            this.labelDevice = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelAdministrator = new System.Windows.Forms.Label();
            this.textAdministratorDisplayName = new System.Windows.Forms.TextBox();
            this.textDate = new System.Windows.Forms.TextBox();
            this.textDeviceId = new System.Windows.Forms.TextBox();
            this.textOwnerDisplayName = new System.Windows.Forms.TextBox();
            this.textComment = new System.Windows.Forms.TextBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonRevoke
            // 
            this.buttonRevoke.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonRevoke.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRevoke.Location = new System.Drawing.Point(140, 238);
            this.buttonRevoke.Name = "buttonRevoke";
            this.buttonRevoke.Size = new System.Drawing.Size(87, 27);
            this.buttonRevoke.TabIndex = 1;
            this.buttonRevoke.Text = "Revoke";
            this.buttonRevoke.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(234, 238);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelOwner
            // 
            this.labelOwner.AutoSize = true;
            this.labelOwner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelOwner.Location = new System.Drawing.Point(14, 47);
            this.labelOwner.Name = "labelOwner";
            this.labelOwner.Size = new System.Drawing.Size(42, 15);
            this.labelOwner.TabIndex = 8;
            this.labelOwner.Text = "Owner";
            // 
            // labelDevice
            // 
            this.labelDevice.AutoSize = true;
            this.labelDevice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelDevice.Location = new System.Drawing.Point(14, 17);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(42, 15);
            this.labelDevice.TabIndex = 7;
            this.labelDevice.Text = "Device";
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelDate.Location = new System.Drawing.Point(14, 77);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(63, 15);
            this.labelDate.TabIndex = 9;
            this.labelDate.Text = "Enroll date";
            // 
            // labelAdministrator
            // 
            this.labelAdministrator.AutoSize = true;
            this.labelAdministrator.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelAdministrator.Location = new System.Drawing.Point(14, 107);
            this.labelAdministrator.Name = "labelAdministrator";
            this.labelAdministrator.Size = new System.Drawing.Size(66, 15);
            this.labelAdministrator.TabIndex = 10;
            this.labelAdministrator.Text = "Enrolled by";
            // 
            // textAdministratorDisplayName
            // 
            this.textAdministratorDisplayName.Location = new System.Drawing.Point(140, 104);
            this.textAdministratorDisplayName.Name = "textAdministratorDisplayName";
            this.textAdministratorDisplayName.ReadOnly = true;
            this.textAdministratorDisplayName.Size = new System.Drawing.Size(461, 23);
            this.textAdministratorDisplayName.TabIndex = 3;
            // 
            // textDate
            // 
            this.textDate.Location = new System.Drawing.Point(140, 74);
            this.textDate.Name = "textDate";
            this.textDate.ReadOnly = true;
            this.textDate.Size = new System.Drawing.Size(461, 23);
            this.textDate.TabIndex = 2;
            // 
            // textDeviceId
            // 
            this.textDeviceId.Location = new System.Drawing.Point(140, 14);
            this.textDeviceId.Name = "textDeviceId";
            this.textDeviceId.ReadOnly = true;
            this.textDeviceId.Size = new System.Drawing.Size(461, 23);
            this.textDeviceId.TabIndex = 0;
            // 
            // textOwnerDisplayName
            // 
            this.textOwnerDisplayName.Location = new System.Drawing.Point(140, 44);
            this.textOwnerDisplayName.Name = "textOwnerDisplayName";
            this.textOwnerDisplayName.ReadOnly = true;
            this.textOwnerDisplayName.Size = new System.Drawing.Size(461, 23);
            this.textOwnerDisplayName.TabIndex = 1;
            // 
            // textComment
            // 
            this.textComment.Location = new System.Drawing.Point(140, 134);
            this.textComment.MaxLength = 2048;
            this.textComment.Multiline = true;
            this.textComment.Name = "textComment";
            this.textComment.Size = new System.Drawing.Size(461, 96);
            this.textComment.TabIndex = 0;
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelComment.Location = new System.Drawing.Point(14, 137);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(61, 15);
            this.labelComment.TabIndex = 33;
            this.labelComment.Text = "Comment";
            // 
            // RevokeEnrollmentPanel
            // 
            this.AcceptButton = this.buttonRevoke;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(615, 278);
            this.Controls.Add(this.labelDevice);
            this.Controls.Add(this.textDeviceId);
            this.Controls.Add(this.labelOwner);
            this.Controls.Add(this.textOwnerDisplayName);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.textDate);
            this.Controls.Add(this.labelAdministrator);
            this.Controls.Add(this.textAdministratorDisplayName);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.textComment);
            this.Controls.Add(this.buttonRevoke);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RevokeEnrollmentPanel";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DalsaVio._Controls.ButtonEx buttonRevoke;
        private DalsaVio._Controls.ButtonEx buttonCancel;
        private System.Windows.Forms.Label labelOwner;
        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelAdministrator;
        private System.Windows.Forms.TextBox textAdministratorDisplayName;
        private System.Windows.Forms.TextBox textDate;
        private System.Windows.Forms.TextBox textDeviceId;
        private System.Windows.Forms.TextBox textOwnerDisplayName;
        private System.Windows.Forms.TextBox textComment;
        private System.Windows.Forms.Label labelComment;
    }
}
