/*
 * Holds the state of a page that imports policy settings into CurrentGpo: the available templates
 * and the chosen one, the commands a view binds to, and the selected file as both a display name
 * and a full path. SelectedPolicyTemplate, SelectedFileName, CustomFileSelected and
 * CustomFileChosen write through SetField of the base view model, while the other properties are
 * plain auto-properties.
 */
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using DalsaVio.VelraBex.Types;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoLoadVm : ViewModelBase<GpoLoadVm>
    {
        public ObservableCollection<GpoTemplateVm> PolicyTemplates { get; set; }
        public GpoTemplateVm selectedPolicyTemplate;
        public GpoTemplateVm SelectedPolicyTemplate
        {
            get { return selectedPolicyTemplate; }
            set { SetField(ref selectedPolicyTemplate, value); }
        }
        
        /// <summary>
        /// The GPO to which the policy settings must be imported (the current imported GPO)
        /// </summary>
        public SKGpo CurrentGpo { get; set; }

        /// <summary>
        /// The commands are assigned from outside and stay null until then.
        /// </summary>
        public ICommand SelectFileCommand { get; set; }
        public ICommand ClearFileCommand { get; set; }
        public ICommand ImportCommand { get; set; }

        public string selectedFileName;
        public string SelectedFileName
        {
            get { return selectedFileName; }
            set { SetField(ref selectedFileName, value); }
        }

        public string SelectedFileFullPath { get; set; }

        private bool customFileSelected;
        public bool CustomFileSelected
        {
            get
            {
                return customFileSelected;
            }
            set
            {
                SetField(ref customFileSelected, value);
            }
        }

        private bool customFileChosen;
        public bool CustomFileChosen
        {
            get
            {
                return customFileChosen;
            }
            set
            {
                SetField(ref customFileChosen, value);
            }
        }
    }
}
