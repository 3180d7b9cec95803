/*
 * Describes one GPO file offered for import: its full path, source name, type and icon, plus an
 * import name that validation requires to be non-blank.
 */
using System.Linq.Expressions;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using DalsaVio.VelraBex.WpfUI.Infrastructure.Commanding;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoFileInfoVm : ViewModelBase<GpoFileInfoVm>
    {
        public GpoFileInfoVm()
        {
            // ImportName is an auto-property, so this class raises no change notification when it
            // is set.
            AddValidationFor(m => m.ImportName, Rules.IsNotWhiteSpace, "__gpo_error_nameMustBeFilled");
        }

        public string FullPath { get; set; }

        public string SourceName { get; set; }

        public GpoType GpoType { get; set; }

        public string GpoTypeName { get; set; }

        public string ImportName { get; set; }

        public string IconName { get; set; }
    }

}
