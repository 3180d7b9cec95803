/*
 * Imports policy content into a checked-out GPO, either from a chosen file or, for security
 * policies, through a two-tab WPF dialog offering policy templates and rule-group templates. For
 * security policies, the dialog's view models are built here, and their commands call back into
 * this class; other GPO types go straight to ImportFileIntoGpo. ImportFileIntoGpo wraps every load
 * in BeginImport/EndImport. It sends .sczp security policies to the archive loader and all other
 * files to the XML loader. The archive path resolves application identifiers and certificates
 * stored inside the archive. A guid map and a default conflict choice are shared across calls, so
 * a failed load can undo identifier changes and restore the earlier configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.Utils.Zip;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Migration;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.ViewModels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.Views;
using DalsaVio.VelraBex.ScriptTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using Window = System.Windows.Window;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// Import GPO action
	/// </summary>
	public class GpoImportController
	{
		/// <summary>
		/// Returns false at once unless the GPO exists and is checked out. For security policies
		/// the result is the dialog's DialogResult, with null treated as false. For other types it
		/// is the file import result, and the node tree is refreshed after the import whether or
		/// not it succeeded.
		/// </summary>
		public bool Import(SKGpo currentGpo)
		{
			if (currentGpo == null || currentGpo.DBState != EDBState.CheckedOut)
			{
				return false;
			}

			if (currentGpo.GpoType == GpoType.SecurityPolicy)
			{
				var window = new ImportSecurityGpoWindow() { ShowInTaskbar = false };
				var vm = CreateViewModel(currentGpo, window);
				window.DataContext = vm;

				// At least one WinForms form must be open, because Last throws on an empty
				// sequence.
				var parentForm = Application.OpenForms.Cast<Form>().Last();
				// Owning the WPF dialog by the form's Win32 handle keeps it modal over that form.
				new WindowInteropHelper(window).Owner = parentForm.Handle;

				return window.ShowDialog() ?? false;
			}

			string selectedFilePath = null;

			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				// The extension list is passed into the localized filter text through
				// String.Format.
				dialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "scep;*.sczp");

				if (dialog.ShowDialog() != DialogResult.OK)
				{
					// Cancelling returns before any import or refresh.
					return false;
				}
				else
				{
					selectedFilePath = dialog.FileName;
				}
			}

			bool importSucceeded = ImportFileIntoGpo(new FileInfo(selectedFilePath), currentGpo);
			if (importSucceeded)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_import_succeeded__"), eMessageSeverity.messageSev_Information);
			}

			var nodeAccessor = ControllerFactory.GetInstance<INodeAccessor>();

			// The refresh is skipped when no node accessor is registered.
			if (nodeAccessor == null)
			{
				return importSucceeded;
			}

			nodeAccessor.Refresh();

			return importSucceeded;
		}

		/// <summary>
		/// Both tab view models capture the same window, so whichever tab's command runs sets its
		/// DialogResult and closes it.
		/// </summary>
		private GpoImportVm CreateViewModel(SKGpo currentGpo, Window window)
		{
			return new GpoImportVm()
			{
				LoadVm = CreateLoadPolicyViewModel(currentGpo, window),
				LoadRuleGroupsVm = CreateLoadGroupsViewModel(currentGpo, window)
			};
		}

		private GpoLoadVm CreateLoadPolicyViewModel(SKGpo currentGpo, Window window)
		{
			var vm = new GpoLoadVm();
			vm.CurrentGpo = currentGpo;

			vm.SelectFileCommand = new RelayCommandVm<GpoLoadVm>(vm, vm_ => SelectFile(vm_));
			vm.ClearFileCommand = new RelayCommandVm<GpoLoadVm>(vm, vm_ => ClearFile(vm_));
			// The Import command is enabled only while CanImportPolicy holds.
			vm.ImportCommand = new RelayCommandVm<GpoLoadVm>(vm, vm_ => DoImportPolicy(vm_, window), vm_ => CanImportPolicy(vm_));

			// The template controller must be registered. With none, ?. yields null and the
			// ObservableCollection constructor throws ArgumentNullException.
			vm.PolicyTemplates = new ObservableCollection<GpoTemplateVm>(ControllerFactory.GetInstance<GpoCreationController>()?.EnumerateSecurityPolicyTemplates());
			// Prefers the template flagged as the default empty one, then the first template. With
			// no templates it is null, so importing then needs a custom file.
			vm.SelectedPolicyTemplate = vm.PolicyTemplates.FirstOrDefault(t => t.IsDefaultEmptyTemplate) ?? vm.PolicyTemplates.FirstOrDefault();

			return vm;
		}

		private GpoLoadRuleGroupsVm CreateLoadGroupsViewModel(SKGpo currentGpo, Window window)
		{
			var vm = new GpoLoadRuleGroupsVm()
			{
				CurrentGpo = currentGpo,
				RuleGroupSets = new ObservableCollection<GpoRuleGroupSetVm>(EnumerateRuleGroupSets())
			};

			vm.ImportCommand = new RelayCommandVm<GpoLoadRuleGroupsVm>(vm, vm_ => DoImportRuleGroups(vm_, window), vm_ => CanImportSecurityPolicy(vm_));

			return vm;
		}

		#region Load RuleGroups

		/// <summary>
		/// Gives the localized tab name for a set type, or null for any value not listed.
		/// </summary>
		private static string GetSetDisplayName(GpoRuleGroupSetVm.SetType type)
		{
			switch (type)
			{
				case GpoRuleGroupSetVm.SetType.Applicative:
					return Messages.GetString("__importGpoWindow_tabGroups_ApplicativeRules");
				case GpoRuleGroupSetVm.SetType.Network:
					return Messages.GetString("__importGpoWindow_tabGroups_NetworkRules");
				case GpoRuleGroupSetVm.SetType.Misc:
					return Messages.GetString("__importGpoWindow_tabGroups_Misc");
			}

			return null;
		}

		/// <summary>
		/// Builds one set per SetType from the files under Templates/RuleGroups next to the entry
		/// assembly. Each loadable security policy file becomes one selectable group, and empty
		/// sets are dropped.
		/// </summary>
		private IEnumerable<GpoRuleGroupSetVm> EnumerateRuleGroupSets()
		{
			var rulegroupsPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Templates", "RuleGroups");
			var rulegroupsDir = new DirectoryInfo(rulegroupsPath);
			if (!rulegroupsDir.Exists)
			{
				// With no folder there are no groups, so CanImportSecurityPolicy stays false and
				// rule-group import is disabled.
				return Enumerable.Empty<GpoRuleGroupSetVm>();
			}

			var ruleGroupSets = ((GpoRuleGroupSetVm.SetType[])Enum.GetValues(typeof(GpoRuleGroupSetVm.SetType)))
				.Select(t => new GpoRuleGroupSetVm()
				{
					Name = GetSetDisplayName(t),
					Type = t,
					RuleGroups = new ObservableCollection<GpoRuleGroupVm>()
				}).ToList();

			// Extensions are matched case-insensitively. Files that do not load as a security
			// policy give null from the as cast and are dropped.
			var files = rulegroupsDir.EnumerateFiles()
				.Where(f => string.Compare(f.Extension, ".scep", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(f.Extension, ".sczp", StringComparison.OrdinalIgnoreCase) == 0)
				.Select(f => new { fileInfo = f, gpo = Gpo.LoadCurrentVersionGpoFromFile(f) as SKSecurityPolicy })
				.Where(x => x.gpo != null);

			foreach (var file in files)
			{
				// A group counts only when its name differs from its collection's default group
				// name, so rules held in default groups alone do not decide the category.
				var hasAppTypeRules = file.gpo.ApplicationControl.ApplicativeRuleGroupCollection.Concat(file.gpo.ApplicationControl.ExtensionRuleGroupCollection).Concat(file.gpo.ApplicationControl.TrustedRuleGroupCollection).Any(g => g.Name != g.ParentCollection.DefaultGroupName);
				var hasNetTypeRules = file.gpo.NetworkSecurity.NetworkFirewallRuleGroupCollection.Concat(file.gpo.NetworkSecurity.WifiAccessPointRuleGroupCollection).Any(g => g.Name != g.ParentCollection.DefaultGroupName);

				var groupVm = new GpoRuleGroupVm()
				{
					Name = file.gpo.Name,
					FullPath = file.fileInfo.FullName
				};

				GpoRuleGroupSetVm setVm;
				// Example: a file with a custom applicative group and no custom network group goes
				// to Applicative. A file with custom groups of both kinds, or of neither, goes to
				// Misc.
				if (hasAppTypeRules && !hasNetTypeRules)
				{
					setVm = ruleGroupSets.First(s => s.Type == GpoRuleGroupSetVm.SetType.Applicative);
				}
				else if (!hasAppTypeRules && hasNetTypeRules)
				{
					setVm = ruleGroupSets.First(s => s.Type == GpoRuleGroupSetVm.SetType.Network);
				}
				else
				{
					// if no rules or rules of many different groups, use misc category
					setVm = ruleGroupSets.First(s => s.Type == GpoRuleGroupSetVm.SetType.Misc);
				}

				setVm.RuleGroups.Add(groupVm);
			}

			// Empty sets are removed and the rest are sorted by display name.
			ruleGroupSets = ruleGroupSets
				.Where(s => s.RuleGroups.Any())
				.OrderBy(s => s.Name)
				.ToList();

			ruleGroupSets.ForEach(s =>
			{
				// The group collection is replaced with a name-sorted copy instead of being sorted
				// in place.
				s.RuleGroups = new ObservableCollection<GpoRuleGroupVm>(s.RuleGroups.OrderBy(g => g.Name));
			});

			return ruleGroupSets;
		}

		#endregion

		#region Commands

		/// <summary>
		/// Accepts the picked file only if its header reads as a security policy. Otherwise an
		/// error is logged and the view model is left unchanged.
		/// </summary>
		private void SelectFile(GpoLoadVm vm)
		{
			string selectedFilePath = null;

			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "scep;*.sczp");

				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				else
				{
					selectedFilePath = dialog.FileName;
				}
			}

			var gpoType = default(GpoType);
			string name = null;
			if (!Gpo.GetGpoTypeAndName(new FileInfo(selectedFilePath), out gpoType, out name) || gpoType != GpoType.SecurityPolicy)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__importGpoWindow_error_invalidType"), eMessageSeverity.messageSev_Error);
				return;
			}

			vm.SelectedFileName = Path.GetFileName(selectedFilePath);
			vm.SelectedFileFullPath = selectedFilePath;
			// CustomFileSelected is the flag DoImportPolicy and CanImportPolicy read. ClearFile
			// resets only CustomFileChosen.
			vm.CustomFileChosen = true;
			vm.CustomFileSelected = true;
		}

		private void ClearFile(GpoLoadVm vm)
		{
			// Reselects the first template, not the default empty one chosen at startup.
			// CustomFileSelected and the stored path are not changed here.
			if (vm.CustomFileSelected)
			{
				vm.SelectedPolicyTemplate = vm.PolicyTemplates.FirstOrDefault();
			}
			vm.CustomFileChosen = false;
		}

		private void DoImportPolicy(GpoLoadVm vm, Window window)
		{
			if(!vm.IsValid)
			{
				return;
			}

			// A selected custom file with a non-empty path takes priority. When the command is
			// enabled and no custom file is used, CanImportPolicy guarantees a non-null template.
			var sourcePath = vm.CustomFileSelected && !string.IsNullOrEmpty(vm.SelectedFileFullPath) ? vm.SelectedFileFullPath : vm.SelectedPolicyTemplate.FullPath;

			bool importSucceeded;
			// A template with a null path takes the else branch. That branch serializes a new
			// empty security policy and loads it into the GPO, which resets its content.
			if(sourcePath != null)
			{
				importSucceeded = ImportFileIntoGpo(new FileInfo(sourcePath), vm.CurrentGpo);
			}
			else
			{
				vm.CurrentGpo.BeginImport();
				byte[] dummyConfiguration = XmlUtils.SaveConfigurationToByteArray(Gpo.CreateEmptyGpo(GpoType.SecurityPolicy));
				importSucceeded = XmlUtils.LoadConfiguration(vm.CurrentGpo, dummyConfiguration);
				vm.CurrentGpo.EndImport();
			}

			if (importSucceeded)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_import_succeeded__"), eMessageSeverity.messageSev_Information);
			}

			ControllerFactory.GetInstance<INodeAccessor>()?.Refresh();
			// Setting DialogResult closes the dialog, and the value becomes the return of Import.
			window.DialogResult = importSucceeded;
		}

		private bool CanImportPolicy(GpoLoadVm vm)
		{
			// True when a template is chosen, or when a custom file is selected with a non-empty
			// path.
			return vm.SelectedPolicyTemplate != null || (vm.CustomFileSelected && !string.IsNullOrEmpty(vm.SelectedFileFullPath));
		}

		private void DoImportRuleGroups(GpoLoadRuleGroupsVm vm, Window window)
		{
			if(!vm.IsValid)
			{
				return;
			}

			// A target that is not a security policy closes the dialog with a false result.
			if(!(vm.CurrentGpo is SKSecurityPolicy target))
			{
				window.DialogResult = false;
				return;
			}

			// Flattens the ticked groups of all sets into a single ordered list of file paths.
			var selectedGroups = vm.RuleGroupSets.SelectMany(gs => gs.RuleGroups.Where(g => g.IsSelected)).ToList();

			// The certificate store and identifier list are loaded once and shared by every
			// selected file.
			var certificateStore = Certificate.GetCertificateStore(Core.Instance.CurrentEnvironment);
			Certificate.GetCertificateListFromDatabase(certificateStore);
			ApplicationIdentifier.GetApplicationIdentifiersList(Core.Instance.CurrentEnvironment, true);

			// These are shared across all files. An "apply to all" answer, or an identifier
			// already resolved from one archive, is reused for later archives that link the same
			// guid.
			var defaultImportChoice = EImportIdentifierChoice.None;
			var newAppIdGuidToConsoleAssociation = new Dictionary<Guid, Tuple<ApplicationIdentifierLink, EImportIdentifierChoice>>();

			foreach (var path in selectedGroups.Select(gvm => gvm.FullPath))
			{
				var source = Gpo.LoadCurrentVersionGpoFromFile(new FileInfo(path)) as SKSecurityPolicy;
				if (source == null)
				{
					// Files that no longer load as security policies are skipped without a
					// message.
					continue;
				}

				// Archives bring their own identifiers. Plain .scep files are matched against the
				// identifiers already in the console.
				if (string.Compare(Path.GetExtension(path), ".sczp", StringComparison.OrdinalIgnoreCase) == 0)
				{
					using (var zip = ZipFile.OpenRead(path))
					{
						UpdateAppIdentifiersFromZip(zip, newAppIdGuidToConsoleAssociation, certificateStore, ref defaultImportChoice, source.ApplicationControl.ApplicativeRuleGroupCollection);
						UpdateAppIdentifiersFromZip(zip, newAppIdGuidToConsoleAssociation, certificateStore, ref defaultImportChoice, source.ApplicationControl.ExtensionRuleGroupCollection);
						UpdateAppIdentifiersFromZip(zip, newAppIdGuidToConsoleAssociation, certificateStore, ref defaultImportChoice, source.ApplicationControl.TrustedRuleGroupCollection);
					}
				}
				else
				{
					GPOController.CheckAndResolvePolicyIdentifiers(source);
				}

				// All six group collections are copied. Each copy skips the source's default
				// group.
				DoImportGroupCollection(source.RemovableDevice.GroupConfigurationCollection, target.RemovableDevice.GroupConfigurationCollection);
				DoImportGroupCollection(source.NetworkSecurity.NetworkFirewallRuleGroupCollection, target.NetworkSecurity.NetworkFirewallRuleGroupCollection);
				DoImportGroupCollection(source.NetworkSecurity.WifiAccessPointRuleGroupCollection, target.NetworkSecurity.WifiAccessPointRuleGroupCollection);
				DoImportGroupCollection(source.ApplicationControl.ApplicativeRuleGroupCollection, target.ApplicationControl.ApplicativeRuleGroupCollection);
				DoImportGroupCollection(source.ApplicationControl.ExtensionRuleGroupCollection, target.ApplicationControl.ExtensionRuleGroupCollection);
				DoImportGroupCollection(source.ApplicationControl.TrustedRuleGroupCollection, target.ApplicationControl.TrustedRuleGroupCollection);
			}

			ControllerFactory.GetInstance<INodeAccessor>()?.Refresh();
			// The dialog closes with success even if some groups failed to copy, because those
			// failures are only logged.
			window.DialogResult = true;
		}

		/// <summary>
		/// Copies every non-default group through GPOController.CopyGroup. A null result is logged
		/// with the group name, and the loop goes on to the next group.
		/// </summary>
		private void DoImportGroupCollection(IGroupCollection sourceGroupCollection, IGroupCollection destGroupCollection)
		{
			foreach (var group in sourceGroupCollection.Where(g => g.Name != sourceGroupCollection.DefaultGroupName))
			{
				var targetGroup = ControllerFactory.GetInstance<GPOController>().CopyGroup(group, destGroupCollection);
				if (targetGroup == null)
				{
					Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__importGpoWindow_error_groupImportFailed"), group.Name), eMessageSeverity.messageSev_Information);
				}
			}
		}

		private bool CanImportSecurityPolicy(GpoLoadRuleGroupsVm vm)
		{
			// The Import command is enabled only while at least one group in any set is ticked.
			return vm.RuleGroupSets.Any(gs => gs.RuleGroups.Any(g => g.IsSelected));
		}

		#endregion

		#region File import

		/// <summary>
		/// Imports the given file into the given gpo
		/// </summary>
		public bool ImportFileIntoGpo(FileInfo file, SKGpo gpo)
		{
			// Every return path below calls EndImport after this BeginImport.
			gpo.BeginImport();

			// Only security policies with a .sczp extension use the archive loader. A .sczp for
			// any other GPO type goes through the XML file loader.
			if (gpo.GpoType == GpoType.SecurityPolicy && string.Compare(file.Extension, ".sczp", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (!LoadSecurityPolicyFromZip((SKSecurityPolicy)gpo, file))
				{
					gpo.EndImport();
					return false;
				}
			}
			else
			{
				if (!LoadPolicyFromFile(gpo, file))
				{
					gpo.EndImport();
					return false;
				}
			}

			(gpo as IRuleContainer)?.ClearAllRulesRids();
			// After a successful load, the rule ids are cleared and the reserved Id is set to -1
			// on the imported object.
			if (gpo is IReservedId gpoReservedId)
			{
				gpoReservedId.Id = -1;
			}

			// For batches and user tests, statement references are resolved first. Each referenced
			// statement whose guid would create a circular dependency then has its reference
			// cleared to Guid.Empty.
			if (gpo is SKBatch || gpo is UserDefinedTest)
			{
				Gpo.ResolveStatementDependencies(gpo as ScriptTypes.ScriptConfiguration.IStackable);
				List<IReferencedStatement> remainingReferencedChildren = new List<IReferencedStatement>();
				ListReferencedStatements(gpo as ScriptTypes.ScriptConfiguration.IStackable, ref remainingReferencedChildren);
				foreach (IReferencedStatement childStatement in remainingReferencedChildren)
				{
					var guid = childStatement.ReferenceGuid;
					StringBuilder backDependancy = null;
					// The guid is passed as a local copy by ref, so any change the check makes
					// does not reach the statement itself.
					if (Gpo.DoesStatementMakeCircularDependency(gpo, ref guid, ref backDependancy))
					{
						childStatement.ReferenceGuid = Guid.Empty;
					}
				}
			}

			gpo.EndImport();

			return true;
		}

		/// <summary>
		/// Walks the statement tree depth-first. It adds a referenced statement the first time its
		/// ReferenceGuid is seen, and does not descend below it. Plain statements, and referenced
		/// ones whose guid is already listed, are searched recursively instead.
		/// </summary>
		private void ListReferencedStatements(ScriptTypes.ScriptConfiguration.IStackable statement, ref List<IReferencedStatement> dummyStatements)
		{
			// A null list is replaced, so callers may pass null.
			if (dummyStatements == null)
			{
				dummyStatements = new List<IReferencedStatement>();
			}
			if (statement.Children == null)
			{
				return;
			}
			foreach (SKStatement child in statement.Children)
			{
				IReferencedStatement dummyChild = child as IReferencedStatement;
				if (dummyChild != null && dummyStatements.Find(st => st.ReferenceGuid == dummyChild.ReferenceGuid) == null)
				{
					dummyStatements.Add(dummyChild);
				}
				else
				{
					ListReferencedStatements(child, ref dummyStatements);
				}
			}
		}

		private bool LoadPolicyFromFile(SKGpo gpo, FileInfo file)
		{
			if (!file.Exists)
			{
				Logger.Instance.LogUserMessage(Messages.FormatString("__gpo_error_fileDoesNotExist", file.FullName), eMessageSeverity.messageSev_Error);
				return false;
			}

			// Reads the file's root node, which ImportGpo may convert before it is loaded.
			XmlNode node = XmlUtils.GetDalsaVioNode(file.FullName);

			string symbolName = "";
			// Starts as true, so if ImportGpo throws before setting it, the import is treated as
			// cancelled and returns false.
			bool cancelImporting = true;
			try
			{
				// GPOController.DisplayImportDialog is passed as the callback ImportGpo uses when
				// it needs user input.
				node = Gpo.ImportGpo(node, gpo.Guid, gpo.GpoType, new ShowImportGpoUI(GPOController.DisplayImportDialog), false, true, ref symbolName, ref cancelImporting);
			}
			catch (Exception err)
			{
				string strMessage = string.Format("{0} {1}", Messages.GetString("an error occurred :"), err.Message);
				Logger.Instance.LogUserMessage(strMessage, eMessageSeverity.messageSev_Error);
			}

			// Gpo keeps its last error in static state, and this logs it with its own severity.
			if (!string.IsNullOrEmpty(Gpo.LastErrorMessage))
			{
				Logger.Instance.LogUserMessage(Gpo.LastErrorMessage, Gpo.LastErrorSeverity);
			}

			if (cancelImporting)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_xslt_conversion_cancelled__"), eMessageSeverity.messageSev_Debug);
				return false;
			}

			if (node != null)
			{
				// The migration runs on the XML before it is loaded into the GPO.
				new DefaultGroupRenamedIn7213(node).Apply();

				if (XmlUtils.LoadConfiguration(gpo, node))
				{
					// Security policies also have their identifier links resolved against the
					// console.
					if (gpo is SKSecurityPolicy securityPolicy)
					{
						GPOController.CheckAndResolvePolicyIdentifiers(securityPolicy);
					}

					return true;
				}
			}

			// Reached when ImportGpo returned no node or when loading the configuration failed.
			Logger.Instance.LogUserMessage(Messages.GetString("__g_import_failed__"), eMessageSeverity.messageSev_Error);
			return false;
		}

		/// <summary>
		/// Loads a policy archive. The .scep at the archive root supplies the configuration, the
		/// Identifiers/ entries supply linked identifiers, and the Certificates/ entries supply
		/// missing certificates.
		/// </summary>
		private bool LoadSecurityPolicyFromZip(SKSecurityPolicy securityPolicy, FileInfo file)
		{
			if (!file.Exists)
			{
				Logger.Instance.LogUserMessage(Messages.FormatString("__gpo_error_fileDoesNotExist", file.FullName), eMessageSeverity.messageSev_Error);
				return false;
			}

			// Snapshot of the current configuration, reloaded if anything below fails.
			var originalConfiguration = XmlUtils.SaveConfigurationToByteArray(securityPolicy);

			var success = false;
			// Filled by UpdateAppIdentifiersFromZip with each created or replaced identifier, so
			// that a failure can undo them.
			var newAppIdGuidToConsoleAssociation = new Dictionary<Guid, Tuple<ApplicationIdentifierLink, EImportIdentifierChoice>>();

			try
			{
				using (var zip = ZipFile.OpenRead(file.FullName))
				{
					// Load security policy
					var policyEntry = zip.Entries.FirstOrDefault(e => string.IsNullOrEmpty(Path.GetDirectoryName(e.FullName)) && string.Compare(Path.GetExtension(e.Name), ".scep", StringComparison.OrdinalIgnoreCase) == 0);
					// The policy is the first .scep entry with no directory part. If none exists,
					// the InvalidDataException is caught and logged below.
					if (policyEntry == null)
					{
						throw new InvalidDataException(Messages.GetString("__err_missing_resources_policy_zip__"));
					}

					var certificatesStore = Certificate.GetCertificateStore(Core.Instance.CurrentEnvironment);
					Certificate.GetCertificateListFromDatabase(certificatesStore);

					var policyConfigurationXml = XmlUtils.GetDalsaVioNode(policyEntry.GetUncompressedBytes());
					new DefaultGroupRenamedIn7213(policyConfigurationXml).Apply();
					XmlUtils.LoadConfiguration(securityPolicy, policyConfigurationXml);

					// Load application identifiers
					ApplicationIdentifier.GetApplicationIdentifiersList(Core.Instance.CurrentEnvironment, true);

					var defaultImportChoice = EImportIdentifierChoice.None;
					// All three application-control collections share one guid map and one default
					// choice. A guid linked from several collections is therefore resolved only
					// once.
					UpdateAppIdentifiersFromZip(zip, newAppIdGuidToConsoleAssociation, certificatesStore, ref defaultImportChoice, securityPolicy.ApplicationControl.ApplicativeRuleGroupCollection);
					UpdateAppIdentifiersFromZip(zip, newAppIdGuidToConsoleAssociation, certificatesStore, ref defaultImportChoice, securityPolicy.ApplicationControl.ExtensionRuleGroupCollection);
					UpdateAppIdentifiersFromZip(zip, newAppIdGuidToConsoleAssociation, certificatesStore, ref defaultImportChoice, securityPolicy.ApplicationControl.TrustedRuleGroupCollection);
				}

				success = true;
			}
			catch (InvalidDataException iEx)
			{
				Logger.Instance.LogUserMessage(iEx.Message, eMessageSeverity.messageSev_Error);
			}
			catch (DalsaVioException srEx)
			{
				Logger.Instance.LogUserMessage(srEx.Message, eMessageSeverity.messageSev_Error);
			}
			catch
			{
				// Any other exception, including one from opening a file that is not a valid
				// archive, is logged with a fixed message.
				Logger.Instance.LogUserMessage("invalid file!", eMessageSeverity.messageSev_Error);
			}

			// On failure, replaced identifiers are checked in and duplicated ones are deleted.
			// Identifiers with any other choice are left alone, and the policy is then reloaded
			// from the snapshot.
			if (!success)
			{
				// clean after failure by removing any already updated application identifiers
				foreach (var kv in newAppIdGuidToConsoleAssociation.Values)
				{
					// The identifier is found again by the console name recorded in the map.
					var id = ApplicationIdentifier.GetApplicationIdentifiersFromList(kv.Item1.IdentifierName);
					if(kv.Item2 == EImportIdentifierChoice.Replace)
					{
						ApplicationIdentifier.Checkin(id, false);
					}
					else if(kv.Item2 == EImportIdentifierChoice.Duplicate)
					{
						ApplicationIdentifier.Delete(id);
					}
				}

				//restore back the configuration
				XmlUtils.LoadConfiguration(securityPolicy, originalConfiguration);
			}

			return success;
		}

		/// <summary>
		/// For each link, the first use of an archive guid creates or replaces a console
		/// identifier. Every link is then overwritten with the console link, and the rule's
		/// dictionary is rebuilt because link guids changed.
		/// </summary>
		private void UpdateAppIdentifiersFromZip(ZipArchive zip, Dictionary<Guid, Tuple<ApplicationIdentifierLink, EImportIdentifierChoice>> zipGuidToConsoleAssociation, SKCertificateStore certificatesStore, ref EImportIdentifierChoice defaultImportChoice, IGroupCollection groupCollection)
		{
			// Each rule in the collection must be an ApplicationControlRule, or the foreach cast
			// throws.
			foreach (ApplicationControlRule rule in ((IRuleContainer)groupCollection).Rules)
			{
				foreach (var link in rule.ApplicationIdentifiersApplied)
				{
					// Example: two rules both link archive guid G. The first triggers
					// GenerateIdentifierFromZip, and the second reuses the map entry stored under
					// G.
					if (!zipGuidToConsoleAssociation.ContainsKey(link.Guid))
					{
						GenerateIdentifierFromZip(zip, zipGuidToConsoleAssociation, certificatesStore, ref defaultImportChoice, link);
					}

					link.Clone(zipGuidToConsoleAssociation[link.Guid].Item1);
				}

				rule.ApplicationIdentifiersApplied.RebuildDictionary();
			}
		}

		/// <summary>
		/// Resolves one identifier link from an archive and records its console counterpart under
		/// the archive guid, so later links with the same guid reuse it. The entry must sit at
		/// "Identifiers/&lt;guid&gt;.scep". A missing entry throws InvalidDataException, and a
		/// cancelled conflict dialog throws DalsaVioException. Callers treat both as a failed
		/// import.
		/// </summary>
		private static void GenerateIdentifierFromZip(ZipArchive zip, Dictionary<Guid, Tuple<ApplicationIdentifierLink, EImportIdentifierChoice>> newGuidAssociation, SKCertificateStore certificatesStore, ref EImportIdentifierChoice defaultImportChoice, ApplicationIdentifierLink link)
		{
			string filePath = string.Format("{0}{1}.{2}", "Identifiers/", link.Guid, "scep");
			var entry = zip.GetEntry(filePath);

			if (entry == null)
			{
				throw new InvalidDataException(Messages.GetString("__err_missing_resources_policy_zip__"));
			}

			// The temporary identifier is loaded only to read its name, description and contents
			// before the console one is created or chosen.
			var appIdentifier = new SKApplicationIdentifier();
			appIdentifier.EntriesLoaded = true;

			var bytes = entry.GetUncompressedBytes();
			XmlUtils.LoadConfiguration(appIdentifier, bytes);

			// A local copy holds this link's choice. The shared default changes only on "apply to
			// all" or after a failed checkout.
			var curentDefaultImportChoice = defaultImportChoice;
			bool applied = false;
			bool hasFinished = false;
			// The loop repeats only through continue after a failed checkout. Example: the user
			// picks Replace, checkout fails, the choice resets to None, and the dialog appears
			// again for the same name.
			while (!hasFinished)
			{
				var availableName = ApplicationIdentifier.GetNewValidName(Core.Instance.CurrentEnvironment, appIdentifier.Name, false);
				// A different available name means the name is taken, compared case-insensitively.
				// The dialog is shown only while no default choice applies.
				if (string.Compare(availableName, appIdentifier.Name, StringComparison.OrdinalIgnoreCase) != 0 && curentDefaultImportChoice == EImportIdentifierChoice.None)
				{
					// The folder name is already used - Display the choice dialog box

					using (var dialog = new SecurityPolicyImportIdentifierDialog())
					{
						dialog.IdentifierName = appIdentifier.Name;
						if (dialog.ShowDialog() != DialogResult.OK)
						{
							throw new DalsaVioException(Messages.GetString("user cancelled."));
						}

						curentDefaultImportChoice = dialog.ResultChoice;
						if (dialog.ApplytoAll)
						{
							defaultImportChoice = curentDefaultImportChoice;
						}
					}
				}

				if (string.Compare(availableName, appIdentifier.Name, StringComparison.OrdinalIgnoreCase) == 0 || curentDefaultImportChoice == EImportIdentifierChoice.Duplicate)
				{
					// No conflicts, or user chose to duplicate: create new identifier

					appIdentifier = ApplicationIdentifier.Create(availableName, appIdentifier.Description);
					appIdentifier.EntriesLoaded = true;
					// Recorded as Duplicate even when there was no conflict, so a rollback deletes
					// every newly created identifier.
					curentDefaultImportChoice = EImportIdentifierChoice.Duplicate;

					appIdentifier.BeginImport();
					XmlUtils.LoadConfiguration(appIdentifier, bytes);
					appIdentifier.EndImport();
					applied = true;
				}
				else
				{
					// Replace the already existing appidentifier with the same name

					var identifierName = appIdentifier.Name;
					appIdentifier = ApplicationIdentifier.GetApplicationIdentifiersFromList(identifierName);
					if (appIdentifier == null)
					{
						throw new DalsaVioException(Messages.FormatString("__g_err_unexpected_identifier_not_found__", identifierName));
					}

					// For any choice other than Replace, nothing is loaded and the link points at
					// the existing identifier unchanged.
					if (curentDefaultImportChoice == EImportIdentifierChoice.Replace)
					{
						// The identifier must be checked out before its contents are overwritten.
						if (appIdentifier.DBState != EDBState.CheckedOut)
						{
							if (!ApplicationIdentifier.CanCheckOut(appIdentifier) || !ApplicationIdentifier.Checkout(appIdentifier))
							{
								MessageBoxes.ShowErrorOK_NoTranslate(null, Messages.FormatString("__g_application_identifier_checkout_failed__", appIdentifier.Name));
								defaultImportChoice = EImportIdentifierChoice.None;
								curentDefaultImportChoice = defaultImportChoice;
								continue;
							}
						}

						appIdentifier.BeginImport();
						XmlUtils.LoadConfiguration(appIdentifier, bytes);
						appIdentifier.EndImport();
						applied = true;
					}
				}

				hasFinished = true;
			}

			// Certificates are imported only when identifier contents were actually loaded, and
			// only for path-and-certificate entries that have a thumbprint.
			if (applied)
			{
				// import certificates of path & certificate entries
				appIdentifier.IdentifierEntries.OfType<ApplicationIdentifierPathCertEntry>().Where(e => !string.IsNullOrEmpty(e.CertificateThumbprint)).ToList().ForEach(e => ResolveImportedCertificateFromZip(zip, certificatesStore, e));
			}

			// The map stores the console guid and name with the final choice. Later links clone
			// the guid and name, and the rollback reads the choice.
			var item = new Tuple<ApplicationIdentifierLink, EImportIdentifierChoice>(new ApplicationIdentifierLink(appIdentifier.Guid, appIdentifier.Name), curentDefaultImportChoice);
			newGuidAssociation.Add(link.Guid, item);
		}

		/// <summary>
		/// Uses the store's certificate when the thumbprint is known. Otherwise it adds
		/// Certificates/&lt;thumbprint&gt;.cer from the archive, reloads the store and looks the
		/// certificate up again. Each failure throws, which the callers treat as a failed import.
		/// </summary>
		private static void ResolveImportedCertificateFromZip(ZipArchive zip, SKCertificateStore certificatesStore, ApplicationIdentifierPathCertEntry pathCert)
		{
			var certinfo = certificatesStore.FindByThumbprint(pathCert.CertificateThumbprint);
			if (certinfo == null)
			{
				string filePath = string.Format("{0}{1}.cer", "Certificates/", pathCert.CertificateThumbprint);
				var entry = zip.GetEntry(filePath);

				if (entry == null)
				{
					throw new InvalidDataException(Messages.GetString("__err_missing_resources_policy_zip__"));
				}

				var bytes = entry.GetUncompressedBytes();
				certinfo = new SKCertificate(-1, pathCert.CertificateName, bytes);

				if (!Certificate.AddCertificate(certificatesStore, certinfo))
				{
					throw new DalsaVioException(Certificate.LastErrorMessage);
				}

				// The store is reloaded so the lookup sees the certificate just saved to the
				// database.
				Certificate.GetCertificateListFromDatabase(certificatesStore);
				certinfo = certificatesStore.FindByThumbprint(pathCert.CertificateThumbprint);

				if (certinfo == null)
				{
					throw new DalsaVioException(Messages.FormatString("__g_certificate_add_failed__", pathCert.CertificateName));
				}
			}

			pathCert.Certificate = certinfo;
		}

		#endregion

	}
}
