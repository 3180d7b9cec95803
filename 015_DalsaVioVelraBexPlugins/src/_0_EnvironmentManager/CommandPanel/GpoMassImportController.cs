/*
 * Shows a modal dialog where the user picks several files and gives each one a name, then creates
 * and fills a new GPO for each listed file when the user confirms. MassImport creates the window
 * and binds it to a view model built in CreateViewModel. That view model's commands call back into
 * this controller and hold the same window. AddFileToImport adds rows to the shared FilesToImport
 * list and attaches name rules to each row. ImportFiles runs ImportFile on every row, refreshes
 * the node accessor if one exists, and closes the dialog with a true result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.Views;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    public class GpoMassImportController
    {

        /// <summary>
        /// Builds a pack URI to an icon named after the enum value's text, so each GPO type needs a
        /// matching PNG. InvariantCulture keeps the text the same under any current culture.
        /// </summary>
        private static string GetIconPath(Types.GpoType gpoType)
        {
            return
                string.Format(
                    CultureInfo.InvariantCulture, "pack://application:,,,/DalsaVio.VelraBex.WpfUI;component/Images/Icons/GpoTypes/{0}.png",
                    gpoType);
        }

        private GpoMassImportVm CreateViewModel(Window window)
        {
            var gpoImportVm = new GpoMassImportVm();

            gpoImportVm.AddFileToImportCommand = new RelayCommandVm<GpoMassImportVm>(gpoImportVm, vm => AddFileToImport(vm, window));

            // CanImportFiles decides when this command is available, so it stays disabled while
            // the list is empty or any row is invalid.
            gpoImportVm.ImportFilesCommand = new RelayCommandVm<GpoMassImportVm>(gpoImportVm, vm => ImportFiles(vm, window), CanImportFiles);

            gpoImportVm.RemoveFileToImportCommand =
                new RelayCommandVmArg<GpoMassImportVm, GpoFileInfoVm>(gpoImportVm, RemoveFileToImport);

            // The list is valid only when every row is valid, so one bad name blocks the whole
            // import. An empty list passes this rule, but CanImportFiles still requires at least
            // one row.
            gpoImportVm.AddValidationFor(m=>m.FilesToImport, files => files.All(f => f.IsValid), "");
            
            return gpoImportVm;
        }

        private void ImportFiles(GpoMassImportVm viewModel, Window window)
        {

            if(!viewModel.IsValid)
                return;
            
            viewModel.FilesToImport.ForEach(ImportFile);
            ControllerFactory.GetInstance<INodeAccessor>()?.Refresh();

            // Setting DialogResult closes the modal window and ends the ShowDialog call in
            // MassImport.
            window.DialogResult = true;
        }



        private void ImportFile(GpoFileInfoVm viewModel)
        {
            // The GPO is created under the user-edited name before any content goes into it. A
            // null result skips this file without a message.
            var gpo = Gpo.CreateGpo(Core.Instance.CurrentEnvironment, viewModel.GpoType, viewModel.ImportName, EGpoSpecialAttributes.None);

            if (gpo == null)
                return;

            // The success message is logged only when the import returns true. A false result logs
            // nothing here.
            if (ControllerFactory.GetInstance<GpoImportController>().ImportFileIntoGpo(new FileInfo(viewModel.FullPath), gpo))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_import_succeeded__"), eMessageSeverity.Info);
            }
        }

        private bool CanImportFiles(GpoMassImportVm viewModel)
        {
            return viewModel.IsValid && viewModel.FilesToImport.Count > 0;
        }

        private void RemoveFileToImport(GpoMassImportVm viewModel, GpoFileInfoVm file)
        {
            viewModel.FilesToImport.Remove(file);
        }


        private void AddFileToImport(GpoMassImportVm viewModel, Window window)
        {

            List<FileInfo> fileToAdds =null;

            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scep;*.sczp");
                openFileDialog.Multiselect = true;

                // If the picker is cancelled before anything was added, the whole dialog closes
                // with a false result. Once rows exist, cancelling only returns to the list.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    if (!viewModel.IsDirty)
                    {
                        window.DialogResult = false;
                    }
                    return;
                }

                fileToAdds = openFileDialog.FileNames.Select(fn => new FileInfo(fn)).ToList();
            }

            // Drops files whose full path is already listed. The comparison is exact, so the same
            // path in different letter case counts as new.
            fileToAdds = fileToAdds.Where(fi => !viewModel.FilesToImport.Any(gfi => gfi.FullPath == fi.FullName)).ToList();


            var fileInfos = fileToAdds.Select((fileInfo) =>
            {
                // Missing files and files of unrecognised format are reported and then removed by
                // the null filter below. An unrecognised format also shows one message box per
                // file.
                if (!fileInfo.Exists)
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("__gpo_error_fileDoesNotExist", fileInfo.FullName), eMessageSeverity.Error);
                    return null;
                }

                if (!Gpo.GetGpoTypeAndName(fileInfo, out GpoType gpoType, out string gpoName))
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("invalid format"), eMessageSeverity.Error);
                    MessageBoxes.ShowErrorOK_NoTranslate(null, Messages.GetString("invalid format"));
                    return null;
                }


                // The default name is the file name without its last extension, so "a.b.sczp"
                // becomes "a.b". It is kept as SourceName too.
                string importName = Path.GetFileNameWithoutExtension(fileInfo.Name);
                return new GpoFileInfoVm
                {
                    FullPath = fileInfo.FullName,
                    IconName = GetIconPath(gpoType),
                    ImportName = importName,
                    GpoType = gpoType,
                    GpoTypeName = GpoName.GetLocalized(gpoType),
                    SourceName = importName,
                };
            }).Where(x => x != null).ToList();
            
            foreach (var gfi in fileInfos)
            {
                // Compares the candidate, ignoring case, with every other row's current name and
                // with existing GPO names. Renaming one row therefore changes whether the others
                // are unique.
                Func<string, bool> isUnique = s => viewModel.FilesToImport.Where(f => f != gfi).All(f => string.Compare(f.ImportName, s, StringComparison.OrdinalIgnoreCase) != 0) && !Gpo.DoesNameExists(s);

                // IsGpoNameValid runs a second time only to get ErrorReason for the message.
                gfi.AddValidationFor(m => m.ImportName, s => (bool)Gpo.IsGpoNameValid(s), s => string.Format(Messages.GetString("__gpo_error_invalidChars"), Gpo.IsGpoNameValid(s).ErrorReason));
                gfi.AddValidationFor(m => m.ImportName, isUnique, "__gpo_error_nameAlreadyExists");

                viewModel.FilesToImport.Add(gfi);
            }

            // Set even when every picked file was filtered out, so a later cancel keeps the dialog
            // open.
            viewModel.IsDirty = true;
        }


        public void MassImport()
        {
            var window = new MassImportGpoWindow { ShowInTaskbar = false };
            var viewModel = CreateViewModel(window);

            window.DataContext = viewModel;

            // Gives the WPF window the last open Forms window as its owner, so the dialog stays in
            // front of it.
            var wih = new WindowInteropHelper(window) { Owner = Application.OpenForms.Cast<Form>().Last().Handle };

            window.ShowDialog();
        }
    }
}
