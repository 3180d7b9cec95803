/*
 * Plain data holders for rule groups and the sets that contain them: a group has a name, a path
 * and a selection flag, and a set has a name, a SetType and its groups. All are auto-properties
 * that bypass the base view model.
 */
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using System.Collections.ObjectModel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    /// <summary>
    /// Rule group DTO
    /// </summary>
    public class GpoRuleGroupVm : ViewModelBase<GpoRuleGroupVm>
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public bool IsSelected { get; set; }
    }


    /// <summary>
    /// Rule group set DTO
    /// </summary>
    public class GpoRuleGroupSetVm : ViewModelBase<GpoRuleGroupSetVm>
    {
        /// <summary>
        /// An unset Type is Applicative, the first member.
        /// </summary>
        public enum SetType
        {
            Applicative,
            Network,
            Misc,
        };

        public string Name { get; set; }
        public SetType Type { get; set; }
        public ObservableCollection<GpoRuleGroupVm> RuleGroups { get; set; }
    }
}
