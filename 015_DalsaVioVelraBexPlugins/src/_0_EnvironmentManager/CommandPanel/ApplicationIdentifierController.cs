/*
 * Ties one application identifier store to a single tree node and carries out the user commands on
 * its identifiers. Create binds the store and builds the node, DisplayDetails shows a panel that
 * is built once and reused, and each command calls Services.ApplicationIdentifier and logs that
 * service's last error when the call fails. Synchronous commands update the selected tree node on
 * success. Batch operations and single check-in show a loading animation and finish in
 * CheckinFinished, which moves back to the UI thread first. Export writes identifiers as XML or
 * their hashes as CSV; import loads XML files, settles name clashes through a dialog, binds
 * certificates by thumbprint and logs grouped results at the end.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Text;
using DalsaVio.Utils.FileDialog;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    public class ApplicationIdentifierController : SkyUserControl, IController
    {
		/// <summary>
		/// Import calls this once for each identifier it added as new content whose certificates
		/// all resolved; identifiers that replace existing ones do not trigger it.
		/// </summary>
		public delegate void IdentifierImportCallback(SKApplicationIdentifier identifier);

		//
		// Attributes
		//
		static int _identifierImageIndex = 0; // image index in the global image list

		/// <summary>
		/// A batch operation overwrites this field when it starts, and CheckinFinished hides
		/// whichever handler was stored last.
		/// </summary>
		LoadingAnimationHandler _loadingAnimationHandler; //< Handler for loading animation
		/// <summary>
		/// Set only through Current, so a value of the wrong type leaves it null; Add, Remove and
		/// import read it without a null check.
		/// </summary>
		SKApplicationIdentifierStore _currentIdentifierStore;
		/// <summary>
		/// Holds the node returned by Create; JumpToIdentifier returns false while it is still
		/// null.
		/// </summary>
		TreeNodeBase _applicationIdentifierNode;
		/// <summary>
		/// Start folder for batch export; it changes only after the user confirms a folder, so a
		/// cancelled export keeps the previous one.
		/// </summary>
		string _lastSelectedFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Built on the first DisplayDetails call and reused after that; JumpToIdentifier returns
		/// false until then.
		/// </summary>
		public ApplicationIdentifierMainPanel Panel { private set; get; }

		/// <summary>
		/// This class creates the list but does not fill or read it.
		/// </summary>
		public List<ApplicationIdentifierEntry> CopiedEntries { get; } = new List<ApplicationIdentifierEntry>();

		//
		// Constructor
		//
		public ApplicationIdentifierController()
        {
            InitializeComponent();
		}

		/// <summary>
		/// Logs only when the service holds a message, so a failure with an empty message leaves no
		/// trace in the log.
		/// </summary>
		void LogApplicationIdentifierServiceError()
		{
			if (!string.IsNullOrEmpty(Services.ApplicationIdentifier.LastErrorMessage))
			{
				Logger.Instance.LogUserMessage(Services.ApplicationIdentifier.LastErrorMessage, Services.ApplicationIdentifier.LastErrorSeverity);
			}
		}

		#region IController members

		//
		// Accessors
		//
		public object Current
        {
            // Returns the typed field, so reading back a non-store value gives null.
            get
            {
                return _currentIdentifierStore;
            }
            set
            {
                // The as cast turns an object of the wrong type into null instead of throwing;
                // Create depends on this to reject bad input.
                _currentIdentifierStore = value as SKApplicationIdentifierStore;
            }
        }

        public INodeAccessor NodeAccessor { get; set; }

		// 
		// IController implementation
		//
		public TreeNodeBase Create(object obj)
		{
			// Going through the Current setter does the type check: a null or non-store obj leaves
			// the field null, and the next check throws.
			Current = obj;
			if (_currentIdentifierStore == null)
			{
				throw new ArgumentException("obj");
			}
			// The node shows the store name, is keyed by the store Guid string, and carries this
			// controller and the store as its owner and data.
			_applicationIdentifierNode = NodeAccessor.CreateNode(_currentIdentifierStore.Name, _currentIdentifierStore.Guid.ToString(), _identifierImageIndex,
							   this, _currentIdentifierStore, null, FilterState.NotFiltered);
			return _applicationIdentifierNode;
		}

		/// <summary>
		/// Empty: this controller adds no child nodes under the store node.
		/// </summary>
		public void RequestNodes(TreeNodeBase parentNode)
		{
		}

		/// <summary>
		/// Returns null, so this node has no property sheet.
		/// </summary>
		public Properties GetProperties()
        {
            return null;
        }

		/// <summary>
		/// Try to select App Identifier tree node and display details panel corresponding to the specified identifier node.
		/// </summary>
		/// <param name="identifier">Specified identifier node to display details and select corresponding tree node. </param>
		/// <returns>True if App Identifier tree node was successfully selected.</returns>
		public bool JumpToIdentifier(SKApplicationIdentifier identifier)
		{
			// The store node is selected before the panel is asked to find the identifier, so the
			// tree selection changes even when the panel is still null and false is returned.
			if (identifier != null && _applicationIdentifierNode != null)
			{
				NodeAccessor.SelectedNode = _applicationIdentifierNode;
				if (Panel != null)
				{
					return Panel.JumpToIdentifier(identifier);
				}
			}
			return false;
		}

		public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
		{
			if (Panel == null)
			{
				Panel = new ApplicationIdentifierMainPanel(this);
			}
			// The reused panel is pointed at whatever store is current, so details follow the last
			// Create call.
			Panel.Object = _currentIdentifierStore;

			if (parentContainer != null)
			{
				// The control is assigned only when it differs, so selecting the node again does
				// not reparent the same panel.
				if (parentContainer.Control != Panel)
				{
					parentContainer.Control = Panel;
				}

				parentContainer.Image = global::DalsaVio._Resources.Shared.policy_application_app_identifiers;

				// A detached node has no tree path, so the label keeps its previous text.
				if (currentNode.TreeView != null)
				{
					parentContainer.Label = currentNode.FullPathWithUpperCase;
				}
			}
		}
		#endregion

		//
		// Tree management
		//
		public void SetupImages(ImageList imageList)
        {
			// Stored in a static field shared by every controller instance. Create reads it, so
			// nodes created before this call get index 0.
			_identifierImageIndex = Utils.AddResourceImage(imageList, "policy_application_app_identifiers");
		}

		/// <summary>
		/// Refresh current identifier store and rebuild tree node.
		/// </summary>
		/// <returns>True if this refresh is successfully executed.</returns>
		public bool RefreshCurrentStore()
		{
			// On failure the error is logged and the tree stays unchanged. On success the node
			// that is currently selected is rebuilt, whichever node that is.
			if (!Services.ApplicationIdentifier.RefreshStoreFromDatabase(_currentIdentifierStore, false))
			{
				LogApplicationIdentifierServiceError();
				return false;
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
			return true;
		}

		/// <summary>
		/// Refresh specified identifier object.
		/// </summary>
		/// <param name="identifier">Identifier object to be refreshed.</param>
		/// <returns>True if this refresh is successfully executed.</returns>
		public bool RefreshEntriesFromDatabase(SKApplicationIdentifier identifier)
		{
			// Unlike RefreshCurrentStore, this leaves the tree untouched; callers update the
			// display themselves.
			if (!Services.ApplicationIdentifier.RefreshFromDatabase(identifier, true))
			{
				LogApplicationIdentifierServiceError();
				return false;
			}
			return true;
		}

		public bool Add(SKApplicationIdentifier identifier)
		{
			return Add(identifier, true);
		}

		/// <summary>
		/// The logError flag lets import suppress logging here and record the service message in
		/// its own results. The local collection gets the identifier only after the service create
		/// succeeds.
		/// </summary>
		public bool Add(SKApplicationIdentifier identifier, bool logError)
		{
			if (!Services.ApplicationIdentifier.Create(identifier))
			{
				if (logError)
				{
					LogApplicationIdentifierServiceError();
				}
				return false;
			}

			_currentIdentifierStore.IdentifierCollection.Add(identifier);
			return true;
		}

		public bool Remove(SKApplicationIdentifier identifier)
		{
			// Same order as Add: the identifier leaves the local collection only if the service
			// delete succeeded.
			if (!Services.ApplicationIdentifier.Delete(identifier))
			{
				LogApplicationIdentifierServiceError();
				return false;
			}

			_currentIdentifierStore.IdentifierCollection.Remove(identifier);
			return true;
		}

		public void CheckInOrOut(SKApplicationIdentifier identifier)
		{
			// A null identifier is ignored and the tree is not refreshed.
			if (identifier == null) 
			{
				return;
			}

			// An identifier checked out by this user is checked in; any other state is checked out.
			if (identifier.DBState == EDBState.CheckedOut)
			{
				CheckIn(identifier);
			}
			else
			{
				CheckOut(identifier);
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
		}

		/// <summary>
		/// For the whole batch, the state argument decides the direction, not each identifier's own
		/// DBState. For example, passing CheckedOut sends every identifier to check-in.
		/// </summary>
		public void CheckInOrOut(IEnumerable<SKApplicationIdentifier> identifiers, EDBState state)
		{
			if (identifiers == null)
			{
				return;
			}

			if (state == EDBState.CheckedOut)
			{
				CheckIn(identifiers);
			}
			else
			{
				CheckOut(identifiers);
			}
			// This runs right after an asynchronous start, and CheckinFinished updates the node
			// again once the batch completes.
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
		}

		public void RollBack(SKApplicationIdentifier identifier)
		{
			// The user is asked to confirm only for a locked identifier when rollback permission
			// is granted; declining returns before the service is called. In every other case the
			// rollback is sent as a Checkin call with false.
			if (identifier.DBState == EDBState.Locked && Core.Instance.Permissions.IsPermitted(Types.CommonConfiguration.Enums.EPermission.ConfigurationRollback) &&
				MessageBoxes.ShowWarningYesNo(this, Messages.FormatString("__g_application_identifier_confirm_break_lock__", identifier.Name, identifier.LockOwner)) != DialogResult.Yes)
			{
				return;
			}
			if (!Services.ApplicationIdentifier.Checkin(identifier, false))
			{
				LogApplicationIdentifierServiceError();
				return;
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
		}

		/// <summary>
		/// This changes the caller's list: declined locked identifiers are removed from it before
		/// it goes to RollbackAsync.
		/// </summary>
		public void RollBack(IList<SKApplicationIdentifier> identifiers)
		{
			if (identifiers == null)
			{
				return;
			}

			bool permissionsForOthers = Core.Instance.Permissions.IsPermitted(Types.CommonConfiguration.Enums.EPermission.ConfigurationRollback);
			ExtendedDialogResult userChoice = ExtendedDialogResult.No;
			// The index advances only when the current item stays. After a removal, the same index
			// holds the next item, so continue without i++ skips nothing. Example: [A locked, B],
			// user answers No for A; A is removed, i stays 0, and B is examined at index 0.
			int i = 0;
			while (i < identifiers.Count)
			{
				var identifier = identifiers[i];
				if ((identifier.DBState == EDBState.Locked) && permissionsForOthers)
				{
					// NoToAll drops every later locked identifier without asking, and YesToAll
					// keeps them without asking. The starting value No makes the first locked
					// identifier always prompt.
					if (userChoice == ExtendedDialogResult.NoToAll)
					{
						identifiers.Remove(identifier);
						continue;
					}
					else if (userChoice != ExtendedDialogResult.YesToAll)
					{
						userChoice = MessageBoxes.ShowWarningYesNoAll(null, Messages.FormatString("__g_agent_group_confirm_break_lock__", identifier.Name, identifier.LockOwner));
						if (userChoice == ExtendedDialogResult.No || userChoice == ExtendedDialogResult.NoToAll)
						{
							identifiers.Remove(identifier);
							continue;
						}
					}
				}
				i++;
			}

			_loadingAnimationHandler = Core.Instance.GetLoadingAnimationHandler();
			_loadingAnimationHandler.Show(Messages.GetString("__g_application_identifier_batch_rollback_async__", true));
			// Completion reuses CheckinFinished, which hides the animation and refreshes the node.
			Services.ApplicationIdentifier.RollbackAsync(identifiers, CheckinFinished);
		}

		public bool CheckOut(SKApplicationIdentifier identifier)
		{
			if (identifier == null || identifier.IsAutoGenerated)
			{
				return false;
			}

			if (!Services.ApplicationIdentifier.Checkout(identifier))
			{
				LogApplicationIdentifierServiceError();
				return false;
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
			return true;
		}

		public void CheckOut(IEnumerable<SKApplicationIdentifier> identifiers)
		{
			if (identifiers == null)
			{
				return;
			}

			// The whole sequence goes to CheckoutAsync as given; the single result arrives in
			// CheckinFinished.
			_loadingAnimationHandler = Core.Instance.GetLoadingAnimationHandler();
			_loadingAnimationHandler.Show(Messages.GetString("__g_application_identifier_batch_checkout_async__", true));
			Services.ApplicationIdentifier.CheckoutAsync(identifiers, CheckinFinished);
		}

		void CheckinFinished(bool result)
		{
			// The service may call back on another thread, so the handler posts itself to the
			// tree's thread and does all UI work there.
			if (NodeAccessor.InvokeRequired)
			{
				NodeAccessor.BeginInvoke(new Action<bool>(CheckinFinished), result);
			}
			else
			{
				// One bool covers the whole batch, so on failure the service's last error message
				// is the only detail logged.
				_loadingAnimationHandler.Hide();
				if (!result)
				{
					LogApplicationIdentifierServiceError();
				}
				NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
			}
		}

		public void CheckIn(SKApplicationIdentifier identifier)
		{
			if (identifier == null)
			{
				return;
			}

			// An identifier with no entries only raises a warning; the check-in still goes ahead.
			if (identifier.IdentifierEntries.Count == 0)
			{
				Logger.Instance.LogUserMessage(Messages.FormatString("__g_application_identifier_should_have_one_entry__", identifier.Name), eMessageSeverity.Warning);
			}

			if (identifier.GpoCount > 0)
			{
				// Picks singular or plural wording from the number of linked GPOs. For example,
				// GpoCount 3 uses the plural key with 3 as its argument.
				string key = (identifier.GpoCount == 1) ? "__g_identifier_linked_edit_confirm__" : "__g_identifier_linked_edit_confirm_plural__";
				if (MessageBoxes.ShowQuestionYesNo(null, Messages.FormatString(key, identifier.Name, identifier.GpoCount)) != DialogResult.Yes)
				{
					return;
				}
			}

			// Unresolved certificates stop the check-in before the animation appears; each missing
			// certificate has already been logged.
			if (!ResolveIdentifierCertificates(identifier))
			{
				return;
			}

			_loadingAnimationHandler = Core.Instance.GetLoadingAnimationHandler();
			_loadingAnimationHandler.Show(Messages.FormatString("__g_application_identifier_checkin_async__", identifier.Name));
			Services.ApplicationIdentifier.CheckinAsync(identifier, true, CheckinFinished);
		}

		private bool ResolveIdentifierCertificates(IEnumerable<SKApplicationIdentifier> identifiers)
		{
			// The certificate store is loaded once and shared by every identifier in the batch.
			SKCertificateStore certStore = Services.Certificate.GetCertificateStore(Core.Instance.CurrentEnvironment);
			Services.Certificate.GetCertificateListFromDatabase(certStore);
			bool success = true;
			foreach (var identifier in identifiers)
			{
				// The resolve call sits before the && so it still runs for every identifier after
				// a failure, and each one logs its own missing certificates.
				success = ResolveIdentifierCertificates(identifier, certStore) && success;
			}
			return success;
		}

		/// <summary>
		/// When certStore is null, the store is loaded only once an unsaved certificate turns up,
		/// so identifiers without one cause no database access.
		/// </summary>
		private bool ResolveIdentifierCertificates(SKApplicationIdentifier identifier, SKCertificateStore certStore = null)
		{
			bool error = false;
			foreach (ApplicationIdentifierEntry identifierEntry in identifier.IdentifierEntries)
			{
				ApplicationIdentifierPathCertEntry pathCertIdentifierEntry = identifierEntry as ApplicationIdentifierPathCertEntry;
				if (pathCertIdentifierEntry != null)
				{
					// Check DB index, "-1"  means unsaved object.
					if (pathCertIdentifierEntry.Certificate != null && pathCertIdentifierEntry.Certificate.Index == -1)
					{
						if (certStore == null)
						{
							certStore = Services.Certificate.GetCertificateStore(Core.Instance.CurrentEnvironment);
							Services.Certificate.GetCertificateListFromDatabase(certStore);
						}
						// The lookup goes by the entry's thumbprint. A stored match replaces the
						// entry's unsaved certificate object, so check-in refers to the stored
						// record.
						var databaseCert = certStore.FindByThumbprint(pathCertIdentifierEntry.CertificateThumbprint);
						// Check DB index, "-1"  means unsaved object.
						if (databaseCert == null || databaseCert.Index == -1)
						{
							Logger.Instance.LogUserMessage(Messages.FormatString("__err_certificate_missing__", identifier.Name, pathCertIdentifierEntry.Certificate.Description), eMessageSeverity.Error);
							// The error is recorded but the loop goes on, so every missing
							// certificate of the identifier gets logged.
							error = true;
						}
						else
						{
							pathCertIdentifierEntry.Certificate = databaseCert;
						}
					}
				}
			}
			return !error;
		}

		public void CheckIn(IEnumerable<SKApplicationIdentifier> identifiers)
		{
			if (identifiers == null)
			{
				return;
			}

			var list = new List<SKApplicationIdentifier>();
			// Starting at None makes the first linked identifier prompt; after NoToAll or YesToAll
			// no further prompt is shown.
			ExtendedDialogResult userChoice = ExtendedDialogResult.None;
			foreach (var identifier in identifiers)
			{
				if (identifier.GpoCount > 0)
				{
					string key = (identifier.GpoCount == 1) ? "__g_identifier_linked_edit_confirm__" : "__g_identifier_linked_edit_confirm_plural__";
					if (userChoice != ExtendedDialogResult.NoToAll && userChoice != ExtendedDialogResult.YesToAll)
					{
						userChoice = MessageBoxes.ShowQuestionYesNoAll(null, Messages.FormatString(key, identifier.Name, identifier.GpoCount));
					}

					// Yes and No apply only to the current identifier, so the next linked one
					// prompts again. Identifiers without linked GPOs are added without any prompt.
					switch (userChoice)
					{
						case ExtendedDialogResult.No: continue;
						case ExtendedDialogResult.NoToAll: continue;
						case ExtendedDialogResult.Yes:
						case ExtendedDialogResult.YesToAll:
							list.Add(identifier);
							break;
					}
				}
				else
				{
					list.Add(identifier);
				}
			}

			// One unresolved certificate in any selected identifier cancels the whole batch before
			// anything is sent.
			if (!ResolveIdentifierCertificates(list))
			{
				return;
			}

			_loadingAnimationHandler = Core.Instance.GetLoadingAnimationHandler();
			_loadingAnimationHandler.Show(Messages.GetString("__g_application_identifier_batch_checkin_async__", true));
			Services.ApplicationIdentifier.CheckinAsync(list, true, CheckinFinished);
		}

		void menuItemRefresh_Click(object sender, EventArgs e)
		{
			RefreshCurrentStore();
		}

		#region export identifier / hashes


		public void ExportIdentifier(SKApplicationIdentifier identifier)
		{
			if (identifier == null)
			{
				return;
			}

			using (SaveFileDialog dlg = FileDialogFactory.CreateSaveFileDialog() as SaveFileDialog)
			{
				// Filter and default file name both use the scep extension; the name comes from
				// the identifier's file-system form.
				dlg.Filter = Messages.FormatString("__all_files|(*.*)__", "scep");
				dlg.FileName = identifier.CleanNameFS("scep");
				// Any result other than Cancel counts as confirmation.
				if (dlg.ShowDialog(this) != DialogResult.Cancel)
				{
					ExportIdentifier(identifier, dlg.FileName);

					Logger.Instance.LogUserMessage(Messages.GetString("__g_identifier_export_success__", true), eMessageSeverity.Succeeded);
				}
			}
		}

		void ExportIdentifier(SKApplicationIdentifier identifier, string filename)
		{
			// The private overload throws on bad arguments because its callers always provide an
			// identifier and a file name.
			if (identifier == null)
			{
				throw new ArgumentNullException("identifier");
			}

			if (string.IsNullOrEmpty(filename))
			{
				throw new ArgumentException("filename is invalid");
			}

			// Entries and hashes are fetched before saving, so the XML does not miss data that was
			// never loaded from the database.
			if (!identifier.EntriesLoaded)
			{
				Services.ApplicationIdentifier.RefreshFromDatabase(identifier, true, true);
			}

			foreach (var entry in identifier.IdentifierEntries)
			{
				ApplicationIdentifierHashEntry hashEntry = entry as ApplicationIdentifierHashEntry;
				if (hashEntry != null && !hashEntry.HashLoaded)
				{
					Services.ApplicationIdentifier.GetHashForSingleEntry(hashEntry);
				}
			}

			XmlUtils.SaveConfiguration(identifier, filename);
		}

		public void ExportIdentifiers(IEnumerable<SKApplicationIdentifier> identifiers)
		{
			if (identifiers == null)
			{
				return;
			}

			using (var folderDialog = new FolderBrowserDialog())
			{
				// The dialog opens at the last confirmed folder.
				folderDialog.Description = Messages.GetString("__g_choose_identifier_export_folder__", true);
				folderDialog.SelectedPath = _lastSelectedFolder;
				folderDialog.ShowNewFolderButton = true;

				if (folderDialog.ShowDialog(this) != DialogResult.Cancel)
				{
					string warningTitle = Messages.GetString("__g_directory_not_empty__", true);
					string warningMsg = Messages.GetString("__g_identifiers_export_confirm__", true);
					DirectoryInfo selectedDir = new DirectoryInfo(folderDialog.SelectedPath);
					// An empty folder proceeds at once; a folder that already has files needs an
					// explicit Yes.
					if (!selectedDir.EnumerateFiles().Any() || MessageBox.Show(warningMsg, warningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						// Only the folder and extension are filled in, and {0} is left in place
						// for each identifier. Example: folder C:\Out gives "C:\Out\{0}.scep", and
						// an identifier whose file-system name is Tools is written to
						// "C:\Out\Tools.scep".
						string filenameStructure = string.Format("{0}\\{1}.{2}", folderDialog.SelectedPath, "{0}" , "scep");
						string filename;
						int counter = 0;
						_lastSelectedFolder = folderDialog.SelectedPath;
						foreach (var identifier in identifiers)
						{
							filename = string.Format(filenameStructure, identifier.CleanNameFS(null));
							ExportIdentifier(identifier, filename);
							counter++;
						}
						string message;

						// The counter picks the plural or singular success message.
						if (counter > 1)
						{
							message = Messages.FormatString("__g_identifiers_export_success__", identifiers.Count());
							}
						else // 1 == counter
						{
							message = Messages.GetString("__g_identifier_export_success__", true);
						}

						Logger.Instance.LogUserMessage(message, eMessageSeverity.Succeeded);
						}
					}
			}
		}

		public void ExportIdentifierHashs(SKApplicationIdentifier identifier)
		{
			if (identifier == null)
			{
				return;
			}

			using (SaveFileDialog dlg = FileDialogFactory.CreateSaveFileDialog() as SaveFileDialog)
			{
				dlg.Filter = Messages.FormatString("__all_files|(*.*)__", "csv");
				dlg.FileName = identifier.CleanNameFS("csv");

				// Extract hashs from identifier.
				IList<Types.ApplicationIdentifierConfiguration.HashEntry> hashes = Services.ApplicationIdentifier.GetHashForIdentifier(identifier);
				// Hashes are fetched before the save dialog opens, so a failed or empty fetch ends
				// without asking for a file.
				if (hashes == null)
				{
					Logger.Instance.LogUserMessage(Messages.FormatString("__hash_export_get_failed__", identifier.Name), eMessageSeverity.Error);
					return;
				}

				// Identifier export hash is empty, conform user.
				if (hashes.Count == 0)
				{
					Logger.Instance.LogUserMessage(Messages.FormatString("__hash_export_get_empty__", identifier.Name), eMessageSeverity.Succeeded);
					return;
				}

				string errorMsg = null;
				if (dlg.ShowDialog(this) != DialogResult.Cancel)
				{
					// Write hash and description (csv format).
					try
					{
						// FileMode.Create truncates an existing file. Each line is value,
						// configured separator, description, CRLF; for example value ab12,
						// separator ; and description tool give "ab12;tool\r\n".
						using (FileStream fs = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write))
						{
							foreach (var hash in hashes)
							{
								// GetBytes never emits the byte-order mark, so the file has none
								// even though the encoder is built with true.
								var data = new UTF8Encoding(true).GetBytes(hash.Value + Core.Instance.Configuration.CsvSeparator.ToString() + hash.Description + "\r\n");
								fs.Write(data, 0, data.Length);
							}
						}
					}
					catch (System.Security.SecurityException exception_sec)
					{
						// Each of the four caught exception types only records its message. Any
						// other exception propagates out of this method.
						errorMsg = exception_sec.Message;
					}
					catch (DirectoryNotFoundException fnf_exception)
					{
						errorMsg = fnf_exception.Message;
					}
					catch (UnauthorizedAccessException exception_unauthorized)
					{
						errorMsg = exception_unauthorized.Message;
					}
					catch (IOException exception_io)
					{
						errorMsg = exception_io.Message;
					}

					if (errorMsg == null)
					{
						Logger.Instance.LogUserMessage(Messages.GetString("__g_identifier_hash_export_success__", true), eMessageSeverity.Succeeded);
					}
					else
					{
						Logger.Instance.LogUserMessage(Messages.FormatString("__g_identifier_export_failed__", errorMsg), eMessageSeverity.Error);
					}
				}
				}
			}
		#endregion

		#region import identifier

		public void ImportIdentifiers(IdentifierImportCallback callback)
		{
			using (OpenFileDialog dlg = FileDialogFactory.CreateOpenFileDialog() as OpenFileDialog)
			{
				dlg.Filter = string.Format(Messages.GetString("__all_files|(*.*)__", true), "scep");
				dlg.Multiselect = true;
				if (dlg.ShowDialog(this) != DialogResult.Cancel)
				{
					SKCertificateStore certStore = Services.Certificate.GetCertificateStore(Core.Instance.CurrentEnvironment);
					// The database list is loaded only when the store exists but holds no
					// certificates. A null store logs the certificate service error and stops
					// before any file is read.
					if (certStore != null && certStore.Certificates.Count == 0)
					{
						Services.Certificate.GetCertificateListFromDatabase(certStore);
					}
					if (certStore == null)
					{
						Logger.Instance.LogUserMessage(Services.Certificate.LastErrorMessage, Services.Certificate.LastErrorSeverity);
						return;
					}
					// All selected files are passed together so one clash dialog and one result
					// summary cover the whole import.
					ImportIdentifiers(dlg.FileNames.ToList(), callback, certStore);
				}
			}
		}

		private void ImportIdentifiers(IEnumerable<string> filenames, IdentifierImportCallback callback, SKCertificateStore certStore)
		{
			// Messages are collected per outcome and logged together after the loop.
			Dictionary<UserActionResult, List<string>> importResult = new Dictionary<UserActionResult, List<string>>();

			// One dialog instance serves every file, so its ApplytoAll flag and ResultChoice carry
			// over to later clashes.
			using (SecurityPolicyImportIdentifierDialog dlg = new SecurityPolicyImportIdentifierDialog())
			{
				UserActionResult result = UserActionResult.Cancelled;
				foreach (var filename in filenames)
				{
					bool newContent = false;
					string logMessage = string.Empty;
					var importedIdentifier = new SKApplicationIdentifier();
					// An unreadable file is logged as failed and the loop moves to the next file.
					if (!XmlUtils.LoadConfiguration(importedIdentifier, filename))
					{
						logMessage = Path.GetFileName(filename) + " : " + Messages.FormatString("__g_identifier_import_failed__", Messages.GetString("invalid file!", true));
						AddLogResult(importResult, UserActionResult.Failed, logMessage);
						continue;
					}

					// Clashes are found by name within the current store only.
					var clashingIdentifier = _currentIdentifierStore.IdentifierCollection.FindByName(importedIdentifier.Name);
					if (clashingIdentifier != null)
					{
						// Once ApplytoAll is set, later clashes reuse the previous ResultChoice
						// without showing the dialog. Cancelling the dialog stops the whole
						// import, but results gathered so far are still logged.
						if (!dlg.ApplytoAll)
						{
							dlg.IdentifierName = clashingIdentifier.Name;
							if (dlg.ShowDialog() != DialogResult.OK)
							{
								logMessage = Messages.FormatString("__g_identifier_import_failed__", Messages.GetString("user cancelled.", true));
								AddLogResult(importResult, UserActionResult.Cancelled, logMessage);
								break;
							}
						}

						switch (dlg.ResultChoice)
						{
							case EImportIdentifierChoice.Duplicate:
								// Gets a new name from the store, then goes on below as new
								// content.
								importedIdentifier.Name = _currentIdentifierStore.IdentifierCollection.GenerateDuplicateName(clashingIdentifier.Name);
								newContent = true;
								break;

							case EImportIdentifierChoice.Replace:
								// Replace keeps the existing identifier's Guid and creation date
								// so the service replaces its entries. Certificates are checked
								// first, so a missing one leaves the database unchanged.
								importedIdentifier.Guid = clashingIdentifier.Guid;
								importedIdentifier.CreateDate = clashingIdentifier.CreateDate;
								importedIdentifier.UpdateDate = DateTime.Now;
								if (!CheckCertificates(importedIdentifier, ref logMessage, certStore))
								{
									AddLogResult(importResult, UserActionResult.Failed, logMessage);
									continue;
								}
								if (!Services.ApplicationIdentifier.ReplaceEntries(importedIdentifier))
								{
									AddLogResult(importResult, UserActionResult.Failed, Services.ApplicationIdentifier.LastErrorMessage);
									continue;
								}
								result = UserActionResult.Succeeded;
								break;

							case EImportIdentifierChoice.Keep:
							default:
								// Keep, and any choice not listed, skips the file and records it
								// as cancelled.
								logMessage = Messages.FormatString("__g_identifier_import_failed__", Messages.GetString("__g_identifier_name_already_in_use__", true));
								AddLogResult(importResult, UserActionResult.Cancelled, logMessage);
								continue;
						}
					}
					else
					{
						newContent = true;
					}

					if (newContent)
					{
						// New content gets a fresh Guid and timestamps. EntriesLoaded is true
						// because the entries came from the file, so a later export does not
						// reload them.
						importedIdentifier.CreateDate = importedIdentifier.UpdateDate = DateTime.Now;
						importedIdentifier.Guid = Guid.NewGuid();
						importedIdentifier.EntriesLoaded = true;

						// Added without logging; on failure the service message goes into the
						// results instead.
						if (!Add(importedIdentifier, false))
						{
							AddLogResult(importResult, UserActionResult.Failed, Services.ApplicationIdentifier.LastErrorMessage);
							continue;
						}

						// Certificates are checked after the add. If any is missing, Remove
						// deletes the identifier from the database and the store again, and the
						// callback is not called.
						if (CheckCertificates(importedIdentifier, ref logMessage, certStore))
						{
							result = UserActionResult.Succeeded;
							if (callback != null)
							{
								callback(importedIdentifier);
							}
						}
						else
						{
							result = UserActionResult.Failed;
							Remove(importedIdentifier);
							logMessage = importedIdentifier.Name + ": " + logMessage;
						}
					}

					if (result == UserActionResult.Succeeded)
					{
						// A success replaces any text gathered for this file with the completion
						// message.
						logMessage = Messages.GetString("data import completed", true);
					}
					AddLogResult(importResult, result, logMessage);
				}
			}
			LogImportResult(importResult);
		}

		/// <summary>
		/// Resolves path-certificate entries for the given Application Identifier.
		/// </summary>
		/// <param name="identifier">Application identifier containing unresolved path-certificate entries.</param>
		/// <param name="logMessage">Text containing details of what failed and how to fix it.</param>
		/// <param name="certStore">The database certificate store to be used.</param>
		/// <returns>True if all path-certificate entries were successfully resolved.</returns>
		private bool CheckCertificates(SKApplicationIdentifier identifier, ref string logMessage, SKCertificateStore certStore)
		{
			if (identifier == null)
			{
				return false;
			}

			bool success = true;
			foreach (ApplicationIdentifierEntry identifierEntry in identifier.IdentifierEntries)
			{
				ApplicationIdentifierPathCertEntry pathCertIdentifierEntry = identifierEntry as ApplicationIdentifierPathCertEntry;
				// Entries without a thumbprint are skipped and count as resolved. Unlike check-in
				// resolution, every thumbprinted entry is looked up, whatever its index. Missing
				// certificates are joined with newlines, so two misses give two lines.
				if (pathCertIdentifierEntry != null && !string.IsNullOrWhiteSpace(pathCertIdentifierEntry.CertificateThumbprint))
				{
					var cert = certStore.FindByThumbprint(pathCertIdentifierEntry.CertificateThumbprint);
					if (cert == null)
					{
						if (logMessage.Length > 0)
						{
							logMessage = logMessage + "\n";
						}
						logMessage = logMessage + Messages.FormatString("__g_warn_import_certificate_not_found___", pathCertIdentifierEntry.CertificateName, pathCertIdentifierEntry.CertificateThumbprint);
						success = false;
					}
					else
					{
						pathCertIdentifierEntry.Certificate = cert;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Missing certificates downgrade the result to Warning rather than Failed. The message is
		/// then replaced by the completion text, or prefixed with the identifier name.
		/// </summary>
		private UserActionResult ImportIdentifier(SKApplicationIdentifier identifier, ref string logMessage, SKCertificateStore certStore)
		{
			if (identifier == null)
			{
				throw new ArgumentNullException("identifier");
			}
			if (certStore == null)
			{
				throw new ArgumentNullException("certStore");
			}

			UserActionResult result = UserActionResult.Succeeded;
			if (!CheckCertificates(identifier, ref logMessage, certStore))
			{
				result = UserActionResult.Warning;
			}

			if (result == UserActionResult.Succeeded)
			{
				logMessage = Messages.GetString("data import completed", true);
			}
			else
			{
				logMessage = identifier.Name + ": " + logMessage;
			}

			return result;
		}

		/// <summary>
		/// The list for an outcome is created on first use, so only outcomes that happened appear
		/// in the summary.
		/// </summary>
		private void AddLogResult(Dictionary<UserActionResult, List<string>> importResult, UserActionResult result, string logMessage)
		{
			if (!importResult.ContainsKey(result))
			{
				importResult[result] = new List<string>();
			}
			importResult[result].Add(logMessage);
		}

		private void LogImportResult(Dictionary<UserActionResult, List<string>> importResult)
		{
			eMessageSeverity severity;
			bool showWarningAtEnd = false;
			List<string> message_group;
			foreach (KeyValuePair<UserActionResult, List<string>> entry in importResult)
			{
				// Group duplicated messages
				message_group = entry.Value.GroupBy(x => x).Select(x => x.Count() > 1 ? string.Format("{0} (x{1})", x.Key, x.Count()) : x.Key).ToList();
				switch (entry.Key)
				{
					// Only Warning results trigger the closing message box; Cancelled uses the
					// same severity but shows no box.
					case UserActionResult.Warning:
						severity = eMessageSeverity.Warning;
						showWarningAtEnd = true;
						break;
					case UserActionResult.Cancelled:
						severity = eMessageSeverity.Warning;
						break;
					case UserActionResult.Failed:
						severity = eMessageSeverity.Error;
						break;
					default:
						severity = eMessageSeverity.Succeeded;
						break;
				}
				foreach (string message in message_group)
				{
					Logger.Instance.LogUserMessage(message, severity);
				}
			}
			if (showWarningAtEnd)
			{
				MessageBoxes.ShowWarningOK(null, "__g_warn_import_successful_missing_resources__");
			}
		}

		#endregion

		#region Component designer

		/// <summary>
		/// Disposes the designer container, if present, before the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; it sets only the control's name, size and scaling.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Name = "ApplicationIdentifierController";
			this.Size = new System.Drawing.Size(127, 190);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
