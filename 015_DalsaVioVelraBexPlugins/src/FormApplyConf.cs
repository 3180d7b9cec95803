/*
 * Runs the wizard's first-time configuration on a background thread and shows how each step turned
 * out. ShowForm starts Apply on a worker thread. Apply may reveal the migration checkbox, then
 * calls SaveConfiguration, stores the console configuration in the database if that succeeded, and
 * calls CallUpdate. SaveConfiguration runs up to five steps in order: environment, directory,
 * default tests, master and default policy. Each step runs only if
 * Configuration.NeedsConfiguration asks for it, and every control update is marshalled to the UI
 * thread. During a run, Logger user messages go to whichever step text box _currentTxtBox points
 * at, and Configuration.IsSaving and Configuration.Saved connect the run to ComputeAction.
 */
using Microsoft.Win32;
using DalsaVio;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.ScriptTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.HostConfiguration.Enums;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.ServerConfiguration;
using DalsaVio.VelraBex.Types.ServersObjects;
using DalsaVio.Utils.Crypto;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// A page of WizardControl, which drives it through the ShowForm, HideForm, InitializeCallback
    /// and ComputeAction overrides below.
    /// </summary>
    public class FormApplyConf : WizardControl
    {
        /// <summary>
        /// Sealing the override makes the constructor's Text assignment run this implementation
        /// rather than a subclass override. Browsable(false) keeps the property out of the
        /// designer's property grid.
        /// </summary>
        [Browsable(false)]
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        #region _Private fields_

        /// <summary>
        /// Registry path under HKEY_CLASSES_ROOT. The constructor reads its "langid" value once
        /// into _langId.
        /// </summary>
        private const string Clsid = @"CLSID\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}";

        /// <summary>
        /// Target of Logger user messages during a save. SaveConfiguration points it at the text
        /// box of the step about to run. Its initial value is a detached TextBox that is never
        /// added to the page, so messages that arrive before the first step have a non-null target.
        /// </summary>
        private TextBox _currentTxtBox = new TextBox();
        /// <summary>
        /// Assigned only when the directory step has to save directory settings. It sets that
        /// step's icon and the enabled state of its log button.
        /// </summary>
        private bool _directoryConfigured;
        /// <summary>
        /// Holds the environment that SetupEnvironment creates, and is then replaced by the single
        /// environment read back from the database.
        /// </summary>
        private SKEnvironment _environment;
        /// <summary>
        /// Replaced by SetupMaster only when Configuration._serverObject is set, so otherwise it
        /// keeps the value from an earlier run.
        /// </summary>
        private Host _host;
        private SKMaster _masterGpo;

        /// <summary>
        /// Stays null when the registry key is missing or reading it throws.
        /// </summary>
        private readonly string _langId;
        /// <summary>
        /// Step status icons: the arrow is shown while a step runs, then it is swapped for the
        /// allowed or denied image once the step returns.
        /// </summary>
        private readonly Bitmap ImgOperationOk = Shared.generic_notification_allowed;
        private readonly Bitmap ImgOperationFailure = Shared.generic_notification_denied;
        private readonly Bitmap ImgOperationPending = Shared.generic_navigation_arrow_right;

        #endregion

        #region _Constructor & Initialization_

        /// <summary>
        /// Localizes every caption, reads the registry language id, and then resets the step rows
        /// to match what Configuration currently needs.
        /// </summary>
        public FormApplyConf()
        {
            InitializeComponent();

            labelConfAppliedTitle.Font = Fonts.VeryBigBold;
            labelResumeMess.Font = Fonts.MediumBold;

            labelConfAppliedTitle.Text = Messages.GetString("__wiz_wizard_title");
            labelConfAppliedMess.Text = Messages.GetString("__wiz_conf_applied_mess");
            labelDirectorySettings.Text = Messages.GetString("__wiz_directory_settings");
            labelCreateEnv.Text = Messages.GetString("__wiz_create_env");
            labelCreateMaster.Text = Messages.GetString("__wiz_create_master");
            labelCreatePolicy.Text = Messages.GetString("__wiz_create_policy");
            labelCreateTests.Text = Messages.GetString("__wiz_create_tests");
            checkBoxLaunchConsole.Text = Messages.GetString("__wiz_launch_console_lbl");
            checkBoxMigrateConfiguration.Text = Messages.GetString("__wiz_migrate_policies_lbl");
            Text = Messages.GetString("__wiz_formApplyConf_title");
            // All five "show error log" buttons share one localized caption.
            buttonExDirectorySettingsLog.Text = buttonExEnvLog.Text = buttonExMasterLog.Text = buttonExPolicyLog.Text = buttonExTests.Text =
                Messages.GetString("__wiz_show_error_log");
            // A registry failure is shown as a popup and does not stop construction.
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(Clsid))
                {
                    // OpenSubKey returns null for a missing key, so nothing is read in that case.
                    // If the key exists but has no "langid" value, GetValue returns null and
                    // ToString throws, and the catch below reports that exception.
                    if (key != null)
                        _langId = key.GetValue("langid").ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Popup, false);
            }

            // Called last, so the rows shown reflect the Configuration state at construction time.
            InitButtonsAndPanels();
        }

        #endregion

        #region _Internal objects management_

        /// <summary>
        /// Lets InitButtonsAndPanels post itself to the UI thread when it is called from the saving
        /// thread.
        /// </summary>
        private delegate void InitComponentsDelegate();

        /// <summary>
        /// Hides every header row and log panel, disables the log buttons, clears the texts and
        /// icons, and then shows only the rows needed. DirectoryType shows the directory row.
        /// Environment shows the environment, tests, master and policy rows. Policy shows the
        /// policy row. For example, when only Policy is needed, panelPolicy2 is the only visible
        /// row.
        /// </summary>
        private void InitButtonsAndPanels()
        {
            // When called from the worker thread, the reset is queued with BeginInvoke and the
            // method returns at once, without waiting for it to run.
            if (InvokeRequired)
            {
                BeginInvoke(new InitComponentsDelegate(InitButtonsAndPanels));
                return;
            }

            panelDirectorySettings2.Visible = panelMaster2.Visible = panelPolicy2.Visible = panelEnv2.Visible =
                panelTests2.Visible = false;

            panelDirectorySettings.Visible = panelMaster.Visible = panelPolicy.Visible = panelEnv.Visible =
                panelTests.Visible = false;
            buttonExDirectorySettingsLog.Enabled = buttonExMasterLog.Enabled = buttonExPolicyLog.Enabled =
                buttonExEnvLog.Enabled = buttonExTests.Enabled = false;

            textBoxMaster.Text = textBoxPolicy.Text =
                textBoxEnv.Text = textBoxTests.Text = string.Empty;

            bitmapExTests.Image = bitmapExBoxEnv.Image = bitmapExBoxMaster.Image = bitmapExBoxPolicy.Image = null;

            if (Configuration.NeedsConfiguration(EConfigurationRequired.DirectoryType))
                panelDirectorySettings2.Visible = true;

            if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
                panelMaster2.Visible = panelPolicy2.Visible = panelTests2.Visible = panelEnv2.Visible = true;

            if (Configuration.NeedsConfiguration(EConfigurationRequired.Policy))
                panelPolicy2.Visible = true;
        }

        #endregion

        #region _Network and GPO Configuration_

        /// <summary>
        /// Runs on the worker thread before a new environment is created. It clears the step logs
        /// and then removes each environment loaded from the database. Exceptions are shown as a
        /// popup and do not abort the save that follows.
        /// </summary>
        private void RemovePreviousConfiguration()
        {
            // Invoke on textBoxMaster only picks the UI thread; the lambda clears four text boxes
            // there and the worker waits until it finishes.
            textBoxMaster.Invoke(new ThreadStart(() => textBoxMaster.Text = textBoxPolicy.Text =
                textBoxEnv.Text = textBoxTests.Text = string.Empty));

            try
            {
                ReadOnlyCollection<SKEnvironment> environments;
                if (!VelrabexEnvironment.LoadEnvironmentsFromDatabase(out environments) || environments != null)
                {
                    foreach (var environment in environments)
                    {
                        VelrabexEnvironment.RemoveEnvironment(environment);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Popup, false);
            }
        }

        /// <summary>
        /// Register the master host and its GPO and link it to the specified environment
        /// </summary>
        /// <param name="newEnvironment">Environment to link to the master</param>
        /// <returns>true if no error false otherwise</returns>
        private bool SetupMaster(SKEnvironment newEnvironment, out SyncServerObject newMaster)
        {
            // Set first so that every early return leaves the caller with null.
            newMaster = null;

            // The master GPO takes its name from the wizard and its special attributes from the
            // server-configuration GPO type.
            _masterGpo = new SKMaster { Name = Configuration._masterName, SpecialAttributes = Gpo.GetSpecialAttributes(GpoType.ServerConfiguration, EGpoSpecialAttributes.None) };

            if (_masterGpo == null) return false;

            // The host address is the server object's ConsoleIPSync value, typed as an IP address.
            if (Configuration._serverObject != null) _host = new Host(Configuration._serverObject.ConsoleIPSync) { Type = EHostType.IP };

            if (_host == null) return false;

            // The pilot database instance goes into both the core runtime configuration and the
            // master GPO, together with its password.
            Core.Instance.Configuration.Db = Configuration._dbInstancePilot;
            _masterGpo.DatabaseConfiguration.IPAddress = Configuration._dbInstancePilot;
            _masterGpo.DatabaseConfiguration.Password.PasswordString = Configuration._dbPilotPassword;

            // Key database settings are copied only when both the key password and the key
            // instance are non-empty; otherwise the SKMaster defaults stay in place.
            if (!String.IsNullOrEmpty(Configuration._dbKeyPassword) && !String.IsNullOrEmpty(Configuration._dbInstanceKeys))
            {
                Core.Instance.Configuration.DbKey = Configuration._dbInstanceKeys;
                _masterGpo.DatabaseKeyConfiguration.IPAddress = Configuration._dbInstanceKeys;
                _masterGpo.DatabaseKeyConfiguration.Password.PasswordString = Configuration._dbKeyPassword;
            }

            // The MD5 is updated after every database field is assigned, so the hash covers the
            // settings that are about to be stored.
            _masterGpo.UpdateMD5();
            // Create, update and check-in all run even if an earlier one fails; their results are
            // combined only at the return.
            var createGpoRes = StoredProcedures.CreateSKGpo(Core.Instance.DatabaseConnection, _masterGpo.Guid, Convert.ToInt32(_masterGpo.GpoType), _masterGpo.Name, newEnvironment.Guid, _masterGpo.SpecialAttributes);
            var updateGpoRes = StoredProcedures.UpdateSKGpo(Core.Instance.DatabaseConnection, _masterGpo, true);
            var checkinGpoRes = StoredProcedures.CheckInGpo(Core.Instance.DatabaseConnection, _masterGpo);

            // The &= operator does not short-circuit, so Server.Checkin runs even when
            // Server.Create returned false.
            var createHostRes = true;
            // The GPO Guid is set before Server.Create, so the stored host refers to the master
            // GPO.
            Configuration._serverObject.GpoGuid = _masterGpo.Guid;
            createHostRes &= Server.Create(Configuration._serverObject, newEnvironment);
            createHostRes &= Server.Checkin(Configuration._serverObject);
            // newMaster is built whatever the earlier results, so the caller receives it even when
            // false is returned.
            newMaster = new SyncServerObject(Configuration._serverObject) {Gpo = _masterGpo};

            MasterLink.CreateMasterLink(newEnvironment, newMaster.Guid, 1);

            // Example: if every call succeeds except CheckInGpo, the host and link already exist
            // but the method returns false.
            return createGpoRes && updateGpoRes && createHostRes && checkinGpoRes;
        }

        /// <summary>
        /// Create a default GPO for each type with the security policy, the agent and the static agent and link them to the specified environment
        /// </summary>
        /// <param name="newEnvironment">Environment to link the GPOs to</param>
        /// <returns>true if no error false otherwise</returns>
        private bool SetupDefaultGpo(SKEnvironment newEnvironment)
        {
            // Security Policy
            var gpo = Gpo.CreateGpo(newEnvironment, GpoType.SecurityPolicy, "DefaultSecurityPolicy", EGpoSpecialAttributes.IsUndeletable) as SKSecurityPolicy;
            // Each creation failure returns at once, and GPOs created before it are left in the
            // database.
            if (gpo == null) return false;

            // DA
            var da = Gpo.CreateGpo(newEnvironment, GpoType.AgentConfiguration, "DefaultDynamicAgentPolicy", EGpoSpecialAttributes.IsUndeletable) as SKAgent;
            if (da == null) return false;

            // SA
            var sa = Gpo.CreateGpo(newEnvironment, GpoType.TemporaryActions,
                                                         "DefaultStaticAgentPolicy", EGpoSpecialAttributes.IsUndeletable);
            if (sa == null) return false;

            // Check-ins start only after all three GPOs were created.
            Gpo.Checkin(gpo, true);
            Gpo.Checkin(da, true);
            Gpo.Checkin(sa, true);

            // All three links use the same order value 1, the TrueTest condition and
            // OverrideCascading|Enabled. The first link that fails stops the method.
            if (!GpoLink.CreateGpoLink(newEnvironment, gpo, 1, SKDefinedGuids.TrueTest, EGpoSpecialAttributes.OverrideCascading | EGpoSpecialAttributes.Enabled))
                return false;

            if (!GpoLink.CreateGpoLink(newEnvironment, da, 1, SKDefinedGuids.TrueTest, EGpoSpecialAttributes.OverrideCascading | EGpoSpecialAttributes.Enabled))
                return false;

            if (!GpoLink.CreateGpoLink(newEnvironment, sa, 1, SKDefinedGuids.TrueTest, EGpoSpecialAttributes.OverrideCascading | EGpoSpecialAttributes.Enabled))
                return false;

            return true;
        }

        /// <summary>
        /// Create a default test for connected, disconnected and default if agent config does not matched anything
        /// </summary>
        /// <param name="environment">the environment to apply theses tests</param>
        /// <returns>true if no error false otherwise</returns>
        private bool SetupDefaultTests(SKEnvironment environment)
        {
            // Because of &=, all three tests are attempted. Example: if the connected test fails,
            // the default and disconnected tests are still created and the method returns false.
            var res = true;
            var defaultTest = ScriptTypes.ScriptConfiguration.TestTypes.Test.GenerateDefaultTest();
            res &= CreateGpoWithoutService(defaultTest, environment, EGpoSpecialAttributes.Secured);

            var connectedTest = ScriptTypes.ScriptConfiguration.TestTypes.Test.GenerateConnectedTest();
            res &= CreateGpoWithoutService(connectedTest, environment, EGpoSpecialAttributes.Secured);

            var disconnectedTest = ScriptTypes.ScriptConfiguration.TestTypes.Test.GenerateDisconnectedTest();
            res &= CreateGpoWithoutService(disconnectedTest, environment, EGpoSpecialAttributes.Secured);

            return res;
        }

        /// <summary>
        /// Writes a GPO directly through the stored procedures: create, then update, then check in.
        /// It stops at the first call that returns false. specialAttributes reaches only the create
        /// call.
        /// </summary>
        private bool CreateGpoWithoutService(SKGpo gpo, SKEnvironment environment, EGpoSpecialAttributes specialAttributes)
        {
            if (!StoredProcedures.CreateSKGpo(Core.Instance.DatabaseConnection, gpo.Guid, Convert.ToInt32(gpo.GpoType), gpo.Name, environment.Guid, specialAttributes))
                return false;

            if (!StoredProcedures.UpdateSKGpo(Core.Instance.DatabaseConnection, gpo, true))
                return false;

            return StoredProcedures.CheckInGpo(Core.Instance.DatabaseConnection, gpo);
        }

        #endregion


        #region _Configuration set up_


        /// <summary>
        /// Create the environment to use from the license file
        /// </summary>
        private bool SetupEnvironment()
        {
            // A null result means no environment was created; no licence is stored in that case.
            _environment = VelrabexEnvironment.CreateEnvironment();
            if (_environment == null)
                return false;
            var product = new Product2();
            // decrypt license file
            var decryptedData = CryptoUtils.DecryptData(Configuration._licenseFile);
            product.MyData = decryptedData;
            using (var lb = new StreamReader(Configuration._licenseFile))
            {
                var content = lb.ReadToEnd();
                LicStoredProcedure.AddNewLicence(Core.Instance.DatabaseConnection, new Guid(product.ID), Encoding.ASCII.GetBytes(content), _environment.Guid);
                // Reloads the licence collection into the LicenseManager singleton, so the licence
                // just added is also held in memory.
                LicStoredProcedure.GetLicenceCollection(Core.Instance.DatabaseConnection, DalsaVio.VelraBex.Types.License.LicenseManager.Instance);
            }

            // The name is set after the licence is stored; the update and check-in below persist
            // it.
            _environment.Name = Configuration._environmentName;

            if (!VelrabexEnvironment.UpdateEnvironment(_environment)) return false;

            if (!VelrabexEnvironment.CheckinEnvironment(_environment)) return false;

            // Exactly one environment must exist afterwards. With zero, or with two or more, the
            // method returns false and _environment keeps the object created above.
            var environments = VelrabexEnvironment.GetEnvironments();
            if (environments == null || environments.Count != 1) return false;

            // The object read back from the database replaces the locally created one.
            _environment = environments[0];

            return _environment != null;
        }

        /// <summary>
        /// Runs on the worker thread and returns true only if every step that ran succeeded.
        /// </summary>
        private bool SaveConfiguration()
        {
            SyncServerObject newMaster = null;
            // If a save is already under way, returns false without changing the page.
            if (Configuration.IsSaving) return false;

            // Old environments are removed before the row reset below, so their removal does not
            // touch the freshly reset rows.
            if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
                RemovePreviousConfiguration();

            InitButtonsAndPanels();
            // The summary label stays hidden until the finally block fills it with the outcome.
            labelResumeMess.Invoke(new ThreadStart(() => labelResumeMess.Visible = false));

            var noError = true;
            Configuration.IsSaving = true;
            // Subscribed before the first step and removed in finally, so messages reach the step
            // text boxes only while this run lasts.
            Logger.Instance._UserMessageEventHandler += Logger_UserMessageEventHandler;
            try
            {
                progressBar.Invoke(new ThreadStart(() => { progressBar.Value = 0; }));
                //Setup
                // ELocale has no Japanese in this version
                if (Core.Instance.Configuration.Language.ToString() == "Japanese")
                {
                    Core.Instance.Configuration.CsvSeparatorProperty = ECsvSeparator.Comma;
                }
                else
                {
                    Core.Instance.Configuration.CsvSeparatorProperty = ECsvSeparator.Semicolon;
                }

                // The certificate password and console certificate path go into the core
                // configuration, which Apply later serializes to the database.
                Core.Instance.Configuration.CertificateConfiguration.PrivateKey.PasswordString =
                    Configuration._certificatPassword;
                Core.Instance.Configuration.CertificateConfiguration.ConsoleCertificate =
                    new DalsaVio._Types.FilePathName(Configuration._consoleFile);

                // The bar's maximum is the number of step ticks expected: 1 for the directory, 3
                // for environment, tests and master, and 1 for the policy. Example: when all three
                // are needed the maximum is 5. The directory and policy steps also need a current
                // environment, so when one is skipped the bar stops short of the maximum.
                var maxProgressBar = 0;
                if (Configuration.NeedsConfiguration(EConfigurationRequired.DirectoryType))
                    maxProgressBar += 1;
                if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
                    maxProgressBar += 3;
                if (Configuration.NeedsConfiguration(EConfigurationRequired.Policy))
                    maxProgressBar += 1;

                progressBar.Invoke(new ThreadStart(() => { progressBar.Maximum = maxProgressBar; }));

                //Environment
                if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
                {
                    bitmapExBoxEnv.Invoke(new ThreadStart(() => bitmapExBoxEnv.Image = ImgOperationPending));
                    _currentTxtBox = textBoxEnv;
                    var envResult = SetupEnvironment();
                    noError &= envResult;
                    // Keeps the pending icon on screen for 600 ms on the worker thread before the
                    // result icon replaces it.
                    Thread.Sleep(600);
                    bitmapExBoxEnv.Invoke(new ThreadStart(() => bitmapExBoxEnv.Image = envResult ? ImgOperationOk : ImgOperationFailure));
                    buttonExEnvLog.Invoke(new ThreadStart(() => buttonExEnvLog.Enabled = !envResult));
                    progressBar.Invoke(new ThreadStart(() => progressBar.Value++));
                    // Assigned even when envResult is false, to whatever _environment holds at
                    // that point.
                    Core.Instance.CurrentEnvironment = _environment;
                }
                else
                {
                    // When no new environment is needed, the stored environments are loaded and
                    // the first one becomes current. With none stored, CurrentEnvironment keeps
                    // its earlier value.
                    ReadOnlyCollection<SKEnvironment> environments;
                    if (VelrabexEnvironment.LoadEnvironmentsFromDatabase(out environments))
                    {
                        Core.Instance.Environments = environments;
                        if (environments.Count > 0)
                            Core.Instance.CurrentEnvironment = environments[0];
                    }
                }

                //Dir type
                if (Configuration.NeedsConfiguration(EConfigurationRequired.DirectoryType) && Core.Instance.CurrentEnvironment != null)
                {
                    bitmapExDirectorySettings.Invoke(new ThreadStart(() => bitmapExDirectorySettings.Image = ImgOperationPending));
                    _currentTxtBox = textBoxDirectorySettings;

                    var result = false;

                    // For an Internal directory type, existing internal directories count as
                    // success without saving any settings.
                    if (Configuration.DirectoryType == EDirectoryType.Internal)
                    {
                        result = InternalDirectory.LoadInternalDirectoriesFromDatabase(Core.Instance.CurrentEnvironment, false);
                        result &= InternalDirectory.Count > 0;
                    }

                    // Otherwise the directory settings are saved. For Internal, exactly one
                    // internal directory must exist after the reload.
                    if (!result)
                    {
                        _directoryConfigured = Configuration._directorySettings.SaveConfiguration();
                        if (_directoryConfigured && Configuration._directoryType == EDirectoryType.Internal)
                        {
                            InternalDirectory.LoadInternalDirectoriesFromDatabase(Core.Instance.CurrentEnvironment, false);
                            _directoryConfigured &= InternalDirectory.Count == 1;
                        }
                    }
                    // Example: Internal with two existing directories gives result true, so
                    // noError is unchanged without a save.
                    noError &= result || _directoryConfigured;

                    bitmapExDirectorySettings.Invoke(new ThreadStart(() => bitmapExDirectorySettings.Image = _directoryConfigured ? ImgOperationOk : ImgOperationFailure));
                    buttonExDirectorySettingsLog.Invoke(new ThreadStart(() => buttonExDirectorySettingsLog.Enabled = !_directoryConfigured));
                    progressBar.Invoke(new ThreadStart(() => progressBar.Value++));
                }

                // The tests run before the master, and both use the environment that is current at
                // that point.
                if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
                {
                    //Default Conf
                    bitmapExTests.Invoke(new ThreadStart(() => bitmapExTests.Image = ImgOperationPending));

                    _currentTxtBox = textBoxTests;
                    var defaultTestsResult = SetupDefaultTests(Core.Instance.CurrentEnvironment);
                    noError &= defaultTestsResult;
                    Thread.Sleep(600);
                    bitmapExTests.Invoke(new ThreadStart(() => bitmapExTests.Image = defaultTestsResult ? ImgOperationOk : ImgOperationFailure));
                    buttonExTests.Invoke(new ThreadStart(() => buttonExTests.Enabled = !defaultTestsResult));
                    progressBar.Invoke(new ThreadStart(() => progressBar.Value++));

                    //Master
                    bitmapExBoxMaster.Invoke(new ThreadStart(() => bitmapExBoxMaster.Image = ImgOperationPending));
                    _currentTxtBox = textBoxMaster;
                    var masterResult = SetupMaster(Core.Instance.CurrentEnvironment, out newMaster);
                    noError &= masterResult;
                    Thread.Sleep(600);
                    bitmapExBoxMaster.Invoke(new ThreadStart(() => bitmapExBoxMaster.Image = masterResult ? ImgOperationOk : ImgOperationFailure));
                    buttonExMasterLog.Invoke(new ThreadStart(() => buttonExMasterLog.Enabled = !masterResult));
                    progressBar.Invoke(new ThreadStart(() => progressBar.Value++));
                }

                // Also needs a current environment, like the directory step.
                if (Configuration.NeedsConfiguration(EConfigurationRequired.Policy) && Core.Instance.CurrentEnvironment != null)
                {
                    //Gpo
                    bitmapExBoxPolicy.Invoke(new ThreadStart(() => bitmapExBoxPolicy.Image = ImgOperationPending));
                    _currentTxtBox = textBoxPolicy;
                    var defaultGpoResult = SetupDefaultGpo(Core.Instance.CurrentEnvironment);
                    noError &= defaultGpoResult;
                    Thread.Sleep(600);
                    bitmapExBoxPolicy.Invoke(new ThreadStart(() => bitmapExBoxPolicy.Image = defaultGpoResult ? ImgOperationOk : ImgOperationFailure));
                    buttonExPolicyLog.Invoke(new ThreadStart(() => buttonExPolicyLog.Enabled = !defaultGpoResult));
                    progressBar.Invoke(new ThreadStart(() => progressBar.Value++));
                }
            }
            catch (Exception ex)
            {
                // The message goes through the Logger, so the handler below appends it to the
                // current step's text box.
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Alert);
                noError = false;
            }
            finally
            {
                // Runs even after an exception: it shows the success or error summary, hides the
                // intro message, clears IsSaving and unsubscribes the handler.
                labelResumeMess.Invoke(new ThreadStart(() =>
                {
                    labelResumeMess.Visible = true;
                    labelResumeMess.Text = Messages.GetString(noError ? "__wiz_conf_applied_success" : "__wiz_conf_applied_error");
                }));

                labelConfAppliedMess.Invoke(new ThreadStart(() => labelConfAppliedMess.Visible = false));
                Configuration.IsSaving = false;
                Logger.Instance._UserMessageEventHandler -= Logger_UserMessageEventHandler;
            }

            return noError;
        }

        /// <summary>
        /// May be called on any thread. Invoke runs the append on the UI thread and blocks the
        /// caller until it is done. _currentTxtBox is read inside the lambda, so the text goes to
        /// the box current when the lambda runs.
        /// </summary>
        private void Logger_UserMessageEventHandler(UserMessageEventArgs args)
        {
            Invoke(new ThreadStart(() => _currentTxtBox.Text += args.Message + "\r\n"));
        }

        #endregion


        #region _Events handlers & Exented events_

        private delegate void CallUpdateDelegate();

        private void FormApplyConf_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs synchronously on the UI thread and raises _UpdateFormState with null sender and
        /// arguments.
        /// </summary>
        private void CallUpdate()
        {
            if (InvokeRequired)
            {
                Invoke(new CallUpdateDelegate(CallUpdate));
                return;
            }

            _UpdateFormState.Invoke(null, null);
        }

        /// <summary>
        /// Entry point of the saving thread started by ShowForm.
        /// </summary>
        private void Apply()
        {
            var dbExists = false;
            // The migration option is offered only when a database named "velrabex2" exists.
            if (StoredProcedures.DoesDatabaseExist(Core.Instance.DatabaseConnection, "velrabex2", out dbExists) && dbExists)
            {
                checkBoxMigrateConfiguration.Invoke(new ThreadStart(() => { checkBoxMigrateConfiguration.Visible = true; }));
            }
            // The result is kept in Configuration.Saved, which ComputeAction reads to choose
            // between Finish and Previous.
            Configuration.Saved = SaveConfiguration();
            // What the wizard set in the console's configuration is stored before the console relaunches.
            if (Configuration.Saved)
                StoredProcedures.SaveConfiguration(Core.Instance.DatabaseConnection, XmlUtils.SaveConfigurationToByteArray(Core.Instance));
            // Runs whether or not the save succeeded.
            CallUpdate();
        }

        #region _GUI events_

        /// <summary>
        /// Each log button shows or hides the panel that holds its step's read-only log text box.
        /// </summary>
        private void ButtonExPolicyLog_Click(object sender, EventArgs e)
        {
            panelPolicy.Visible = !panelPolicy.Visible;
        }

        /// <summary>
        /// Wired to buttonExTests, so it toggles the default-tests log.
        /// </summary>
        private void ButtonExConfLog_Click(object sender, EventArgs e)
        {
            panelTests.Visible = !panelTests.Visible;
        }

        private void ButtonExEnvLog_Click(object sender, EventArgs e)
        {
            panelEnv.Visible = !panelEnv.Visible;
        }

        private void ButtonExMasterLog_Click(object sender, EventArgs e)
        {
            panelMaster.Visible = !panelMaster.Visible;
        }

        private void ButtonExDirectorySettingsLog_Click(object sender, EventArgs e)
        {
            panelDirectorySettings.Visible = !panelDirectorySettings.Visible;
        }

        #endregion

        #region _WizardControl overrides_

        /// <summary>
        /// Copies both checkbox states into Configuration. After a successful save it returns
        /// Finish, and also sets args.Skip when an XML configuration parser is present and args is
        /// not null. Otherwise it returns Previous. Example: if the save failed, Previous is
        /// returned and args is left unchanged.
        /// </summary>
        protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            Configuration.LaunchConsole = checkBoxLaunchConsole.Checked;
            Configuration.LaunchMigrationWizard = checkBoxMigrateConfiguration.Checked;
            if (Configuration.Saved)
            {
                if (Configuration.XmlConfigParser != null && args != null)
                    args.Skip = true;
                return eWizardAction.Finish;
            }

            return eWizardAction.Previous;
        }

        protected override void HideForm(object sender, WizardFormArgs args)
        {
        }

        protected override void InitializeCallback()
        {
        }

        /// <summary>
        /// Each time the page is shown, a new save starts unless one is running, so showing the
        /// page again after going back reruns the configuration.
        /// </summary>
        protected override void ShowForm(object sender, WizardFormArgs args)
        {
            panelMain.PerformLayout();
            if (!Configuration.IsSaving)
            {
                try
                {
                    // The worker takes the UI thread's CurrentUICulture, so culture-dependent
                    // lookups on it match the page. As a background thread, it does not keep the
                    // process alive.
                    var it = new Thread(Apply)
                    {
                        Name = "Saving conf",
                        CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                        Priority = ThreadPriority.Normal,
                        IsBackground = true
                    };
                    it.Start();
                }
                catch (Exception ex)
                {
                    // Failures to create or start the thread are reported as alert user messages.
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Alert);
                }
            }

            progressBar.Focus();
        }

        #endregion

        #endregion

        /// <summary>
        /// Keeps Configuration in step with the checkbox as soon as it changes; ComputeAction
        /// copies the value again.
        /// </summary>
        private void checkBoxMigrateConfiguration_CheckedChanged(object sender, EventArgs e)
        {
            Configuration.LaunchMigrationWizard = checkBoxMigrateConfiguration.Checked;
        }

        private void checkBoxLaunchConsole_CheckedChanged(object sender, EventArgs e)
        {
            Configuration.LaunchConsole = checkBoxLaunchConsole.Checked;
        }

        #region _Component Designer generated code_

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer component container, and only on an explicit Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelConfAppliedTitle = new System.Windows.Forms.Label();
            this.labelConfAppliedMess = new System.Windows.Forms.Label();
            this.labelCreateMaster = new System.Windows.Forms.Label();
            this.labelCreateTests = new System.Windows.Forms.Label();
            this.labelResumeMess = new System.Windows.Forms.Label();
            this.bitmapExBoxMaster = new System.Windows.Forms.PictureBox();
            this.bitmapExTests = new System.Windows.Forms.PictureBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelPolicy = new System.Windows.Forms.Panel();
            this.textBoxPolicy = new System.Windows.Forms.TextBox();
            this.panelPolicy2 = new System.Windows.Forms.Panel();
            this.labelCreatePolicy = new System.Windows.Forms.Label();
            this.buttonExPolicyLog = new DalsaVio._Controls.ButtonEx();
            this.bitmapExBoxPolicy = new System.Windows.Forms.PictureBox();
            this.panelMaster = new System.Windows.Forms.Panel();
            this.textBoxMaster = new System.Windows.Forms.TextBox();
            this.panelMaster2 = new System.Windows.Forms.Panel();
            this.buttonExMasterLog = new DalsaVio._Controls.ButtonEx();
            this.panelTests = new System.Windows.Forms.Panel();
            this.textBoxTests = new System.Windows.Forms.TextBox();
            this.panelTests2 = new System.Windows.Forms.Panel();
            this.buttonExTests = new DalsaVio._Controls.ButtonEx();
            this.panelEnv = new System.Windows.Forms.Panel();
            this.textBoxEnv = new System.Windows.Forms.TextBox();
            this.panelEnv2 = new System.Windows.Forms.Panel();
            this.labelCreateEnv = new System.Windows.Forms.Label();
            this.buttonExEnvLog = new DalsaVio._Controls.ButtonEx();
            this.bitmapExBoxEnv = new System.Windows.Forms.PictureBox();
            this.panelDirectorySettings = new System.Windows.Forms.Panel();
            this.textBoxDirectorySettings = new System.Windows.Forms.TextBox();
            this.panelDirectorySettings2 = new System.Windows.Forms.Panel();
            this.buttonExDirectorySettingsLog = new DalsaVio._Controls.ButtonEx();
            this.labelDirectorySettings = new System.Windows.Forms.Label();
            this.bitmapExDirectorySettings = new System.Windows.Forms.PictureBox();
            this.checkBoxLaunchConsole = new System.Windows.Forms.CheckBox();
            this.checkBoxMigrateConfiguration = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            this.panelPolicy.SuspendLayout();
            this.panelPolicy2.SuspendLayout();
            this.panelMaster.SuspendLayout();
            this.panelMaster2.SuspendLayout();
            this.panelTests.SuspendLayout();
            this.panelTests2.SuspendLayout();
            this.panelEnv.SuspendLayout();
            this.panelEnv2.SuspendLayout();
            this.panelDirectorySettings.SuspendLayout();
            this.panelDirectorySettings2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelConfAppliedTitle
            // 
            this.labelConfAppliedTitle.AutoSize = true;
            this.labelConfAppliedTitle.Location = new System.Drawing.Point(14, 10);
            this.labelConfAppliedTitle.Name = "labelConfAppliedTitle";
            this.labelConfAppliedTitle.Size = new System.Drawing.Size(114, 15);
            this.labelConfAppliedTitle.TabIndex = 0;
            this.labelConfAppliedTitle.Text = "__wiz_formStart_title";
            // 
            // labelConfAppliedMess
            // 
            this.labelConfAppliedMess.Location = new System.Drawing.Point(15, 38);
            this.labelConfAppliedMess.Name = "labelConfAppliedMess";
            this.labelConfAppliedMess.Size = new System.Drawing.Size(510, 22);
            this.labelConfAppliedMess.TabIndex = 1;
            this.labelConfAppliedMess.Text = "__wiz_conf_applied_mess";
            // 
            // labelCreateMaster
            // 
            this.labelCreateMaster.AutoSize = true;
            this.labelCreateMaster.Location = new System.Drawing.Point(26, 7);
            this.labelCreateMaster.Name = "labelCreateMaster";
            this.labelCreateMaster.Size = new System.Drawing.Size(112, 15);
            this.labelCreateMaster.TabIndex = 3;
            this.labelCreateMaster.Text = "__wiz_create_master";
            this.labelCreateMaster.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCreateTests
            // 
            this.labelCreateTests.AutoSize = true;
            this.labelCreateTests.Location = new System.Drawing.Point(26, 7);
            this.labelCreateTests.Name = "labelCreateTests";
            this.labelCreateTests.Size = new System.Drawing.Size(100, 15);
            this.labelCreateTests.TabIndex = 5;
            this.labelCreateTests.Text = "__wiz_create_tests";
            // 
            // labelResumeMess
            // 
            this.labelResumeMess.Location = new System.Drawing.Point(18, 265);
            this.labelResumeMess.Name = "labelResumeMess";
            this.labelResumeMess.Size = new System.Drawing.Size(507, 18);
            this.labelResumeMess.TabIndex = 9;
            this.labelResumeMess.Text = "gfdgdgfsd";
            // 
            // bitmapExBoxMaster
            // 
            this.bitmapExBoxMaster.Image = global::DalsaVio._Resources.Shared.generic_navigation_arrow_right;
            this.bitmapExBoxMaster.Location = new System.Drawing.Point(0, 3);
            this.bitmapExBoxMaster.Name = "bitmapExBoxMaster";
            this.bitmapExBoxMaster.Size = new System.Drawing.Size(19, 21);
            this.bitmapExBoxMaster.TabIndex = 12;
            this.bitmapExBoxMaster.Text = "bitmapExBox2";
            // 
            // bitmapExTests
            // 
            this.bitmapExTests.Image = global::DalsaVio._Resources.Shared.generic_navigation_arrow_right;
            this.bitmapExTests.Location = new System.Drawing.Point(0, 3);
            this.bitmapExTests.Name = "bitmapExTests";
            this.bitmapExTests.Size = new System.Drawing.Size(19, 21);
            this.bitmapExTests.TabIndex = 14;
            this.bitmapExTests.Text = "bitmapExBox4";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(14, 64);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(511, 23);
            this.progressBar.TabIndex = 17;
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(this.panelPolicy);
            this.panelMain.Controls.Add(this.panelPolicy2);
            this.panelMain.Controls.Add(this.panelMaster);
            this.panelMain.Controls.Add(this.panelMaster2);
            this.panelMain.Controls.Add(this.panelTests);
            this.panelMain.Controls.Add(this.panelTests2);
            this.panelMain.Controls.Add(this.panelEnv);
            this.panelMain.Controls.Add(this.panelEnv2);
            this.panelMain.Controls.Add(this.panelDirectorySettings);
            this.panelMain.Controls.Add(this.panelDirectorySettings2);
            this.panelMain.Location = new System.Drawing.Point(72, 102);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(407, 151);
            this.panelMain.TabIndex = 19;
            // 
            // panelPolicy
            // 
            this.panelPolicy.Controls.Add(this.textBoxPolicy);
            this.panelPolicy.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPolicy.Location = new System.Drawing.Point(0, 333);
            this.panelPolicy.Name = "panelPolicy";
            this.panelPolicy.Size = new System.Drawing.Size(390, 47);
            this.panelPolicy.TabIndex = 7;
            this.panelPolicy.Visible = false;
            // 
            // textBoxPolicy
            // 
            this.textBoxPolicy.BackColor = global::DalsaVio._Controls.Drawing.Colors.Control;
            this.textBoxPolicy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPolicy.Location = new System.Drawing.Point(0, 0);
            this.textBoxPolicy.Multiline = true;
            this.textBoxPolicy.Name = "textBoxPolicy";
            this.textBoxPolicy.ReadOnly = true;
            this.textBoxPolicy.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxPolicy.Size = new System.Drawing.Size(373, 40);
            this.textBoxPolicy.TabIndex = 0;
            // 
            // panelPolicy2
            // 
            this.panelPolicy2.Controls.Add(this.labelCreatePolicy);
            this.panelPolicy2.Controls.Add(this.buttonExPolicyLog);
            this.panelPolicy2.Controls.Add(this.bitmapExBoxPolicy);
            this.panelPolicy2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPolicy2.Location = new System.Drawing.Point(0, 304);
            this.panelPolicy2.Name = "panelPolicy2";
            this.panelPolicy2.Size = new System.Drawing.Size(390, 29);
            this.panelPolicy2.TabIndex = 6;
            // 
            // labelCreatePolicy
            // 
            this.labelCreatePolicy.AutoSize = true;
            this.labelCreatePolicy.Location = new System.Drawing.Point(26, 7);
            this.labelCreatePolicy.Name = "labelCreatePolicy";
            this.labelCreatePolicy.Size = new System.Drawing.Size(108, 15);
            this.labelCreatePolicy.TabIndex = 4;
            this.labelCreatePolicy.Text = "__wiz_create_policy";
            // 
            // buttonExPolicyLog
            // 
            this.buttonExPolicyLog.Location = new System.Drawing.Point(286, 3);
            this.buttonExPolicyLog.Name = "buttonExPolicyLog";
            this.buttonExPolicyLog.Size = new System.Drawing.Size(87, 21);
            this.buttonExPolicyLog.TabIndex = 0;
            this.buttonExPolicyLog.Text = "buttonEx3";
            this.buttonExPolicyLog.UseVisualStyleBackColor = true;
            this.buttonExPolicyLog.Click += new System.EventHandler(this.ButtonExPolicyLog_Click);
            // 
            // bitmapExBoxPolicy
            // 
            this.bitmapExBoxPolicy.Image = global::DalsaVio._Resources.Shared.generic_navigation_arrow_right;
            this.bitmapExBoxPolicy.Location = new System.Drawing.Point(0, 3);
            this.bitmapExBoxPolicy.Name = "bitmapExBoxPolicy";
            this.bitmapExBoxPolicy.Size = new System.Drawing.Size(19, 21);
            this.bitmapExBoxPolicy.TabIndex = 13;
            this.bitmapExBoxPolicy.Text = "bitmapExBox3";
            // 
            // panelMaster
            // 
            this.panelMaster.Controls.Add(this.textBoxMaster);
            this.panelMaster.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMaster.Location = new System.Drawing.Point(0, 257);
            this.panelMaster.Name = "panelMaster";
            this.panelMaster.Size = new System.Drawing.Size(390, 47);
            this.panelMaster.TabIndex = 5;
            this.panelMaster.Visible = false;
            // 
            // textBoxMaster
            // 
            this.textBoxMaster.BackColor = global::DalsaVio._Controls.Drawing.Colors.Control;
            this.textBoxMaster.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMaster.Location = new System.Drawing.Point(0, 0);
            this.textBoxMaster.Multiline = true;
            this.textBoxMaster.Name = "textBoxMaster";
            this.textBoxMaster.ReadOnly = true;
            this.textBoxMaster.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxMaster.Size = new System.Drawing.Size(373, 40);
            this.textBoxMaster.TabIndex = 0;
            // 
            // panelMaster2
            // 
            this.panelMaster2.Controls.Add(this.labelCreateMaster);
            this.panelMaster2.Controls.Add(this.buttonExMasterLog);
            this.panelMaster2.Controls.Add(this.bitmapExBoxMaster);
            this.panelMaster2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMaster2.Location = new System.Drawing.Point(0, 228);
            this.panelMaster2.Name = "panelMaster2";
            this.panelMaster2.Size = new System.Drawing.Size(390, 29);
            this.panelMaster2.TabIndex = 4;
            // 
            // buttonExMasterLog
            // 
            this.buttonExMasterLog.Location = new System.Drawing.Point(286, 3);
            this.buttonExMasterLog.Name = "buttonExMasterLog";
            this.buttonExMasterLog.Size = new System.Drawing.Size(87, 21);
            this.buttonExMasterLog.TabIndex = 0;
            this.buttonExMasterLog.Text = "buttonEx2";
            this.buttonExMasterLog.UseVisualStyleBackColor = true;
            this.buttonExMasterLog.Click += new System.EventHandler(this.ButtonExMasterLog_Click);
            // 
            // panelTests
            // 
            this.panelTests.Controls.Add(this.textBoxTests);
            this.panelTests.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTests.Location = new System.Drawing.Point(0, 181);
            this.panelTests.Name = "panelTests";
            this.panelTests.Size = new System.Drawing.Size(390, 47);
            this.panelTests.TabIndex = 9;
            this.panelTests.Visible = false;
            // 
            // textBoxTests
            // 
            this.textBoxTests.BackColor = global::DalsaVio._Controls.Drawing.Colors.Control;
            this.textBoxTests.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxTests.Location = new System.Drawing.Point(0, 0);
            this.textBoxTests.Multiline = true;
            this.textBoxTests.Name = "textBoxTests";
            this.textBoxTests.ReadOnly = true;
            this.textBoxTests.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxTests.Size = new System.Drawing.Size(373, 40);
            this.textBoxTests.TabIndex = 0;
            // 
            // panelTests2
            // 
            this.panelTests2.Controls.Add(this.buttonExTests);
            this.panelTests2.Controls.Add(this.labelCreateTests);
            this.panelTests2.Controls.Add(this.bitmapExTests);
            this.panelTests2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTests2.Location = new System.Drawing.Point(0, 152);
            this.panelTests2.Name = "panelTests2";
            this.panelTests2.Size = new System.Drawing.Size(390, 29);
            this.panelTests2.TabIndex = 8;
            // 
            // buttonExTests
            // 
            this.buttonExTests.Location = new System.Drawing.Point(286, 3);
            this.buttonExTests.Name = "buttonExTests";
            this.buttonExTests.Size = new System.Drawing.Size(87, 21);
            this.buttonExTests.TabIndex = 0;
            this.buttonExTests.Text = "buttonEx4";
            this.buttonExTests.UseVisualStyleBackColor = true;
            this.buttonExTests.Click += new System.EventHandler(this.ButtonExConfLog_Click);
            // 
            // panelEnv
            // 
            this.panelEnv.Controls.Add(this.textBoxEnv);
            this.panelEnv.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEnv.Location = new System.Drawing.Point(0, 105);
            this.panelEnv.Name = "panelEnv";
            this.panelEnv.Size = new System.Drawing.Size(390, 47);
            this.panelEnv.TabIndex = 3;
            this.panelEnv.Visible = false;
            // 
            // textBoxEnv
            // 
            this.textBoxEnv.BackColor = global::DalsaVio._Controls.Drawing.Colors.Control;
            this.textBoxEnv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEnv.Location = new System.Drawing.Point(0, 0);
            this.textBoxEnv.Multiline = true;
            this.textBoxEnv.Name = "textBoxEnv";
            this.textBoxEnv.ReadOnly = true;
            this.textBoxEnv.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxEnv.Size = new System.Drawing.Size(373, 40);
            this.textBoxEnv.TabIndex = 0;
            // 
            // panelEnv2
            // 
            this.panelEnv2.Controls.Add(this.labelCreateEnv);
            this.panelEnv2.Controls.Add(this.buttonExEnvLog);
            this.panelEnv2.Controls.Add(this.bitmapExBoxEnv);
            this.panelEnv2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEnv2.Location = new System.Drawing.Point(0, 76);
            this.panelEnv2.Name = "panelEnv2";
            this.panelEnv2.Size = new System.Drawing.Size(390, 29);
            this.panelEnv2.TabIndex = 2;
            // 
            // labelCreateEnv
            // 
            this.labelCreateEnv.AutoSize = true;
            this.labelCreateEnv.Location = new System.Drawing.Point(26, 7);
            this.labelCreateEnv.Name = "labelCreateEnv";
            this.labelCreateEnv.Size = new System.Drawing.Size(95, 15);
            this.labelCreateEnv.TabIndex = 2;
            this.labelCreateEnv.Text = "__wiz_create_env";
            this.labelCreateEnv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonExEnvLog
            // 
            this.buttonExEnvLog.Location = new System.Drawing.Point(286, 3);
            this.buttonExEnvLog.Name = "buttonExEnvLog";
            this.buttonExEnvLog.Size = new System.Drawing.Size(87, 21);
            this.buttonExEnvLog.TabIndex = 0;
            this.buttonExEnvLog.Text = "buttonEx1";
            this.buttonExEnvLog.UseVisualStyleBackColor = true;
            this.buttonExEnvLog.Click += new System.EventHandler(this.ButtonExEnvLog_Click);
            // 
            // bitmapExBoxEnv
            // 
            this.bitmapExBoxEnv.Image = global::DalsaVio._Resources.Shared.generic_navigation_arrow_right;
            this.bitmapExBoxEnv.Location = new System.Drawing.Point(0, 3);
            this.bitmapExBoxEnv.Name = "bitmapExBoxEnv";
            this.bitmapExBoxEnv.Size = new System.Drawing.Size(19, 21);
            this.bitmapExBoxEnv.TabIndex = 11;
            this.bitmapExBoxEnv.Text = "bitmapExBox1";
            // 
            // panelDirectorySettings
            // 
            this.panelDirectorySettings.Controls.Add(this.textBoxDirectorySettings);
            this.panelDirectorySettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDirectorySettings.Location = new System.Drawing.Point(0, 29);
            this.panelDirectorySettings.Name = "panelDirectorySettings";
            this.panelDirectorySettings.Size = new System.Drawing.Size(390, 47);
            this.panelDirectorySettings.TabIndex = 15;
            this.panelDirectorySettings.Visible = false;
            // 
            // textBoxDirectorySettings
            // 
            this.textBoxDirectorySettings.BackColor = global::DalsaVio._Controls.Drawing.Colors.Control;
            this.textBoxDirectorySettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDirectorySettings.Location = new System.Drawing.Point(0, 0);
            this.textBoxDirectorySettings.Multiline = true;
            this.textBoxDirectorySettings.Name = "textBoxDirectorySettings";
            this.textBoxDirectorySettings.ReadOnly = true;
            this.textBoxDirectorySettings.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxDirectorySettings.Size = new System.Drawing.Size(373, 40);
            this.textBoxDirectorySettings.TabIndex = 0;
            // 
            // panelDirectorySettings2
            // 
            this.panelDirectorySettings2.Controls.Add(this.buttonExDirectorySettingsLog);
            this.panelDirectorySettings2.Controls.Add(this.labelDirectorySettings);
            this.panelDirectorySettings2.Controls.Add(this.bitmapExDirectorySettings);
            this.panelDirectorySettings2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDirectorySettings2.Location = new System.Drawing.Point(0, 0);
            this.panelDirectorySettings2.Name = "panelDirectorySettings2";
            this.panelDirectorySettings2.Size = new System.Drawing.Size(390, 29);
            this.panelDirectorySettings2.TabIndex = 14;
            // 
            // buttonExDirectorySettingsLog
            // 
            this.buttonExDirectorySettingsLog.Location = new System.Drawing.Point(286, 3);
            this.buttonExDirectorySettingsLog.Name = "buttonExDirectorySettingsLog";
            this.buttonExDirectorySettingsLog.Size = new System.Drawing.Size(87, 21);
            this.buttonExDirectorySettingsLog.TabIndex = 0;
            this.buttonExDirectorySettingsLog.Text = "buttonEx6";
            this.buttonExDirectorySettingsLog.UseVisualStyleBackColor = true;
            this.buttonExDirectorySettingsLog.Click += new System.EventHandler(this.ButtonExDirectorySettingsLog_Click);
            // 
            // labelDirectorySettings
            // 
            this.labelDirectorySettings.AutoSize = true;
            this.labelDirectorySettings.Location = new System.Drawing.Point(26, 7);
            this.labelDirectorySettings.Name = "labelDirectorySettings";
            this.labelDirectorySettings.Size = new System.Drawing.Size(136, 15);
            this.labelDirectorySettings.TabIndex = 6;
            this.labelDirectorySettings.Text = "__wiz_dirrectory_settings";
            // 
            // bitmapExDirectorySettings
            // 
            this.bitmapExDirectorySettings.Image = global::DalsaVio._Resources.Shared.generic_navigation_arrow_right;
            this.bitmapExDirectorySettings.Location = new System.Drawing.Point(0, 3);
            this.bitmapExDirectorySettings.Name = "bitmapExDirectorySettings";
            this.bitmapExDirectorySettings.Size = new System.Drawing.Size(19, 21);
            this.bitmapExDirectorySettings.TabIndex = 16;
            this.bitmapExDirectorySettings.Text = "bitmapExBox6";
            // 
            // checkBoxLaunchConsole
            // 
            this.checkBoxLaunchConsole.AutoSize = true;
            this.checkBoxLaunchConsole.Checked = true;
            this.checkBoxLaunchConsole.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLaunchConsole.Location = new System.Drawing.Point(19, 312);
            this.checkBoxLaunchConsole.Name = "checkBoxLaunchConsole";
            this.checkBoxLaunchConsole.Size = new System.Drawing.Size(158, 19);
            this.checkBoxLaunchConsole.TabIndex = 20;
            this.checkBoxLaunchConsole.Text = "__wiz_launch_console_lbl";
            this.checkBoxLaunchConsole.UseVisualStyleBackColor = true;
            this.checkBoxLaunchConsole.CheckedChanged += new System.EventHandler(this.checkBoxLaunchConsole_CheckedChanged);
            // 
            // checkBoxMigrateConfiguration
            // 
            this.checkBoxMigrateConfiguration.AutoSize = true;
            this.checkBoxMigrateConfiguration.Location = new System.Drawing.Point(19, 290);
            this.checkBoxMigrateConfiguration.Name = "checkBoxMigrateConfiguration";
            this.checkBoxMigrateConfiguration.Size = new System.Drawing.Size(162, 19);
            this.checkBoxMigrateConfiguration.TabIndex = 21;
            this.checkBoxMigrateConfiguration.Text = "__wiz_migrate_policies_lbl";
            this.checkBoxMigrateConfiguration.UseVisualStyleBackColor = true;
            this.checkBoxMigrateConfiguration.Visible = false;
            this.checkBoxMigrateConfiguration.CheckedChanged += new System.EventHandler(this.checkBoxMigrateConfiguration_CheckedChanged);
            // 
            // FormApplyConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.checkBoxMigrateConfiguration);
            this.Controls.Add(this.checkBoxLaunchConsole);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelResumeMess);
            this.Controls.Add(this.labelConfAppliedMess);
            this.Controls.Add(this.labelConfAppliedTitle);
            this.Name = "FormApplyConf";
            this.Size = new System.Drawing.Size(541, 338);
            this.VisibleChanged += new System.EventHandler(this.FormApplyConf_VisibleChanged);
            this.panelMain.ResumeLayout(false);
            this.panelPolicy.ResumeLayout(false);
            this.panelPolicy.PerformLayout();
            this.panelPolicy2.ResumeLayout(false);
            this.panelPolicy2.PerformLayout();
            this.panelMaster.ResumeLayout(false);
            this.panelMaster.PerformLayout();
            this.panelMaster2.ResumeLayout(false);
            this.panelMaster2.PerformLayout();
            this.panelTests.ResumeLayout(false);
            this.panelTests.PerformLayout();
            this.panelTests2.ResumeLayout(false);
            this.panelTests2.PerformLayout();
            this.panelEnv.ResumeLayout(false);
            this.panelEnv.PerformLayout();
            this.panelEnv2.ResumeLayout(false);
            this.panelEnv2.PerformLayout();
            this.panelDirectorySettings.ResumeLayout(false);
            this.panelDirectorySettings.PerformLayout();
            this.panelDirectorySettings2.ResumeLayout(false);
            this.panelDirectorySettings2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Each step has a header panel (the "2" suffix) holding an icon, a label and a log button,
        /// followed by a hidden log panel with a read-only multiline text box. All are docked to
        /// the top inside panelMain.
        /// </summary>
        private Label labelConfAppliedTitle;
        private Label labelConfAppliedMess;
        private Label labelCreateMaster;
        private Label labelCreateTests;
        private Label labelResumeMess;
        private PictureBox bitmapExBoxMaster;
        private PictureBox bitmapExTests;
        private ProgressBar progressBar;
        private Panel panelMain;
        private Panel panelTests;
        private TextBox textBoxTests;
        private Panel panelTests2;
        private ButtonEx buttonExTests;
        private Panel panelPolicy;
        private TextBox textBoxPolicy;
        private Panel panelMaster;
        private TextBox textBoxMaster;
        private Panel panelMaster2;
        private ButtonEx buttonExMasterLog;
        /// <summary>
        /// Checked by default, so the console launches unless the user clears it.
        /// </summary>
        private CheckBox checkBoxLaunchConsole;
        private Panel panelDirectorySettings;
        private TextBox textBoxDirectorySettings;
        private Panel panelDirectorySettings2;
        private ButtonEx buttonExDirectorySettingsLog;
        private Label labelDirectorySettings;
        private PictureBox bitmapExDirectorySettings;
        private Panel panelPolicy2;
        private Label labelCreatePolicy;
        private ButtonEx buttonExPolicyLog;
        private PictureBox bitmapExBoxPolicy;
        private Panel panelEnv;
        private TextBox textBoxEnv;
        private Panel panelEnv2;
        private Label labelCreateEnv;
        private ButtonEx buttonExEnvLog;
        private PictureBox bitmapExBoxEnv;
        /// <summary>
        /// Hidden until Apply finds that the migration database exists.
        /// </summary>
        private CheckBox checkBoxMigrateConfiguration;

        #endregion
    }
}
