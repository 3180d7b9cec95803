/*
 * Keeps the list of files queued for a mass GPO import, which starts empty, plus add, remove and
 * import commands set from outside and an IsDirty flag that starts false.
 */
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoMassImportVm : ViewModelBase<GpoMassImportVm>
    {
        public ObservableCollection<GpoFileInfoVm> FilesToImport { get; set; } = new ObservableCollection<GpoFileInfoVm>();

        public ICommand AddFileToImportCommand { get; set; }
        public ICommand RemoveFileToImportCommand { get; set; }
        public ICommand ImportFilesCommand { get; set; }

        public bool IsDirty { get; set; } = false;
    }
}
