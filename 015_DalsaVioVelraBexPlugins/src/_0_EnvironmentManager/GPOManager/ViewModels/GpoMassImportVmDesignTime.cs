/*
 * Replaces the queued-file list with one fixed sample entry, a security-policy file with sample
 * names and the security icon, so the list is populated without any file being added.
 */
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.WpfUI;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using System.Collections.ObjectModel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoMassImportVmDesignTime : GpoMassImportVm
    {
        public GpoMassImportVmDesignTime()
        {
            FilesToImport = new ObservableCollection<GpoFileInfoVm>()
            {
                new GpoFileInfoVm
                {
                    GpoType = GpoType.SecurityPolicy,
                    ImportName = "Test",
                    IconName = "/DalsaVio._Resources;component/policy/settings/security_policy.png",
                    GpoTypeName = "Sécurité",
                    SourceName = "Test",
                    
                },
            };
        }
    }
}
