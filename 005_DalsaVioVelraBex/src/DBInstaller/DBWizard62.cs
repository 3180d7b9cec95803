#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.ComponentModel;

using DalsaVio.VelraBex.Types;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;

#endregion

namespace DalsaVio.VelraBex.DBInstaller
{
    /// <summary>
    /// Wizard page that collects the main administrator's login, password and SQL Server instance
    /// path, then checks them on a background thread before the wizard may move on.
    /// </summary>
    public class DBWizard62 : BaseForm
    {
        #region Members

        private IContainer components;

        private Label pwdLabel;
        private Label dbPathLabel;
        private Label loginLabel;
        private TextBox _pathTextBox;
        private TextBox _loginTextBox;
        private Label instanceLabel;
        private TextBox _passwordTextBox;
        private System.Windows.Forms.GroupBox groupBoxSqlSAType;

        private Label userWarning;

        private const string _userPrefix = "sk-";

        private bool _mainUserConnected;

        #endregion

        #region Construction / Destruction

        public DBWizard62(string label)
            : base(label)
        {
            InitializeComponent();

            DalsavioLoadComponent();

            // Opening this page switches backup off and clears its path, so no backup runs unless
            // a later step sets these again.
            DbWizardData.Instance.DoBackup = false;
            DbWizardData.Instance.backupMainPath = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            pwdLabel = new Label();
            dbPathLabel = new Label();
            loginLabel = new Label();
            _pathTextBox = new TextBox();
            _loginTextBox = new TextBox();
            instanceLabel = new Label();
            _passwordTextBox = new TextBox();
            groupBoxSqlSAType = new System.Windows.Forms.GroupBox();
            userWarning = new Label();
            groupBoxSqlSAType.SuspendLayout();
            SuspendLayout();
            // 
            // pwdLabel
            // 
            pwdLabel.BackColor = Color.Transparent;
            pwdLabel.ImeMode = ImeMode.NoControl;
            pwdLabel.Location = new Point(16, 90);
            pwdLabel.Name = "pwdLabel";
            pwdLabel.Size = new Size(113, 18);
            pwdLabel.TabIndex = 3;
            pwdLabel.Text = "Password :";
            // 
            // dbPathLabel
            // 
            dbPathLabel.AutoSize = true;
            dbPathLabel.ImeMode = ImeMode.NoControl;
            dbPathLabel.Location = new Point(32, 266);
            dbPathLabel.Name = "dbPathLabel";
            dbPathLabel.Size = new Size(88, 15);
            dbPathLabel.TabIndex = 11;
            dbPathLabel.Text = "Database path :";
            // 
            // loginLabel
            // 
            loginLabel.BackColor = Color.Transparent;
            loginLabel.ImeMode = ImeMode.NoControl;
            loginLabel.Location = new Point(16, 60);
            loginLabel.Name = "loginLabel";
            loginLabel.Size = new Size(113, 18);
            loginLabel.TabIndex = 1;
            loginLabel.Text = "Login :";
            // 
            // _pathTextBox
            // 
            _pathTextBox.Location = new Point(183, 291);
            _pathTextBox.Name = "_pathTextBox";
            _pathTextBox.Size = new Size(321, 23);
            _pathTextBox.TabIndex = 0;
            // 
            // _loginTextBox
            // 
            _loginTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            _loginTextBox.Location = new Point(136, 57);
            _loginTextBox.Name = "_loginTextBox";
            _loginTextBox.Size = new Size(133, 23);
            _loginTextBox.TabIndex = 0;
            // 
            // instanceLabel
            // 
            instanceLabel.BackColor = Color.Transparent;
            instanceLabel.ImeMode = ImeMode.NoControl;
            instanceLabel.Location = new Point(32, 294);
            instanceLabel.Name = "instanceLabel";
            instanceLabel.Size = new Size(131, 15);
            instanceLabel.TabIndex = 12;
            instanceLabel.Text = "Sql server instance :";
            instanceLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _passwordTextBox
            // 
            _passwordTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            _passwordTextBox.Location = new Point(136, 87);
            _passwordTextBox.MaxLength = 50;
            _passwordTextBox.Name = "_passwordTextBox";
            _passwordTextBox.Size = new Size(133, 23);
            _passwordTextBox.TabIndex = 1;
            _passwordTextBox.UseSystemPasswordChar = true;
            // 
            // groupBoxSqlSAType
            // 
            groupBoxSqlSAType.Controls.Add(userWarning);
            groupBoxSqlSAType.Controls.Add(pwdLabel);
            groupBoxSqlSAType.Controls.Add(loginLabel);
            groupBoxSqlSAType.Controls.Add(_loginTextBox);
            groupBoxSqlSAType.Controls.Add(_passwordTextBox);
            groupBoxSqlSAType.Location = new Point(28, 122);
            groupBoxSqlSAType.Name = "groupBoxSqlSAType";
            groupBoxSqlSAType.Size = new Size(486, 126);
            groupBoxSqlSAType.TabIndex = 16;
            groupBoxSqlSAType.TabStop = false;
            groupBoxSqlSAType.Text = "Console main administrator password:";
            // 
            // userWarning
            // 
            userWarning.BackColor = Color.Transparent;
            userWarning.ForeColor = Colors.Failure;
            userWarning.ImeMode = ImeMode.NoControl;
            userWarning.Location = new Point(7, 18);
            userWarning.Name = "userWarning";
            userWarning.Size = new Size(449, 35);
            userWarning.TabIndex = 17;
            userWarning.Text = "Please enter the credentials of the administrator used to install the environment.";
            userWarning.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // DBWizard62
            // 
            base.AutoScaleDimensions = new SizeF(7F, 15F);
            Controls.Add(dbPathLabel);
            Controls.Add(_pathTextBox);
            Controls.Add(instanceLabel);
            Controls.Add(groupBoxSqlSAType);
            Name = "DBWizard62";
            base.Controls.SetChildIndex(groupBoxSqlSAType, 0);
            base.Controls.SetChildIndex(instanceLabel, 0);
            base.Controls.SetChildIndex(_pathTextBox, 0);
            base.Controls.SetChildIndex(dbPathLabel, 0);
            groupBoxSqlSAType.ResumeLayout(false);
            groupBoxSqlSAType.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Private methods

        private void DalsavioLoadComponent()
        {
            Text = Messages.GetString("__dbinstall__g_step_wizard62__");
            Label2.Text = Messages.GetString("__dbinstall__g_label_wizard62__");
            // userWarning takes the same localized string as Label2.
            userWarning.Text = Messages.GetString("__dbinstall__g_label_wizard62__");

            groupBoxSqlSAType.Text = Messages.GetString("__dbinstall__g_step_wizard62__");
            dbPathLabel.Text = Messages.GetString("__dbinstall__g_label_install02_part2__");
            dbPathLabel.Font = Fonts.MediumBold;

            loginLabel.Text = Messages.GetString("__g_label_login__");
            pwdLabel.Text = Messages.GetString("__g_label_password__");

            instanceLabel.Text = Messages.GetString("__g_label_sqlinstance__");

            InitializeCallback();
        }

        protected override void InitializeCallback()
        {
            // Any edit in the three fields re-runs validation.
            _loginTextBox.TextChanged += ControlValidating;
            _passwordTextBox.TextChanged += ControlValidating;
            _pathTextBox.TextChanged += ControlValidating;
        }

        #endregion

        #region callbacks

        private void tryingConnection()
        {
            // Both checks must pass. IsConsoleMainUser is only called when the connection
            // succeeded, because && stops at the first false.
            _mainUserConnected = (DbWizardData.Instance.ConnectToDataBase() && DbWizardData.Instance.IsConsoleMainUser());
        }

        #endregion

        #region wizard override

        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            base.ShowForm(sender, args);

            _loginTextBox.Focus();
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            // Cleared on every attempt, so HideForm always runs the connection check again with
            // the current field values.
            _mainUserConnected = false;   // reset info

            if (string.IsNullOrEmpty(_loginTextBox.Text))
            {
                SetErrorForm(_loginTextBox);
                return eWizardAction.Stay;
            }
            else
                UnsetErrorForm(_loginTextBox);

            if (string.IsNullOrEmpty(_passwordTextBox.Text))
            {
                SetErrorForm(_passwordTextBox);
                return eWizardAction.Stay;
            }
            else
                UnsetErrorForm(_passwordTextBox);


            if (string.IsNullOrEmpty(_pathTextBox.Text))
            {
                SetErrorForm(_pathTextBox);
                return eWizardAction.Stay;
            }
            else
                UnsetErrorForm(_pathTextBox);

            // When an XML configuration parser is present, the wizard is told to skip the next
            // page.
            if (DbWizardData.Instance.XmlConfigParser != null && args != null)
            {
                args.Skip = true;
            }

            return eWizardAction.Next;
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (args.IsNextButton)
            {
                // The stored login always has _userPrefix in front of what was typed. The
                // migration thread logs in with this prefixed value and also uses it as the
                // database manager's key.
                DbWizardData.Instance.DbLogin = _userPrefix + _loginTextBox.Text;
                DbWizardData.Instance.DbPassword = _passwordTextBox.Text;

                DbWizardData.Instance.Path = _pathTextBox.Text;
                // This page always selects SQL authentication. The migration thread passes the
                // negation of this flag to Login.
                DbWizardData.Instance.DbUseSqlAccount = true;

                if (!this._mainUserConnected)
                {
                    // The check runs on a background thread while the modal waiting dialog watches
                    // it. The result comes back through _mainUserConnected.
                    Thread tryConnectThread = new Thread(tryingConnection) { IsBackground = true, Priority = ThreadPriority.Lowest };
                    tryConnectThread.Start();

                    using (WaitingSqlServerResponse waiting = new WaitingSqlServerResponse(tryConnectThread, Messages.GetString("Connecting...")))
                    {
                        waiting.LabelAlignment = ContentAlignment.MiddleCenter;
                        waiting.ShowDialog(this);

                        if (!string.IsNullOrEmpty(DbWizardData.Instance.ErrorMessage))
                        {
                            // The prefix is removed so the error shows the login as the user typed
                            // it.
                            MessageBoxes.ShowErrorOK(this, DbWizardData.Instance.ErrorMessage.Replace(_userPrefix, ""));
                        }
                    }
                }

                // The page cannot be left unless the connection succeeded and the login belongs to
                // the console main user.
                args.Cancel = !_mainUserConnected;

                // An unrecognised SQL version only triggers a warning. Answering No keeps the user
                // on this page.
                if (_mainUserConnected && DbWizardData.Instance.SQLVersion == ESqlVersion.Unknown)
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
                else if (DbWizardData.Instance.XmlConfigParser != null && args != null)
                {
                    InstallLogger.Log("Connection to instance " + DbWizardData.Instance.Path + ": OK");
                }
            }
        }

        #endregion

    }
}
