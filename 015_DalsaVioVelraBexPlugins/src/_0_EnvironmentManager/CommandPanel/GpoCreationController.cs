/*
 * Runs the new-policy dialog. AddNewGpo shows a modal CreateGpoWindow bound to a view model from
 * CreateViewModel. That view model lists the permitted policy types, the .scep/.sczp templates
 * found next to the entry assembly, the name-validation rules and a create command. CreatePolicy
 * creates the policy in the current environment and imports the chosen template only into security
 * policies. It then refreshes the node tree and closes the dialog through DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using DalsaVio._Localization;
using DalsaVio.Extensions.Dictionary;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.Views;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.WpfUI.Infrastructure;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    public class GpoCreationController
    {
        #region Members

        /// <summary>
        /// Template with this file name is preselected and sorted ahead of all others.
        /// </summary>
        private const string DefaultEmptyTemplateFileName = "DefaultEmptyPolicy.scep";
        /// <summary>
        /// Any GpoType that reaches an indexer below needs an entry here, since a missing key makes
        /// the indexer throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<GpoType, string> icon_paths = new Dictionary<GpoType, string>
        {
            { GpoType.ServerConfiguration, "environment_server_settings" },
            { GpoType.AgentConfiguration, "policy_settings_dynamic_policy" },
            { GpoType.Cipher, "policy_settings_encryption_policy" },
            { GpoType.Script, "policy_script_script" },
            { GpoType.TemporaryActions, "policy_settings_static_policy" },
            { GpoType.SecurityPolicy, "policy_settings_security_policy" },
            { GpoType.Test, "policy_script_test" },
            { GpoType.Action, "policy_script_action" },
            { GpoType.ActionOnDetection, "policy_script_action" },
            { GpoType.Antivirus, "policy_settings_policies" }
        };

        #endregion

        #region Methods

        #region Public methods

        private GpoCreateVm CreateViewModel(Window window, GpoType gpoType)
        {
            var vm = new GpoCreateVm();
            // Test, Action and ActionOnDetection are dropped, then types the user lacks permission
            // for. The rest is ordered by GpoTypeRanks, where a type without a rank gets
            // int.MaxValue and sorts after all ranked types.
            vm.PolicyTypes =
                new ObservableCollection<GpoTypeVm>(
                    Enum.GetValues(typeof(GpoType))
                        .Cast<GpoType>()
                        .Where(t => t != GpoType.Test && t != GpoType.Action && t != GpoType.ActionOnDetection)
                        .Where(t => Core.Instance.Permissions.IsPermitted(Gpo.GpoTypeToPermission(t)))
                        .OrderBy(t => GPOContainerController.GpoTypeRanks.GetValueOrDefault(t, int.MaxValue))
                        .Select(
                            t =>
                                new GpoTypeVm
                                {
                                    Type = t,
                                    Name = GpoName.GetLocalized(t),
                                    IconName = DalsaVio._Resources.Resources.GetPath(icon_paths[t])
                                }));
            // Falls back to SecurityPolicy when the requested type is filtered out, and then to
            // the first permitted type if SecurityPolicy is not permitted either.
            vm.SelectedPolicyType = vm.PolicyTypes.FirstOrDefault(tvm => tvm.Type == gpoType) ??
                                    vm.PolicyTypes.FirstOrDefault(tvm => tvm.Type == GpoType.SecurityPolicy) ??
                                    vm.PolicyTypes.FirstOrDefault();

            // The template list is the same for every policy type; it is used only when the new
            // policy is a security policy.
            vm.PolicyTemplates = new ObservableCollection<GpoTemplateVm>(EnumerateSecurityPolicyTemplates());
            // Prefers the default empty template, then the first one; stays null when the folder
            // holds no templates.
            vm.SelectedPolicyTemplate = vm.PolicyTemplates.FirstOrDefault(t => t.IsDefaultEmptyTemplate)
                                        ?? vm.PolicyTemplates.FirstOrDefault();

            // The window is captured here so CreatePolicy can close it once creation succeeds.
            vm.CreatePolicyCommand = new RelayCommandVm<GpoCreateVm>(vm, vm1 => CreatePolicy(vm1, window), CanCreatePolicy);

            // IsGpoNameValid is evaluated twice: once cast to bool for the check, then again to
            // format its ErrorReason into the localized message.
            vm.AddValidationFor(m => m.NewPolicyName, s =>
                (bool)Gpo.IsGpoNameValid(s),
                s => string.Format(
                    Messages.GetString("__gpo_error_invalidChars", true),
                    Gpo.IsGpoNameValid(s).ErrorReason));
            // Second rule on the same property rejects names that already exist.
            vm.AddValidationFor(m => m.NewPolicyName, s => !Gpo.DoesNameExists(s),
                "__gpo_error_nameAlreadyExists");

            return vm;
        }

        public IEnumerable<GpoTemplateVm> EnumerateSecurityPolicyTemplates()
        {
            // Templates are looked up in Templates\Policies beside the entry assembly, not in the
            // working directory.
            var templatesDir = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Templates", "Policies"));
            if (!templatesDir.Exists)
            {
                // A missing folder yields an empty sequence instead of an exception.
                return Enumerable.Empty<GpoTemplateVm>();
            }

            // Ordering by !IsDefaultEmptyTemplate puts the default first, because false sorts
            // before true; ties sort by name. ToList runs the query at once.
            return
                templatesDir.EnumerateFiles()
                    .Where(f => string.Compare(f.Extension, ".scep", StringComparison.OrdinalIgnoreCase) == 0 ||
                                string.Compare(f.Extension, ".sczp", StringComparison.OrdinalIgnoreCase) == 0)
                    .Select(fileInfo =>
                    {
                        GpoType type;
                        string name;
                        // Files whose type and name cannot be read become null and are filtered
                        // out just below.
                        if (!Gpo.GetGpoTypeAndName(fileInfo, out type, out name))
                        {
                            return null;
                        }

                        return new GpoTemplateVm
                        {
                            Name = name.StartsWith("__") ? Messages.GetString(name, true) : name,
                            FullPath = fileInfo.FullName,
                            IconName = DalsaVio._Resources.Resources.GetPath(icon_paths[type]),
                            IsDefaultEmptyTemplate = string.Compare(fileInfo.Name, DefaultEmptyTemplateFileName, StringComparison.OrdinalIgnoreCase) == 0
                        };
                    })
                    .Where(x => x != null)
                    .OrderBy(t => !t.IsDefaultEmptyTemplate)
                    .ThenBy(t => t.Name)
                    .ToList();
        }

        /// <summary>
        /// Checks the name against existing policies directly, in addition to the view model's
        /// validation state.
        /// </summary>
        private bool CanCreatePolicy(GpoCreateVm viewModel)
        {
            return viewModel.IsValid && !string.IsNullOrWhiteSpace(viewModel.NewPolicyName) &&
                   !Gpo.DoesNameExists(viewModel.NewPolicyName);
        }

        private void CreatePolicy(GpoCreateVm viewModel, Window window)
        {
            // Guards against a command run while invalid or with no selected type, which can
            // happen if the user has no permitted types.
            if (!viewModel.IsValid || viewModel.SelectedPolicyType == null)
            {
                return;
            }

            SKGpo newGpo = Gpo.CreateGpo(
                Core.Instance.CurrentEnvironment,
                viewModel.SelectedPolicyType.Type,
                viewModel.NewPolicyName);

            // Null means creation failed; the error is shown and the dialog stays open.
            if (newGpo == null)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__g_gpo_create_failed__", true), DalsaVio._Utils.eMessageSeverity.Error);
                return;
            }

            if (newGpo is Types.SecurityPolicy.SKSecurityPolicy && !string.IsNullOrEmpty(viewModel.SelectedPolicyTemplate?.FullPath))
            {
                // If no GpoImportController instance is available, the import is skipped silently.
                ControllerFactory.GetInstance<GpoImportController>()?.ImportFileIntoGpo(new FileInfo(viewModel.SelectedPolicyTemplate.FullPath), newGpo);
            }

            ControllerFactory.GetInstance<INodeAccessor>()?.Refresh();

            // Setting DialogResult on a modal WPF window closes it and ends ShowDialog.
            window.DialogResult = true;
        }

        public void AddNewGpo(GpoType gpoType)
        {
            var window = new CreateGpoWindow { ShowInTaskbar = false };
            var vm = CreateViewModel(window, gpoType);
            window.DataContext = vm;
            // The owner handle is the last entry in Application.OpenForms; Last() throws if no
            // form is open.
            var interopHelper = new WindowInteropHelper(window) { Owner = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last().Handle };
            // Blocks until the dialog closes; its result is not read here.
            window.ShowDialog();
        }

        #endregion

        #endregion
    }
}
