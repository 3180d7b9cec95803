using DalsaVio.VelraBex.WpfUI.Infrastructure;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    /// <summary>
    /// View model of the import dialog, holding one child view model for each of its two pages.
    /// </summary>
    public class GpoImportVm : ViewModelBase<GpoImportVm>
    {
        public GpoImportVm()
        { }

        //View models for the 2 pages of this dialog window

        public GpoLoadVm LoadVm { get; set; }

        /// <summary>
        /// Second page, where rule groups are picked for import.
        /// </summary>
        public GpoLoadRuleGroupsVm LoadRuleGroupsVm { get; set; }
    }
}
