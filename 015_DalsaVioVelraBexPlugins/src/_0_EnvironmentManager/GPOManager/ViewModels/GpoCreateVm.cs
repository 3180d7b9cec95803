/*
 * Holds the state for creating a new policy: its name, chosen type and chosen template, picked
 * from the PolicyTypes and PolicyTemplates lists. The constructor adds a rule that the name must
 * not be blank. Changing the selected type also refreshes PolicyTemplateSelectionEnabled, so
 * templates can only be chosen for a security policy type. DoCreatePolicy puts the form back to
 * its starting values.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using DalsaVio.VelraBex.WpfUI.Infrastructure.Commanding;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoCreateVm : ViewModelBase<GpoCreateVm>
    {
        #region Members

        private string newPolicyName;
        public GpoTypeVm selectedPolicyType;
        public GpoTemplateVm selectedPolicyTemplate;

        #endregion Members

        #region Constructors

        public GpoCreateVm()
        {
            newPolicyName = "";
            // The name starts empty, so this rule fails until the user types a non-blank name.
            AddValidationFor(m => m.NewPolicyName, Rules.IsNotWhiteSpace, "__gpo_error_nameMustBeFilled");
        }

        #endregion Constructors

        #region Properties

        public string NewPolicyName
        { 
            get { return newPolicyName; }
            set { SetField(ref newPolicyName, value); }
        }

        public ObservableCollection<GpoTypeVm> PolicyTypes { get; set; }

        public ObservableCollection<GpoTemplateVm> PolicyTemplates { get; set; }

        public GpoTypeVm SelectedPolicyType
        {
            get { return selectedPolicyType; }
            set 
            { 
                SetField(ref selectedPolicyType, value);

                // PolicyTemplateSelectionEnabled depends on SelectedPolicyType, so its change is
                // raised here; otherwise controls bound to it would stay enabled or disabled for
                // the previous type.
                OnPropertyChanged(() => PolicyTemplateSelectionEnabled);
            }
        }

        public GpoTemplateVm SelectedPolicyTemplate
        {
            get { return selectedPolicyTemplate; }
            set { SetField(ref selectedPolicyTemplate, value); }
        }

        public ICommand CreatePolicyCommand { get; set; }

        #endregion Properties

        #region Commands

        private void DoCreatePolicy()
        {
            NewPolicyName = "";
            // Both lists must be set and non-empty, since First throws on an empty sequence.
            SelectedPolicyType = PolicyTypes.First();
            SelectedPolicyTemplate = PolicyTemplates.First();
        }

        private bool CanCreatePolicy()
        {
            // A name like "   " counts as empty, so the command stays unavailable.
            return !string.IsNullOrWhiteSpace(NewPolicyName);
        }

        public bool PolicyTemplateSelectionEnabled
        {
            get
            {
                // With no type selected this returns false.
                return SelectedPolicyType != null && SelectedPolicyType.Type == GpoType.SecurityPolicy;
            }
        }

        #endregion Commands
    }
}
