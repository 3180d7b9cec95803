namespace DalsaVio.VelraBex.DBInstaller
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class DBWizard03 : BaseForm
    {
        private CheckBox checkBox1;
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Label errorLabel;
        private TextBox _confirmTextBox;
        private Label label5;
        private TextBox _passwordTextBox;
        private TextBox _loginTextBox;
        private Label label3;
        private Label label4;
        private Regex loginReg = new Regex(@"^[a-zA-Z][a-zA-Z0-9]*$");

        public DBWizard03(string label)
            : base(label)
        {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
            DbWizardData.Instance.AdminLogin = string.Empty;
            DbWizardData.Instance.AdminPassword = string.Empty;
            DbWizardData.Instance.DoConfiguration = false;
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
            this.panel1 = new Panel();
            this.errorLabel = new Label();
            this._confirmTextBox = new TextBox();
            this.label5 = new Label();
            this._passwordTextBox = new TextBox();
            this._loginTextBox = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.ImeMode = ImeMode.NoControl;
            this.checkBox1.Location = new Point(0x2a, 0x76);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(0x1b0, 0x1c);
            this.checkBox1.TabIndex = 0x17;
            this.checkBox1.Text = "Install Main Database";
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.errorLabel);
            this.panel1.Controls.Add(this._confirmTextBox);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this._passwordTextBox);
            this.panel1.Controls.Add(this._loginTextBox);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new Point(13, 0x98);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x202, 160);
            this.panel1.TabIndex = 0x1b;
            this.errorLabel.ForeColor = DalsaVio._Controls.Drawing.Colors.Failure;
            this.errorLabel.ImeMode = ImeMode.NoControl;
            this.errorLabel.Location = new Point(0x1a, 0x65);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new Size(0x1af, 0x2e);
            this.errorLabel.TabIndex = 0x29;
            this.errorLabel.Text = "Password and confirmation don't match";
            this.errorLabel.Visible = false;
            this._confirmTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._confirmTextBox.Location = new Point(0x9b, 0x41);
            this._confirmTextBox.MaxLength = 50;
            this._confirmTextBox.Name = "_confirmTextBox";
            this._confirmTextBox.Size = new Size(0x85, 0x17);
            this._confirmTextBox.TabIndex = 40;
            this._confirmTextBox.UseSystemPasswordChar = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(0x1a, 0x44);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x77, 0x12);
            this.label5.TabIndex = 0x27;
            this.label5.Text = "Confirm :";
            this._passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._passwordTextBox.Location = new Point(0x9b, 0x24);
            this._passwordTextBox.MaxLength = 50;
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new Size(0x85, 0x17);
            this._passwordTextBox.TabIndex = 0x26;
            this._passwordTextBox.UseSystemPasswordChar = true;
            this._loginTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._loginTextBox.Location = new Point(0x9b, 7);
            this._loginTextBox.Name = "_loginTextBox";
            this._loginTextBox.Size = new Size(0x85, 0x17);
            this._loginTextBox.TabIndex = 0x25;
            this._loginTextBox.Text = "admin";
            this.label3.BackColor = Color.Transparent;
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new Point(0x1a, 10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x77, 0x12);
            this.label3.TabIndex = 0x23;
            this.label3.Text = "Login :";
            this.label4.BackColor = Color.Transparent;
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(0x1a, 0x27);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x77, 0x12);
            this.label4.TabIndex = 0x24;
            this.label4.Text = "Password :";
            base.AutoScaleDimensions = new SizeF(7f, 15f);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.checkBox1);
            base.Name = "DBWizard03";
            base.Controls.SetChildIndex(this.checkBox1, 0);
            base.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        protected override void HideForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            if (args.IsNextButton)
            {
                DbWizardData.Instance.AdminLogin = this._loginTextBox.Text;
                DbWizardData.Instance.AdminPassword = this._passwordTextBox.Text;
                DbWizardData.Instance.DoConfiguration = this.checkBox1.Checked;
                if (this.checkBox1.Checked)
                {
                    args.Cancel = !DbWizardData.Instance.Queries.createLogin(DbWizardData.Instance.Connection, DbWizardData.Instance.AdminLogin, DbWizardData.Instance.AdminPassword);
                    if (args.Cancel && !string.IsNullOrEmpty(DbWizardData.Instance.Connection.Error))
                    {
                        DalsaVio._Utils.MessageBoxes.ShowErrorOK(this, DbWizardData.Instance.Connection.Error);
                    }
                }
            }
        }

        protected override void InitializeCallback()
        {
            this.checkBox1.CheckedChanged += new EventHandler(this.ControlValidating);
            this._loginTextBox.TextChanged += new EventHandler(this.ControlValidating);
            this._passwordTextBox.TextChanged += new EventHandler(this.ControlValidating);
            this._confirmTextBox.TextChanged += new EventHandler(this.ControlValidating);
        }

        protected override DalsaVio._Controls.eWizardAction ComputeAction(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if (this.checkBox1.Checked)
            {
                if (!this.loginReg.IsMatch(this._loginTextBox.Text))
                {
                    return DalsaVio._Controls.eWizardAction.DISABLE_FORWARD;
                }
                if (((this._loginTextBox.Text.Length != 0) && (this._passwordTextBox.Text.Length != 0)) && (this._confirmTextBox.Text.Length != 0))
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

        private void DalsavioLoadComponent()
        {
            Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_desc_install03__", true);
            this.Label2.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_install03_info__", true);
            this.checkBox1.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_checkbox_install03__", true);
            this.label3.Text = DalsaVio._Localization.Messages.GetString("__g_label_login__", true);
            this.label4.Text = DalsaVio._Localization.Messages.GetString("__g_label_password__", true);
            this.label5.Text = DalsaVio._Localization.Messages.GetString("__g_label_confirmpassword__", true);
            this.errorLabel.Text = DalsaVio._Localization.Messages.GetString("__dbinstall__g_label_badpassword__", true);
        }

        protected override void ShowForm(object sender, DalsaVio._Controls.WizardFormArgs args)
        {
            if ((DbWizardData.Instance.XmlConfigParser != null) && (args != null))
            {
                this.checkBox1.Checked = true;
                this._loginTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard03Config.MainLogOn;
                this._passwordTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard03Config.MainPassword;
                this._confirmTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard03Config.MainPassword;
                InstallLogger.Log("MainLogOn = " + this._loginTextBox.Text);
                InstallLogger.Log("MainPassword = ********");
            }
            this.label3.Focus();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.panel1.Enabled = this.checkBox1.Checked;
        }
    }
}
