using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    /// <summary>
    /// Page view model listing rule-group sets that can be imported into CurrentGpo.
    /// </summary>
    public class GpoLoadRuleGroupsVm : ViewModelBase<GpoLoadRuleGroupsVm>
    {
        /// <summary>
        /// Replacing the whole collection raises no change notification; only item changes inside
        /// it are observed.
        /// </summary>
        public ObservableCollection<GpoRuleGroupSetVm> RuleGroupSets { get; set; }

        public ICommand ImportCommand { get; set; }

        /// <summary>
        /// The GPO to which the rule groups must be imported (the current imported GPO)
        /// </summary>
        public SKGpo CurrentGpo { get; set; }
    }
}
