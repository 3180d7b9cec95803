/*
 * Runs a modal WPF dialog that bulk pre-enrolls devices from a file chosen by the user, through
 * the injected enrollment service. StartMassPreEnroll builds the window and view model and wires
 * four relay commands, then shows the window modally. The commands' Can* predicates all read
 * vm.State, so the state decides which buttons work at each moment. ImportFile reads the file on a
 * worker thread, stamps every record with the current administrator and one UTC time, then
 * pre-enrolls them. The cancellation source and the importSucceeded flag are shared between the
 * import, cancel and close commands, and Close hands importSucceeded back as the dialog result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using DalsaVio.Extensions;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using DalsaVio._Types;
using Windows = System.Windows;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.IO;
using DalsaVio.VelraBex.Services;


namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    public class DeviceMassPreEnrollController
    {
        public DeviceMassPreEnrollController(IDeviceEnrollmentSrv deviceEnrollSrv)
        {
            this.deviceEnrollSrv = deviceEnrollSrv;
        }


        /// <summary>
        /// Resolves to true only when the dialog ends with DialogResult true, which Close sets from
        /// importSucceeded.
        /// </summary>
        public async Task<bool> StartMassPreEnroll()
        {
            var importWindow = new MassPreEnrollWindow
            {
                ShowInTaskbar = false
            };

            var vm = new MassPreEnrollVM
            {
                State = MassPreEnrollVM.EState.Initial,
                Messages = new System.Collections.ObjectModel.ObservableCollection<ImportMessage>()
            };
            vm.BrowseForFileCommand = new RelayCommandVm<MassPreEnrollVM>(vm, BrowseForFile, CanBrowseForFile);
            vm.ImportFileCommand = new RelayCommandVm<MassPreEnrollVM>(vm, ImportFile, CanImportFile);
            vm.CancelImportCommand = new RelayCommandVm<MassPreEnrollVM>(vm, CancelImport, CanCancelImport);
            vm.CloseCommand = new RelayCommandVm<MassPreEnrollVM>(vm, v => Close(v, importWindow), CanClose);
            importWindow.DataContext = vm;

            var windowHelper = new WindowInteropHelper(importWindow);
            // The dialog is parented to the handle of the last entry in the WinForms OpenForms
            // collection; Last throws if no form is open.
            windowHelper.Owner = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last().Handle;

            // ShowDialog runs on the current thread's dispatcher and returns only after Close sets
            // DialogResult or the window is closed.
            return await Dispatcher.CurrentDispatcher
                .InvokeAsync(() => importWindow.ShowDialog() == true);
        }


        #region BrowseForFile

        private void BrowseForFile(MassPreEnrollVM vm)
        {
            string filePath;

            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = Messages
                    .GetString("__massPreEnrollWindow_openFileFilter", true);

                if (dlg.ShowDialog() != DialogResult.OK) return;
                filePath = dlg.FileName;
            }

            vm.FilePath = filePath;
        }

        /// <summary>
        /// Browsing is allowed before an import and after one has ended, but not while the file is
        /// being imported.
        /// </summary>
        private bool CanBrowseForFile(MassPreEnrollVM vm)
        {
            return vm.State == MassPreEnrollVM.EState.Initial
                || vm.State == MassPreEnrollVM.EState.ImportSucceeded
                || vm.State == MassPreEnrollVM.EState.ImportFailed;
        }

        #endregion BrowseForFile


        #region ImportFile

        /// <summary>
        /// Used only to jump to the failure path; the errors that explain the failure are already
        /// in vm.Messages.
        /// </summary>
        private class ImportFileFailedException : ApplicationException { }

        /// <summary>
        /// This is async void, so the catch blocks below handle every failure. The guard is
        /// repeated because the command may run without its CanExecute being checked.
        /// </summary>
        private async void ImportFile(MassPreEnrollVM vm)
        {
            if (!CanImportFile(vm))
                return;

            // A new source is made for each import, and CancelImport cancels whichever one was
            // created last.
            cancellationSource = new CancellationTokenSource();
            CancellationToken cancelToken = cancellationSource.Token;

            vm.Messages.Clear();
            vm.State = MassPreEnrollVM.EState.ImportingFile;
            vm.ProcessingStep = Messages.GetString("__massPreEnroll_progress_readingFile", true);

            // The dispatcher is captured on the UI thread so that the error callback, which runs
            // inside Task.Run, can add messages on that thread.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

            try
            {
                // File reading fills the first 70% of the bar; a reported fraction of 0.5 shows as
                // 0.35.
                var progressWithMessage = new Progress<Tuple<double, string>>(t => {
                    vm.ProcessingProgress = t.Item1 * 0.7d;
                    vm.ProcessingStep = t.Item2;
                });

                IList<DeviceEnrollment> enrollments = await Task.Run(() =>
                    deviceEnrollSrv.ReadPreEnrollmentFile(
                        new FileInfo(vm.FilePath),
                        err => dispatcher.Invoke(() => vm.Messages.Add(err)),
                        progressWithMessage,
                        cancelToken));

                // A null result or any error logged while reading ends the import without
                // pre-enrolling anything.
                if (enrollments == null)
                    throw new ImportFileFailedException();

                if (vm.Messages.Any(m => m.Type == ImportMessage.EType.Error))
                    throw new ImportFileFailedException();

                User currentAdmin = deviceEnrollSrv.GetAdministrator();
                if (currentAdmin == null)
                {
                    vm.Messages.Add(new ImportMessage(
                        ImportMessage.EType.Error,
                        Messages.GetString("__massPreEnroll_error_adminNotFound", true)));
                    // This exception goes to the general catch, which adds a generic error after
                    // the admin-not-found message.
                    throw new DalsaVioException("this.deviceEnrollSrv.GetAdministrator() returned null");
                }

                // One timestamp is taken so all records in the batch share the same date.
                DateTime now = DateTime.UtcNow;
                enrollments.ForEach(e =>
                {
                    e.Date = now;
                    e.AdministratorDisplayName = currentAdmin.Display;
                    e.AdministratorId = currentAdmin.Id;
                });

                int preEnrolledKeysCount = 0;
                // Pre-enrolling fills the last 30% of the bar; 50 of 200 done gives 0.7 + 0.25 *
                // 0.3 = 0.775.
                var progress = new Progress<int>(x =>
                {
                    preEnrolledKeysCount = x;
                    vm.ProcessingStep = string.Format(Messages.GetString("__massPreEnroll_progress_preEnrolling", true), x, enrollments.Count);
                    vm.ProcessingProgress = 0.7d + ((double)x / enrollments.Count) * 0.3d;
                });

                vm.ProcessingStep = Messages.GetString("__massPreEnroll_progress_preEnrolling", true);
                // The service result is kept so that Close can report it as the dialog result.
                importSucceeded = await Task.Run(() => 
                    deviceEnrollSrv.PreEnroll(enrollments, progress, cancelToken));

                vm.ProcessingStep = string.Format(Messages.GetString("__massPreEnroll_progress_importFinished", true),
                    cancelToken.IsCancellationRequested ? 0 : preEnrolledKeysCount,
                    vm.Messages
                        .Where(m => m.Type == ImportMessage.EType.Warning)
                        .GroupBy(m => m.LineNumber)
                        .Count());

                vm.ProcessingProgress = 1d;
                // Cancellation is detected here after PreEnroll has returned, and the run is then
                // shown as failed.
                if (cancelToken.IsCancellationRequested)
                {
                    vm.State = MassPreEnrollVM.EState.ImportFailed;
                    vm.Messages.Add(new ImportMessage(
                        ImportMessage.EType.Error,
                        Messages.GetString("__massPreEnroll_progress_cancelledByUser", true)));
                }
                else
                {
                    vm.State = MassPreEnrollVM.EState.ImportSucceeded;
                    // Other parts of the server are notified only after a successful, uncancelled
                    // import.
                    Server.NotifyServerRessourcesChange();
                }

            }
            catch (ImportFileFailedException)
            {
                vm.State = MassPreEnrollVM.EState.ImportFailed;
                vm.ProcessingStep = Messages.GetString("__massPreEnroll_error_generic", true);
                vm.ProcessingProgress = 1d;
            }
            catch (Exception exc)
            {
                // Unexpected failures are logged, and the user sees only a generic error line.
                vm.Messages.Add(new ImportMessage(
                    ImportMessage.EType.Error,
                    Messages.GetString("__massPreEnroll_error_generic", true)));

                Logger.OutputRelease("DeviceMassPreEnrollController.ImportFile: failed, exc == {0}", exc);
                vm.State = MassPreEnrollVM.EState.ImportFailed;
                vm.ProcessingStep = "";
                vm.ProcessingProgress = 1d;
            }

            // This makes WPF query CanExecute again so the buttons match the new State; otherwise
            // they may not update until the next input.
            CommandManager.InvalidateRequerySuggested();
        }

        private bool CanImportFile(MassPreEnrollVM vm)
        {
            return vm.State != MassPreEnrollVM.EState.ImportingFile
                && !string.IsNullOrWhiteSpace(vm.FilePath);
        }

        #endregion ImportFile


        #region Close

        private void Close(MassPreEnrollVM vm, Windows.Window window)
        {
            if (!CanClose(vm))
                return;

            // Setting DialogResult closes the modal window and becomes the value that ShowDialog
            // returns in StartMassPreEnroll.
            window.DialogResult = importSucceeded;
        }

        private bool CanClose(MassPreEnrollVM vm)
        {
            return vm.State != MassPreEnrollVM.EState.ImportingFile;
        }

        #endregion Close


        #region CancelImport

        private void CancelImport(MassPreEnrollVM vm)
        {
            if (!CanCancelImport(vm))
                return;

            // The null-conditional call does nothing if no import has started yet.
            cancellationSource?.Cancel();
        }

        private bool CanCancelImport(MassPreEnrollVM vm)
        {
            return vm.State == MassPreEnrollVM.EState.ImportingFile;
        }

        #endregion Cancel


        private IDeviceEnrollmentSrv deviceEnrollSrv = null;
        /// <summary>
        /// Replaced at the start of each import and read by CancelImport.
        /// </summary>
        private CancellationTokenSource cancellationSource = null;
        /// <summary>
        /// Holds the result of the last PreEnroll call that finished, and is returned as the dialog
        /// result.
        /// </summary>
        private bool importSucceeded = false;
    }
}
