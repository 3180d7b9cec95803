namespace DalsaVio.VelraBex.DBInstaller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DBWizard04 : BaseForm
    {
        private CheckBox checkBox1;
        private System.ComponentModel.IContainer components;
        private TextBox _confirmTextBox;
        private Label label5;
        private TextBox _passwordTextBox;
        private Label label4;
        private Label errorLabel;

        public DBWizard04(string label)
            : base(label)
        {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
            DbWizardData.Instance.AlertPassword = string.Empty;
            DbWizardData.Instance.DoAlert = false;
            errorLabel.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBox1 = new CheckBox();
            this._confirmTextBox = new TextBox();
            this.label5 = new Label();
            this._passwordTextBox = new TextBox();
            this.label4 = new Label();
            this.errorLabel = new Label();
            base.SuspendLayout();
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.ImeMode = ImeMode.NoControl;
            this.checkBox1.Location = new Point(40, 0x80);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(0x190, 0x1c);
            this.checkBox1.TabIndex = 30;
            this.checkBox1.Text = "Install Alert Database";
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this._confirmTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._confirmTextBox.Location = new Point(0xa4, 0xcb);
            this._confirmTextBox.MaxLength = 50;
            this._confirmTextBox.Name = "_confirmTextBox";
            this._confirmTextBox.Size = new Size(0x85, 0x17);
            this._confirmTextBox.TabIndex = 29;
            this._confirmTextBox.UseSystemPasswordChar = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(0x25, 0xce);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x77, 0x12);
            this.label5.TabIndex = 28;
            this.label5.Text = "Confirm :";
            this._passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._passwordTextBox.Location = new Point(0xa4, 0xaf);
            this._passwordTextBox.MaxLength = 50;
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new Size(0x85, 0x17);
            this._passwordTextBox.TabIndex = 27;
            this._passwordTextBox.UseSystemPasswordChar = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(0x25, 0xb2);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x77, 0x12);
            this.label4.TabIndex = 25;
            this.label4.Text = "Password :";
            this.errorLabel.ForeColor = DalsaVio._Controls.Drawing.Colors.Failure;
            this.errorLabel.ImeMode = ImeMode.NoControl;
            this.errorLabel.Location = new Point(0x25, 242);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new Size(0x1c3, 0x35);
            this.errorLabel.TabIndex = 0x1f;
            this.errorLabel.Text = "Password and confirmation don't match";
            this.errorLabel.Visible = false;
            base.AutoScaleDimensions = new SizeF(7f, 15f);
            base.Controls.Add(this.errorLabel);
            base.Controls.Add(this.checkBox1);
            base.Controls.Add(this._confirmTextBox);
            base.Controls.Add(this.label5);
            base.Controls.Add(this._passwordTextBox);
            base.Controls.Add(this.label4);
            base.Name = "DBWizard04";
            base.Controls.SetChildIndex(this.label4, 0);
            base.Controls.SetChildIndex(this._passwordTextBox, 0);
            base.Controls.SetChildIndex(this.label5, 0);
            base.Controls.SetChildIndex(this._confirmTextBox, 0);
            base.Controls.SetChildIndex(this.checkBox1, 0);
            base.Controls.SetChildIndex(this.errorLabel, 0);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        protected override void ShowForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if ((args == null))
            {
                throw new ArgumentNullException("args");
            }
            if (args.IsNextButton)
            {
                if (DbWizardData.Instance.SQLVersion < ESqlVersion.Sql2005 && DbWizardData.Instance.SQLVersion != ESqlVersion.Unknown)
                {
                    this.checkBox1.Checked = false;
                    this.checkBox1.Enabled = false;
                }
                else
                    this.checkBox1.Enabled = true;
            }
            if (DbWizardData.Instance.XmlConfigParser != null)
            {
                this._passwordTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard04Config.AlertDBPassword;
                this._confirmTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard04Config.AlertDBPassword;
                InstallLogger.Log("Install AlertDB - AlertDBPassword = ********");
            }
            this.label4.Focus();
        }

        protected override void InitializeCallback()
        {
            this.checkBox1.CheckedChanged += new EventHandler(this.ControlValidating);
            this._passwordTextBox.TextChanged += new EventHandler(this.ControlValidating);
            this._confirmTextBox.TextChanged += new EventHandler(this.ControlValidating);
        }

        protected override DalsaVio._Controls.eWizardAction ComputeAction(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (this.checkBox1.Checked)
            {
                if (!string.IsNullOrEmpty(this._passwordTextBox.Text) && !string.IsNullOrEmpty(this._confirmTextBox.Text))
                {
                    if (this._passwordTextBox.Text == this._confirmTextBox.Text)
                    {
                        this.errorLabel.Visible = false;
                        if ((DbWizardData.Instance.XmlConfigParser != null) && (args != null))
                        {
                            args.Skip = true;
                        }
                        return DalsaVio._Controls.eWizardAction.ENABLE;
                    }
                    this.errorLabel.Visible = true;
                    return DalsaVio._Controls.eWizardAction.DISABLE_FORWARD;
                }
                this.errorLabel.Visible = false;
                return DalsaVio._Controls.eWizardAction.DISABLE_FORWARD;
            }
            this.errorLabel.Visible = false;
            if ((DbWizardData.Instance.XmlConfigParser != null) && (args != null))
            {
                args.Skip = true;
            }
            return DalsaVio._Controls.eWizardAction.ENABLE;
        }

        protected override void HideForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            if (args.IsNextButton)
            {
                DbWizardData.Instance.AlertPassword = this._passwordTextBox.Text;
                DbWizardData.Instance.DoAlert = this.checkBox1.Checked;
                if (this.checkBox1.Checked)
                {
                    args.Cancel = !DbWizardData.Instance.Queries.createLogin(DbWizardData.Instance.Connection, "sr-pilot", DbWizardData.Instance.AlertPassword);
                    if (args.Cancel && !string.IsNullOrEmpty(DbWizardData.Instance.Connection.Error))
                    {
                        DalsaVio._Utils.MessageBoxes.ShowErrorOK(this, DbWizardData.Instance.Connection.Error);
                    }
                }
            }
        }

        private void DalsavioLoadComponent()
        {
            Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_desc_install04__", true);
            this.Label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_install04_info__", true);
            this.checkBox1.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_checkbox_install04__", true);
            this.label4.Text = DalsaVio._Localization.Messages.GetString("__g_label_password__", true);
            this.label5.Text = DalsaVio._Localization.Messages.GetString("__g_label_confirmpassword__", true);
            this.errorLabel.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_badpassword__", true);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this._passwordTextBox.Enabled = this.checkBox1.Checked;
            this._confirmTextBox.Enabled = this.checkBox1.Checked;
        }
    }
}
