/*
 * Shows a directory logon dialog that fills its controls from an ActiveDirectorySettings object,
 * writes the user's choices back into it on OK, and opens a DirectoryDao with them. On load it
 * tries an automatic logon by running the OK handler itself when saved credentials are current;
 * otherwise it reports the splash-hiding code through the optional progress sink. A successful
 * connection is kept in DirectoryConnection, and the settings may then be serialized. The
 * _autologin flag lets the first LDAP failure pass silently by switching to specific credentials,
 * while later failures are shown to the user.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.DirectoryInterface;
using Core = DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Directory.Forms
{
    public partial class AdLogOnForm : SkyForm
    {
        #region Variables

        /// <summary>
        /// The caller's settings object, mutated in place by btOk_Click and InitializeFromSettings,
        /// so the caller sees every change.
        /// </summary>
        private ActiveDirectorySettings _settings;
        /// <summary>
        /// Null when the single-argument constructor is used; it is only used to report
        /// hideSplashProgressCode when no automatic logon runs.
        /// </summary>
        private IProgress<string> progress;
        private readonly string hideSplashProgressCode;

        /// <summary>
        /// Holds the DirectoryDao built by btOk_Click; it is set back to null when the directory's
        /// identifier does not match the saved one.
        /// </summary>
        public IDirectoryDao DirectoryConnection { get; private set; }
        /// <summary>
        /// When false, the remember checkbox is hidden and SaveCredential keeps its stored value
        /// instead of taking the checkbox state.
        /// </summary>
        public bool CanRememberCredentials { get; set; }

        #endregion Variables

        #region Constructor & Initialization
        public AdLogOnForm(ActiveDirectorySettings settings)
            : this(settings, null, null)
        {
        }

        /// <summary>
        /// Starts true, so the first LDAP failure only switches the mode to Specific without an
        /// error box; it becomes false after that failure or an identifier mismatch, so later
        /// failures are shown.
        /// </summary>
        private bool _autologin = true;

        public AdLogOnForm(ActiveDirectorySettings settings, IProgress<string> progress,
            string hideSplashProgressCode)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            this.hideSplashProgressCode = hideSplashProgressCode;

            InitializeComponent();

            _settings = settings;
            this.progress = progress;
        }

        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            buttonOK.Text = Messages.GetString("__g_button_ok__");
            buttonCancel.Text = Messages.GetString("__g_button_cancel__");

            rbUseSpecificAuth.Text = Messages.GetString("__g_label_use_specific_auth__");
            rbUseWindowsAuth.Text = Messages.GetString("__g_label_use_windows_auth__");

            labelAdServer.Text = Messages.GetString("__g_ad_server__");
            lbConnectionMode.Text = Messages.GetString("__g_connection_mode__");

            // The item order matters: combo index i stands for directory type value i + 1 in both
            // btOk_Click and InitializeFromSettings.
            comboDirectoryType.Items.Add(Messages.GetString("__g_domain__"));
            comboDirectoryType.Items.Add(Messages.GetString("__g_forest__"));
            comboDirectoryType.SelectedIndex = 0;

            labelLogin.Text = Messages.GetString("__g_label_login__");
            labelPassword.Text = Messages.GetString("__g_label_password__");
            labelDescription.Text = Messages.GetString("__g_login_ad_description__");

            rememberXmlCheckBox.Text = Messages.GetString("__g_remember_ad_credentials__");

            FormMainGroupBox.Label = Messages.GetString("__g_ad_credential_form_title__");
        }

        #endregion Constructor & Initialization

        #region Event

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "directoryerrsavecredentials")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Utils.MessageBoxes.ShowErrorOK(System.Windows.Forms.IWin32Window,System.String)")]
        private void btOk_Click(object sender, EventArgs e)
        {
            // buttonOK carries DialogResult.OK from the designer, so resetting it keeps the dialog
            // open on every early return; only the final assignment closes it.
            DialogResult = DialogResult.None;
           
            _settings.Server = tbAdServer.Text;

            _settings.AuthenticationMode = rbUseSpecificAuth.Checked
                ? DalsaVio.VelraBex.Directory.Data.AuthenticationMode.Specific
                : DalsaVio.VelraBex.Directory.Data.AuthenticationMode.Windows;

            // In Windows mode the stored user name and password are left as they were.
            if (_settings.AuthenticationMode == DalsaVio.VelraBex.Directory.Data.AuthenticationMode.Specific)
            {
                _settings.UserName = tbLogin.Text;
                _settings.PlainPassword = tbPassword.Text;
            }

            // Index 0 becomes value 1 and index 1 becomes value 2; a value that is not defined in
            // EActiveDirectoryType falls back to Domain.
            _settings.DirectoryType = (EActiveDirectoryType)Enum.ToObject(typeof(EActiveDirectoryType),
                comboDirectoryType.SelectedIndex + 1);

            // prevent entering undefined value
            if (!Enum.IsDefined(typeof(EActiveDirectoryType), _settings.DirectoryType))
            {
                _settings.DirectoryType = EActiveDirectoryType.Domain;
            }

            if (CanRememberCredentials)
            {
                _settings.SaveCredential = rememberXmlCheckBox.Checked;
            }

            try
            {
                // A saved Guid.Empty accepts any directory; otherwise the identifier read from the
                // new connection must equal the saved one.
                DirectoryConnection = new DalsaVio.VelraBex.Directory.Data.DirectoryDao(_settings);
                Guid uniqueIdentifier = DirectoryConnection.UniqueIdentifier;
                if ((_settings.UniqueIdentifier != Guid.Empty) && (_settings.UniqueIdentifier != uniqueIdentifier))
                {
                    _autologin = false;
                    MessageBoxes.ShowErrorOK(this, Messages.GetString("__directory_err_bad_domain__"));
                    DirectoryConnection = null;
                    return;
                }
            }
            catch (Exception exception)
            {
                // Only LDAP protocol errors are handled here; any other exception propagates to
                // the caller.
                if (!(exception is System.DirectoryServices.Protocols.DirectoryOperationException
                     || exception is System.DirectoryServices.Protocols.LdapException))
                    throw;

                // This clears the shared core connection, not this form's DirectoryConnection
                // property.
                Core.Instance.DirectoryConnection = null;

                // On the first failure the settings are switched to specific credentials and the
                // dialog stays open for input, with no message shown.
                if (_autologin)
                {
                    _autologin = false;
                    _settings.AuthenticationMode = Data.AuthenticationMode.Specific;
                }
                else
                    MessageBoxes.ShowErrorOK(this, exception.Message);

                return;
            }

            // Serialize the credentials if required
            if (!_autologin)
            {
                // Runs once the user has taken over from automatic logon; a failed write is
                // reported only when credentials were meant to be saved.
                if (!_settings.Serialize())
                {
                    if (_settings.SaveCredential)
                        MessageBoxes.ShowErrorOK(this, Messages.GetString("__directory_err_save_credentials__"));
                }
            }

            // if true, the xml will be updated
            // this is done here because the authentication has succeed
            if (_settings.SaveCredential)
            {
                // When SaveCredential is set the settings are written here as well, so after a
                // manual attempt they can be serialized twice.
                _settings.Serialize();
            }

            DialogResult = DialogResult.OK;
        }

        private void AdLogOnForm_Load(object sender, EventArgs e)
        {
            try
            {
                //Automatic connection to the directory with the saved credentials (if any)
                InitializeFromSettings(true);

                // Saved credentials that need no update trigger the OK handler directly with null
                // arguments; if it succeeds, DialogResult OK closes the form.
                if (_settings.SaveCredential && !_settings.XmlNeedsUpdate)
                {
                    btOk_Click(null, null);
                }
                else if (progress != null)
                {
                    progress.Report(hideSplashProgressCode);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and shown, then rethrown, so the caller still sees the
                // failure.
                DalsaVio._Utils.Logger.Instance.ShowException(ex);
                throw;
            }
        }

        private void AdLoginForm_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, including the return from an error message box, so the
            // password field takes focus for retyping.
            tbPassword.Focus();
        }

        #endregion Event

        #region Methods
        /// <summary>
        /// Function that initializes the form by using the settings file
        /// </summary>
        /// <param name="initializePassword">
        /// Boolean checking if the password must be inserted by the form, or by the XML.
        /// As IE does, the default GUI must not provide the user password, but it can be stored.
        /// </param>
        private void InitializeFromSettings(bool initializePassword)
        {
            // An unknown directory type clears the server box and resets the stored type to
            // Domain, which keeps the index computed below within range.
            switch (_settings.DirectoryType)
            {
                case EActiveDirectoryType.Domain:
                case EActiveDirectoryType.Forest:
                    tbAdServer.Text = _settings.Server;
                    break;
                default:
                    tbAdServer.Text = "";
                    _settings.DirectoryType = EActiveDirectoryType.Domain;
                    break;
            }

            // Domain and Forest map back to combo indexes 0 and 1 through the offset of one.
            comboDirectoryType.SelectedIndex = (int)_settings.DirectoryType - 1;

            // Authentication mode only
            if (_settings.AuthenticationMode == DalsaVio.VelraBex.Directory.Data.AuthenticationMode.Specific)
            {
                rbUseSpecificAuth.Checked = true;
                tbLogin.Text = _settings.UserName;
                // The password is filled in only when asked for and when the stored settings do
                // not need an update.
                if (initializePassword && !_settings.XmlNeedsUpdate)
                {
                    tbPassword.Text = _settings.PlainPassword;
                }
            }

            // Keep the credential context or not
            if (CanRememberCredentials)
            {
                // This must run after CanRememberCredentials is set, which happens before Load.
                rememberXmlCheckBox.Checked = _settings.SaveCredential;
            }
            else
            {
                rememberXmlCheckBox.Visible = false;
            }

            // Default behavior
            tbAdServer.Select();
        }

        private void rbUseSpecificAuth_CheckedChanged(object sender, EventArgs e)
        {
            // The login and password box is usable only while specific authentication is chosen.
            gbSpecificCredentials.Enabled = rbUseSpecificAuth.Checked;
        }
        #endregion Methods
    }
}
