/*
 * Collects the SQL Server connection settings (Windows or SQL authentication, login, password and
 * instance path), validates them, and connects to the server before letting the wizard advance.
 * ComputeAction checks the fields and flags errors. On Next, HideForm copies the values into the
 * shared DbWizardData singleton and runs tryingConnection on a background thread behind a modal
 * waiting dialog. It then cancels navigation unless the login succeeds and the account holds the
 * required server roles. When DbWizardData carries an XML configuration, ShowForm fills the fields
 * from it and ComputeAction marks the page skippable. _connected and _securityAdmin are written by
 * the worker thread and read back in HideForm after the dialog returns.
 */
namespace DalsaVio.VelraBex.DBInstaller
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using DalsaVio._Resources;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex.DBInstaller.Wizards.AutoInstall;

    public class DBWizard02 : BaseForm
    {
        /// <summary>
        /// Restores earlier choices from DbWizardData so returning to this page shows them; the
        /// designer leaves the login box empty, so it starts as SA, and the password is copied only
        /// when one was stored.
        /// </summary>
        public DBWizard02(string label)
            : base(label)
        {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
            if (DbWizardData.Instance.DbUseSqlAccount)
            {
                radioButtonUseSqlAccount.Select();
            }
            else
            {
                radioButtonUseWindowsAuth.Select();
            }

            if (string.IsNullOrEmpty(_loginTextBox.Text))
            {
                _loginTextBox.Text = "SA";
            }

            if (!string.IsNullOrEmpty(DbWizardData.Instance.DbPassword))
            {
                _passwordTextBox.Text = DbWizardData.Instance.DbPassword;
            }

            _pathTextBox.Text = DbWizardData.Instance.Path;

            this.label7.Font = DalsaVio._Controls.Drawing.Fonts.MediumBold;
        }
        
        private void DalsavioLoadComponent()
        {
            Text = Messages.GetString("__dbinstall__g_desc_install02__", true);
            Label2.Text = Messages.GetString("__dbinstall__g_label_install02_info__", true);
            radioButtonUseSqlAccount.Text = Messages.GetString("__dbinstall__g_label_use_sql_account__", true);
            radioButtonUseWindowsAuth.Text = Messages.GetString("__dbinstall__g_label_use_windows_auth__", true);
            groupBoxSqlSAType.Text = Messages.GetString("__dbinstall__g_label_install02_part1__", true);
            label7.Text = Messages.GetString("__dbinstall__g_label_install02_part2__", true);
            label3.Text = Messages.GetString("__g_label_login__", true);
            label4.Text = Messages.GetString("__g_label_password__", true);
            label5.Text = Messages.GetString("__g_label_sqlinstance__", true);
        }

        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox _pathTextBox;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.TextBox _loginTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButtonUseWindowsAuth;
        private System.Windows.Forms.RadioButton radioButtonUseSqlAccount;
        private System.Windows.Forms.GroupBox groupBoxSqlSAType;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._pathTextBox = new System.Windows.Forms.TextBox();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._loginTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonUseWindowsAuth = new System.Windows.Forms.RadioButton();
            this.radioButtonUseSqlAccount = new System.Windows.Forms.RadioButton();
            this.groupBoxSqlSAType = new System.Windows.Forms.GroupBox();
            this.groupBoxSqlSAType.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(19, 262);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 15);
            this.label7.TabIndex = 5;
            this.label7.Text = "Database path :";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(19, 289);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(110, 15);
            this.label5.TabIndex = 6;
            this.label5.Text = "Sql server instance :";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _pathTextBox
            // 
            this._pathTextBox.Location = new System.Drawing.Point(203, 286);
            this._pathTextBox.Name = "_pathTextBox";
            this._pathTextBox.Size = new System.Drawing.Size(282, 23);
            this._pathTextBox.TabIndex = 7;
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._passwordTextBox.Location = new System.Drawing.Point(147, 53);
            this._passwordTextBox.MaxLength = 50;
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new System.Drawing.Size(135, 23);
            this._passwordTextBox.TabIndex = 3;
            this._passwordTextBox.UseSystemPasswordChar = true;
            // 
            // _loginTextBox
            // 
            this._loginTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._loginTextBox.Location = new System.Drawing.Point(147, 23);
            this._loginTextBox.Name = "_loginTextBox";
            this._loginTextBox.Size = new System.Drawing.Size(135, 23);
            this._loginTextBox.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(16, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 18);
            this.label3.TabIndex = 0;
            this.label3.Text = "Login :";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(16, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(93, 18);
            this.label4.TabIndex = 2;
            this.label4.Text = "Password :";
            // 
            // radioButtonUseWindowsAuth
            // 
            this.radioButtonUseWindowsAuth.AutoSize = true;
            this.radioButtonUseWindowsAuth.Location = new System.Drawing.Point(22, 104);
            this.radioButtonUseWindowsAuth.Name = "radioButtonUseWindowsAuth";
            this.radioButtonUseWindowsAuth.Size = new System.Drawing.Size(178, 19);
            this.radioButtonUseWindowsAuth.TabIndex = 2;
            this.radioButtonUseWindowsAuth.TabStop = true;
            this.radioButtonUseWindowsAuth.Text = "Use Windows Authentication";
            this.radioButtonUseWindowsAuth.UseVisualStyleBackColor = true;
            this.radioButtonUseWindowsAuth.CheckedChanged += new System.EventHandler(this.radioButtonConnectionType_CheckedChanged);
            // 
            // radioButtonUseSqlAccount
            // 
            this.radioButtonUseSqlAccount.AutoSize = true;
            this.radioButtonUseSqlAccount.Checked = true;
            this.radioButtonUseSqlAccount.Location = new System.Drawing.Point(22, 130);
            this.radioButtonUseSqlAccount.Name = "radioButtonUseSqlAccount";
            this.radioButtonUseSqlAccount.Size = new System.Drawing.Size(116, 19);
            this.radioButtonUseSqlAccount.TabIndex = 3;
            this.radioButtonUseSqlAccount.TabStop = true;
            this.radioButtonUseSqlAccount.Text = "Use SQL Account";
            this.radioButtonUseSqlAccount.UseVisualStyleBackColor = true;
            this.radioButtonUseSqlAccount.CheckedChanged += new System.EventHandler(this.radioButtonConnectionType_CheckedChanged);
            // 
            // groupBoxSqlSAType
            // 
            this.groupBoxSqlSAType.Controls.Add(this.label4);
            this.groupBoxSqlSAType.Controls.Add(this.label3);
            this.groupBoxSqlSAType.Controls.Add(this._loginTextBox);
            this.groupBoxSqlSAType.Controls.Add(this._passwordTextBox);
            this.groupBoxSqlSAType.Location = new System.Drawing.Point(22, 157);
            this.groupBoxSqlSAType.Name = "groupBoxSqlSAType";
            this.groupBoxSqlSAType.Size = new System.Drawing.Size(463, 87);
            this.groupBoxSqlSAType.TabIndex = 4;
            this.groupBoxSqlSAType.TabStop = false;
            this.groupBoxSqlSAType.Text = "Database administrator password:";
            // 
            // DBWizard02
            // 
            this.Controls.Add(this.radioButtonUseSqlAccount);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._pathTextBox);
            this.Controls.Add(this.radioButtonUseWindowsAuth);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBoxSqlSAType);
            this.Name = "DBWizard02";
            this.Controls.SetChildIndex(this.groupBoxSqlSAType, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.radioButtonUseWindowsAuth, 0);
            this.Controls.SetChildIndex(this._pathTextBox, 0);
            this.Controls.SetChildIndex(this.label7, 0);
            this.Controls.SetChildIndex(this.radioButtonUseSqlAccount, 0);
            this.groupBoxSqlSAType.ResumeLayout(false);
            this.groupBoxSqlSAType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// With an XML configuration present, its DbWizard02 section overwrites whatever is on
        /// screen. An unrecognized authentication mode is logged and leaves the radio buttons and
        /// credentials unchanged, but the path is still taken from the configuration.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            if (DbWizardData.Instance.XmlConfigParser != null && args != null)
            {
                var authenticationMode = DbWizardData.Instance.XmlConfigParser.DbWizard02Config.SQLAuthenticationMode;

                switch (authenticationMode)
                {
                    default:
                        InstallLogger.Log("ERROR: no authentication mode chosen");
                        break;
                    case ESqlAuthenticationMode.WindowsAuthentication:
                        radioButtonUseWindowsAuth.Checked = true;
                        radioButtonUseSqlAccount.Checked = false;
                        InstallLogger.Log("Windows authentication mode");
                        break;
                    case ESqlAuthenticationMode.SAAuthentication:
                        radioButtonUseSqlAccount.Checked = true;
                        radioButtonUseWindowsAuth.Checked = false;
                        // Only the SA mode takes login and password from the configuration;
                        // Windows mode keeps the boxes' current text.
                        _loginTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard02Config.SALogOn;
                        _passwordTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard02Config.SAPassword;
                        InstallLogger.Log("SA authentication mode");
                        InstallLogger.Log("SALogOn = " + _loginTextBox.Text);
                        // The password is written to the log only as a mask.
                        InstallLogger.Log("SAPassword = ********");
                        break;
                }
                this._pathTextBox.Text = DbWizardData.Instance.XmlConfigParser.DbWizard02Config.DBPath;
                InstallLogger.Log("DBPath = " + this._pathTextBox.Text);
            }

            if (string.IsNullOrEmpty(this._passwordTextBox.Text))
            {
                this._passwordTextBox.Focus();
            }
            else if (string.IsNullOrEmpty(this._pathTextBox.Text))
            {
                this._passwordTextBox.Focus();
            }
            this.label3.Focus();
        }

        /// <summary>
        /// Set by tryingConnection on the worker thread and read by HideForm after the waiting
        /// dialog closes; ComputeAction resets _connected so each pass through the page reconnects.
        /// </summary>
        private bool _connected;
        private bool _securityAdmin;

        /// <summary>
        /// Acts only when Next is pressed: it stores the page values in DbWizardData, connects if
        /// needed, and sets args.Cancel to keep the wizard on this page on any failure.
        /// </summary>
        protected override void HideForm(object sender, WizardFormArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (args.IsNextButton)
            {
                DbWizardData.Instance.DbUseSqlAccount = radioButtonUseSqlAccount.Checked;
                if (DbWizardData.Instance.DbUseSqlAccount)
                {
                    DbWizardData.Instance.DbLogin = this._loginTextBox.Text;
                }
                else
                {
                    // Under Windows authentication DbLogin holds a localized display label, which
                    // ConnectToDataBase also uses as the key for the logged-in connection.
                    DbWizardData.Instance.DbLogin = Messages.GetString("__dbinstall__g_label_windows_auth__", true);
                }
                DbWizardData.Instance.DbPassword = this._passwordTextBox.Text;
                DbWizardData.Instance.Path = this._pathTextBox.Text;
                if (!this._connected)
                {
                    // The connection runs on a background thread so the modal dialog can be shown
                    // meanwhile; IsBackground keeps the thread from holding the process open if it
                    // is still running on exit.
                    Thread thread = new Thread(new ThreadStart(tryingConnection))
                    {
                        IsBackground = true,
                        Priority = ThreadPriority.Lowest
                    };
                    thread.Start();
                    using (WaitingSqlServerResponse response = new WaitingSqlServerResponse(thread, Messages.GetString("Connecting...", true)))
                    {
                        response.LabelAlignment = ContentAlignment.MiddleCenter;
                        // ShowDialog blocks until the dialog closes, so the error message and the
                        // two flags are read only afterwards.
                        response.ShowDialog(this);
                        if (!string.IsNullOrEmpty(DbWizardData.Instance.ErrorMessage))
                        {
                            if (DbWizardData.Instance.XmlConfigParser != null && args != null)
                            {
                                InstallLogger.Log("Unable to connect to DB instance " + DbWizardData.Instance.Path);
                            }
                            MessageBoxes.ShowErrorOK(this, (DbWizardData.Instance.ErrorMessage));
                        }
                    }
                }
                // Navigation proceeds only when both flags are true; for example, a successful
                // login whose role check returned 0 sets Cancel to true.
                args.Cancel = !this._connected || !this._securityAdmin;
                if (this._connected)
                {
                    // An unrecognized server version asks for confirmation first. Answering Yes
                    // leaves Cancel as computed above, so the role check still decides, but
                    // without the security-admin message.
                    if (DbWizardData.Instance.SQLVersion == ESqlVersion.Unknown)
                    {
                        if (DbWizardData.Instance.XmlConfigParser != null && args != null)
                        {
                            InstallLogger.Log("SQL version not officially supported");
                        }
                        if (MessageBoxes.ShowWarningYesNo(this, "__desc_unsupported_version__") == DialogResult.No)
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                    else if (!this._securityAdmin)
                    {
                        if (DbWizardData.Instance.XmlConfigParser != null && args != null)
                        {
                            InstallLogger.Log("SQL User is not SecurityAdmin of the SQL Instance");
                        }
                        string name = DbWizardData.Instance.DbUseSqlAccount
                            ? DbWizardData.Instance.DbLogin
                            : String.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);

                        MessageBoxes.ShowErrorOK(
                            this,
                            Messages.FormatString("__not_security_admin__", name, DbWizardData.Instance.Path));
                        args.Cancel = true;
                        return;
                    }
                }
                else
                {
                    InstallLogger.Log("Connection to instance " + DbWizardData.Instance.Path + ": OK");
                }
            }
        }

        /// <summary>
        /// Every field and both radio buttons route changes to ControlValidating, so editing
        /// anything clears DbWizardData.verified.
        /// </summary>
        protected override void InitializeCallback()
        {
            this._loginTextBox.TextChanged += ControlValidating;
            this._passwordTextBox.TextChanged += ControlValidating;
            this._pathTextBox.TextChanged += ControlValidating;
            this.radioButtonUseWindowsAuth.CheckedChanged += ControlValidating;
            this.radioButtonUseSqlAccount.CheckedChanged += ControlValidating;
        }

        /// <summary>
        /// Checks fields in order and stops at the first failure with SAMESTATE, so only that field
        /// gets an error icon while fields already checked have theirs cleared.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            this._connected = false;
            if (this.radioButtonUseSqlAccount.Checked)
            {
                // Logins starting with sk- are refused, the same prefix SQLQueries2005 gives its
                // test logins.
                if (this._loginTextBox.Text.Length == 0
                    || this._loginTextBox.Text.StartsWith("sk-", StringComparison.Ordinal))
                {
                    this.SetErrorForm(this._loginTextBox);
                    return eWizardAction.SAMESTATE;
                }
                this.UnsetErrorForm(this._loginTextBox);

                if (this._passwordTextBox.Text.Length == 0)
                {
                    this.SetErrorForm(this._passwordTextBox);
                    return eWizardAction.SAMESTATE;
                }
                this.UnsetErrorForm(this._passwordTextBox);
            }
            else
            {
                // Windows authentication needs no credentials, so any earlier errors on those
                // boxes are removed.
                this.UnsetErrorForm(this._loginTextBox);
                this.UnsetErrorForm(this._passwordTextBox);
            }

            // The instance path is required under both authentication modes.
            if (this._pathTextBox.Text.Length == 0)
            {
                this.SetErrorForm(this._pathTextBox);
                return eWizardAction.SAMESTATE;
            }
            this.UnsetErrorForm(this._pathTextBox);
            if (DbWizardData.Instance.XmlConfigParser != null && args != null)
            {
                args.Skip = true;
            }
            return eWizardAction.NEXTSTATE;
        }

        /// <summary>
        /// Runs on the worker thread started by HideForm; _connected takes the login result, and
        /// _securityAdmin is updated only when the role query returns a row.
        /// </summary>
        private void tryingConnection()
        {
            if (this._connected = DbWizardData.Instance.ConnectToDataBase())
            {
                using (DataSet data = new DataSet())
                {
                    data.Locale = CultureInfo.InvariantCulture;
                    // IS_SRVROLEMEMBER gives 1 for a member and 0 otherwise, and the bitwise AND
                    // yields 1 only when both roles are held. For example, securityadmin 1 and
                    // dbcreator 0 give 0, so _securityAdmin becomes false.
                    DbWizardData.Instance.Connection.ExecuteQueryString(
                        data,
                        "SELECT IS_SRVROLEMEMBER('securityadmin') & IS_SRVROLEMEMBER('dbcreator')"
                    );
                    if ((data.Tables.Count > 0) && (data.Tables[0].Rows.Count > 0) && (data.Tables[0].Rows[0].ItemArray.Length > 0))
                    {
                        string ret = data.Tables[0].Rows[0].ItemArray[0].ToString();
                        this._securityAdmin = string.CompareOrdinal(ret, "1") == 0;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// The login and password group is enabled only while SQL authentication is selected; both
        /// radio buttons share this handler.
        /// </summary>
        private void radioButtonConnectionType_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxSqlSAType.Enabled = radioButtonUseSqlAccount.Checked;
        }
    }
}
