/*
 * Drives the console tree behaviour of one group policy object at a time. It holds the selected
 * policy, shows it in one of three detail panels that are built on first use and chosen by policy
 * kind, and runs a context menu for check-out, check-in, rollback, rename, clone, delete and
 * refresh. Setting Current stores the policy and a snapshot of the core instance's permissions.
 * Most commands check that snapshot and the policy's database state, call the Gpo service, then
 * ask NodeAccessor to redraw the selected node. Static helpers import rule collections from XML,
 * export policies to a file or a zip archive, and match identifier links against the current
 * environment's stored identifiers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.Extensions.Enumerable;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Directory.ActiveDirectory;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.Migration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TemporaryScriptsConfiguration;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    /// <summary>
    /// One instance serves whichever policy node is selected, so everything below works on
    /// _currentGpo and the permissions captured with it rather than on values passed in.
    /// </summary>
    public class GPOController : SkyUserControl, IController, IEditable, IRenamable, IDeletable
    {
        /// <summary>
        /// The three panels start null and are built on first read of DefaultMainPanel, PolicyPanel
        /// or BatchPanel; always go through those properties so the lazy creation runs.
        /// </summary>
        private DefaultGpoMainPanel _gpoPanel;
        private ScriptGpoMainPanel _batchPanel;
        private SecurityPolicyMainPanel _policyPanel;
        /// <summary>
        /// Snapshot of Core.Instance.Permissions taken each time Current is set; check-out,
        /// check-in, rename, delete and the menu all read this copy, while GpoRollBack reads the
        /// live permissions instead.
        /// </summary>
        private PermissionCollection _currentPermissions;
        /// <summary>
        /// Null until Current receives an SKGpo; most members dereference it without a null check,
        /// so Current must be set before they run.
        /// </summary>
        private SKGpo _currentGpo;
        /// <summary>
        /// Image indices are static, so every GPOController and GetGpoImageIndex share the values
        /// last written by SetupImages; before that call they are all 0.
        /// </summary>
        private static int _agentConfigurationImageIndex;
        private static int _cipherImageIndex;
        private static int _scriptsImageIndex;
        private static int _serverConfigurationImageIndex;
        private static int _temporaryActionsImageIndex;
        private static int _securityPolicyImageIndex;
        /// <summary>
        /// Kept so other views can reuse the same image list through GetImageList.
        /// </summary>
        private static ImageList _imageList;

        public DefaultGpoMainPanel DefaultMainPanel   
        {
            get
            {
                // Created once and reused; the panel receives this controller so it can call back
                // into it.
                if (_gpoPanel == null)
                    _gpoPanel = new DefaultGpoMainPanel(this);
                return _gpoPanel;
            }
        }

        public SecurityPolicyMainPanel PolicyPanel
        {
            get
            {
                // Same lazy pattern; the security policy panel is the one used by SwitchTab and
                // JumpOnObject for SKSecurityPolicy nodes.
                if (_policyPanel == null)
                    _policyPanel = new SecurityPolicyMainPanel(this);
                return _policyPanel;
            }
        }

        public ScriptGpoMainPanel BatchPanel
        {
            get
            {
                if (_batchPanel == null)
                    _batchPanel = new ScriptGpoMainPanel(this, ControllerFactory.GetInstance<EnvironmentController>());
                return _batchPanel;
            }
        }

        #region IController Members

        public object Current 
        {
            get { return _currentGpo; }
            // The value is cast with as, so assigning anything that is not an SKGpo leaves
            // _currentGpo null rather than throwing.
            set
            {
                _currentGpo = value as SKGpo;
                // Permissions are re-read on every assignment, so a change of rights takes effect
                // the next time a node is selected.
                _currentPermissions = Core.Instance.Permissions;
            }
        }

        public string DisplayName 
        {
            get
            {
                if (_currentGpo == null)
                    return string.Empty;
                // A policy locked by someone else shows LockedName instead of Name; any other
                // state, including CheckedOut, shows Name.
                return (_currentGpo.DBState != EDBState.Locked) ? _currentGpo.Name : _currentGpo.LockedName;
            }
        }

        public SKEnvironment Environment
        {
            get
            {
                EnvironmentController environmentController = ControllerFactory.GetInstance<EnvironmentController>();
                // Null when no EnvironmentController exists or its Current is not an
                // SKEnvironment; callers pass this straight to services.
                return environmentController?.Current as SKEnvironment;
            }
        }

        public INodeAccessor NodeAccessor { get; set; }

        #endregion

        public GPOController()
        {
            InitializeComponent();
            // Localization runs after InitializeComponent because it overwrites the placeholder
            // texts the menu items receive there.
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            menuItemCheckin.Text = Messages.GetString("__g_m_checkin__");
            menuItemCheckout.Text = Messages.GetString("__g_m_checkout__");
            menuItemDelete.Text = Messages.GetString("__g_m_delete__");
            menuItemRollBack.Text = Messages.GetString("__g_m_undo__");
            menuItemClone.Text = Messages.GetString("__g_m_duplicate__");
            menuItemRename.Text = Messages.GetString("__g_m_rename__");
            menuItemRefresh.Text = Messages.GetString("__g_m_refresh__");
        }

        /// <summary>
        /// Logs the Gpo service's last error with its own severity and returns true, or returns
        /// false when the service has no message; Delete uses the false result to fall back to a
        /// generic failure message.
        /// </summary>
        bool LogGpoError()
        {
            if (!string.IsNullOrEmpty(Services.Gpo.LastErrorMessage))
            {
                Logger.Instance.LogUserMessage(Services.Gpo.LastErrorMessage, Services.Gpo.LastErrorSeverity);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Routes a policy to its panel: SKSecurityPolicy to PolicyPanel, SKBatch to BatchPanel,
        /// everything else to DefaultMainPanel. With a null container only the panel's CurrentGpo
        /// changes, and a null gpo does nothing.
        /// </summary>
        private void UpdatePanelsGpo(SKGpo gpo, DalsaVio._Controls.GroupBox container)
        {
            if (gpo == null)
                return;

            if (gpo is SKSecurityPolicy)
            {
                if (container != null)
                    container.Control = PolicyPanel;
                PolicyPanel.CurrentGpo = gpo;
                return;
            }

            if (gpo is SKBatch)
            {
                if (container != null)
                    container.Control = BatchPanel;
                BatchPanel.CurrentGpo = gpo;
                return;
            }

            // A temporary actions policy refers to script policies, so the static list used by
            // SKBatchGuidTypeConverter is refilled with the environment's script policies before
            // the default panel shows it.
            if (gpo is SKTemporaryActions)
                SKBatchGuidTypeConverter.BatchList = Services.Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Script, Environment);

            if (container != null)
                container.Control = DefaultMainPanel;
            DefaultMainPanel.CurrentGpo = gpo;
        }

        /// <summary>
        /// Tab switching follows the same split as UpdatePanelsGpo, but only security policies go
        /// to their own panel; batches are sent to DefaultMainPanel.
        /// </summary>
        public void SwitchTab(int index)
        {      
            if (Current is SKSecurityPolicy)
            {
                PolicyPanel.SwitchTab(index);
            }
            else
            {
                DefaultMainPanel.SwitchTab(index);
            }
        }

        #region IController Members

        public TreeNodeBase Create(object obj)
        {
            SKGpo gpo = obj as SKGpo;
            // Only SKGpo objects can become nodes; anything else is an InvalidOperationException.
            if (gpo == null)
                throw new InvalidOperationException();

            int gpoImageIndex = GetGpoImageIndex(gpo.GpoType);
            // The node key is the policy Guid as a string; Delete relies on that same key when it
            // calls RemoveNodeByKey, so both must stay in step. The node carries this controller
            // and the shared context menu.
            return NodeAccessor.CreateNode(gpo.Name, gpo.Guid.ToString(), gpoImageIndex, this, gpo, Menu, FilterState.NotFiltered, true);
        }

        public void RequestNodes(TreeNodeBase parentNode)
        {
            // Not suported
        }

        /// <summary>
        /// Requires a current policy; _currentGpo is used without a null check.
        /// </summary>
        public Properties GetProperties()
        {
            Properties properties = new Properties
            {
                Created = _currentGpo.CreateDate,
                Updated = _currentGpo.UpdateDate,
                Owner = _currentGpo.Owner,
                Version = _currentGpo.Version.ToString(CultureInfo.InvariantCulture),
                Name = _currentGpo.Name,
                NbSent = _currentGpo.SendVersion.ToString(CultureInfo.InvariantCulture)
            };
            // Sent is filled only once the policy has been sent at least once; for example
            // SendVersion 0 leaves Sent unset while NbSent reads "0".
            if (_currentGpo.SendVersion > 0)
                properties.Sent = _currentGpo.SendDate.ToLocalTime().ToString(
                    _Types.ConsoleConfiguration.sTimeFormat, CultureInfo.InvariantCulture);
            return properties;
        }

        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
            if (currentNode == null)
                throw new ArgumentNullException("currentNode");

            // Clears PropertyHandlerInfo before the panels are given the new policy.
            PropertyHandlerInfo.Clear();

            // Bit test on the directory filter flags: true only when the Computers bit is set,
            // e.g. a filter of Computers combined with other kinds ANDs down to Computers and
            // gives true.
            var filterComputers = (ControllerFactory.GetInstance<ActiveDirectoryController>().EntitiesToShow &
                                   DirectoryInterface.EDirectoryKindFilters.Computers) == DirectoryInterface.EDirectoryKindFilters.Computers;

            // Policy data is loaded from the database only on first display; later displays reuse
            // what is already in memory.
            if (!_currentGpo.IsGpoAlreadyLoadedFromDatabase)
                Services.Gpo.LoadGpoDataFromDatabase(_currentGpo);

            if (_currentGpo is SKTemporaryActions)
                SKBatchGuidTypeConverter.BatchList = Services.Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Script, Environment);

            // Both panels receive the computers flag even though only one is shown, which also
            // forces both to be created here.
            DefaultMainPanel.ComputersDisplayed = filterComputers;
            PolicyPanel.ComputersDisplayed = filterComputers;
            UpdatePanelsGpo(_currentGpo, parentContainer);

            parentContainer.Image = Shared.policy_settings_policies;
            // The label is set only when the node is attached to a tree; it reads as the
            // upper-case full path followed by the localized version label and the version number
            // in parentheses.
            if (currentNode.TreeView != null)
                parentContainer.Label = string.Format(CultureInfo.InvariantCulture, "{0} ({1} {2})",
                    currentNode.FullPathWithUpperCase, Messages.GetString("__g_label_version__"), _currentGpo.Version);
        }

       public void JumpOnObject(Collection<object> objectList, long rid)
        {
            // Passes the index of the last element as the starting position for the search.
            if (PolicyPanel != null)
                PolicyPanel.SearchByObject(objectList, objectList.Count - 1, rid);
        }

        /// <summary>
        /// Adds six images to the supplied list and stores their indices in the static fields;
        /// calling it again with another list repoints every instance to the new indices.
        /// </summary>
        public void SetupImages(ImageList imageList)
        {
            GetType();
            _agentConfigurationImageIndex = Utils.AddResourceImage(imageList, "policy_settings_dynamic_policy");
            _cipherImageIndex = Utils.AddResourceImage(imageList, "policy_settings_encryption_policy");
            _scriptsImageIndex = Utils.AddResourceImage(imageList, "policy_script_script");
            _serverConfigurationImageIndex = Utils.AddResourceImage(imageList, "environment_server_settings");
            _temporaryActionsImageIndex = Utils.AddResourceImage(imageList, "policy_settings_static_policy");
            _securityPolicyImageIndex = Utils.AddResourceImage(imageList, "policy_settings_security_policy");
            _imageList = imageList;
        }

        public static ImageList GetImageList()
        {
            return _imageList;
        }

        /// <summary>
        /// Maps a policy type to the index saved by SetupImages; any type not listed falls through
        /// to index 0.
        /// </summary>
        public static int GetGpoImageIndex(GpoType gpoType)
        {
            switch (gpoType)
            {
                case GpoType.AgentConfiguration:
                    return _agentConfigurationImageIndex;
                case GpoType.Cipher:
                    return _cipherImageIndex;
                case GpoType.Script:
                    return _scriptsImageIndex;
                case GpoType.ServerConfiguration:
                    return _serverConfigurationImageIndex;
                case GpoType.TemporaryActions:
                    return _temporaryActionsImageIndex;
                case GpoType.SecurityPolicy:
                    return _securityPolicyImageIndex;
            }
            return 0;
        } 
        #endregion
        private void MenuItemCheckout_Click(object sender, EventArgs e)
        {
            GpoCheckOut();
        }

        private void MenuItemCheckin_Click(object sender, EventArgs e)
        {
            GpoCheckIn();
        }

        private void MenuItemRollBack_Click(object sender, EventArgs e)
        {
            GpoRollBack();
        }

        private void MenuItemDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        private void Menu_Popup(object sender, EventArgs e)
        {
            // Unless this user holds the check-out, the database state is refreshed first so the
            // menu reflects locks taken by others since the node was loaded.
            if (_currentGpo.DBState != EDBState.CheckedOut)
                UpdateState();

            // Locked, NotFound or a missing type permission disables every editing command; only
            // rollback stays available, and only for users allowed to delete policies.
            if ((State == EDBState.Locked
                || State == EDBState.NotFound
                || !_currentPermissions.IsPermitted(Services.Gpo.GpoTypeToPermission(_currentGpo.GpoType))))
            {
                bool isDeletable = _currentPermissions.IsPermitted(EPermission.gpo_delete);
                menuItemCheckout.Enabled = false;
                menuItemCheckin.Enabled = false;
                menuItemDelete.Enabled = false;
                menuItemRollBack.Enabled = isDeletable;
                menuItemRename.Enabled = false;
                menuItemClone.Enabled = false;
                return;
            }
            // A free policy (None) can only be checked out; any other permitted state, such as
            // CheckedOut, offers check-in and rollback instead.
            bool isNotLockedNew = State == EDBState.None;
            menuItemCheckout.Enabled = isNotLockedNew;
            menuItemRollBack.Enabled = !isNotLockedNew;
            menuItemCheckin.Enabled = !isNotLockedNew;
            menuItemRename.Enabled = true;
            // Delete availability is left to the service's CanDelete rule, called with false as
            // its second argument.
            menuItemDelete.Enabled = (Services.Gpo.CanDelete(_currentGpo, false));
            menuItemClone.Enabled = true;
        }

        public EDBState State
        { 
            get
            {
                // Reports None when no policy is selected, which the menu treats as free.
                return _currentGpo?.DBState ?? EDBState.None;
            } 
        }

        public void UpdateState()
        {
            Services.Gpo.UpdateGpoDbState(_currentGpo);
        }

        /// <summary>
        /// Go to computer that have change this GPO
        /// </summary>
        /// <param name="gpoLink"></param>
        public void GotoGpoLinkTarget(SKGpoLink gpoLink)
        {
            // Internal directory targets are found by Guid alone; Active Directory targets are
            // found by full path plus Guid. A missing controller silently skips the jump.
            if (gpoLink.LinkTarget.Kind == ELinkTargetKind.InternalDirectory)
            {
                ControllerFactory.GetInstance<InternalDirectoryController>()?.JumpOnElement(gpoLink.LinkTarget.Guid);
            }
            else
            {
                ControllerFactory.GetInstance<ActiveDirectoryController>()?.JumpOnElement(gpoLink.LinkTarget.FullPath, gpoLink.LinkTarget.Guid);
            }
        }

        /// <summary>
        /// Returns false as soon as any application control rule has no link list or links an
        /// identifier whose Guid is not in identifierList; an empty collection returns true.
        /// Example: links {A, B} against list {A} leaves B after Except, so false.
        /// </summary>
        private bool CheckCollectionOrphansLinks(IGroupCollection groupCollection, IEnumerable<Guid> identifierList)
        {
            foreach (ApplicationControlRule targetRule in groupCollection.Rules.OfType<ApplicationControlRule>())
            {
                if (targetRule.ApplicationIdentifiersApplied == null)
                {
                    return false;
                }
                if (targetRule.ApplicationIdentifiersApplied.Select(identifier => identifier.Guid).Except(identifierList).Any())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if orphans link exists on applicative rules
        /// </summary>
        private bool CheckOrphanLinks(SKSecurityPolicy gpo, IEnumerable<SKApplicationIdentifier> identifiers)
        {
            // A null identifier list or a policy without an applicative rule group collection
            // counts as failing, which makes GpoCheckIn refuse the check-in.
            if (identifiers == null)
                return false;

            if (gpo?.ApplicationControl?.ApplicativeRuleGroupCollection == null)
            {
                return false;
            }

            IEnumerable<Guid> identifierList = identifiers.Select(identifier => identifier.Guid);

            // Links are resolved first, which may prompt the user, rewrite Guids by name or drop
            // links, so the check below sees the repaired links.
            CheckAndResolvePolicyIdentifiers(gpo);

            // The three rule group collections are checked in order and the && stops at the first
            // one that reports an orphan link.
            return CheckCollectionOrphansLinks(gpo.ApplicationControl.ApplicativeRuleGroupCollection, identifierList) 
                && CheckCollectionOrphansLinks(gpo.ApplicationControl.ExtensionRuleGroupCollection, identifierList) 
                && CheckCollectionOrphansLinks(gpo.ApplicationControl.TrustedRuleGroupCollection, identifierList);
        }

        /// <summary>
        /// Only a free policy is checked out through the service; in any other state the call is
        /// skipped and the method still returns true and refreshes the node.
        /// </summary>
        public bool GpoCheckOut(bool refresh = true)
        {
            if (_currentGpo == null)
                return false;           

            if (!_currentPermissions.IsPermitted(Services.Gpo.GpoTypeToPermission(_currentGpo.GpoType)))
            {
                return false;
            }

            if (_currentGpo.DBState == EDBState.None
                && !Services.Gpo.Checkout(_currentGpo))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g__gpo_checkout_failed__"), eMessageSeverity.error);
                return false;
            }

            if (refresh)
            {
                // Redraws the selected node so its icon, label and menu state reflect the new
                // lock.
                NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
            }
            return true;
        }

        public bool GpoCheckIn(bool refresh = true)
        {
            if (_currentGpo == null)
                return false;

            if (!_currentPermissions.IsPermitted(Services.Gpo.GpoTypeToPermission(_currentGpo.GpoType)))
            {
                return false;
            }

            // Check-in only happens from CheckedOut; every other state falls through and returns
            // true without calling the service or refreshing.
            if (_currentGpo.DBState == EDBState.CheckedOut)
            {
                // No checkin if orphan leftover
                if (_currentGpo is SKBatch && _currentGpo.HasSomeAntivirusReferences())
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("__g_script_needs_to_be_updated__", _currentGpo.Name), eMessageSeverity.error);
                    return false;
                }
                // Security policies must have no rules pointing at identifiers missing from the
                // current environment before they can be checked in.
                if (_currentGpo is SKSecurityPolicy sKSecurityPolicy)
                {
                    // Get identifier for check
                    var identifierList = Services.ApplicationIdentifier.GetApplicationIdentifiersList(Core.Instance.CurrentEnvironment, false);

                    // check orphans link, Applicative rules
                    if (!CheckOrphanLinks(sKSecurityPolicy, identifierList))
                    {
                        Logger.Instance.LogUserMessage(Messages.GetString("__g_orphan_applicative_rule__"), eMessageSeverity.error);
                        return false;
                    }
                }

                // Check-in is attempted only after all orphan checks pass; failure leaves the
                // policy checked out and the node unchanged.
                if (!Services.Gpo.Checkin(_currentGpo))
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__g__gpo_checkin_failed__"), eMessageSeverity.error);
                    return false;
                }

                if (refresh)
                {
                    NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
                }
            }

            return true;
        }

        public bool GpoCheckInOrOut(bool refresh = true)
        {
            if (_currentGpo == null)
                return false;
            
            // Checked out by this user means a check-in, free means a check-out. Any other state,
            // such as locked by someone else, returns true without doing anything.
            return _currentGpo.DBState == EDBState.CheckedOut
                ? GpoCheckIn(refresh)
                : (_currentGpo.DBState != EDBState.None || GpoCheckOut(refresh));
        }

        /// <summary>
        /// Rolls back by calling the service's Checkin with false as its second argument; a failure
        /// is logged, and the node is redrawn either way.
        /// </summary>
        public void GpoRollBack()
        {
            if (_currentGpo.DBState == EDBState.Locked)
            {
                // For a policy locked by someone else, a user holding gpo_delete is first asked to
                // confirm breaking the lock, and any answer other than Yes stops the rollback.
                if ((Core.Instance.Permissions.IsPermitted(EPermission.gpo_delete))
                    && MessageBoxes.ShowWarningYesNo(this, Messages.FormatString(
                            "__g_gpo_confirm_break_lock__", _currentGpo.Name, _currentGpo.LockOwner)) != DialogResult.Yes)
                    return;
            }
            if (!Services.Gpo.Checkin(_currentGpo, false))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g__gpo_rollback_failed__"), eMessageSeverity.error);
            }
            NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
        }

        /// <summary>
        /// Writes the current policy's XML configuration to a user-chosen path; any exception is
        /// shown through the logger's exception display.
        /// </summary>
        public void GpoExport()
        {
            try
            {
                using (SaveFileDialog fileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    // The suggested file name comes from the policy's cleaned name with the scep
                    // extension.
                    fileDialog.FileName = _currentGpo.CleanNameFS("scep");

                    fileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scep");
                    if (fileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        // A path containing that segment only adds a notify message; the save
                        // below still runs.
                        if (fileDialog.FileName.Contains(@"OSS\SEP"))
                        {
                            Logger.Instance.LogUserMessage("\"C'est la SCEP, sidi\"", eMessageSeverity.notify);
                        }

                        XmlUtils.SaveConfiguration(_currentGpo, fileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds a zip holding the policy XML plus the application identifiers and certificates it
        /// depends on, and reports success or failure through the user message log.
        /// </summary>
        public void GpoExportZip()
        {
            try
            {
                string scepzPath = string.Empty;
                using (SaveFileDialog fileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    fileDialog.FileName = _currentGpo.CleanNameFS("sczp");

                    fileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "sczp");
                    if (fileDialog.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    scepzPath = fileDialog.FileName;

                    // The policy is serialized before the old file is deleted, so a serialization
                    // exception leaves any existing file in place.
                    var bContent = XmlUtils.SaveConfigurationToByteArray(_currentGpo);
                    // ZipFile.Open in Create mode throws when the file already exists, so an
                    // existing archive is removed first.
                    if (File.Exists(scepzPath))
                        File.Delete(scepzPath);

                    using (ZipArchive zip = ZipFile.Open(scepzPath, ZipArchiveMode.Create))
                    {
                        // The policy entry takes the archive's base name, e.g. a chosen path
                        // ending in Policy.sczp stores Policy.scep at the archive root.
                        string tmpScepPath = $"{Path.GetFileNameWithoutExtension(scepzPath)}.scep";
                        using (Stream stream = zip.CreateEntry(tmpScepPath).Open())
                        {
                            stream.Write(bContent, 0, bContent.Length);
                        }

                        AddResourcesToZip(zip, _currentGpo);
                    }
                    Logger.Instance.LogUserMessage(Messages.FormatString("__policy_saving_success__", _currentGpo.Name, scepzPath), eMessageSeverity.notify);
                }
            }
            catch (Exception ex)
            {
                // Unlike GpoExport, failures here are logged as an error message rather than shown
                // as an exception dialog.
                string scepzOperationFailedMessage = Messages.FormatString("__policy_saving_failed__", ex.Message);
                Logger.Instance.LogUserMessage(scepzOperationFailedMessage, eMessageSeverity.error);
            }
        }

        /// <summary>
        /// Adds one Identifiers/{Guid}.scep entry per identifier applied to the policy and one
        /// Certificates/{thumbprint}.cer entry per distinct certificate those identifiers
        /// reference. If the identifier lookup returns null, the error is logged and the archive
        /// keeps only the policy entry.
        /// </summary>
        private void AddResourcesToZip(ZipArchive zip, SKGpo gpo)
        {
            SKApplicationIdentifierCollection applicationIdentifiers = Services.ApplicationIdentifier.GetAppliedApplicationIdentifiersFromDatabase(gpo, true, true);
            if (applicationIdentifiers == null)
            {
                Logger.Instance.LogUserMessage(Services.ApplicationIdentifier.LastErrorMessage, Services.ApplicationIdentifier.LastErrorSeverity);
                return;
            }
            Dictionary<long, SKCertificate> certDict = new Dictionary<long, SKCertificate>();
            foreach (SKApplicationIdentifier appId in applicationIdentifiers)
            {
                // Get certificates
                foreach (var entry in appId.IdentifierEntries)
                {
                    ApplicationIdentifierPathCertEntry pathCert = entry as ApplicationIdentifierPathCertEntry;
                    // Certificates are collected by their Index so one referenced by several
                    // identifiers or entries is written only once.
                    if (pathCert != null && pathCert.Certificate != null && !certDict.ContainsKey(pathCert.Certificate.Index))
                    {
                        certDict.Add(pathCert.Certificate.Index, pathCert.Certificate);
                    }
                }

                // Add identifiers
                string filename = $"Identifiers/{appId.Guid}.scep";
                using (Stream stream = zip.CreateEntry(filename).Open())
                {
                    var bContent = XmlUtils.SaveConfigurationToByteArray(appId);
                    stream.Write(bContent, 0, bContent.Length);
                }
            }

            // Add certificates
            foreach (var cert in certDict.Values)
            {
                string filename = $"Certificates/{cert.Certificate.Thumbprint}.cer";
                using (Stream stream = zip.CreateEntry(filename).Open())
                {
                    // The certificate is stored as its raw DER bytes.
                    byte[] bContent = cert.Certificate.GetRawCertData();
                    stream.Write(bContent, 0, bContent.Length);
                }
            }
        }

        /// <summary>
        /// Load policy from xml file
        /// </summary>
        public static UserActionResult LoadPolicyXmlFromFile(RuleCollection collection, Guid gpo, string fullPath, bool displayUI, bool forceIdentifiers, bool allowConversion)
        {
            // A null collection, an empty path or a missing file gives Failed without reading
            // anything.
            if (collection != null && !string.IsNullOrEmpty(fullPath) && File.Exists(fullPath))
            {
                XmlNode root = XmlUtils.GetDalsaVioNode(fullPath);
                Type type = collection.GetType();
                // The three application control collection types go through the import service,
                // which may convert older formats, but only when the root's first child is named
                // exactly like the collection type, e.g. ApplicativeRuleCollection; other
                // collection types are loaded directly.
                if (type == typeof(ApplicativeRuleCollection) || type == typeof(ExtensionRuleCollection) || type == typeof(TrustedRuleCollection))
                {
                    if (root != null && string.Compare(root.FirstChild.Name, type.Name) == 0)
                    {
                        return LoadXmlFromFile(collection, root, gpo, GpoType.SecurityPolicy, fullPath, displayUI, forceIdentifiers, allowConversion);
                    }
                    return UserActionResult.Failed;
                }
                if (!XmlUtils.LoadConfiguration(collection, root))
                {
                    return UserActionResult.Failed;
                }
                return UserActionResult.Succeeded;
            }
            return UserActionResult.Failed;
        }

        /// <summary>
        /// Runs the service import, optionally with a conversion dialog. A null root with an error
        /// severity gives Failed, a cancelled import gives Cancelled, otherwise the configuration
        /// is loaded from the returned node or, when that is null, from the file path.
        /// </summary>
        private static UserActionResult LoadXmlFromFile(object xml, XmlNode root, Guid identifier, GpoType gpoType, string fullPath, bool displayUI, bool forceIdentifiers, bool allowConversion)
        {
            string gpoVersion = string.Empty;
            ShowImportGpoUI action = null;
            // Starts as true, so the result is Cancelled unless ImportGpo clears the flag through
            // its ref parameter.
            bool userCancelled = true;
            if (displayUI)
            {
                action = DisplayImportDialog;
            }

            root = Services.Gpo.ImportGpo(root, identifier, gpoType, action, forceIdentifiers, allowConversion, ref gpoVersion, ref userCancelled);
            if (root == null && Services.Gpo.LastErrorSeverity == eMessageSeverity.error)
            {
                return UserActionResult.Failed;
            }

            if (!userCancelled)
            {
                bool isValid = false;
                if(root != null)
                    isValid = XmlUtils.LoadConfiguration(xml, root);
                else
                    isValid = XmlUtils.LoadConfiguration(xml, fullPath);

                if (!isValid)
                {
                    return UserActionResult.Failed;
                }

                return UserActionResult.Succeeded;
            }   
            return UserActionResult.Cancelled;
        }

        /// <summary>
        /// Returns true only when the user closes the converter dialog with OK; the import service
        /// uses this answer to decide whether to continue.
        /// </summary>
        public static bool DisplayImportDialog(Guid gpo, string inputVersion)
        {
            using(GpoConverterDialog form = new GpoConverterDialog(gpo, inputVersion))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        public static bool PerformConversion(Guid gpo, out string reportContent)
        {
            return Services.Gpo.ExecuteConversion(gpo, out reportContent);
        }

        /// <summary>
        /// Loads all identifiers of the current environment; if loading fails the error is logged
        /// and the policy is left untouched.
        /// </summary>
        public static void CheckAndResolvePolicyIdentifiers(SKSecurityPolicy policy)
        {
            // Get identifier for check
            List<SKApplicationIdentifier> identifierList = new List<SKApplicationIdentifier>();
            if(!Services.ApplicationIdentifier.FeedApplicationIdentifierListFromDatabase(Core.Instance.CurrentEnvironment, identifierList, false))
            {
                Logger.Instance.LogUserMessage(Services.ApplicationIdentifier.LastErrorMessage, Services.ApplicationIdentifier.LastErrorSeverity);
                return;
            }

            // One dialogResult is shared by all three collections, so a Yes to all or No to all
            // answer given for one rule applies to every later missing link in the policy.
            ExtendedDialogResult dialogResult = ExtendedDialogResult.Cancel;
            CheckAndResolvePolicyIdentifiersInGroups(policy.ApplicationControl.ApplicativeRuleGroupCollection, identifierList, ref dialogResult);
            CheckAndResolvePolicyIdentifiersInGroups(policy.ApplicationControl.ExtensionRuleGroupCollection, identifierList, ref dialogResult);
            CheckAndResolvePolicyIdentifiersInGroups(policy.ApplicationControl.TrustedRuleGroupCollection, identifierList, ref dialogResult);
        }

        public static void CheckAndResolvePolicyIdentifiersInRuleCollection(RuleCollection ruleCollection)
        {
            // Get identifier for check
            List<SKApplicationIdentifier> identifierList = new List<SKApplicationIdentifier>();
            if (!Services.ApplicationIdentifier.FeedApplicationIdentifierListFromDatabase(Core.Instance.CurrentEnvironment, identifierList, false))
            {
                Logger.Instance.LogUserMessage(Services.ApplicationIdentifier.LastErrorMessage, Services.ApplicationIdentifier.LastErrorSeverity);
                return;
            }

            // Starts from Cancel, so the user is asked again for the first missing link of this
            // collection.
            ExtendedDialogResult dialogResult = ExtendedDialogResult.Cancel;
            CheckAndResolvePolicyIdentifiersInRuleCollection(ruleCollection, identifierList, ref dialogResult);
        }

        /// <summary>
        /// Applies the rule collection resolver to every group, passing the stored answer along by
        /// reference.
        /// </summary>
        private static void CheckAndResolvePolicyIdentifiersInGroups(XmlGenerableCollection groupCollection, List<SKApplicationIdentifier> applicationIdentifiers, ref ExtendedDialogResult dialogResult)
        {
            foreach (IGroup currentGroup in groupCollection)
            {
                CheckAndResolvePolicyIdentifiersInRuleCollection(currentGroup.RuleCollection, applicationIdentifiers, ref dialogResult);
            }
        }

        /// <summary>
        /// Check and resolve policy identifiers in rule collection remplace all guid for the id in the application identifier list
        /// </summary>
        /// <param name="ruleCollection"></param>
        /// <param name="applicationIdentifiers">Application identifier list</param>
        /// <param name="dialogResult">Dialog box stored answer</param>
        private static void CheckAndResolvePolicyIdentifiersInRuleCollection(RuleCollection ruleCollection, List<SKApplicationIdentifier> applicationIdentifiers, ref ExtendedDialogResult dialogResult)
        {
            // Every rule is treated as an ApplicationControlRule, and each must have a non-null
            // link list.
            foreach (ApplicationControlRule rule in ruleCollection)
            {
                // An index loop is used because links are removed while iterating; i advances only
                // when a link is kept. Example: links [X missing, Y present] with answer No
                // removes X, i stays 0, and Y, now at index 0, is checked next.
                int i = 0;
                while (i < rule.ApplicationIdentifiersApplied.Count)
                {
                    ApplicationIdentifierLink link = rule.ApplicationIdentifiersApplied[i];
                    if (applicationIdentifiers.Find(identifier => identifier.Guid == link.Guid) == null)
                    {
                        // The user is asked only until a Yes to all or No to all answer is given;
                        // after that the stored answer is reused without prompting.
                        if (dialogResult != ExtendedDialogResult.NoToAll && dialogResult != ExtendedDialogResult.YesToAll)
                        {
                            dialogResult = MessageBoxes.ShowQuestionYesNoAll(null, Messages.FormatString("__g_" + rule.GetType().Name + "_import_identifier_missing__", link.IdentifierName, rule.Rank));
                        }

                        if (dialogResult == ExtendedDialogResult.Yes || dialogResult == ExtendedDialogResult.YesToAll)
                        {
                            // On Yes, the link is re-pointed to a stored identifier with exactly
                            // the same name (ordinal comparison); the link dictionary is rebuilt
                            // so lookups by Guid use the new value.
                            SKApplicationIdentifier identifier = applicationIdentifiers.Find(id => string.CompareOrdinal(id.Name, link.IdentifierName) == 0);
                            if (identifier != null)
                            {
                                link.Guid = identifier.Guid;
                                rule.ApplicationIdentifiersApplied.RebuildDictionary();
                                Logger.Instance.LogUserMessage(Messages.FormatString("__g_" + rule.GetType().Name + "_link_guid_replaced_by_name__", link.IdentifierName, rule.Rank), eMessageSeverity.notify);
                                ++i;
                                continue;
                            }
                        }
                        
                        // Remove the link, identifier don't exist any more
                        rule.ApplicationIdentifiersApplied.Remove(link);
                        // Reached on No, on No to all, or on Yes when no identifier has the same
                        // name; the removal is logged as an error naming the identifier and the
                        // rule rank.
                        Logger.Instance.LogUserMessage(Messages.FormatString("__g_" + rule.GetType().Name + "_link_not_found_removed__", link.IdentifierName, rule.Rank), eMessageSeverity.error);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
        }

        /// <summary>
        /// Deep-copies a group into another collection, re-ranks the copied rules, gives the copy a
        /// name unique in the destination and adds it. Returns null when the group already exists
        /// there, when identifier links conflict or when the copy fails.
        /// </summary>
        public IGroup CopyGroup(IGroup sourceGroup, IGroupCollection destinationGroupCollection, Rule beforeRule = null)
        {
            if (sourceGroup == null)
            {
                throw new ArgumentNullException(nameof(sourceGroup));
            }

            if (destinationGroupCollection == null)
            {
                throw new ArgumentNullException(nameof(destinationGroupCollection));
            }

            // A group cant be copied inside the same GPO !
            if(destinationGroupCollection.FindGroupByGuid(sourceGroup.Guid) != null)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_group_cant_copy_within_same_gpo__"), eMessageSeverity.notify);
                return null;
            }

            if (sourceGroup is IApplicationControlRuleGroup group && !CheckApplicationIdentifiers(destinationGroupCollection, group))
            {
                return null;
            }

            IGroup clonedGroup = sourceGroup.DeepCopy();
            if (clonedGroup == null)
            {
                return null;
            }

            // Insert mode : copy rules before 'beforeRule'
            if (beforeRule != null && beforeRule.ParentGroup?.ParentCollection == (IRuleContainer)destinationGroupCollection)
            {
                var rulesToInsert = clonedGroup.RuleCollection.Rules.OrderBy(r => r.Rank).ToList();
                rulesToInsert.ForEach((r, i) => r.Rank = beforeRule.Rank + i);

                destinationGroupCollection.Rules.Where(r => r.Rank >= beforeRule.Rank).OrderBy(r => r.Rank).ForEach((r, i) => r.Rank += rulesToInsert.Count);
            }
            else // Append mode
            {
                // Append mode places copied rules after the highest destination rank, e.g. max 10
                // with two copied rules gives 11 and 12; an empty destination keeps the copied
                // ranks.
                if (destinationGroupCollection.Rules.Any())
                {
                    var startingRank = destinationGroupCollection.Rules.Max(r => r.Rank) + 1;
                    clonedGroup.RuleCollection.Rules.OrderBy(r => r.Rank).ForEach((r, i) => r.Rank = startingRank + i);
                }
            }

            // The name is made unique before the group is attached, and ParentCollection is set
            // before Add.
            clonedGroup.Name = destinationGroupCollection.GetNewGroupName(clonedGroup.Name);
            clonedGroup.ParentCollection = destinationGroupCollection;
            destinationGroupCollection.Add(clonedGroup);
            return clonedGroup;
        }

        /// <summary>
        /// Check that applicative rules doesn't use the same identifier
        /// </summary>
        /// <param name="target">Group where we want to copy</param>
        /// <param name="sender">The copied group</param>
        /// <returns>True if success</returns>
        private bool CheckApplicationIdentifiers(IGroupCollection target, IApplicationControlRuleGroup sender)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }

            foreach (IGroup senderGroup in target)
            {
                if (!(senderGroup is IApplicationControlRuleGroup group) || sender.GetType() != group.GetType() || sender.GetType() != typeof(ApplicativeRuleGroup))
                {
                    continue;
                }

                foreach (ApplicationControlRule applicativeRule in group.RuleCollection)
                {
                    foreach (ApplicationControlRule rule in sender.RuleCollection)
                    {
                        foreach (ApplicationIdentifierLink identifier in rule.ApplicationIdentifiersApplied)
                        {
                            if (applicativeRule.ApplicationIdentifiersApplied.Contains(identifier))
                            {
                                string error = Messages.FormatString("__g_identifier_linked_on_other_rule__", identifier.IdentifierName, applicativeRule.Rank);
                                Logger.Instance.LogUserMessage(error, eMessageSeverity.warning);

                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        private void menuItemClone_Click(object sender, EventArgs e)
        {
            // Cloning is handled by the container controller; nothing happens when none is
            // registered.
            var gpoContainerController = ControllerFactory.GetInstance<GPOContainerController>();
            gpoContainerController?.CloneGpoNode(_currentGpo);
        }

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            // Starts label editing on the selected node; BeforeRename and Rename decide whether
            // the new label is kept.
            NodeAccessor.SelectedNode.BeginEdit();
        }

        private void menuItemRefresh_Click(object sender, EventArgs e)
        {
            NodeAccessor.Refresh();
        }

        public void BeforeRename(NodeLabelEditEventArgs e)
        {
            // Editing is cancelled up front when no policy is selected, the user lacks the type
            // permission, or the service does not allow the rename.
            e.CancelEdit = _currentGpo == null || !_currentPermissions.IsPermitted(Services.Gpo.GpoTypeToPermission(_currentGpo.GpoType)) || !Services.Gpo.CanRename(_currentGpo);
        }

        public void Rename(NodeLabelEditEventArgs e)
        {
            if (_currentGpo == null || !_currentPermissions.IsPermitted(Services.Gpo.GpoTypeToPermission(_currentGpo.GpoType)))
                return;

            // On failure the service error is logged and the node is redrawn from the policy so
            // the label shows the name that was actually kept; the second UpdateNode argument is
            // true unless this user holds the check-out. On success the edit is explicitly
            // accepted.
            if (!Services.Gpo.RenameGpo(_currentGpo, e.Label))
            {
                LogGpoError();
                NodeAccessor.UpdateNode(e.Node as TreeNodeBase, _currentGpo.DBState != EDBState.CheckedOut, true);
            }
            else
            {
                e.CancelEdit = false;
            }
        }

        /// <summary>
        /// Deletion goes through four gates in order: permission and CanDelete, the service's
        /// BeforeDelete check, a user confirmation showing the message BeforeDelete produced, and
        /// finally DeleteGpo.
        /// </summary>
        public void Delete()
        {
            if (_currentGpo == null || !_currentPermissions.IsPermitted(Services.Gpo.GpoTypeToPermission(_currentGpo.GpoType)) || !Services.Gpo.CanDelete(_currentGpo))            
                return;

            string deleteMessage;

            if (!Services.Gpo.BeforeDelete(_currentGpo, Environment, _currentPermissions, out deleteMessage))
            {
                LogGpoError();
                return;
            }

            if (MessageBoxes.ShowQuestionOKCancel(this, deleteMessage) != DialogResult.OK)
                return;

            if (!Services.Gpo.DeleteGpo(_currentGpo))
            {
                // The generic failure message is logged only when the service recorded no error of
                // its own, so the user never sees both.
                if (!LogGpoError())
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__g_gpo_delete_failed__"), eMessageSeverity.error);
                }
            }
            else
            {
                GPOContainerController gpoContainerController = ControllerFactory.GetInstance<GPOContainerController>();
                // The node is removed by the policy Guid string, the same key Create gave it.
                gpoContainerController?.RemoveNodeByKey(_currentGpo.Guid.ToString());
            }
        }

        /// <summary>
        /// Fills the caller's list with the identifiers of the environment from the
        /// EnvironmentController; the service's boolean result is not passed back.
        /// </summary>
        public void RefreshApplicationIdentifierStore(List<SKApplicationIdentifier> list)
        {
            Services.ApplicationIdentifier.FeedApplicationIdentifierListFromDatabase(Environment, list, false);
        }

        #region Component Designer generated code
        /// <summary>
        /// Holds components owned by the control so Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private MenuItem menuItemCheckout;
        private MenuItem menuItemCheckin;
        private MenuItem menuItemDelete;
        internal ContextMenu Menu;
        private MenuItem menuItemClone;
        private MenuItem menuItemRollBack;
        private MenuItem menuItem1;
        private MenuItem menuItemRename;
        private MenuItem menuItem2;
        private MenuItem menuItemRefresh;

        /// <summary>
        /// Disposes owned components only when called from Dispose rather than from a finalizer,
        /// then lets the base control release its own resources.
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
        /// Builds the context menu. The Index values order it as check-out, check-in, rollback,
        /// separator, rename, clone, delete, separator, refresh, with Del, F2 and F5 shortcuts.
        /// Check-in starts disabled, but Menu_Popup recomputes every Enabled flag on each opening,
        /// and DalsavioLoadComponent replaces the placeholder texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuItemCheckout = new System.Windows.Forms.MenuItem();
            this.menuItemCheckin = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.Menu = new System.Windows.Forms.ContextMenu();
            this.menuItemRollBack = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItemClone = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // menuItemCheckout
            // 
            this.menuItemCheckout.Index = 0;
            this.menuItemCheckout.Text = "__g_m_checkout__";
            this.menuItemCheckout.Click += new System.EventHandler(this.MenuItemCheckout_Click);
            // 
            // menuItemCheckin
            // 
            this.menuItemCheckin.Enabled = false;
            this.menuItemCheckin.Index = 1;
            this.menuItemCheckin.Text = "__g_m_checkin__";
            this.menuItemCheckin.Click += new System.EventHandler(this.MenuItemCheckin_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 6;
            this.menuItemDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.menuItemDelete.Text = "__g_m_delete__";
            this.menuItemDelete.Click += new System.EventHandler(this.MenuItemDelete_Click);
            // 
            // Menu
            // 
            this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCheckout,
            this.menuItemCheckin,
            this.menuItemRollBack,
            this.menuItem1,
            this.menuItemRename,
            this.menuItemClone,
            this.menuItemDelete,
            this.menuItem2,
            this.menuItemRefresh});
            this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
            // 
            // menuItemRollBack
            // 
            this.menuItemRollBack.Index = 2;
            this.menuItemRollBack.Text = "__g_m_undo__";
            this.menuItemRollBack.Click += new System.EventHandler(this.MenuItemRollBack_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 4;
            this.menuItemRename.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.menuItemRename.Text = "__g_m_rename__";
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItemClone
            // 
            this.menuItemClone.Index = 5;
            this.menuItemClone.Text = "__g_m_clone__";
            this.menuItemClone.Click += new System.EventHandler(this.menuItemClone_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 7;
            this.menuItem2.Text = "-";
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Index = 8;
            this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuItemRefresh.Text = "__g_m_refresh__";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // 
            // GPOController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "GPOController";
            this.Size = new System.Drawing.Size(150, 430);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
