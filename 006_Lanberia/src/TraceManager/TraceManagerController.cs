/*
 * Runs a diagnostic trace session from a WPF window. StartApplication builds the view model, with
 * commands gated by the Can* predicates, shows the window, loads saved properties, then calls
 * InitLanberia to restore any session carried across an elevation restart or a reboot. StartTrace
 * starts the ETW session through SrService and the PSR and netsh captures through Utils. It
 * records its progress in TraceProperties flags (IsSessionRunning, MustStartAtBoot,
 * DidStartAtBoot, IsPsrRunning, IsNetshTraceRunning) and saves a CurrentSession config so a later
 * launch can resume. StopTrace undoes these steps and hands the view model to
 * TraceResultController to collect and zip the results; failures during start, stop or init go
 * through CleanTraceSession.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using Lanberia.Common;
using Lanberia.Localization;
using Lanberia.SrService;
using Lanberia.GUI;
using System.Windows.Controls;
using DalsaVio.VelraBex.WpfUI.Infrastructure;

namespace Lanberia.TraceManager
{
    /// <summary>
    /// Owns the SrService client, the view model and the window; the Can* methods are passed as the
    /// can-execute predicates of the RelayCommands built in StartApplication.
    /// </summary>
    public class TraceManagerController
    {
        private readonly Log _log = Log.Instance;

        /// <summary>
        /// Created once in the constructor and reused for every ETW start, stop and status query.
        /// </summary>
        private readonly SrService.SrService _srService;
        private MainVM _viewModel;
        private MainWindow _window;

        /// <summary>
        /// Config path from the command line; it chooses which properties file is loaded and is
        /// passed on, quoted, to the elevated instance by PrivilegeElevation.
        /// </summary>
        private string _argConfigFileName;

        /// <summary>
        /// MainWindow controller.
        /// </summary>
        public TraceManagerController()
        {
            _srService = new SrService.SrService();
        }

        /// <summary>
        /// The window is shown before properties load and before InitLanberia, so the elevation
        /// prompt or restored state appears over a visible window.
        /// </summary>
        public void StartApplication(string configFileName = null)
        {
            _argConfigFileName = configFileName;
            // NetshTraceChecked and RunAsAdmin start out as the current elevation state, before
            // any properties file is loaded into this view model.
            _viewModel = new MainVM
            {
                CurrentStateMessage = Message.Get("sessionStateDefault"),
                StartTypesAvailable = new List<SessionProperties.SessionStartEnum>
                {
                    SessionProperties.SessionStartEnum.Now,
                    SessionProperties.SessionStartEnum.Boot,
                    SessionProperties.SessionStartEnum.BootAndNow
                },
                NetshTraceChecked = Utils.IsAdmin(),
                RunAsAdmin = Utils.IsAdmin(),
                StartType = SessionProperties.SessionStartEnum.Now,
                StartCommand = new RelayCommand(StartTrace, CanStartTracing),
                StopCommand = new RelayCommand(StopTrace, CanStopTracing),
                SaveCommand = new RelayCommand(SaveProperties, CanSaveProperties),
                AdminCommand = new RelayCommand(PrivilegeElevation, CanBecomeAdmin),
                Notifications = new ObservableCollection<NotificationVM>()
            };

            // The window receives this controller, and it must be shown before InitLanberia can
            // display confirmations or notifications over it.
            _window = new MainWindow(this);
            _window.DataContext = _viewModel;
            _window.Show();

            // An explicit config file takes precedence; otherwise the Auto config type is loaded.
            if (!string.IsNullOrEmpty(_argConfigFileName))
            {
                TraceProperties.LoadProperties(_viewModel, _argConfigFileName);
            }
            else
            {
                TraceProperties.LoadProperties(_viewModel, TraceProperties.ConfigFileType.Auto);
            }

            // Runs last because it reads the loaded options (RunAsAdmin, PsrChecked,
            // NetshTraceChecked) and may relaunch elevated and shut this instance down.
            InitLanberia();
        }

        /// <summary>
        /// Enabled only while idle and when at least one option is checked; for example,
        /// IpConfigChecked alone enables it, and StartTrace then finalizes at once without any
        /// session.
        /// </summary>
        bool CanStartTracing()
        {
            return !_viewModel.IsRunning &&
                   (_viewModel.CategoryDeviceChecked ||
                    _viewModel.CategoryEncryptionChecked ||
                    _viewModel.CategoryNetworkChecked ||
                    _viewModel.CategorySystemChecked ||
                    _viewModel.CategorySesLogsChecked ||
                    _viewModel.IpConfigChecked ||
                    _viewModel.MSinfo32Checked ||
                    _viewModel.RoutePrintChecked ||
                    _viewModel.PsrChecked ||
                    _viewModel.NetshTraceChecked);
        }

        bool CanStopTracing()
        {
            return _viewModel.IsRunning;
        }

        /// <summary>
        /// Offered only while idle and not elevated, because elevation replaces this process.
        /// </summary>
        bool CanBecomeAdmin()
        {
            return !_viewModel.IsRunning &&
                   !Utils.IsAdmin();
        }

        bool CanSaveProperties()
        {
            return !_viewModel.IsRunning;
        }

        /// <summary>
        /// The four WPP categories are the options that need the SrService ETW session; SesLogs is
        /// left out because it only copies files during finalization.
        /// </summary>
        private bool OneOrMoreWppChecked
        {
            get
            {
                return (_viewModel.CategoryDeviceChecked ||
                        _viewModel.CategoryEncryptionChecked ||
                        _viewModel.CategoryNetworkChecked ||
                        _viewModel.CategorySystemChecked);
            }
        }

        private bool BootOrBootNowChecked
        {
            get { return (_viewModel.StartType == SessionProperties.SessionStartEnum.Boot || _viewModel.StartType == SessionProperties.SessionStartEnum.BootAndNow); }
        }

        /// <summary>
        /// Called after a failed elevation; netsh capture is switched on by default only for an
        /// elevated process.
        /// </summary>
        private void FeaturesToDisableIfNotAdmin()
        {
            _viewModel.NetshTraceChecked = false;
        }

        public void StartTrace()
        {
            try
            {
                // Wipes and recreates the temp result tree first, so the captures started below
                // write into an empty folder.
                EnsureResultDirectoryExists();

                // With no live capture selected, only the one-shot collectors (ipconfig, route
                // print, msinfo32, logs) apply, so results are gathered and saved at once and
                // IsRunning is never set.
                if (!OneOrMoreWppChecked && !_viewModel.PsrChecked && !_viewModel.NetshTraceChecked)
                {
                    TraceResultController res = new TraceResultController(_viewModel);
                    res.FinalizeTraceSession();
                    return;
                }

                // Set before the PSR confirmation, and every early exit below resets it.
                _viewModel.IsRunning = true;

                // Let's warn user that Psr captures only user actions
                if (_viewModel.PsrChecked && !_viewModel.RunAsAdmin && !_window.ShowConfirmWarning(Message.Get("warningPsrNotAdmin")))
                {
                    _viewModel.IsRunning = false;
                    return;
                }

                // A Boot-only start launches nothing now; PSR and netsh are started by
                // InitLanberia after the reboot.
                if (_viewModel.StartType == SessionProperties.SessionStartEnum.Now ||
                    _viewModel.StartType == SessionProperties.SessionStartEnum.BootAndNow)
                {
                    _viewModel.CurrentStateMessage = Message.Get("sessionStateRunning");

                    // start Psr trace
                    if (_viewModel.PsrChecked)
                    {
                        StartPsrTrace(false);
                    }

                    // start Netsh trace
                    if (_viewModel.NetshTraceChecked)
                    {
                        StartNetshTrace(false);
                    }

                    // StopTrace stops PSR and netsh and finalizes results only when this flag is
                    // set, so a Boot-only start leaves it clear.
                    TraceProperties.IsSessionRunning = true;
                }

                // The ETW session is requested for every start type; StartSesTrace accepts a
                // WillStartAtBoot reply as well as Success.
                if (OneOrMoreWppChecked)
                {
                    StartSesTrace();
                }

                // RunOnceAtBoot makes this tool start at next logon; MustStartAtBoot is how
                // InitLanberia tells that launch apart.
                if (BootOrBootNowChecked)
                {
                    Utils.RunOnceAtBoot();
                    TraceProperties.MustStartAtBoot = true;

                    // Alert user only if the session will have to start at next boot.
                    if (_viewModel.StartType == SessionProperties.SessionStartEnum.Boot)
                    {
                        _viewModel.CurrentStateMessage = Message.Get("sessionStateBootStart");
                        _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgBoxWillStartAtBoot")));
                    }
                }

                // Saved as the current session so that InitLanberia, after a restart or reboot,
                // restores the running state.
                TraceProperties.SaveProperties(_viewModel, TraceProperties.ConfigFileType.CurrentSession);
            }
            catch (Exception e)
            {
                // Tears down whatever did start, so a partial start (for example PSR running, then
                // netsh failing) leaves no capture behind.
                CleanTraceSession();
                _log.Add($"TraceManagerController!StartTrace()", e);
                _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("msgBoxStartError")));
            }
        }

        /// <summary>
        /// Stops the ETW session, then clears the boot registration, then stops PSR and netsh, and
        /// only then finalizes, so captures are closed before they are collected and zipped.
        /// </summary>
        public void StopTrace()
        {
            try
            {
                if (OneOrMoreWppChecked)
                {
                    StopSesTrace();
                }

                // Cancels a pending boot start by removing the RunOnce entry, even if no capture
                // is running yet.
                if (TraceProperties.MustStartAtBoot)
                {
                    TraceProperties.MustStartAtBoot = false;
                    Utils.DeleteRunOnceAtBoot();

                    // Alert user only if the session was supposed to start at next boot.
                    if (_viewModel.StartType == SessionProperties.SessionStartEnum.Boot)
                    {
                        _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgBoxWillStartAtBootCanceled")));
                    }
                }

                if (TraceProperties.IsSessionRunning)
                {
                    // Stop Psr trace
                    if (_viewModel.PsrChecked)
                    {
                        StopPsrTrace();
                    }

                    // Stop netsh Trace
                    if (_viewModel.NetshTraceChecked)
                    {
                        StopNetshTrace();
                    }

                    TraceResultController res = new TraceResultController(_viewModel);
                    res.FinalizeTraceSession();
                    // The CurrentSession file is deleted once results are saved, so the next
                    // launch does not resume a finished session.
                    TraceProperties.DeleteCurrentPropertiesFile();
                }

                // These resets run whether or not a live session existed, for example after
                // cancelling a Boot-only start.
                _viewModel.IsRunning = false;
                _viewModel.CurrentStateMessage = Message.Get("sessionStateDefault");
                TraceProperties.IsSessionRunning = false;
                TraceProperties.DidStartAtBoot = false;
            }
            catch (Exception e)
            {
                CleanTraceSession();
                _log.Add($"TraceManagerController!StartTrace() : error", e);
                _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("msgBoxStopError")));
            }
        }

        /// <summary>
        /// Sends properties built from the view model, then queries the status to confirm. A null
        /// reply, a non-Success start, or a status other than Success or WillStartAtBoot clears
        /// IsRunning and throws, which StartTrace turns into cleanup plus an error notification.
        /// </summary>
        private void StartSesTrace()
        {
            var res = _srService.StartEtwTrace(TraceProperties.CreateSessionProperties(_viewModel));
            if (res == null)
            {
                _viewModel.IsRunning = false;
                throw new TraceManagerException("TraceManagerController!StartSesTrace() : error, no message received.");
            }

            if (res.StatusCode != SrResponse.EStatusCode.Success)
            {
                _viewModel.IsRunning = false;
                throw new TraceManagerException(
                    $"TraceManagerController!StartSesTrace() : error, bad status code : {res}");
            }

            res = _srService.IsSessionStarted();
            if (res.StatusCode == SrResponse.EStatusCode.Success)
            {
                _log.Add("Session trace started !", Log.Level.Info);
            }
            else if (res.StatusCode == SrResponse.EStatusCode.WillStartAtBoot)
            {
                _log.Add("Session trace will start at boot.", Log.Level.Info);
            }
            else
            {
                _viewModel.IsRunning = false;
                throw new TraceManagerException(
                    $"TraceManagerController!StartSesTrace() : error, bad status code : {res}");
            }
        }

        private void StopSesTrace()
        {
            var res = _srService.StopEtwTrace();
            if (res == null)
            {
                throw new TraceManagerException("TraceManagerController!StopSesTrace() : error, no message received.");
            }

            // SessionNotStarted means a boot-scheduled session was cancelled before it ran, and it
            // counts as a normal stop.
            if (res.StatusCode == SrResponse.EStatusCode.SessionNotStarted)
            {
                _log.Add("Tracing session at startup canceled", Log.Level.Info);
                return;
            }

            if (res.StatusCode != SrResponse.EStatusCode.Success)
            {
                throw new TraceManagerException(
                    $"TraceManagerController!StopSesTrace() : error, bad status code : {res}");
            }

            // Data is decoded as ASCII only to log the returned file path; it is not used further
            // here.
            var dataString = System.Text.Encoding.ASCII.GetString(res.Data);
            _log.Add($"File path received : {dataString}", Log.Level.Info);

            // After a successful stop the service must report SessionNotStarted; any other status
            // is treated as a failed stop.
            res = _srService.IsSessionStarted();
            if (res.StatusCode != SrResponse.EStatusCode.SessionNotStarted)
            {
                throw new TraceManagerException(
                    $"TraceManagerController!StopSesTrace() : error, bad status code : {res}");
            }

            _log.Add("Session trace stopped !", Log.Level.Info);
        }

        /// <summary>
        /// startedAtBoot is true when resumed by InitLanberia, so the BootAndNow notice shows only
        /// on the first manual start.
        /// </summary>
        private void StartPsrTrace(bool startedAtBoot = false)
        {
            // Output goes under the Windows subfolder of the temp result tree, which the zip step
            // collects.
            string fileName = Utils.GetUniqueFileName(Path.Combine(TraceResultController.ResultWinDirPath, TraceResultController.PsrOutputFileName));

            Utils.StartPsr(fileName);
            // OnExit checks this flag to ask before PSR is stopped on close or elevation.
            TraceProperties.IsPsrRunning = true;

            _log.Add("Psr session trace started.", Log.Level.Info);

            if (_viewModel.StartType == SessionProperties.SessionStartEnum.BootAndNow && !startedAtBoot)
            {
                _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgWarningPsrBootAndNow")));
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so StopTrace and CleanTraceSession still go on to netsh
        /// and finalization.
        /// </summary>
        private void StopPsrTrace()
        {
            try
            {
                Utils.StopPsr();
                TraceProperties.IsPsrRunning = false;

                _log.Add("Psr trace session stopped !", Log.Level.Info);
            }
            catch (Exception e)
            {
                _log.Add($"TraceManagerController!StopPsrTrace()", e);
            }
        }

        private void StartNetshTrace(bool startedAtBoot = false)
        {
            string outputFileName = Utils.GetUniqueFileName(Path.Combine(TraceResultController.ResultWinDirPath, TraceResultController.NetshTraceOutputFileName));

            // A nonzero return from the netsh launch is a failure that propagates to the caller's
            // catch.
            if (Utils.StartNetshTrace(outputFileName) != 0)
            {
                throw new TraceManagerException($"TraceManagerController!StartNetshTrace() : error, Couldn't launch netsh trace !");
            }
            TraceProperties.IsNetshTraceRunning = true;
            _log.Add("Netsh trace session started.", Log.Level.Info);

            if (_viewModel.StartType == SessionProperties.SessionStartEnum.Boot && !startedAtBoot)
            {
                _log.Add("Netsh trace session will start at boot.", Log.Level.Info);
            }
        }

        private void StopNetshTrace()
        {
            try
            {
                // Unlike starting, a failed stop is logged and swallowed here, and
                // IsNetshTraceRunning stays set.
                if (Utils.StopNetshTrace() != 0)
                {
                    throw new TraceManagerException($"TraceManagerController!StopNetshTrace() : error, Couldn't stop netsh trace !");
                }
                TraceProperties.IsNetshTraceRunning = false;

                _log.Add("Netsh trace session stopped !", Log.Level.Info);
            }
            catch (Exception e)
            {
                _log.Add($"TraceManagerController!StopNetshTrace()", e);
            }
        }

        /// <summary>
        /// Restores this launch's state from TraceProperties and SrService. If the process is not
        /// elevated but RunAsAdmin is set, it relaunches elevated and returns; the new instance
        /// runs this again and, being admin, continues.
        /// </summary>
        private void InitLanberia()
        {
            try
            {
                if (!Utils.IsAdmin())
                {
                    if (_viewModel.RunAsAdmin)
                    {
                        PrivilegeElevation();
                        return;
                    }
                }
                else
                {
                    _viewModel.RunAsAdmin = true;
                }

                _viewModel.IsPanelOpen = TraceProperties.PanelOpen;

                // If MustStartAtBoot is set and the RunOnce entry is gone, this launch is treated
                // as the post-reboot start: DidStartAtBoot is set and the pending flag cleared. If
                // the entry still exists, both flags stay as they are.
                if (TraceProperties.MustStartAtBoot)
                {

                    if (!Utils.LanberiaRunOnceRegKeyExists())
                    {
                        // Tracing session startup
                        TraceProperties.DidStartAtBoot = true;
                        TraceProperties.MustStartAtBoot = false;
                    }
                }

                // On resume PSR is always relaunched; netsh is relaunched only after a boot, and
                // otherwise only marked as running.
                if (TraceProperties.IsSessionRunning || TraceProperties.DidStartAtBoot)
                {
                    // Start Psr trace
                    if (_viewModel.PsrChecked)
                    {
                        StartPsrTrace(true);
                    }

                    // Start netsh trace
                    if (_viewModel.NetshTraceChecked)
                    {
                        if (TraceProperties.DidStartAtBoot)
                            StartNetshTrace(true);
                        else
                            TraceProperties.IsNetshTraceRunning = true;
                    }

                    _viewModel.IsRunning = true;
                    _viewModel.CurrentStateMessage = Message.Get("sessionStateRunning");
                    TraceProperties.IsSessionRunning = true;
                }
                else if (TraceProperties.MustStartAtBoot)
                {
                    _viewModel.IsRunning = true;
                    _viewModel.CurrentStateMessage = Message.Get("sessionStateBootStart");
                }

                // The service's own state is applied last: an active or boot-scheduled ETW session
                // marks the UI as running even if no saved properties said so.
                var res = _srService.IsSessionStarted();
                if (res == null)
                {
                    throw new TraceManagerException("TraceManagerController!InitLanberia() : error, no message received.");
                }

                if (res.StatusCode == SrResponse.EStatusCode.Success)
                {
                    _viewModel.IsRunning = true;
                    _viewModel.CurrentStateMessage = Message.Get("sessionStateRunning");
                    TraceProperties.IsSessionRunning = true;
                }
                else if (res.StatusCode == SrResponse.EStatusCode.WillStartAtBoot)
                {
                    _viewModel.IsRunning = true;
                    _viewModel.CurrentStateMessage = Message.Get("sessionStateBootStart");
                }

                // The CurrentSession file is used once: after its state is applied it is deleted,
                // and StartTrace or OnExit write it again when needed.
                if (TraceProperties.CurrentConfigFileExists)
                {
                    TraceProperties.DeleteCurrentPropertiesFile();
                }

                // We must reset the state of the panel
                TraceProperties.PanelOpen = false;
            }
            catch (SrServiceException e)
            {
                // Can't connect to the service
                CleanTraceSession();
                // SrServiceException gets its own log message, but the user sees the same init
                // error as for any other failure.
                _log.Add($"TraceManagerController!InitLanberia() : error, can't connect to SrService.", e);
                _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("msgBoxLanberiaInitError")));
            }
            catch (Exception e)
            {
                CleanTraceSession();
                _log.Add($"TraceManagerController!InitLanberia() : error while initiating Lanberia : {e}", Log.Level.Error);
                _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("msgBoxLanberiaInitError")));
            }
        }

        /// <summary>
        /// Writes the User config type, which is separate from the CurrentSession file used to
        /// carry state across restarts.
        /// </summary>
        public void SaveProperties()
        {
            TraceProperties.SaveProperties(_viewModel, TraceProperties.ConfigFileType.User);

            // Alert user.
            _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgBoxPropSaved")));
        }

        private void EnsureResultDirectoryExists()
        {
            TraceResultController.PrepareResultDirectory();
        }

        /// <summary>
        /// Returning false vetoes closing when the user declines to stop PSR. The state is saved as
        /// CurrentSession only if a session is live or a boot start is pending; an idle exit writes
        /// nothing.
        /// </summary>
        public bool OnExit()
        {
            // trying to stop psr before stopping sesTrace, since this one will close the explorer
            if (TraceProperties.IsPsrRunning)
            {
                if (!_window.ShowConfirmWarning(Message.Get("msgBoxWarningStopPsr")))
                {
                    return false;
                }
                StopPsrTrace();
            }

            // saving session state
            if (TraceProperties.IsSessionRunning ||
                (BootOrBootNowChecked &&
                 TraceProperties.MustStartAtBoot))
            {
                TraceProperties.SaveProperties(_viewModel, TraceProperties.ConfigFileType.CurrentSession);
            }

            return true;
        }

        /// <summary>
        /// Teardown that keeps going where it can: the ETW stop reply is not checked, and PSR and
        /// netsh stops swallow their own errors. An exception from any other step skips the
        /// remaining steps and is only logged.
        /// </summary>
        private void CleanTraceSession()
        {
            try
            {
                _log.Add("Trying to clean the session...", Log.Level.Info);
                TraceProperties.DeleteCurrentPropertiesFile();

                if (OneOrMoreWppChecked)
                {
                    _srService.StopEtwTrace();
                }

                if (_viewModel.PsrChecked)
                {
                    StopPsrTrace();
                }

                if (_viewModel.NetshTraceChecked)
                {
                    StopNetshTrace();
                }

                _viewModel.IsRunning = false;
                TraceProperties.InitializeRegistryKeysWithDefaultValues();

                if (Utils.LanberiaRunOnceRegKeyExists())
                {
                    Utils.DeleteRunOnceAtBoot();
                }
            }
            catch (Exception e)
            {
                _log.Add($"TraceManagerController!CleanTraceSession() : Cannot stop trace", e);
            }
        }

        /// <summary>
        /// Hands the state to an elevated copy of the executable: OnExit may stop PSR (after
        /// asking) and save, PanelOpen is set so InitLanberia in the new instance reopens the
        /// panel, and CurrentSession is saved again to include that flag. On success this instance
        /// shuts down.
        /// </summary>
        public void PrivilegeElevation()
        {
            try
            {
                OnExit();
                TraceProperties.PanelOpen = true;

                TraceProperties.SaveProperties(_viewModel, TraceProperties.ConfigFileType.CurrentSession);

                // Get file path of the current executable.
                FileInfo fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);

                var processInfo = new ProcessStartInfo(fileInfo.FullName);
                // The runas verb raises the elevation prompt; a declined prompt throws, which the
                // catch below handles.
                processInfo.Verb = "runas";

                if (!string.IsNullOrEmpty(_argConfigFileName))
                {
                    // Quoted so that a path containing spaces arrives as one argument.
                    processInfo.Arguments = "\"" + _argConfigFileName + "\"";
                }

                // Try to launch the elevated instance.
                using (Process.Start(processInfo))
                {
                }

                // and close current one.
                Application.Current.Shutdown();

                return;
            }
            catch (Exception e)
            {
                // The exception is fired if the admin rights cannot be grant (for example, if user clicks on "no", or if he doesn't have admin rights..)
                CleanTraceSession();
                // Back to non-admin mode: netsh is unchecked, and clearing RunAsAdmin makes
                // StartTrace show the PSR non-admin warning.
                FeaturesToDisableIfNotAdmin();
                _viewModel.RunAsAdmin = false;
                _log.Add("TraceManagerController!PrivilegeElevation() error", e);
                _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Error, Message.Get("MsgBoxPrivilegeElevationError")));
            }
        }

    }

    /// <summary>
    /// Thrown for failed SrService replies, failed netsh launches and finalization errors; the
    /// controller's catch blocks turn it into cleanup plus a notification.
    /// </summary>
    [Serializable]
    internal class TraceManagerException : Exception
    {
        public TraceManagerException()
        {
        }

        public TraceManagerException(string message) : base(message)
        {
        }

        public TraceManagerException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
