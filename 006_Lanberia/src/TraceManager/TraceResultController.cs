/*
 * Builds the result archive for a trace session in a temp folder tree, zips it and asks the user
 * where to save it. PrepareResultDirectory must run before captures start, because it wipes and
 * recreates the tree that the PSR and netsh outputs and the collectors write into.
 * FinalizeTraceSession then runs the checked one-shot tools, copies the module list and logs,
 * records a user comment, zips the tree and moves the zip to the chosen path. The view model
 * supplies both the option flags and the notification list, and failures are logged and rethrown
 * as TraceManagerException.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using Lanberia.Common;
using Lanberia.Localization;
using Microsoft.Win32;
using Lanberia.GUI;

namespace Lanberia.TraceManager
{
    internal class TraceResultController
    {
        internal const string ResultTmpDirName = "Lanberia_diagnostic_tmp";
        internal const string ResultWindowsDirName = "Windows";
        internal const string ResultSesDirName = "Product";
        internal const string LogSesDirName = "log";
        internal const string IpConfigResultFileName = "ipconfig.txt";
        internal const string RoutePrintResultFileName = "routes.txt";
        internal const string MSinfo32ResultFileName = "MSinfo32.nfo";
        internal const string ModuleFileName = "modules.txt";

        /// <summary>
        /// Only the default name offered in the save dialog; the zip is first built in the temp
        /// directory under the tmp folder's name.
        /// </summary>
        internal const string ResultFileName = "Lanberia_diagnostic.zip";
        internal const string CommentFileName = "comment.txt";
        internal const string LogInstallFileName = "install.log";
        internal const string LogSrServiceFileName = "SRService.log";

        internal const string PsrOutputFileName = "psr.zip";
        internal const string NetshTraceOutputFileName = "network.etl";
        internal const string CabFileOutputFileName = "network.cab";

        /// <summary>
        /// Layout: the root holds comment.txt and this tool's log, Windows holds OS tool output and
        /// captures, and Product holds the module list and product logs.
        /// </summary>
        internal static readonly string ResultDirPath = Path.Combine(Path.GetTempPath(), ResultTmpDirName);
        internal static readonly string ResultWinDirPath = Path.Combine(ResultDirPath, ResultWindowsDirName);
        internal static readonly string ResultSesDirPath = Path.Combine(ResultDirPath, ResultSesDirName);

        private readonly Log _log = Log.Instance;

        private readonly MainVM _viewModel;

        public TraceResultController(MainVM viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// Main function called when trace is stopped.
        /// </summary>
        public void FinalizeTraceSession()
        {
            // The collectors run first, then the cab check, module list, comment and log copy, and
            // zipping comes last so the archive contains everything.
            try
            {
                if (_viewModel.IpConfigChecked)
                {
                    ExecIpConfig();
                }
                if (_viewModel.RoutePrintChecked)
                {
                    ExecRoutePrint();
                }
                if (_viewModel.MSinfo32Checked)
                {
                    ExecMSinfo32();
                }
                if (_viewModel.CategorySesLogsChecked)
                {
                    RetrieveSesLogs();
                }
                // When netsh ran, network.cab is deleted unless the cab option is on; if the
                // option is on and the file is missing, the user is notified and finalization goes
                // on.
                if (_viewModel.CabFileChecked == false && _viewModel.NetshTraceChecked)
                {
                    // Removal of network.cab
                    string netShTraceFileNameCab = Path.Combine(ResultWinDirPath, CabFileOutputFileName);
                    if (File.Exists(netShTraceFileNameCab))
                        File.Delete(netShTraceFileNameCab);
                }
                else if (_viewModel.CabFileChecked == true && _viewModel.NetshTraceChecked)
                {
                    if (!File.Exists(Path.Combine(ResultWinDirPath, CabFileOutputFileName)))
                    {
                        _log.Add("The cab file is missing, the network trace session handled by netsh trace command may have been stopped abnormally.", Log.Level.Warning);
                        _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgBoxCabFileMissing")));
                    }
                }
                // These three steps run on every finalize, and AskForComment blocks on a modal
                // dialog before the zip is built.
                CopyModulesList();
                AskForComment();
                RetrieveLanberiaLogFile();

                // Finally we zip the result folder in order to save it.
                var zipFileName = $"{ResultTmpDirName}.zip";
                // The zip is built outside the folder being zipped, so it cannot end up inside its
                // own archive.
                var zipFilePath = Path.Combine(Path.GetTempPath(), zipFileName);
                var zipFileNameDst = ZipAndSaveResult(zipFilePath);

                // Null from a cancelled save dialog leaves the temp zip in place and reports the
                // session as aborted; otherwise any file already at the target is replaced by
                // moving the temp zip there.
                if (!String.IsNullOrEmpty(zipFileNameDst))
                {
                    if (File.Exists(zipFileNameDst))
                        File.Delete(zipFileNameDst);

                    File.Move(zipFilePath, zipFileNameDst);
                    _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgBoxSessionSuccess")));
                }
                else
                {
                    _viewModel.Notifications.Add(new NotificationVM(NotificationVM.EType.Information, Message.Get("msgBoxSessionAborted")));
                }
            }
            catch (Exception e)
            {
                _log.Add("Error during finalization.", e);
                // The original exception is kept as InnerException; the controller's catch then
                // runs CleanTraceSession.
                throw new TraceManagerException("TraceResultController!FinalizeTraceSession() error.", e);
            }
        }

        private string GetResultDirPath()
        {
            return Path.Combine(Path.GetTempPath(), ResultTmpDirName);
        }
        
        /// <summary>
        /// Exec Ipconfig utilitary tool.
        /// </summary>
        private void ExecIpConfig()
        {
            var fileName = Path.Combine(ResultWinDirPath, IpConfigResultFileName);
            Utils.ExecIpConfig(fileName);
            _log.Add($"Result of Ipconfig : {fileName}", Log.Level.Info);
        }

        /// <summary>
        /// Exec Route Print utilitary tool.
        /// </summary>
        private void ExecRoutePrint()
        {
            var fileName = Path.Combine(ResultWinDirPath, RoutePrintResultFileName);
            Utils.ExecRoutePrint(fileName);
            _log.Add($"Result of Route print : {fileName}", Log.Level.Info);
        }

        /// <summary>
        /// Exec MSinfo32 system information utility tool
        /// </summary>
        private void ExecMSinfo32()
        {
            var fileName = Path.Combine(ResultWinDirPath, MSinfo32ResultFileName);
            Utils.ExecMSinfo32(fileName);
            _log.Add($"Result of Msinfo32 : {fileName}", Log.Level.Info);
        }

        /// <summary>
        /// Copy the file which contains all installed modules.
        /// </summary>
        private void CopyModulesList()
        {
            // Get file path of the current executable.
            FileInfo fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);
            // modules.txt is read from the executable's directory and overwrites any copy already
            // in Product.
            var sourceFileName = Path.Combine(fileInfo.DirectoryName, ModuleFileName);
            var destFileName = Path.Combine(ResultSesDirPath, ModuleFileName);

            if (File.Exists(sourceFileName))
            {
                File.Copy(sourceFileName, destFileName, true);
                _log.Add($"Copied {sourceFileName} to {destFileName}", Log.Level.Info);
            }
            else
                _log.Add($"Couldn't copy modules file list, the file doesn't exist ! Path : {sourceFileName}", Log.Level.Error);
        }

        private void AskForComment()
        {
            var comment = "";

            // Comment popup
            var commentDialog = new CommentDialog();
            // Cancelling the dialog still writes an empty comment.txt, so the file is always in
            // the archive.
            if (commentDialog.ShowDialog() == true)
            {
                comment = commentDialog.Comment.Text;
            }

            File.WriteAllText(Path.Combine(ResultDirPath, CommentFileName), comment);
        }
        
        /// <summary>
        /// Zip the folder containing all the results.
        /// </summary>
        /// <param name="zipFileNameDst">Path of the Zip file created.</param>
        /// <returns>path of the zip file.</returns>
        private string ZipAndSaveResult(string zipFileNameDst)
        {
            FileInfo fileInfo = new FileInfo(zipFileNameDst);

            // CreateFromDirectory throws if the destination file already exists, so an earlier zip
            // is deleted first.
            if (File.Exists(zipFileNameDst))
                File.Delete(zipFileNameDst);

            // With includeBaseDirectory false, the Windows and Product folders and the root files
            // sit at the top level of the archive.
            ZipFile.CreateFromDirectory(ResultDirPath, zipFileNameDst, CompressionLevel.Optimal, false);

            // Ask where to save the result file (zip)
            SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = ResultFileName,
                DefaultExt = "zip",
                Filter = $"{Message.Get("SaveFileDialog_ZipFile")}|*.zip|{Message.Get("SaveFileDialog_AllFiles")}|*.*"
            };

            // Display SaveFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Only the chosen path is returned; FinalizeTraceSession performs the move.
            if (result == true)
                return dlg.FileName;
            else
                return null;
        }

        /// <summary>
        /// Copy logs files of the driver.
        /// </summary>
        private void RetrieveSesLogs()
        {
            // Get file path of the current executable.
            FileInfo fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);

            // Product/log receives install.log, SRService.log and the top-level files of the log
            // folder next to the executable; subfolders are not copied.
            var destinationDir = Path.Combine(ResultSesDirPath, LogSesDirName);
            Directory.CreateDirectory(destinationDir);
            var destinationInstallLog = Path.Combine(destinationDir, LogInstallFileName);
            var destinationSrServiceLog = Path.Combine(destinationDir, LogSrServiceFileName);

            var sourceDir = fileInfo.DirectoryName;
            var sourceInstallLog = Path.Combine(sourceDir, LogInstallFileName);
            var sourceSrServiceLog = Path.Combine(sourceDir, LogSrServiceFileName);

            // A missing source file is logged as an error and does not stop finalization.
            if (File.Exists(sourceInstallLog))
                File.Copy(sourceInstallLog, destinationInstallLog);
            else
                _log.Add(
                    $"Couldn't copy the install log file, the file doesn't exist ! Path : {sourceInstallLog}",
                    Log.Level.Error);

            if (File.Exists(sourceSrServiceLog))
                File.Copy(sourceSrServiceLog, destinationSrServiceLog);
            else
                _log.Add(
                    $"Couldn't copy the SrService log file, the file doesn't exist ! Path : {sourceSrServiceLog}",
                    Log.Level.Error);

            // A missing log folder next to the executable is logged and skipped.
            var sourceLogDir = Path.Combine(sourceDir, LogSesDirName);
            if (!Directory.Exists(sourceLogDir))
            {
                _log.Add(
                    $"Couldn't copy the log folder, the folder doesn't exist ! Path : {sourceLogDir}",
                    Log.Level.Error);
                return;
            }
            foreach (var file in Directory.GetFiles(sourceLogDir))
            {
                var fi = new FileInfo(file);
                var destFile = Path.Combine(destinationDir, fi.Name);
                File.Copy(file, destFile);
            }
        }

        /// <summary>
        /// Copy Lanberia log file.
        /// </summary>
        private void RetrieveLanberiaLogFile()
        {
            // Copied only if the log file exists, into the root of the result tree.
            if (File.Exists(Log.LogFilePath))
            {
                File.Copy(Log.LogFilePath, Path.Combine(ResultDirPath, Log.LogFileName));
            }
        }

        // Delete all tmp files from previous launch
        public static void PrepareResultDirectory()
        {
            try
            {
                // The recursive delete clears an earlier session's output, so the archive holds
                // only this run.
                if (Directory.Exists(ResultDirPath))
                {
                    Directory.Delete(ResultDirPath, true);
                }

                Directory.CreateDirectory(ResultDirPath);
                Directory.CreateDirectory(ResultWinDirPath);
                Directory.CreateDirectory(ResultSesDirPath);
                Log.Instance.Add($"Init tmp directory path : {ResultDirPath}", Log.Level.Info);
            }
            catch (Exception e)
            {
                Log.Instance.Add("Error creating result directory.", e);
                // Rethrown so StartTrace aborts before any capture starts.
                throw new TraceManagerException("TraceResultController!PrepareResultDirectory() error.", e);
            }

        }
    }
}
