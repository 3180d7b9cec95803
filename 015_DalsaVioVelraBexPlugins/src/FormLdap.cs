/*
 * Wizard page that chooses and checks the Active Directory connection: the scope (current or named
 * domain or forest) and the login (anonymous, Windows session or a specific account). On first
 * display it restores choices from stored database properties, and in unattended mode it applies
 * the XML install configuration on every display. ComputeAction runs checkAndUpdate to enable
 * fields and decide whether Next may proceed. HideForm then tests the connection through
 * GetDirectorySettings and TestADConnection. On success it hands the open directory DAO and the
 * settings to shared Core and Configuration state; on failure it cancels the step.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;
using System.Configuration;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;

namespace DalsaVio.VelraBex.Plugins
{
    public class FormLdap : WizardControl
    {
        #region Attributes

        private IContainer components;

        private Label labelTitle;
        private System.Windows.Forms.GroupBox groupBoxAuthent;
        private RadioButton radioButtonSpecificAccount;
        private RadioButton radioButtonCurUsr;
        private RadioButton radioButtonAnonymous;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private Label labelUsername;
        private Label labelPassword;
        private TextBox textBoxServerName;
        private Label LabelLdapServer;
        private ComboBox comboBoxDirectoryType;
        private Label labelDirectoryType;
        private Button buttonTest;
        internal Label labelTestResult;
        private System.Windows.Forms.GroupBox groupBoxSpecificCredentials;

        /// <summary>
        /// This index stays at -1 because nothing here assigns it. ComboBox.SelectedIndex is -1
        /// only when no item is selected, so the internal-directory branches in checkAndUpdate and
        /// GetDirectorySettings apply in that state.
        /// </summary>
        private int _cbInternalDirectoryIdx = -1;
        /// <summary>
        /// Each of these holds the position returned by Items.Add in the constructor, and the other
        /// methods compare SelectedIndex against them rather than against fixed numbers.
        /// </summary>
        private int _cbCurrentDomainDirectoryIdx = -1;
        private int _cbCurrentForestDirectoryIdx = -1;
        private int _cbOtherDomainDirectoryIdx = -1;
        private int _cbOtherForestDirectoryIdx = -1;

        /// <summary>
        /// Makes ShowForm load the stored database settings only on the first display, so coming
        /// back to this page with Back keeps the user's edits.
        /// </summary>
        private bool _firstTime = true;

        #endregion

        #region Constructor

        public FormLdap()
        {
            InitializeComponent();
            labelTitle.Font = Fonts.VeryBigBold;
            labelTestResult.Font = Fonts.Big;

            Text = Messages.GetString("__wiz_ldap_server_choice", true);
            LabelLdapServer.Text = Messages.GetString("__wiz_ldap_server", true);
            labelTitle.Text = Messages.GetString("__wiz_wizard_title", true);
            labelDirectoryType.Text = Messages.GetString("__wiz_directory_type", true);
            
            // Items.Add returns the new item's index. The list starts empty, so these come out as
            // 0 to 3 in this order, which the XML-driven selection in ShowForm depends on.
            _cbCurrentDomainDirectoryIdx = comboBoxDirectoryType.Items.Add(Messages.GetString("__directory_type_current_domain", true));
            _cbCurrentForestDirectoryIdx = comboBoxDirectoryType.Items.Add(Messages.GetString("__directory_type_current_forest", true));
            _cbOtherDomainDirectoryIdx = comboBoxDirectoryType.Items.Add(Messages.GetString("__directory_type_other_domain", true));
            _cbOtherForestDirectoryIdx = comboBoxDirectoryType.Items.Add(Messages.GetString("__directory_type_other_forest", true));
            
            groupBoxAuthent.Text = Messages.GetString("__wiz_ad_authent", true);
            labelPassword.Text = Messages.GetString("__wiz_ad_passw", true);
            labelUsername.Text = Messages.GetString("__wiz_ad_user_name", true);
            radioButtonAnonymous.Text = Messages.GetString("__wiz_ad_anonymous", true);
            radioButtonCurUsr.Text = Messages.GetString("__wiz_ad_cur_usr", true);
            radioButtonSpecificAccount.Text = Messages.GetString("__wiz_ad_spec_account", true);
            buttonTest.Text = Messages.GetString("__wiz_ad_test_connection", true);
            groupBoxSpecificCredentials.Text = Messages.GetString("__wiz_specific_credentials", true);

            // Index 0 is the current-domain entry, so a fresh page targets the current domain with
            // anonymous login.
            comboBoxDirectoryType.SelectedIndex = 0;

            radioButtonAnonymous.Checked = true;
        }

        #endregion

        #region WizardControl Methods

        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            // Any directory type other than Active Directory skips the page before any stored
            // value is read.
            if (Configuration.DirectoryType != DalsaVio.VelraBex.DirectoryInterface.Entities.EDirectoryType.ActiveDirectory)
            {
                args.Skip = true;
                return;
            }
            
            if (_firstTime)
            {
                _firstTime = false;

                DalsaVio.VelraBex.Directory.Data.AuthenticationMode authenticationMode = AuthenticationMode.Anonymous;
                DalsaVio.VelraBex.Directory.Data.EActiveDirectoryType adType = EActiveDirectoryType.None;

                // A null or unrecognised stored value leaves the defaults in place: type None and
                // anonymous login.
                string propertyValue = DalsaVio.VelraBex._Utils.StoredProcedures.GetProperty(
                    DalsaVio.VelraBex.Core.Instance.DatabaseConnection,
                    "directory_type");

                // Enum.IsDefined with a string checks for an exact, case-sensitive member name, so
                // only a correctly spelled EActiveDirectoryType name is parsed.
                if (propertyValue != null && Enum.IsDefined(typeof(EActiveDirectoryType), propertyValue))
                {
                    adType = (EActiveDirectoryType)Enum.Parse(typeof(EActiveDirectoryType), propertyValue);

                    // A stored domain or forest selects the other-domain or other-forest entry,
                    // which makes the server box editable so it can show the stored server name.
                    switch (adType)
                    {
                        case EActiveDirectoryType.Domain:
                            comboBoxDirectoryType.SelectedIndex = _cbOtherDomainDirectoryIdx;
                            break;

                        case EActiveDirectoryType.Forest:
                            comboBoxDirectoryType.SelectedIndex = _cbOtherForestDirectoryIdx;
                            break;
                    }
                }

                // Login mode, server and login are restored only when a domain or forest type was
                // stored.
                if (adType != EActiveDirectoryType.None)
                {
                    propertyValue = DalsaVio.VelraBex._Utils.StoredProcedures.GetProperty(
                        DalsaVio.VelraBex.Core.Instance.DatabaseConnection,
                        "ad_login_mode");

                    if (propertyValue != null && Enum.IsDefined(typeof(AuthenticationMode), propertyValue))
                    {
                        authenticationMode = (AuthenticationMode)Enum.Parse(typeof(AuthenticationMode), propertyValue);

                        switch (authenticationMode)
                        {
                            case AuthenticationMode.Anonymous:
                                radioButtonAnonymous.Checked = true;
                                break;

                            case AuthenticationMode.Specific:
                                radioButtonSpecificAccount.Checked = true;
                                break;

                            case AuthenticationMode.Windows:
                                radioButtonCurUsr.Checked = true;
                                break;
                        }
                    }

                    propertyValue = DalsaVio.VelraBex._Utils.StoredProcedures.GetProperty(
                        DalsaVio.VelraBex.Core.Instance.DatabaseConnection,
                        "ad_server");

                    if (!string.IsNullOrEmpty(propertyValue))
                    {
                        textBoxServerName.Text = propertyValue;
                    }

                    // The login is read only for a specific account. The password is not read from
                    // these properties, so its box stays empty.
                    if (authenticationMode == AuthenticationMode.Specific)
                    {
                        propertyValue = DalsaVio.VelraBex._Utils.StoredProcedures.GetProperty(
                            DalsaVio.VelraBex.Core.Instance.DatabaseConnection,
                            "ad_login");

                        if (!string.IsNullOrEmpty(propertyValue))
                        {
                            textBoxUsername.Text = propertyValue;
                        }
                    }
                }

                comboBoxDirectoryType.Focus();
            }

            // In unattended mode the XML install configuration is applied on every display and
            // overrides the database values loaded above.
            if (Configuration.XmlConfigParser != null)
            {
                // The perimeter's integer value is used directly as the list index, so its members
                // must follow the order of the constructor's items. For example, a value of 2
                // selects the other-domain entry.
                comboBoxDirectoryType.SelectedIndex = (int)Configuration.XmlConfigParser.FormLdapConfig.DirectoryPerimeter;
                InstallLogger.Log("LDAP Config - DirectoryPerimeter = " + Configuration.XmlConfigParser.FormLdapConfig.DirectoryPerimeter);

                // The address is copied only when the server box is enabled, which checkAndUpdate
                // does for the other-domain and other-forest entries.
                if (textBoxServerName.Enabled)
                {
                    textBoxServerName.Text = Configuration.XmlConfigParser.FormLdapConfig.DirectoryAddress;
                    InstallLogger.Log("LDAP Config - DirectoryAddress = " + textBoxServerName.Text);
                }

                switch (Configuration.XmlConfigParser.FormLdapConfig.DirectoryAuthentication)
                {
                    case EActiveDirectoryAuthentication.SpecificAccount:
                        radioButtonSpecificAccount.Checked = true;
                        textBoxUsername.Text = Configuration.XmlConfigParser.FormLdapConfig.DirectoryLogin;
                        textBoxPassword.Text = Configuration.XmlConfigParser.FormLdapConfig.DirectoryPassword;
                        InstallLogger.Log("LDAP Config - DirectoryAuthentication = SpecificAccount");
                        InstallLogger.Log("LDAP Config - DirectoryLogin = " + Configuration.XmlConfigParser.FormLdapConfig.DirectoryLogin);
                        InstallLogger.Log("LDAP Config - DirectoryPassword = ********");
                        break;
                    case EActiveDirectoryAuthentication.WindowsSession:
                        radioButtonCurUsr.Checked = true;
                        InstallLogger.Log("LDAP Config - DirectoryAuthentication = WindowsSession");
                        break;
                    case EActiveDirectoryAuthentication.Anonymous:
                        radioButtonAnonymous.Checked = true;
                        InstallLogger.Log("LDAP Config - DirectoryAuthentication = Anonymous");
                        break;
                    // An unrecognised authentication value only logs an error and leaves the radio
                    // buttons as they were.
                    default:
                        InstallLogger.Log("LDAP Config - ERROR: no setting for DirectoryAuthentication");
                        break;
                }
            }

        }

        protected override void InitializeCallback()
        {
            // Every input that checkAndUpdate reads is wired to the same _UpdateFormState handler.
            comboBoxDirectoryType.SelectedIndexChanged += _UpdateFormState.Invoke;
            textBoxServerName.TextChanged += _UpdateFormState.Invoke;
            textBoxUsername.TextChanged += _UpdateFormState.Invoke;
            textBoxPassword.TextChanged += _UpdateFormState.Invoke;
            radioButtonAnonymous.CheckedChanged += _UpdateFormState.Invoke;
            radioButtonCurUsr.CheckedChanged += _UpdateFormState.Invoke;
            radioButtonSpecificAccount.CheckedChanged += _UpdateFormState.Invoke;
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
            // Only moving forward validates; leaving by Back runs no test.
            if (args.IsNextButton)
            {
                //when unattended setup is used, the AD settings must always be set, so that the 
                //services can be started (or not) using the selected AD auth, after the setup is finished
                //this is a particular case of use
                //otherwise the admin will have to start the services manually after the setup
                //use install config file Directory.Authentication key to designate the AD authentication to use.
                if (!args.Skip
                    || (Configuration.XmlConfigParser != null
                    && Configuration.XmlConfigParser.FormDirectoryTypeConfig.DirectoryType == EAutoInstallActiveDirectoryType.ActiveDirectory))
                {
                    IDirectoryDao directoryDao = null;
                    // A successful test leaves the DAO open and writes the settings straight into
                    // Configuration._directorySettings. The open DAO then becomes the shared
                    // directory connection. A failed test sets that field to null.
                    if (this.TestADConnection(out directoryDao, out Configuration._directorySettings))
                    {
                        Instance.DirectoryConnection = directoryDao;
                        return;
                    }

                    // A failed test cancels the move, so the page stays open with the error text
                    // in labelTestResult.
                    args.Cancel = true;
                }
            }
        }

        protected override eWizardAction  ComputeAction(object sender, WizardFormArgs args)
        {
            // Skip is set for other directory types, but checkAndUpdate below still runs and
            // updates the controls.
            if (Configuration.DirectoryType != DalsaVio.VelraBex.DirectoryInterface.Entities.EDirectoryType.ActiveDirectory)
            {
                args.Skip = true;
            }

            // For example, other-forest selected with a blank server name makes checkAndUpdate
            // return false, so the wizard stays on this page with no buttons.
            if (checkAndUpdate())
            {
                // In unattended Active Directory mode a complete form is skipped. HideForm still
                // tests the connection in that case because of its XML check.
                if (Configuration.XmlConfigParser != null && args != null && Configuration.DirectoryType == EDirectoryType.ActiveDirectory)
                {
                    args.Skip = true;
                }

                return eWizardAction.Next;
            }
            else
            {
                return eWizardAction.StayOnScreenWithNoButtons;
            }
        }
        #endregion

        #region Form methods

        private bool checkAndUpdate()
        {
            // Clears the previous test message every time the state is rechecked.
            labelTestResult.Text = "";

            bool btNextEnabled = true;

            int diridx = comboBoxDirectoryType.SelectedIndex;

            if (diridx == _cbInternalDirectoryIdx)
            {
                textBoxServerName.Enabled = false;
                textBoxServerName.Clear();

                radioButtonAnonymous.Enabled = false;
                radioButtonCurUsr.Enabled = false;
                radioButtonSpecificAccount.Enabled = false;

                textBoxPassword.Enabled = false;
                textBoxUsername.Enabled = false;
                textBoxPassword.Clear();
                textBoxUsername.Clear();
            }
            else
            {
                // The current domain and current forest locate their own server, so the name box
                // is cleared and locked. The other entries require a non-blank name.
                if (diridx == _cbCurrentDomainDirectoryIdx
                    || diridx == _cbCurrentForestDirectoryIdx)
                {
                    textBoxServerName.Enabled = false;
                    textBoxServerName.Clear();
                }
                else
                {
                    textBoxServerName.Enabled = true;

                    if (textBoxServerName.Text.Trim().Length == 0)
                    {
                        btNextEnabled = false;
                    }
                }

                radioButtonAnonymous.Enabled = true;
                radioButtonCurUsr.Enabled = true;
                radioButtonSpecificAccount.Enabled = true;

                textBoxPassword.Enabled = true;
                textBoxUsername.Enabled = true;

                // A specific account needs a non-blank user name; the password may be empty.
                if (radioButtonSpecificAccount.Checked)
                {
                    if (textBoxUsername.Text.Trim().Length == 0)
                    {
                        btNextEnabled = false;
                    }
                }
                else
                {
                    // Anonymous and Windows login take no credentials, so any leftover text is
                    // cleared and GetDirectorySettings passes empty strings.
                    textBoxPassword.Clear();
                    textBoxUsername.Clear();
                }
            }

            // Test is enabled only when the form is complete and an item is selected in the list.
            buttonTest.Enabled = btNextEnabled && !(diridx == _cbInternalDirectoryIdx);

            return btNextEnabled;
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            TestADConnection();
        }

        private ActiveDirectorySettings GetDirectorySettings()
        {
            // Builds the settings from the current controls. An index that matches none of the
            // entries leaves DirectoryType at its default.
            ActiveDirectorySettings adSettings = new ActiveDirectorySettings();

            int diridx = comboBoxDirectoryType.SelectedIndex;

            if (diridx == _cbInternalDirectoryIdx)
            {
                adSettings.DirectoryType = EActiveDirectoryType.None;
            }
            else if (diridx == _cbCurrentDomainDirectoryIdx
                    || diridx == _cbOtherDomainDirectoryIdx)
            {
                adSettings.DirectoryType = EActiveDirectoryType.Domain;
            }
            else if (diridx == _cbCurrentForestDirectoryIdx
                    || diridx == _cbOtherForestDirectoryIdx)
            {
                adSettings.DirectoryType = EActiveDirectoryType.Forest;
            }

            adSettings.UserName = textBoxUsername.Text;
            adSettings.PlainPassword = textBoxPassword.Text;

            if (diridx == _cbCurrentDomainDirectoryIdx
               || diridx == _cbCurrentForestDirectoryIdx)
            {
                Domain currentDomain = null;

                if (adSettings.DirectoryType == EActiveDirectoryType.Domain)
                {
                    currentDomain = Domain.GetCurrentDomain();
                }

                if (adSettings.DirectoryType == EActiveDirectoryType.Forest)
                {
                    // For a forest, the first domain in the forest's domain list supplies the
                    // server.
                    currentDomain = Forest.GetCurrentForest().Domains[0];
                }

                if (currentDomain != null)
                {
                    String path = currentDomain.GetDirectoryEntry().Path;
                    adSettings.Server = path.Split(new char[] { '/' })[2];
                }
            }
            else
            {
                // Named entries use the typed server name as entered, without trimming.
                adSettings.Server = textBoxServerName.Text;
            }
            
            // If neither anonymous nor current-user is checked, including when no option is
            // checked, the mode falls to Specific.
            if (radioButtonAnonymous.Checked)
            {
                adSettings.AuthenticationMode = AuthenticationMode.Anonymous;
            }
            else if (radioButtonCurUsr.Checked)
            {
                adSettings.AuthenticationMode = AuthenticationMode.Windows;
            }
            else
            {
                adSettings.AuthenticationMode = AuthenticationMode.Specific;
            }

            return adSettings;
        }

        private bool TestADConnection(out IDirectoryDao directoryDao, out BaseDirectorySettings directorySettings)
        {
            bool result = false;
            ActiveDirectorySettings adSettings = null;

            // Shows a wait cursor on the Test button while the connection is checked. It is
            // restored after the finally block.
            Cursor savedCursor = buttonTest.Cursor;
            buttonTest.Cursor = Cursors.WaitCursor;
            IDirectoryDao adDao = null;
            try
            {
                adSettings = GetDirectorySettings();

                // Any exception from building the settings, creating the DAO or searching counts
                // as a failed test.
                adDao = new DirectoryDao(adSettings);

                // One search is run under each base object that the DAO returns.
                foreach (DirectoryObject obj in adDao.GetBaseDirectoryObjectList())
                {
                    //Just a simple test
                    adDao.SearchEntries(obj.DN, null, false, 1, EDirectoryKindFilters.Everything);
                }

                labelTestResult.ForeColor = Colors.OK;
                labelTestResult.Text = Messages.GetString("__wiz_ad_test_connection_result", true);
                // SaveCredential is set only after every search has succeeded.
                adSettings.SaveCredential = true;
                result = true;
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex, DalsaVio._Utils.Logger.eLogMode.ForceDisplayDetails, false);
                labelTestResult.ForeColor = Colors.Failure;
                labelTestResult.Text = ex.Message;

                // On failure the DAO is disposed and the settings dropped, so the caller receives
                // null for both.
                if (adDao != null)
                {
                    adDao.Dispose();
                    adDao = null;
                }

                adSettings = null;
            }
            finally
            {
                // Assigning the out parameters in finally sets them on both paths. On success the
                // settings take the DAO's UniqueIdentifier, and the caller owns the open DAO.
                directoryDao = adDao;

                if (adDao != null && adSettings != null)
                {
                    adSettings.UniqueIdentifier = directoryDao.UniqueIdentifier;
                }

                directorySettings = adSettings;
            }

            buttonTest.Cursor = savedCursor;

            return result;
        }

        /// <summary>
        /// Variant for the Test button: the DAO only proves the connection, so it is disposed at
        /// once. HideForm uses the other overload to keep it open.
        /// </summary>
        private bool TestADConnection()
        {
            IDirectoryDao directoryDao = null;
            BaseDirectorySettings directorySettings = null;

            bool result = this.TestADConnection(out directoryDao, out directorySettings);

            if (directoryDao != null)
                directoryDao.Dispose();

            return result;
        }

        /// <summary>
        /// Entering the user name box selects the specific-account option, so typing credentials
        /// switches the login mode.
        /// </summary>
        private void textBoxUsername_Enter(object sender, EventArgs e)
        {
            radioButtonSpecificAccount.Checked = true;
        }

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
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBoxAuthent = new System.Windows.Forms.GroupBox();
            this.groupBoxSpecificCredentials = new System.Windows.Forms.GroupBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.radioButtonSpecificAccount = new System.Windows.Forms.RadioButton();
            this.radioButtonCurUsr = new System.Windows.Forms.RadioButton();
            this.radioButtonAnonymous = new System.Windows.Forms.RadioButton();
            this.buttonTest = new System.Windows.Forms.Button();
            this.labelTestResult = new System.Windows.Forms.Label();
            this.textBoxServerName = new System.Windows.Forms.TextBox();
            this.LabelLdapServer = new System.Windows.Forms.Label();
            this.comboBoxDirectoryType = new System.Windows.Forms.ComboBox();
            this.labelDirectoryType = new System.Windows.Forms.Label();
            this.groupBoxAuthent.SuspendLayout();
            this.groupBoxSpecificCredentials.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(14, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(98, 15);
            this.labelTitle.TabIndex = 4;
            this.labelTitle.Text = "__wiz_wizard_title";
            // 
            // groupBoxAuthent
            // 
            this.groupBoxAuthent.Controls.Add(this.radioButtonSpecificAccount);
            this.groupBoxAuthent.Controls.Add(this.radioButtonCurUsr);
            this.groupBoxAuthent.Controls.Add(this.radioButtonAnonymous);
            this.groupBoxAuthent.Location = new System.Drawing.Point(19, 144);
            this.groupBoxAuthent.Name = "groupBoxAuthent";
            this.groupBoxAuthent.Size = new System.Drawing.Size(209, 106);
            this.groupBoxAuthent.TabIndex = 2;
            this.groupBoxAuthent.TabStop = false;
            this.groupBoxAuthent.Text = "__wiz_ad_authent";
            // 
            // groupBoxSpecificCredentials
            // 
            this.groupBoxSpecificCredentials.Controls.Add(this.labelUsername);
            this.groupBoxSpecificCredentials.Controls.Add(this.textBoxUsername);
            this.groupBoxSpecificCredentials.Controls.Add(this.labelPassword);
            this.groupBoxSpecificCredentials.Controls.Add(this.textBoxPassword);
            this.groupBoxSpecificCredentials.Location = new System.Drawing.Point(247, 145);
            this.groupBoxSpecificCredentials.Name = "groupBoxSpecificCredentials";
            this.groupBoxSpecificCredentials.Size = new System.Drawing.Size(280, 105);
            this.groupBoxSpecificCredentials.TabIndex = 3;
            this.groupBoxSpecificCredentials.TabStop = false;
            this.groupBoxSpecificCredentials.Text = "__wiz_specific_credentials";
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(19, 30);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(114, 15);
            this.labelUsername.TabIndex = 2;
            this.labelUsername.Text = "__wiz_ad_user_name";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(149, 27);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(116, 23);
            this.textBoxUsername.TabIndex = 0;
            this.textBoxUsername.Enter += new System.EventHandler(this.textBoxUsername_Enter);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(19, 61);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(89, 15);
            this.labelPassword.TabIndex = 3;
            this.labelPassword.Text = "__wiz_ad_passw";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(149, 59);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(116, 23);
            this.textBoxPassword.TabIndex = 1;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // radioButtonSpecificAccount
            // 
            this.radioButtonSpecificAccount.AutoSize = true;
            this.radioButtonSpecificAccount.Location = new System.Drawing.Point(19, 76);
            this.radioButtonSpecificAccount.Name = "radioButtonSpecificAccount";
            this.radioButtonSpecificAccount.Size = new System.Drawing.Size(147, 19);
            this.radioButtonSpecificAccount.TabIndex = 2;
            this.radioButtonSpecificAccount.TabStop = true;
            this.radioButtonSpecificAccount.Text = "__wiz_ad_spec_account";
            this.radioButtonSpecificAccount.UseVisualStyleBackColor = true;
            // 
            // radioButtonCurUsr
            // 
            this.radioButtonCurUsr.AutoSize = true;
            this.radioButtonCurUsr.Location = new System.Drawing.Point(19, 51);
            this.radioButtonCurUsr.Name = "radioButtonCurUsr";
            this.radioButtonCurUsr.Size = new System.Drawing.Size(113, 19);
            this.radioButtonCurUsr.TabIndex = 1;
            this.radioButtonCurUsr.TabStop = true;
            this.radioButtonCurUsr.Text = "__wiz_ad_cur_usr";
            this.radioButtonCurUsr.UseVisualStyleBackColor = true;
            // 
            // radioButtonAnonymous
            // 
            this.radioButtonAnonymous.AutoSize = true;
            this.radioButtonAnonymous.Location = new System.Drawing.Point(19, 26);
            this.radioButtonAnonymous.Name = "radioButtonAnonymous";
            this.radioButtonAnonymous.Size = new System.Drawing.Size(138, 19);
            this.radioButtonAnonymous.TabIndex = 0;
            this.radioButtonAnonymous.TabStop = true;
            this.radioButtonAnonymous.Text = "__wiz_ad_anonymous";
            this.radioButtonAnonymous.UseVisualStyleBackColor = true;
            // 
            // buttonTest
            // 
            this.buttonTest.CausesValidation = false;
            this.buttonTest.Location = new System.Drawing.Point(19, 267);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(156, 25);
            this.buttonTest.TabIndex = 0;
            this.buttonTest.Text = "Test connection";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // labelTestResult
            // 
            this.labelTestResult.ForeColor = DalsaVio._Controls.Drawing.Colors.OK;
            this.labelTestResult.Location = new System.Drawing.Point(179, 267);
            this.labelTestResult.Name = "labelTestResult";
            this.labelTestResult.Size = new System.Drawing.Size(348, 43);
            this.labelTestResult.TabIndex = 1;
            this.labelTestResult.Text = "__wiz_ad_test_connection_result";
            this.labelTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxServerName
            // 
            this.textBoxServerName.Location = new System.Drawing.Point(19, 110);
            this.textBoxServerName.Name = "textBoxServerName";
            this.textBoxServerName.Size = new System.Drawing.Size(508, 23);
            this.textBoxServerName.TabIndex = 1;
            // 
            // LabelLdapServer
            // 
            this.LabelLdapServer.AutoSize = true;
            this.LabelLdapServer.Location = new System.Drawing.Point(19, 88);
            this.LabelLdapServer.Name = "LabelLdapServer";
            this.LabelLdapServer.Size = new System.Drawing.Size(98, 15);
            this.LabelLdapServer.TabIndex = 4;
            this.LabelLdapServer.Text = "__wiz_ldap_server";
            // 
            // comboBoxDirectoryType
            // 
            this.comboBoxDirectoryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDirectoryType.FormattingEnabled = true;
            this.comboBoxDirectoryType.Location = new System.Drawing.Point(19, 57);
            this.comboBoxDirectoryType.Name = "comboBoxDirectoryType";
            this.comboBoxDirectoryType.Size = new System.Drawing.Size(508, 23);
            this.comboBoxDirectoryType.TabIndex = 0;
            // 
            // labelDirectoryType
            // 
            this.labelDirectoryType.AutoSize = true;
            this.labelDirectoryType.Location = new System.Drawing.Point(19, 36);
            this.labelDirectoryType.Name = "labelDirectoryType";
            this.labelDirectoryType.Size = new System.Drawing.Size(114, 15);
            this.labelDirectoryType.TabIndex = 5;
            this.labelDirectoryType.Text = "__wiz_directory_type";
            // 
            // FormLdap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.labelTestResult);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.groupBoxSpecificCredentials);
            this.Controls.Add(this.labelDirectoryType);
            this.Controls.Add(this.comboBoxDirectoryType);
            this.Controls.Add(this.LabelLdapServer);
            this.Controls.Add(this.textBoxServerName);
            this.Controls.Add(this.groupBoxAuthent);
            this.Controls.Add(this.labelTitle);
            this.Name = "FormLdap";
            this.Size = new System.Drawing.Size(541, 338);
            this.groupBoxAuthent.ResumeLayout(false);
            this.groupBoxAuthent.PerformLayout();
            this.groupBoxSpecificCredentials.ResumeLayout(false);
            this.groupBoxSpecificCredentials.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
