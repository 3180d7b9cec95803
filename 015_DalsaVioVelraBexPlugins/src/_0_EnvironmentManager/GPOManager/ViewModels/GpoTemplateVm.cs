/*
 * Describes one GPO template by name, path and icon; IsDefaultEmptyTemplate starts false unless
 * set.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoTemplateVm
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public string IconName { get; set; }
        public bool IsDefaultEmptyTemplate { get; set; } = false;
    }
}
