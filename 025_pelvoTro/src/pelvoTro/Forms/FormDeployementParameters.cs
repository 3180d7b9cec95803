/*
 * A wizard page that collects log-on credentials (domain or workgroup, user name, password) plus a
 * server address and port, and writes them into the static Configuration. The constructor
 * localizes the labels, tags the credential boxes with configuration keys and fills the address
 * list with this host's addresses. Some handlers write to Configuration on every edit: the domain,
 * workgroup and server address handlers. ShowForm and HideForm both run SetValues, which fills in
 * defaults for the port and address. SetValues stores the credentials only when CheckForm passes.
 * ComputeAction uses the same CheckForm result to decide between Next and Stay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using GroupBox = System.Windows.Forms.GroupBox;
using static DalsaVio._Controls.Drawing;

namespace pelvoTro.Forms
{
    public class FormDeployementParameters : WizardControl
    {
        #region Construction
        public FormDeployementParameters()
        {
            this.InitializeComponent();
            this.BackColor = Colors.Control;
            this.labelTitle.Text = Localization.Instance.GetString("_wizard_title");
            this.labelUserName.Text = Localization.Instance.GetString("_srdeployment_user_name");
            this.labelPassword.Text = Localization.Instance.GetString("_password");
            this.radioButtonDomain.Text = Localization.Instance.GetString("_domain");
            this.radioButtonWorkGroup.Text = Localization.Instance.GetString("_workgroup");
            this.groupBoxLogOnCredentials.Text = Localization.Instance.GetString("_logon_credentials");
            this.groupBoxServer.Text = Localization.Instance.GetString("_product_server");
            this.labelServerAddr.Text = Localization.Instance.GetString("_server_addr");
            this.label1Port.Text = Localization.Instance.GetString("_server_port");
            // These tags are configuration keys; SetValues passes them to Configuration.SetValue
            // so each box's text is stored under its own key.
            this.textBoxUserName.Tag = Configuration.SKENV_RPCEXEC_USERNAME_LABEL;
            this.textBoxPassword.Tag = Configuration.SKENV_RPCEXEC_PASSWORD_LABEL;
            // The error provider marks the port and address boxes when their text is rejected;
            // NeverBlink keeps the icon steady instead of flashing.
            this._errorProvider = new ErrorProvider();
            this._errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // Domain mode is checked by default in InitializeComponent, so the workgroup box
            // starts disabled until radioButtonWorkGroup_CheckedChanged enables it.
            this.textBoxWorkgroup.Enabled = false;
            this.Text = Localization.Instance.GetString("_formParameters_title");
            Miscelaneous.DeserializeProductSrx();
            this.FillIpComboBox();
        }
        #endregion
        #region Methods override
        #region WizardControl
        /// <summary>
        /// Hiding the page runs the same SetValues path as showing it, so Configuration holds the
        /// latest edits when the wizard moves away.
        /// </summary>
        protected override void HideForm(object sender, WizardFormArgs args)
        {
            this.SetValues();
        }

        /// <summary>
        /// Every editable input also raises the base class's _UpdateFormState. These handlers are
        /// added alongside the designer handlers wired in InitializeComponent, so both run on each
        /// edit.
        /// </summary>
        protected override void InitializeCallback()
        {
            this.radioButtonDomain.CheckedChanged += new EventHandler(_UpdateFormState);
            this.radioButtonWorkGroup.CheckedChanged += new EventHandler(_UpdateFormState);
            this.textBoxDomain.TextChanged += new EventHandler(_UpdateFormState);
            this.textBoxPassword.TextChanged += new EventHandler(_UpdateFormState);
            this.textBoxPort.TextChanged += new EventHandler(_UpdateFormState);
            this.textBoxUserName.TextChanged += new EventHandler(_UpdateFormState);
            this.textBoxWorkgroup.TextChanged += new EventHandler(_UpdateFormState);
            this.comboBoxIp.TextChanged += new EventHandler(_UpdateFormState);
        }

        /// <summary>
        /// SetValues moves focus again to whichever of the domain or workgroup box is enabled, so
        /// its focus call is the one that sticks.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            this.textBoxDomain.Focus();
            this.SetValues();
        }
        #endregion
        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #endregion

        #region Event Handlers
        /// <summary>
        /// Both radio buttons sit in one group box, so checking one unchecks the other and both
        /// handlers fire. Each handler enables only its own text box and focuses it when enabled.
        /// </summary>
        private void radioButtonDomain_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxDomain.Enabled = this.radioButtonDomain.Checked;
            if (this.textBoxDomain.Enabled)
            {
                this.textBoxDomain.Focus();
            }
        }

        private void radioButtonWorkGroup_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxWorkgroup.Enabled = this.radioButtonWorkGroup.Checked;
            if (this.textBoxWorkgroup.Enabled)
            {
                this.textBoxWorkgroup.Focus();
            }
        }

        /// <summary>
        /// As a side effect, this disables the whole page while Miscelaneous.IsDeploying is set,
        /// and then reports success so the wizard is not held back. Otherwise the user name and
        /// password must be non-empty, the box for the selected mode must be non-empty, and the
        /// address must pass CheckIpValidity. The port is not checked here.
        /// </summary>
        private bool CheckForm()
        {
            this.Enabled = !Miscelaneous.IsDeploying;
            if (!this.Enabled)
            {
                return true;
            }
            // Only the box for the checked mode counts: in domain mode, an empty domain fails even
            // if the workgroup box is filled.
            if (
                string.IsNullOrEmpty(this.textBoxUserName.Text)
                || string.IsNullOrEmpty(this.textBoxPassword.Text)
                || (string.IsNullOrEmpty(this.textBoxDomain.Text) && this.radioButtonDomain.Checked)
                || (string.IsNullOrEmpty(this.textBoxWorkgroup.Text) && this.radioButtonWorkGroup.Checked)
                || !Miscelaneous.CheckIpValidity(this.comboBoxIp.Text)
               )
            {
                return false;
            }
            return true;
        }

        private void FormDeployementParameters_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empty or non-numeric text fails TryParse and shows the error. MaxLength 7 lets values
        /// like "1000000" be typed, so the range check catches those. For example, "70000" is
        /// flagged while "8080" clears the icon.
        /// </summary>
        private void textBoxPort_TextChanged(object sender, EventArgs e)
        {
            int port;
            if (!int.TryParse(this.textBoxPort.Text, out port))
            {
                this._errorProvider.SetErrorAndPadding(this.textBoxPort, Localization.Instance.GetString("_srdeployment_bad_port"));
                return;
            }
            this._errorProvider.SetErrorAndPadding(this.textBoxPort, "");
            if (port < 0 || port > 65535)
            {
                this._errorProvider.SetErrorAndPadding(this.textBoxPort, Localization.Instance.GetString("_srdeployment_bad_port"));
                return;
            }
            this._errorProvider.SetErrorAndPadding(this.textBoxPort, "");
        }

        /// <summary>
        /// Kept in step on every keystroke because SetValues builds the domain-qualified user name
        /// from Configuration.DomainName, not from this box.
        /// </summary>
        private void textBoxDomain_TextChanged(object sender, EventArgs e)
        {
            Configuration.DomainName = this.textBoxDomain.Text;
        }

        private void textBoxWorkgroup_TextChanged(object sender, EventArgs e)
        {
            Configuration.WorkGroupName = this.textBoxWorkgroup.Text;
        }

        /// <summary>
        /// The address is stored even when it fails the check; only the icon reflects validity, and
        /// CheckForm is what blocks moving on.
        /// </summary>
        private void comboBoxIp_TextChanged(object sender, EventArgs e)
        {
            if (Miscelaneous.CheckIpValidity(comboBoxIp.Text))
            {
                _errorProvider.SetErrorAndPadding(comboBoxIp, "");
            }
            else
            {
                _errorProvider.SetErrorAndPadding(comboBoxIp, Localization.Instance.GetString("_srdeployment_bad_ip_addr"));
            }
            Configuration.ServerAddress = comboBoxIp.Text;
        }

        /// <summary>
        /// Selecting all text on entry makes typing replace the old value. Senders that are not a
        /// TextBox are skipped by the as-cast.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.SelectAll();
            }
        }
        #endregion
        #region Private functions
        // collect host ip from local computer
        private void FillIpComboBox()
        {
            try
            {
                // Resolves this machine's own host name, so the list shows the local addresses.
                // The combo still accepts a typed address.
                System.Net.IPAddress[] addresses = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
                for (int i = 0; i < addresses.Length; i++)
                {
                    this.comboBoxIp.Items.Add(addresses[i]);
                }
            }
            catch (Exception ex)
            {
                // A resolution failure is only logged; the list keeps whatever was added so far
                // and construction carries on.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Order matters here. Focus comes first, then the port default, then the address default,
        /// and the credentials are written last, once CheckForm can see the final address.
        /// </summary>
        private void SetValues()
        {
            if (this.textBoxDomain.Enabled)
            {
                this.textBoxDomain.Focus();
            }
            else
            {
                this.textBoxWorkgroup.Focus();
            }
            Configuration.Port = this.textBoxPort.Text;
            // An empty port box falls back to the skenv_apache_http environment variable, then to
            // "80". For example, with a blank box and that variable unset, "80" goes into both
            // Configuration.Port and the box.
            if (string.IsNullOrEmpty(Configuration.Port))
            {
                if (string.IsNullOrEmpty(Miscelaneous.GetEnvironmentVariable("skenv_apache_http")))
                {
                    Configuration.Port = "80";
                }
                else
                {
                    Configuration.Port = Miscelaneous.GetEnvironmentVariable("skenv_apache_http");
                }
            }
            // Writing the port back raises textBoxPort_TextChanged, which refreshes the port error
            // icon.
            this.textBoxPort.Text = Configuration.Port;
            if (string.IsNullOrEmpty(this.comboBoxIp.Text))
            {
                // The skenv_server_ip default applies only when the combo is empty. Setting Text
                // fires comboBoxIp_TextChanged, which stores Configuration.ServerAddress.
                this.comboBoxIp.Text = Miscelaneous.GetEnvironmentVariable("skenv_server_ip");
            }
            // While deploying, CheckForm returns true, so the stored credentials are rewritten
            // from the boxes even if they are incomplete.
            if (this.CheckForm())
            {
                if (this.radioButtonWorkGroup.Checked)
                {
                    Configuration.SetValue(this.textBoxUserName.Tag, this.textBoxUserName.Text);
                }
                else
                {
                    Configuration.SetValue(this.textBoxUserName.Tag, Configuration.DomainName + "\\" + this.textBoxUserName.Text);
                }
                Configuration.SetValue(this.textBoxPassword.Tag, this.textBoxPassword.Text);
            }
        }
        #endregion

        /// <summary>
        /// The wizard advances only on a complete form, or while a deployment is running, since
        /// CheckForm returns true then.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (this.CheckForm())
            {
                return eWizardAction.Next;
            }
            else
            {
                return eWizardAction.Stay;
            }
        }
        #region Member variables
        #endregion
        #region Private variables
        private IContainer components;
        private ErrorProvider _errorProvider;
        private GroupBox groupBoxLogOnCredentials;
        private Label labelPassword;
        private Label labelUserName;
        private TextBox textBoxPassword;
        private TextBox textBoxUserName;
        private GroupBox groupBoxServer;
        private Label label1Port;
        private MaskedTextBox textBoxPort;
        private Label labelServerAddr;
        private ComboBox comboBoxIp;
        private RadioButton radioButtonWorkGroup;
        private RadioButton radioButtonDomain;
        private TextBox textBoxWorkgroup;
        private TextBox textBoxDomain;
        private Label labelTitle;
        #region Designer generated code
        /// <summary>
        /// The Text values set here are localization keys that the constructor overwrites. This is
        /// also where domain mode is made the initial choice.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxLogOnCredentials = new System.Windows.Forms.GroupBox();
            this.radioButtonWorkGroup = new System.Windows.Forms.RadioButton();
            this.radioButtonDomain = new System.Windows.Forms.RadioButton();
            this.textBoxWorkgroup = new System.Windows.Forms.TextBox();
            this.textBoxDomain = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.groupBoxServer = new System.Windows.Forms.GroupBox();
            this.comboBoxIp = new System.Windows.Forms.ComboBox();
            this.label1Port = new System.Windows.Forms.Label();
            this.textBoxPort = new MaskedTextBox();
            this.labelServerAddr = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBoxLogOnCredentials.SuspendLayout();
            this.groupBoxServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLogOnCredentials
            // 
            this.groupBoxLogOnCredentials.Controls.Add(this.radioButtonWorkGroup);
            this.groupBoxLogOnCredentials.Controls.Add(this.radioButtonDomain);
            this.groupBoxLogOnCredentials.Controls.Add(this.textBoxWorkgroup);
            this.groupBoxLogOnCredentials.Controls.Add(this.textBoxDomain);
            this.groupBoxLogOnCredentials.Controls.Add(this.labelPassword);
            this.groupBoxLogOnCredentials.Controls.Add(this.labelUserName);
            this.groupBoxLogOnCredentials.Controls.Add(this.textBoxPassword);
            this.groupBoxLogOnCredentials.Controls.Add(this.textBoxUserName);
            this.groupBoxLogOnCredentials.Location = new System.Drawing.Point(15, 46);
            this.groupBoxLogOnCredentials.Name = "groupBoxLogOnCredentials";
            this.groupBoxLogOnCredentials.Size = new System.Drawing.Size(448, 170);
            this.groupBoxLogOnCredentials.TabIndex = 1;
            this.groupBoxLogOnCredentials.TabStop = false;
            this.groupBoxLogOnCredentials.Text = "_logon_credentials";
            // 
            // radioButtonWorkGroup
            // 
            this.radioButtonWorkGroup.AutoSize = true;
            this.radioButtonWorkGroup.Location = new System.Drawing.Point(85, 66);
            this.radioButtonWorkGroup.Name = "radioButtonWorkGroup";
            this.radioButtonWorkGroup.Size = new System.Drawing.Size(81, 17);
            this.radioButtonWorkGroup.TabIndex = 2;
            this.radioButtonWorkGroup.Text = "_workgroup";
            this.radioButtonWorkGroup.UseVisualStyleBackColor = true;
            this.radioButtonWorkGroup.CheckedChanged += new System.EventHandler(this.radioButtonWorkGroup_CheckedChanged);
            // 
            // radioButtonDomain
            // 
            this.radioButtonDomain.AutoSize = true;
            this.radioButtonDomain.Checked = true;
            this.radioButtonDomain.Location = new System.Drawing.Point(86, 32);
            this.radioButtonDomain.Name = "radioButtonDomain";
            this.radioButtonDomain.Size = new System.Drawing.Size(65, 17);
            this.radioButtonDomain.TabIndex = 0;
            this.radioButtonDomain.TabStop = true;
            this.radioButtonDomain.Text = "_domain";
            this.radioButtonDomain.UseVisualStyleBackColor = true;
            this.radioButtonDomain.CheckedChanged += new System.EventHandler(this.radioButtonDomain_CheckedChanged);
            // 
            // textBoxWorkgroup
            // 
            this.textBoxWorkgroup.Location = new System.Drawing.Point(221, 65);
            this.textBoxWorkgroup.Name = "textBoxWorkgroup";
            this.textBoxWorkgroup.Size = new System.Drawing.Size(162, 20);
            this.textBoxWorkgroup.TabIndex = 3;
            this.textBoxWorkgroup.TextChanged += new System.EventHandler(this.textBoxWorkgroup_TextChanged);
            this.textBoxWorkgroup.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Location = new System.Drawing.Point(221, 31);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.Size = new System.Drawing.Size(162, 20);
            this.textBoxDomain.TabIndex = 1;
            this.textBoxDomain.TextChanged += new System.EventHandler(this.textBoxDomain_TextChanged);
            this.textBoxDomain.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(83, 136);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(58, 13);
            this.labelPassword.TabIndex = 5;
            this.labelPassword.Text = "_password";
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(82, 102);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(65, 13);
            this.labelUserName.TabIndex = 4;
            this.labelUserName.Text = "_srdeployment_user_name";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(221, 133);
            this.textBoxPassword.MaxLength = 127;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(162, 20);
            this.textBoxPassword.TabIndex = 5;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(221, 99);
            this.textBoxUserName.MaxLength = 60;
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(162, 20);
            this.textBoxUserName.TabIndex = 4;
            this.textBoxUserName.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // groupBoxServer
            // 
            this.groupBoxServer.Controls.Add(this.comboBoxIp);
            this.groupBoxServer.Controls.Add(this.label1Port);
            this.groupBoxServer.Controls.Add(this.textBoxPort);
            this.groupBoxServer.Controls.Add(this.labelServerAddr);
            this.groupBoxServer.Location = new System.Drawing.Point(15, 219);
            this.groupBoxServer.Name = "groupBoxServer";
            this.groupBoxServer.Size = new System.Drawing.Size(445, 83);
            this.groupBoxServer.TabIndex = 21;
            this.groupBoxServer.TabStop = false;
            this.groupBoxServer.Text = "_product_server";
            // 
            // comboBoxIp
            // 
            this.comboBoxIp.FormattingEnabled = true;
            this.comboBoxIp.Location = new System.Drawing.Point(221, 23);
            this.comboBoxIp.MaxLength = 15;
            this.comboBoxIp.Name = "comboBoxIp";
            this.comboBoxIp.Size = new System.Drawing.Size(162, 21);
            this.comboBoxIp.TabIndex = 25;
            this.comboBoxIp.TextChanged += new System.EventHandler(this.comboBoxIp_TextChanged);
            // 
            // label1Port
            // 
            this.label1Port.AutoSize = true;
            this.label1Port.Location = new System.Drawing.Point(82, 57);
            this.label1Port.Name = "label1Port";
            this.label1Port.Size = new System.Drawing.Size(66, 13);
            this.label1Port.TabIndex = 24;
            this.label1Port.Text = "_server_port";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(221, 54);
            this.textBoxPort.Masked = Mask.Decimal;
            this.textBoxPort.MaxLength = 7;
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(48, 20);
            this.textBoxPort.TabIndex = 26;
            this.textBoxPort.TextChanged += new System.EventHandler(this.textBoxPort_TextChanged);
            this.textBoxPort.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // labelServerAddr
            // 
            this.labelServerAddr.AutoSize = true;
            this.labelServerAddr.Location = new System.Drawing.Point(82, 26);
            this.labelServerAddr.Name = "labelServerAddr";
            this.labelServerAddr.Size = new System.Drawing.Size(69, 13);
            this.labelServerAddr.TabIndex = 21;
            this.labelServerAddr.Text = "_server_addr";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(110, 20);
            this.labelTitle.TabIndex = 22;
            this.labelTitle.Text = "_wizard_title";
            // 
            // FormDeployementParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.groupBoxLogOnCredentials);
            this.Controls.Add(this.groupBoxServer);
            this.Name = "FormDeployementParameters";
            this.Size = new System.Drawing.Size(472, 309);
            this.VisibleChanged += new System.EventHandler(this.FormDeployementParameters_VisibleChanged);
            this.groupBoxLogOnCredentials.ResumeLayout(false);
            this.groupBoxLogOnCredentials.PerformLayout();
            this.groupBoxServer.ResumeLayout(false);
            this.groupBoxServer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
