/*
 * Subclasses GpoCreateVm and fills it in its constructor with fixed sample data: six policy types,
 * each with a display name and a pack URI to an icon in the resource assembly, and two templates.
 * Nothing is loaded from a server or file.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoCreateVmDesignTime : GpoCreateVm
    {
        public GpoCreateVmDesignTime()
        {
            GpoTypeVm gpoTypeSecurity = new GpoTypeVm()
            {
                Name = "Sécurité",
                IconName = "/DalsaVio._Resources;component/policy/settings/security_policy.png"
            };
            PolicyTypes = new ObservableCollection<GpoTypeVm>()
            {
                gpoTypeSecurity,
                new GpoTypeVm()
                {
                    Name = "Script",
                    IconName = "/DalsaVio._Resources;component/policy/script/script.png"
                },
                new GpoTypeVm()
                {
                    Name = "Configuration du serveur",
                    IconName = "/DalsaVio._Resources;component/environment/server.png"
                },
                new GpoTypeVm()
                {
                    Name = "Configuration dynamique de l'agent",
                    IconName = "/DalsaVio._Resources;component/policy/settings/dynamic_policy.png"
                },
                new GpoTypeVm()
                {
                    Name = "Configuration statique de l'agent",
                    IconName = "/DalsaVio._Resources;component/policy/settings/static_policy.png"
                },
                new GpoTypeVm()
                {
                    Name = "Chiffrement",
                    IconName = "/DalsaVio._Resources;component/policy/settings/encryption_policy.png"
                }
            };
            // The selection is the same instance held in PolicyTypes, so a view comparing by
            // reference finds it in the list.
            SelectedPolicyType = gpoTypeSecurity;

            PolicyTemplates = new ObservableCollection<GpoTemplateVm>()
            {
                new GpoTemplateVm()
                {
                    // Both templates reuse the security type's icon path rather than having their
                    // own.
                    Name = "Politique vide",
                    IconName = gpoTypeSecurity.IconName
                },
                new GpoTemplateVm()
                {
                    Name = "Politique anti malware",
                    IconName = gpoTypeSecurity.IconName
                }
            };
            // First() needs the collection just built to be non-empty; with the two templates
            // above it selects the first one.
            SelectedPolicyTemplate = PolicyTemplates.First();
        }
    }
}
