/*
 * Pairs a GPO type with the display name and icon name used to list it.
 */
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoTypeVm
    {
        public GpoType Type { get; set; }

        public string Name { get; set; }

        public string IconName { get; set; }
    }
}
