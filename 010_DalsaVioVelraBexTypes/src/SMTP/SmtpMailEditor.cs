/*
 * Modal OK/Cancel panel that edits an SmtpMail's name and address in two text boxes. The public
 * constructor fills the boxes from the object it is given, which must not be null. The OK handler
 * checks the text and, only if the check passes, writes both values back into that same object, so
 * the caller sees the edit through its own reference. Label and group captions come from localized
 * messages once the layout is built.
 */
using System;
using System.ComponentModel;
using DalsaVio;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types.SMTP
{
    public sealed class SmtpMailEditor : BasePanelOkCancel
    {
        SmtpMail _address;

        #region decl form
        private System.Windows.Forms.Panel panelGroupBox;
        private System.Windows.Forms.TextBox textBoxMail;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelMail;
        private System.Windows.Forms.Label labelName;
        #endregion

        private SmtpMailEditor()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it sets text on labels that method creates.
            DalsavioLoadComponent();
        }

        public SmtpMailEditor(SmtpMail address)
            : this()
        {
            _address = address;
            textBoxMail.Text = _address.Address;
            textBoxName.Text = _address.Name;
        }

        private void DalsavioLoadComponent()
        {
            this.GroupBoxLabel = Messages.GetString("__g_groupbox_email__");
            this.labelMail.Text = Messages.GetString("__g_label_smtpmail__");
            this.labelName.Text = Messages.GetString("__g_label_smtpname__");
        }

        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            // Set to None first so a rejected entry keeps the dialog open instead of closing it.
            DialogResult = System.Windows.Forms.DialogResult.None;
            if (!SmtpMail.isValidEmail(textBoxMail.Text, textBoxName.Text))
                return;
            _address.Name = textBoxName.Text;
            _address.Address = textBoxMail.Text;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region Vis
        private void InitializeComponent()
        {
            this.panelGroupBox = new System.Windows.Forms.Panel();
            this.textBoxMail = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelMail = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.panelGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGroupBox
            // 
            this.panelGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGroupBox.Controls.Add(this.textBoxMail);
            this.panelGroupBox.Controls.Add(this.textBoxName);
            this.panelGroupBox.Controls.Add(this.labelMail);
            this.panelGroupBox.Controls.Add(this.labelName);
            this.panelGroupBox.Location = new System.Drawing.Point(3, 23);
            this.panelGroupBox.Name = "panelGroupBox";
            this.panelGroupBox.Size = new System.Drawing.Size(318, 75);
            this.panelGroupBox.TabIndex = 0;

            // 
            // textBoxMail
            // 
            this.textBoxMail.Location = new System.Drawing.Point(139, 41);
            this.textBoxMail.Name = "textBoxMail";
            this.textBoxMail.Size = new System.Drawing.Size(176, 20);
            this.textBoxMail.TabIndex = 3;
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(139, 13);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(176, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // labelMail
            // 
            this.labelMail.AutoSize = true;
            this.labelMail.Location = new System.Drawing.Point(5, 44);
            this.labelMail.Name = "labelMail";
            this.labelMail.Size = new System.Drawing.Size(0, 13);
            this.labelMail.TabIndex = 2;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(5, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(0, 13);
            this.labelName.TabIndex = 0;
            // 
            // SmtpMailEditor
            // 
            this.ClientSize = new System.Drawing.Size(324, 125);
            this.GroupBoxControl = this.panelGroupBox;
            this.Name = "SmtpMailEditor";
            this.panelGroupBox.ResumeLayout(false);
            this.panelGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
