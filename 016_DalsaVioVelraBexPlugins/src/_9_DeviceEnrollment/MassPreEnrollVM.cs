/*
 * View-model state for a bulk pre-enrollment import. It holds the chosen file path, the progress
 * value and step text, the current import state, a collection of import messages, and four
 * commands for a view to bind to. Messages and the commands are plain settable properties and are
 * not created here.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.WpfUI.Infrastructure;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment {
    public class MassPreEnrollVM : ViewModelBase<MassPreEnrollVM> {
        public enum EState {
            Initial,
            ImportingFile,
            ImportSucceeded,
            ImportFailed
        }

        private string filePath;
        private double processingProgress;
        private string processingStep;
        private EState state;

        public string FilePath { get => filePath; set => SetField(ref filePath, value); }
        public double ProcessingProgress { get => processingProgress; set => SetField(ref processingProgress, value); }
        public string ProcessingStep { get => processingStep; set => SetField(ref processingStep, value); }
        /// <summary>
        /// CanChangeFilePath has no backing field, so setting State also signals it as changed.
        /// Moving to ImportingFile turns it false, and any other state turns it true.
        /// </summary>
        public EState State { get => state; set { SetField(ref state, value); OnPropertyChanged(nameof(CanChangeFilePath)); } }
        public bool CanChangeFilePath => State != EState.ImportingFile;
        public ObservableCollection<ImportMessage> Messages { get; set; }
        public ICommand BrowseForFileCommand { get; set; }
        public ICommand ImportFileCommand { get; set; }
        public ICommand CancelImportCommand { get; set; }
        public ICommand CloseCommand { get; set; }
    }
}
