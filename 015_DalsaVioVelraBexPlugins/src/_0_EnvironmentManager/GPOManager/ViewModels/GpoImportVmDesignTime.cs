/*
 * Subclasses GpoImportVm and fills both page view models with fixed sample data in its
 * constructor. The load page gets two templates, a preselected template and a placeholder file
 * name; the rule-group page gets three sets holding four, one and one rule groups. Nothing is read
 * from a file or server.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels
{
    public class GpoImportVmDesignTime : GpoImportVm
    {
        public GpoImportVmDesignTime()
        {
            LoadVm = new GpoLoadVm()
            {
                PolicyTemplates = new ObservableCollection<GpoTemplateVm>()
                {
                    new GpoTemplateVm()
                    {
                        Name = "Politique vide",
                        IconName = "/DalsaVio._Resources;component/policy/settings/security_policy.png"
                    },
                    new GpoTemplateVm()
                    {
                        Name = "Politique anti malware",
                        IconName = "/DalsaVio._Resources;component/policy/settings/security_policy.png"
                    }
                }
            };
            // Set after the object initializer because it reads PolicyTemplates, which exists only
            // once the initializer has run.
            LoadVm.SelectedPolicyTemplate = LoadVm.PolicyTemplates.First();
            // This is display text, not a path; SelectedFileFullPath stays unset.
            LoadVm.SelectedFileName = "(Aucun fichier sélectionné)";

            // Only names are filled: each set keeps its default Type, which is Applicative as the
            // first enum member, and no group has a FullPath or is selected.
            LoadRuleGroupsVm = new GpoLoadRuleGroupsVm()
            {
                RuleGroupSets = new ObservableCollection<GpoRuleGroupSetVm>()
                {
                    new GpoRuleGroupSetVm()
                    {
                        Name = "Contrôle applicatif",
                        RuleGroups = new ObservableCollection<GpoRuleGroupVm>()
                        {
                            new GpoRuleGroupVm()
                            {
                                Name = "Client de messagerie"
                            },
                            new GpoRuleGroupVm()
                            {
                                Name = "Navigateurs internet"
                            },
                            new GpoRuleGroupVm()
                            {
                                Name = "Multimedia"
                            },
                            new GpoRuleGroupVm()
                            {
                                Name = "Peer to peer"
                            }
                        }
                    },
                    new GpoRuleGroupSetVm()
                    {
                        Name = "Contrôle de la sécurité réseau",
                        RuleGroups = new ObservableCollection<GpoRuleGroupVm>()
                        {
                            new GpoRuleGroupVm()
                            {
                                Name = "Réseau (base)"
                            }
                        }
                    },
                    new GpoRuleGroupSetVm()
                    {
                        Name = "Divers",
                        RuleGroups = new ObservableCollection<GpoRuleGroupVm>()
                        {
                            new GpoRuleGroupVm()
                            {
                                Name = "Système (base)"
                            }
                        }
                    }
                }
            };
        }
    }
}
