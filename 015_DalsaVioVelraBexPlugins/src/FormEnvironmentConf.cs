/*
 * Wizard page that collects an environment name, a license file, a server policy name, a server
 * address and a console certificate with its pass phrase, and copies them into the static
 * Configuration. Most text boxes write their value to Configuration as it changes, and SetValues
 * copies all of them again when the user leaves with Next. The server is found on a
 * BackgroundWorker: ShowForm starts resolution from the skenv_server_ip environment variable, the
 * worker builds _server through the LDAP directory or DNS according to
 * Configuration.DirectoryType, and the completion handler writes the address back into the IP box,
 * whose TextChanged handler publishes _server to Configuration. buttonSetServer_Click is the other
 * route to _server, through an editor dialog or auto-install data. _serverLock guards _server
 * between the worker and UI threads, and CheckForm and ComputeAction decide whether the wizard may
 * move on.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio.Utils.Crypto;
using DalsaVio.Utils.FileDialog;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types;
using DalsaVio._Types;
using System.Threading;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.Policies.Server;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;

namespace DalsaVio.VelraBex.Plugins
{
    public partial class FormEnvironmentConf : WizardControl
    {
        /// <summary>
        /// Error provider for per-field validation, set through SetErrorProvider; kept apart from
        /// the designer's certifErrorProvider, which only carries the pass phrase message and is
        /// cleared each time the page is shown.
        /// </summary>
        private ErrorProvider _errorProv = new ErrorProvider();
        /// <summary>
        /// Replaced by a fresh worker for each resolution in InitializeResolutionWorkerThread; null
        /// until the first resolution starts.
        /// </summary>
        private BackgroundWorker _resolutionWorker = null;
        /// <summary>
        /// Guards _server and, in CheckForm, the read of _isResolving, because the worker thread
        /// writes _server while UI handlers read and replace it.
        /// </summary>
        private readonly object _serverLock = new object();
        /// <summary>
        /// Server chosen for the environment, built by CreateServerObject on the worker thread or
        /// taken from the server editor; null means no server, which makes CheckForm return false.
        /// </summary>
        private SKServerObject _server = null;
        /// <summary>
        /// Set at the start of the worker procedure and cleared only in FinishServerResolution;
        /// while true, new resolutions are refused and completion results are accepted.
        /// </summary>
        private bool _isResolving = false;

        /// <summary>
        /// Lets ShowForm fill defaults and auto-install values only on the first display, so coming
        /// back to the page keeps what the user typed.
        /// </summary>
        private bool _first = true;

        //****************************************
        // CONSTRUCTOR
        //****************************************

        public FormEnvironmentConf()
        {
            // The designer sets placeholder keys as texts; the lines below replace them with
            // localized strings, so InitializeComponent has to run first. labelOuputDir gets a
            // different key from its designer placeholder.
            InitializeComponent();

            // Labels and titles
            labelTitle.Font = Drawing.Fonts.VeryBigBold;
            labelTitle.Text = Messages.GetString("__wiz_wizard_title");
            labelEnvName.Text = Messages.GetString("__wiz_env_name");
            labelLicFile.Text = Messages.GetString("__wiz_lic_file");
            groupBoxMasterServerConf.Text = Messages.GetString("__wiz_server_conf_policy");
            labelServerConfPolicyName.Text = Messages.GetString("__wiz_server_conf_policy_name");
            labelIpAddress.Text = Messages.GetString("__wiz_ip_addr");
            groupBoxCertifs.Text = Messages.GetString("__wiz_certifs_settings");
            labelOuputDir.Text = Messages.GetString("__consoleconfiguration_certificatefile__");
            labelPassPhrase.Text = Messages.GetString("__wiz_passphrase");

            // Title
            this.Text = Messages.GetString("__wiz_formEnvironmentConf_title");

            // _errorProv config
            _errorProv.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        //****************************************
        // EVENTS
        //****************************************

        private void buttonBrowseLicFile_Click(object sender, EventArgs e)
        {
            // Exceptions from the dialog are logged, not propagated, and the finally moves focus
            // to the policy name box whether or not a file was picked.
            try
            {
                using (OpenFileDialog openFile = FileDialogFactory.CreateOpenFileDialog())
                {
                    openFile.Filter = Messages.GetString("console certificate") + " (*.lic)|*.lic";
                    openFile.Multiselect = false;
                    if (openFile.ShowDialog(this) == DialogResult.OK)
                    {
                        // Setting the text raises textBoxLicFile_TextChanged, which decrypts and
                        // checks the license right away.
                        this.textBoxLicFile.Text = openFile.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Default);
            }
            finally
            {
                this.textBoxPolicyName.Focus();
            }
        }

        private bool CheckForm()
        {
            // While the configuration is saving or already saved, the page is disabled and the
            // method returns true, so fields the user can no longer edit do not block the wizard.
            this.Enabled = !Configuration.IsSaving && !Configuration.Saved;
            if (!this.Enabled)
            {
                return true;
            }
            // All four boxes need text, no resolution may be running, a server must be known and
            // the certificate file must exist; for example a finished resolution with an empty
            // pass phrase still gives false.
            lock (_serverLock)
            {
                return !string.IsNullOrEmpty(textBoxEnvName.Text) &&
                       !string.IsNullOrEmpty(textBoxLicFile.Text) &&
                       !string.IsNullOrEmpty(textBoxPolicyName.Text) &&
                       !string.IsNullOrEmpty(textBoxPassPhrase.Text) &&
                       !_isResolving &&
                       _server != null &&
                       this.CheckCertifFiles();
            }
        }

        private bool CheckCertifFiles()
        {
            // File.Exists returns false for an empty or null path, so an unset certificate box
            // fails this check.
            return System.IO.File.Exists(this.textBoxOutputDir.Text);
        }

        private void buttonExSelectCertif_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (OpenFileDialog openFile = FileDialogFactory.CreateOpenFileDialog())
                {
                    // The pattern is "*" followed by _consoleFileName, used as both description
                    // and filter, so only files whose names end with that name are listed.
                    openFile.Filter = string.Format("(*{0})|*{1}", Configuration._consoleFileName, Configuration._consoleFileName);

                    if (openFile.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(openFile.FileName))
                    {
                        // Raises textBoxOutputDir_TextChanged, which checks that the file exists
                        // and stores the path.
                        this.textBoxOutputDir.Text = openFile.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Default);
            }
            finally
            {
                this.textBoxPassPhrase.Focus();
            }
        }

        private void textBoxEnvName_TextChanged(object sender, EventArgs e)
        {
            // The error only marks the box; the value, empty included, is still stored in
            // Configuration below.
            if (string.IsNullOrEmpty(textBoxEnvName.Text))
            {
                this.SetErrorProvider(textBoxEnvName, Messages.GetString("_srconsole_must_be_filled"));
            }
            else
            {
                this.SetErrorProvider(textBoxEnvName, string.Empty);
            }
            Configuration._environmentName = textBoxEnvName.Text;
        }

        private void textBoxLicFile_TextChanged(object sender, EventArgs e)
        {
            // Clearing the box after an expired license re-enters this handler with empty text,
            // which stops here without touching Configuration.
            if (string.IsNullOrEmpty(textBoxLicFile.Text))
            {
                return;
            }

            try
            {
                Product2 product = new Product2();
                // Expiry is checked before anything is stored, so an expired or unreadable license
                // leaves Configuration._licenseFile with its previous value.
                byte[] data = CryptoUtils.DecryptData(textBoxLicFile.Text);
                product.MyData = data;

                // A license whose expiry is at or before the current local time counts as expired.
                if (product.ExpiredDate <= DateTime.Now)
                {
                    MessageBoxes.ShowErrorOK(this, "__g_desc_licence_old__");
                    this.textBoxLicFile.Clear();
                    return;
                }
                    
                Configuration._licenseFile = textBoxLicFile.Text;
                // _isFDE is set only when the FlexibleDataEncryption bit is present in ProductVersion.
                Configuration._isFDE = (product.ProductVersion & DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EVersions.FlexibleDataEncryption) == DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EVersions.FlexibleDataEncryption;
            }
            catch (Exception ex)
            {
                // On a decrypt or load failure the FDE flag is turned off and the error is logged;
                // the path stays in the box.
                Configuration._isFDE = false;
                Logger.Instance.ShowException(ex, Logger.eLogMode.Default);
            }
        }

        private void textBoxServerName_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxPolicyName.Text))
            {
                this.SetErrorProvider(textBoxPolicyName, Messages.GetString("_srconsole_must_be_filled"));
            }
            else
            {
                this.SetErrorProvider(textBoxPolicyName, string.Empty);
            }

            // The policy name is stored as the master name on every change, empty included.
            Configuration._masterName = textBoxPolicyName.Text;
        }

        private void textBoxIpAddrServer_TextChanged(object sender, EventArgs e)
        {
            // The IP box is read-only, so text changes come from code: the resolving placeholder,
            // a resolved address, the server editor or a Clear.
            lock (_serverLock)
            {
                if (!string.IsNullOrEmpty(textBoxIpAddrServer.Text))
                {
                    // Non-empty text that fails CheckIpValidity, such as a placeholder message or
                    // an address ending in ".255", drops the server from both the field and
                    // Configuration.
                    if (!this.CheckIpValidity(textBoxIpAddrServer.Text))
                    {
                        this.SetErrorProvider(textBoxIpAddrServer, Messages.GetString("_srconsole_bad_ip_addr"));
                        _server = null;
                        Configuration._serverObject = null;
                    }
                    else
                    {
                        this.SetErrorProvider(textBoxIpAddrServer, string.Empty);
                        // A valid address is the only way this handler publishes _server; after a
                        // worker run, the completion handler writes the resolved address here and
                        // Configuration._serverObject receives the new object.
                        Configuration._serverObject = _server;
                    }
                }
                else
                {
                    _server = null;
                    Configuration._serverObject = null;
                }
            }
        }

        private void textBoxOutputDir_TextChanged(object sender, EventArgs e)
        {
            // The icon goes to the left of the box because the browse button sits on its right.
            _errorProv.SetIconAlignment(this.textBoxOutputDir, ErrorIconAlignment.MiddleLeft);
            // Check
            if (!this.CheckCertifFiles())
            {
                this.SetErrorProvider(textBoxOutputDir, Messages.GetString("_bad_certifs"));
            }
            else
            {
                this.SetErrorProvider(textBoxOutputDir, string.Empty);
            }

            // The path is stored even when the file is missing; CheckForm repeats the existence
            // check before Next is allowed.
            Configuration._certificatPath = textBoxOutputDir.Text;
        }

        private void textBoxPassPhrase_TextChanged(object sender, EventArgs e)
        {
            // Stored on each keystroke without any check; the pass phrase is only tested in
            // HideForm.
            Configuration._certificatPassword = textBoxPassPhrase.Text;
        }

        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            if (CheckForm())
            {
                if (Configuration.XmlConfigParser != null && args != null)
                {
                    // With auto-install data present, a valid page also sets args.Skip; a null
                    // args is tolerated.
                    args.Skip = true;
                }
                return eWizardAction.Next;
            }
            else
            {
                // Returned whenever any CheckForm condition fails, including while a resolution is
                // still running.
                return eWizardAction.Cancel;
            }
        }

        //override from WizardControl
        protected override void HideForm(object sender, WizardFormArgs args)
        {
            // Leaving by any button other than Next stops a running resolution and discards its
            // result; no values are copied.
            if (!args.IsNextButton)
            {
                this.AbortResolutionWorkerThread();
            }
            else
            {
                #region check password
                // Recovery of the Console Certificate to check Password
                DalsaVio.VelraBex._Types.CertificateConfiguration checkingCertificates = new DalsaVio.VelraBex._Types.CertificateConfiguration()
                {
                    PrivateKey = { PasswordString = this.textBoxPassPhrase.Text },
                    ConsoleCertificate = new FilePathName(this.textBoxOutputDir.Text),
                };
                // The check relies only on whether the built certificate configuration ends up
                // with an empty ConsoleCertificate.FileName; in that case the pass phrase box gets
                // the incorrect-password message and leaving the page is cancelled.
                if (string.IsNullOrEmpty(checkingCertificates.ConsoleCertificate.FileName))
                {
                    this.certifErrorProvider.SetErrorAndPadding(this.textBoxPassPhrase, Messages.GetString("the password is incorrect!"));
                    args.Cancel = true;
                }
                #endregion
                // SetValues runs even when args.Cancel was just set, so Configuration holds the
                // typed values either way.
                SetValues();
            }
        }

        private bool CheckIpValidity(string ip)
        {
            // Check if valid
            if (!NetworkUtils.IsValidIp(ip))
            {
                return false;
            }

            // Check if it ends with 0 or 255
            if (ip.EndsWith(".0") || ip.EndsWith(".255"))
            {
                return false;
            }

            // Check if in Range
            // Class A
            if (NetworkUtils.IPStringToInt(ip) > NetworkUtils.IPStringToInt("1.0.0.0") && NetworkUtils.IPStringToInt(ip) < NetworkUtils.IPStringToInt("126.255.255.255"))
            {
                return true;
            }
            // Class B
            if (NetworkUtils.IPStringToInt(ip) > NetworkUtils.IPStringToInt("128.0.0.0") && NetworkUtils.IPStringToInt(ip) < NetworkUtils.IPStringToInt("191.255.255.255"))
            {
                return true;
            }
            // Class C 
            if (NetworkUtils.IPStringToInt(ip) > NetworkUtils.IPStringToInt("192.0.0.0") && NetworkUtils.IPStringToInt(ip) < NetworkUtils.IPStringToInt("223.255.255.255"))
            {
                return true;
            }

            // Reached when the address lies strictly inside none of the three ranges as ordered by
            // NetworkUtils.IPStringToInt; every comparison is strict, so a range bound itself
            // never matches.
            return false;
        }

        /// <summary>
        /// _UpdateFormState is hooked to all six text boxes, so any text change, typed or set from
        /// code, refreshes the wizard state alongside the designer handlers.
        /// </summary>
        protected override void InitializeCallback()
        {
            // Register the EventHandler
            // that updates control state when the user
            // inputs a new Server IP address.
            this.textBoxEnvName.TextChanged += this._UpdateFormState;
            this.textBoxIpAddrServer.TextChanged += this._UpdateFormState;
            this.textBoxLicFile.TextChanged += this._UpdateFormState;
            this.textBoxOutputDir.TextChanged += this._UpdateFormState;
            this.textBoxPassPhrase.TextChanged += this._UpdateFormState;
            this.textBoxPolicyName.TextChanged += this._UpdateFormState;
        }

        //override from WizardControl
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            // Clears the pass phrase error from an earlier Next attempt on every display.
            certifErrorProvider.Clear();

            #region Data initalization
            // If no server is known yet, resolve the one given as environment variable
            if (Configuration._serverObject == null)
            {
                // A null or empty skenv_server_ip makes CreateServerObjectThread return at once,
                // leaving the server to the editor button.
                this.CreateServerObjectThread(System.Environment.GetEnvironmentVariable("skenv_server_ip"));
            }
            // Defaults are applied only once; later displays keep the current field values.
            if (_first)
            {
                _first = false;

                // Initialization of installation parameters
                // First tab information
                // Environment name, licence file
                try
                {
                    // Default output directory, console certificate configuration
                    if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("skenv_cert_path")))
                    {
                        // The path is the skenv_cert_path folder, a backslash, then
                        // _consoleFileName; without that variable the box is emptied, which marks
                        // it with the bad-certificate error.
                        this.textBoxOutputDir.Text = System.Environment.GetEnvironmentVariable("skenv_cert_path") + "\\" + Configuration._consoleFileName;
                    }
                    else
                    {
                        this.textBoxOutputDir.Text = string.Empty;
                    }
                    // A missing variable yields null, and the box then shows empty text.
                    this.textBoxPassPhrase.Text = System.Environment.GetEnvironmentVariable("skenv_cert_password");

                    //environment default configuration
                    this.textBoxEnvName.Text = "Environment";
                    this.textBoxEnvName.Text = this.textBoxEnvName.Text.Replace("/", "-");

                    //server default configuration
                    this.textBoxPolicyName.Text = "Server 1";
                    this.textBoxPolicyName.Text = this.textBoxPolicyName.Text.Replace("/", "-");
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Default);
                }

                // Auto-install values are set after the defaults and override them; each
                // assignment raises the boxes' TextChanged handlers, so the license is validated
                // and Configuration updated as they are set.
                if (Configuration.XmlConfigParser != null)
                {
                    this.textBoxEnvName.Text = Configuration.XmlConfigParser.FormEnvironmentConfConfig.EnvironmentName;
                    this.textBoxPolicyName.Text = Configuration.XmlConfigParser.FormEnvironmentConfConfig.ServerName;
                    this.textBoxLicFile.Text = Configuration.XmlConfigParser.FormEnvironmentConfConfig.LicenceFilePath;
                    this.textBoxOutputDir.Text = Configuration.XmlConfigParser.FormEnvironmentConfConfig.ConsoleCertificateFile;
                    InstallLogger.Log("Environment Name = " + this.textBoxEnvName.Text);
                    InstallLogger.Log("Server Name = " + this.textBoxPolicyName.Text);
                    InstallLogger.Log("Licence file path = " + this.textBoxLicFile.Text);
                    InstallLogger.Log("Console certificate file = " + this.textBoxOutputDir.Text);

                    // With XmlConfigParser set, buttonSetServer_Click fills the editor from the
                    // same auto-install section and takes its Server without showing the dialog.
                    if (Configuration.XmlConfigParser.FormEnvironmentConfConfig.ServerType != EServerType.Default)
                    {
                        this.buttonSetServer_Click(null, null);
                        InstallLogger.Log("ServerType = " + Configuration.XmlConfigParser.FormEnvironmentConfConfig.ServerType);
                    }
                    else
                    {
                        InstallLogger.Log("ServerType = Default");
                    }
                    // The password is set after the server step, and the log writes a mask instead
                    // of the value.
                    this.textBoxPassPhrase.Text = Configuration.XmlConfigParser.FormEnvironmentConfConfig.ConsoleCertificatePassword;
                    InstallLogger.Log("Console certificate password = " + (string.IsNullOrEmpty(this.textBoxPassPhrase.Text) ? string.Empty : "********"));
                }
            }
            #endregion

            this.textBoxEnvName.Focus();
        }

        private void CreateServerObjectThread(string IP)
        {
            // Refused while another resolution runs or without an address; the worker procedure
            // repeats the same test.
            if (_isResolving || string.IsNullOrEmpty(IP))
            {
                return;
            }

            // The placeholder raises textBoxIpAddrServer_TextChanged, which clears _server when
            // the text is not a valid address; the next line then removes the bad-address error
            // that handler shows.
            textBoxIpAddrServer.Text = Messages.GetString("__resolving_server");
            SetErrorProvider(textBoxIpAddrServer, string.Empty);
            // The wait cursor is restored in FinishServerResolution.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.InitializeResolutionWorkerThread();
                // RunWorkerAsync throws while the worker is busy; the catch reports the message to
                // the user and resets the flag.
                _resolutionWorker.RunWorkerAsync(IP);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                _isResolving = false;
            }
        }

        private void ServerResolveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After an abort, FinishServerResolution has already cleared _isResolving, so a late
            // completion is ignored here.
            if (_isResolving)
            {
                string newIP = e.Result as string;
                // A null result means resolution failed; a cancel requested while the work ran
                // also counts as abort.
                bool abort = (newIP == null || _resolutionWorker.CancellationPending);
                if (!abort)
                {
                    // Through textBoxIpAddrServer_TextChanged this publishes the resolved _server
                    // to Configuration before the state refresh.
                    textBoxIpAddrServer.Text = newIP;
                }
                this.FinishServerResolution(abort);
            }
        }

        /// <summary>
        /// Runs on the worker thread, so controls are not touched directly; errors go through
        /// SetErrorProvider, which marshals to the UI thread.
        /// </summary>
        private void CreateServerObjectThreadProc(Object sender, DoWorkEventArgs e)
        {
            string IP = e.Argument as string;
            bool result = false;
            if (_isResolving || string.IsNullOrEmpty(IP))
            {
                return;
            }

            _isResolving = true;

            result = CreateServerObject(IP);

            lock (_serverLock)
            {
                if (result && _server != null)
                {
                    e.Result = _server.ConsoleIPSync;
                }
                else
                {
                    e.Result = null;
                }
            }
        }

        private void FinishServerResolution(bool abort)
        {
            if (_isResolving)
            {
                if (abort)
                {
                    lock (_serverLock)
                    {
                        // Clearing the box raises its TextChanged handler with empty text, which
                        // nulls the server once more.
                        Configuration._serverObject = _server = null;
                        this.textBoxIpAddrServer.Clear();
                    }
                }

                _isResolving = false;
                Cursor = Cursors.Default;
                // Refreshes the wizard state so the Next check sees that resolution has ended.
                _UpdateFormState(this, null);
            }
        }

        private void InitializeResolutionWorkerThread()
        {
            // A fresh worker per run carries exactly one DoWork and one RunWorkerCompleted
            // handler.
            if (_resolutionWorker != null)
            {
                _resolutionWorker.Dispose();
                _resolutionWorker = null;
            }

            // Create a secondary thread for directory accesses
            // because they can be slow
            _resolutionWorker = new BackgroundWorker();
            _resolutionWorker.WorkerSupportsCancellation = true;
            _resolutionWorker.DoWork += this.CreateServerObjectThreadProc;
            _resolutionWorker.RunWorkerCompleted += this.ServerResolveCompleted;
        }

        private void AbortResolutionWorkerThread()
        {
            if (_isResolving && _resolutionWorker != null && _resolutionWorker.IsBusy)
            {
                // CancelAsync only sets CancellationPending; the directory or DNS call keeps
                // running, and CreateServerObject checks the flag under _serverLock before storing
                // a result.
                _resolutionWorker.CancelAsync();
                // State is reset at once rather than when the worker completes.
                this.FinishServerResolution(true);
            }
        }

        private bool CreateServerObject(string IP)
        {
            // An empty address skips resolution and returns true without changing _server.
            if (!string.IsNullOrEmpty(IP))
            {
                switch (Configuration.DirectoryType)
                {
                    case EDirectoryType.LDAP:
                        DirectoryObject resultDirectoryObject;
                        string message;

                        // Retrieve the DN
                        resultDirectoryObject = null;
                        // On success the server takes the directory Guid and a name built as
                        // DomainShortName, a backslash, then the object's Name.
                        if (this.TryResolveMasterIpToDn(IP, out resultDirectoryObject, out message))
                        {
                            lock (_serverLock)
                            {
                                if (!this.IsResolutionCancelled())
                                {
                                    _server = new SKServerObject() { Guid = resultDirectoryObject.Guid, Name = resultDirectoryObject.DomainShortName + @"\" + resultDirectoryObject.Name, ConsoleIPSync = IP, AgentIPSync = IP };
                                }
                            }
                        }
                        else
                        {
                            // A failure message is shown only when the run was not cancelled.
                            if (_resolutionWorker == null || !_resolutionWorker.CancellationPending)
                            {
                                this.SetErrorProvider(textBoxIpAddrServer, message);
                            }
                            return false;
                        }
                        break;
                    case EDirectoryType.DNS:
                        try
                        {
                            // DNS mode has no directory identity, so each server gets a new Guid
                            // and the resolved host name.
                            IPHostEntry iPHostEntry = Dns.GetHostEntry(IP);
                            lock (_serverLock)
                            {
                                if (!this.IsResolutionCancelled())
                                {
                                    _server = new SKServerObject() { Guid = Guid.NewGuid(), Name = iPHostEntry.HostName, ConsoleIPSync = IP, AgentIPSync = IP };
                                }
                            }
                        }
                        catch (System.Net.Sockets.SocketException)
                        {
                            // The host name could not be resolved : KEEP THE IP AS THE NAME
                            lock (_serverLock)
                            {
                                if (!this.IsResolutionCancelled())
                                {
                                    _server = new SKServerObject() { Guid = Guid.NewGuid(), Name = IP, ConsoleIPSync = IP, AgentIPSync = IP };
                                }
                            }
                        }
                        break;
                    default:
                        // Any other directory type fails, so the completion handler treats the run
                        // as an abort.
                        return false;
                }
            }

            return true;
        }

        private bool IsResolutionCancelled()
        {
            return _resolutionWorker != null && _resolutionWorker.CancellationPending;
        }

        private void SetValues()
        {
            // Copies every field again; the certificate box feeds both _certificatPath and
            // _consoleFile.
            Configuration._environmentName = this.textBoxEnvName.Text;
            Configuration._licenseFile = this.textBoxLicFile.Text;
            Configuration._masterName = this.textBoxPolicyName.Text;
            Configuration._certificatPath = this.textBoxOutputDir.Text;
            Configuration._certificatPassword = this.textBoxPassPhrase.Text;
            Configuration._consoleFile = this.textBoxOutputDir.Text;
            lock (_serverLock)
            {
                // Read under the lock because the worker may still be writing _server.
                Configuration._serverObject = _server;
            }
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            // Selecting all on focus lets typing replace defaults such as "Environment" at once.
            if (sender is System.Windows.Forms.TextBox)
            {
                (sender as System.Windows.Forms.TextBox).SelectAll();
            }
        }

        // Try to resolve the master IP address to a DirectoryObject
        private bool TryResolveMasterIpToDn(string IP, out DirectoryObject resultDirectoryObject, out string errorMessage)
        {
            // Initialisation
            if (string.IsNullOrEmpty(IP))
            {
                errorMessage = Messages.GetString("_srconsole_must_be_filled");
                resultDirectoryObject = null;
                return false;
            }

            DirectoryObject tmpResultDirectoryObject = null;
            errorMessage = string.Empty;

            // Directory access
            if (Core.Instance.DirectoryConnection != null)
            {
                try
                {
                    IDirectoryDao directory = Core.Instance.DirectoryConnection;
                    try
                    {
                        // The address is trimmed before the directory search.
                        tmpResultDirectoryObject = directory.SearchComputer(IP.Trim());
                    }
                    catch (System.DirectoryServices.Protocols.DirectoryException ex)
                    {
                        // LDAP issue
                        errorMessage = Messages.FormatString("__g_ldap_errLog__", ex.Message);
                    }

                    // Computer not found
                    if (tmpResultDirectoryObject == null)
                    {
                        // The object also stays null after a DirectoryException, so in that case
                        // this message replaces the LDAP one.
                        errorMessage = Messages.GetString("__wiz_get_dn_from_ip_error");
                    }
                }
                catch (Exception ex)
                {
                    // Other issue
                    errorMessage = ex.Message;
                }
            }
            else // No directory connection
            {
                // Without a directory connection resolution always fails in LDAP mode.
                errorMessage = Messages.GetString("__wiz_directory_dao_issue");
            }

            // Sets output parameters
            resultDirectoryObject = tmpResultDirectoryObject;
            // Success depends only on a directory object being found; errorMessage is empty in
            // that case.
            return resultDirectoryObject != null;
        }

        private void SetErrorProvider(Control control, string errorMessage)
        {
            // CreateServerObject calls this from the worker thread; Invoke runs the update on the
            // UI thread and waits for it.
            if (this.InvokeRequired)
            {
                this.Invoke(new ThreadStart(delegate()
                {
                    _errorProv.SetErrorAndPadding(control, errorMessage);
                }));
            }
            else
            {
                _errorProv.SetErrorAndPadding(control, errorMessage);
            }
        }

        private void buttonSetServer_Click(object sender, EventArgs e)
        {
            // Cancel any running resolution first
            this.AbortResolutionWorkerThread();

            // Multi server protocol compatibility No IP requirement
            using (_0_EnvironmentManager.VelraBexServersManager.ExternalServerAddEditor addForm = new _0_EnvironmentManager.VelraBexServersManager.ExternalServerAddEditor())
            {
                if (Configuration.XmlConfigParser != null)
                {
                    addForm.FillServerFieldsByAutoInstall(Configuration.XmlConfigParser.FormEnvironmentConfConfig);
                }

                // With auto-install data the dialog is never shown and the editor's Server is
                // taken right after the fill.
                if (Configuration.XmlConfigParser != null || addForm.ShowDialog(this) == DialogResult.OK)
                {
                    lock (_serverLock)
                    {
                        // textBoxIpAddrServer_TextChanged takes the same lock when the text is set
                        // below; Monitor locks are reentrant on one thread, so this does not
                        // deadlock. A null Server clears _server but leaves the box text.
                        _server = addForm.Server;
                        if (_server != null)
                        {
                            this.textBoxIpAddrServer.Text = _server.ConsoleIPSync;
                        }
                    }
                }
            }

            // Refreshes the wizard state whether or not a server was chosen.
            _UpdateFormState(this, null);
        }
    }
}
