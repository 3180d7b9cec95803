/*
 * Implements the tree controller and detail host for policy nodes in the environment manager. It
 * creates tree nodes for skPolicy objects, shows the selected policy in a shared ExtXPPolicyPanel,
 * and drives rename, delete, check-out and check-in through the Policy service. It also applies,
 * removes and imports templates, which rewrite the current policy's rule groups and general
 * settings. Almost every operation acts on _currentPolicy, which callers must set through Current
 * first. NodeAccessor and ControllerFactory must also be assigned, since they are dereferenced
 * without checks. ControllerFactory is used to reach the environment and policy-container
 * controllers.
 */
using System;
using System.Collections.Generic;
using DalsaVio.VelraBex._Types;
using System.Windows.Forms;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels;
using DalsaVio.VelraBex._Types.ExtendedXP;
using System.Text;

using Localization=DalsaVio._Localization.Messages;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    /// <summary>
    /// A single instance serves every policy node: all nodes share one context menu and one detail
    /// panel, and the acted-on policy is whatever Current last received.
    /// </summary>
    internal class PolicyController : UserControl, IController, IRenamable, IDeletable
    {
        #region Attributes

        /// <summary>
        /// Tree-side handle used to create, update, refresh and remove nodes; its SelectedNode is
        /// assumed to be the node of _currentPolicy.
        /// </summary>
        private INodeAccessor _NodeAccessor;
        /// <summary>
        /// Used to look up EnvironmentController and PolicyContainerController; the `as` casts are
        /// dereferenced directly, so the factory must return those types.
        /// </summary>
        private IControllerFactory _ControllerFactory;
        /// <summary>
        /// Built once in DalsavioLoadComponent with this controller as owner and reused for every
        /// policy shown.
        /// </summary>
        private ExtXPPolicyPanel _policyPanel;
        /// <summary>
        /// Target of nearly every operation; it becomes null when Current is assigned anything that
        /// is not an skPolicy.
        /// </summary>
        private skPolicy _currentPolicy;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Context menu handed to every node in Create; Menu_Popup recomputes item visibility each
        /// time it opens.
        /// </summary>
        private System.Windows.Forms.ContextMenu Menu;
        private System.Windows.Forms.MenuItem _miRefresh;
        private System.Windows.Forms.MenuItem _miDelete;
        private System.Windows.Forms.MenuItem _miCheckIn;
        private System.Windows.Forms.MenuItem _miCheckOut;
        private System.Windows.Forms.MenuItem _miUndoCheckOut;
        private System.Windows.Forms.MenuItem _miRename;

        #endregion

        #region Properties

        public INodeAccessor NodeAccessor
        {
            get { return _NodeAccessor; }
            set { _NodeAccessor = value; }
        }

        public IControllerFactory ControllerFactory
        {
            get { return _ControllerFactory; }
            set { _ControllerFactory = value; }
        }

        #endregion

        #region IController Members

        /// <summary>
        /// Stays -1 until SetupImages runs; Create passes it as both the normal and the selected
        /// image index.
        /// </summary>
        int _PolicyImageIndex = -1;

        public PolicyController()
        {
            // InitializeComponent must run first because it creates the menu items whose Text the
            // next call overwrites.
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Replaces the designer captions with localized strings and creates the detail panel bound
        /// to this controller.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            _miRefresh.Text = DalsaVio._Localization.Messages.GetString("__g_tbutton_refresh__");
            _miDelete.Text = DalsaVio._Localization.Messages.GetString("__g_m_remove__");
            _miCheckIn.Text = DalsaVio._Localization.Messages.GetString("__g_m_checkin__");
            _miCheckOut.Text = DalsaVio._Localization.Messages.GetString("__g_m_checkout__");
            _miUndoCheckOut.Text = DalsaVio._Localization.Messages.GetString("__g_m_undo__");
            _miRename.Text = DalsaVio._Localization.Messages.GetString("__g_m_rename__");

            _policyPanel = new ExtXPPolicyPanel(this);
        }


        #region Object methods

        /// <summary>
        /// Because of the `as` cast, setting a non-policy object clears the current policy instead
        /// of throwing.
        /// </summary>
        public Object Current
        {
            get { return _currentPolicy; }
            set { _currentPolicy = value as skPolicy; }
        }

        /// <summary>
        /// Throws ArgumentException for null or non-policy input. A cached policy is swapped for
        /// its cached copy so the node shows the locally edited name. The node key is the policy
        /// Guid string, the node object is the policy, and the menu is the shared Menu.
        /// </summary>
        public TreeNodeBase Create(Object obj)
        {
            skPolicy policy = obj as skPolicy;
            if (policy == null)
            {
                throw new ArgumentException("obj");
            }

            // If object is cached, get it from the cache
            if (policy.DBState == skEntity.eDBState.Cached)
            {
                policy = Policy.GetPolicyFromCache(policy);
            }

            TreeNodeBase policyNode = NodeAccessor.CreateNode(policy.Name,
                                                              policy.Guid.ToString(),
                                                              _PolicyImageIndex,
                                                              _PolicyImageIndex,
                                                              policy,
                                                              Menu);

            return policyNode;
        }

        #endregion

        #region Node methods

        /// <summary>
        /// Policies have no child nodes, so there is nothing to request.
        /// </summary>
        public void RequestNodes(TreeNodeBase parentNode)
        {
        }

        #endregion

        #region Display methods

        /// <summary>
        /// Assigns the panel only when the container holds something else, then always binds the
        /// current policy. When the node belongs to a tree, the label becomes the localized root
        /// text plus the separator and the full node path, e.g. root + "\" + "Env1\Policies\P1". A
        /// "*" is appended for Cached policies. currentNode is dereferenced without a check.
        /// </summary>
        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
            if (parentContainer != null &&
                parentContainer.Control != _policyPanel)
            {
                parentContainer.Control = _policyPanel;
            }

            _policyPanel.Object = _currentPolicy;
             
            if (parentContainer != null &&
                currentNode.TreeView != null)
            {
                parentContainer.ImageIndex = 188;
                parentContainer.Label = Localization.GetString("__g_desc_environmentmanager__") + currentNode.TreeView.PathSeparator + currentNode.FullPath;

                // _currentPolicy must be non-null here whenever a container and tree are present.
                if (_currentPolicy.DBState == skEntity.eDBState.Cached)
                {
                    parentContainer.Label += "*";
                }
            }
        }

        #endregion

        #region Add / Remove

        /// <summary>
        /// Adds policy.png from the resources tied to this controller's type and keeps the returned
        /// index; call before Create so nodes get an icon.
        /// </summary>
        public void SetupImages(ImageList imageList)
        {
            Type controllerType = GetType();
            _PolicyImageIndex = Utils.AddImage(controllerType, imageList, "policy.png");
        }

        #endregion

        #region Rename

        /// <summary>
        /// Renaming is always offered; the name itself is checked by IsValidName.
        /// </summary>
        public bool CanRename()
        {
            return true;
        }

        /// <summary>
        /// Rejects null, empty, and any name with leading or trailing whitespace by comparing it
        /// with its Trim. " Web" differs from "Web" and is rejected, "   " trims to "" and is
        /// rejected, while "My Policy" passes because inner spaces survive Trim. A rejection is
        /// logged as an error.
        /// </summary>
        public bool IsValidName(string newName)
        {
            bool emptyOrSpaces = (string.IsNullOrEmpty(newName) || string.Compare(newName, newName.Trim(), StringComparison.Ordinal) != 0);

            if( emptyOrSpaces )
            {
                Log( Localization.FormatString("__err_rename_item_empty_space__", newName), eMessageSeverity.Error );
                return false;
            }

            return true;
        }

        /// <summary>
        /// A policy in state BDD is checked out first, and a failed check-out aborts the rename.
        /// Policies in any other state go straight to Policy.Rename.
        /// </summary>
        public bool Rename(string newName)
        {
            if (_currentPolicy == null)
            {
                return false;
            }

            if (_currentPolicy.DBState == skEntity.eDBState.BDD &&
                !Checkout())
            {
                return false;
            }
            
            return Policy.Rename(_currentPolicy, newName);
        }

        #endregion

        #region Delete
        
        /// <summary>
        /// Proceeds only after the user confirms and an environment is current. A failure in
        /// Policy.CanDelete and a failure in Policy.Delete show different messages. Only after a
        /// successful delete is the selected node removed and the environment asked to recheck its
        /// up-to-date status.
        /// </summary>
        public void Delete()
        {
            if (_currentPolicy == null)
            {
                return;
            }

            string message = Localization.GetString("Remove definitively selected item(s) ?");
            DialogResult dr = MessageBoxes.ShowQuestionOKCancel(this, message);
            if (dr == DialogResult.Cancel)
            {
                return;
            }

            // envCtrl is dereferenced without a null check, so the factory must map skEnvironment
            // to an EnvironmentController.
            var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment curEnv = envCtrl.Current as skEnvironment;

            if (curEnv == null )
            {
                return;
            }

            if (!Policy.CanDelete(curEnv, _currentPolicy))
            {
                MessageBoxes.ShowErrorOK(this, Localization.GetString("__err_cant_delete_policy__"));
                return;
            }

            if (!Policy.Delete(_currentPolicy))
            {
                MessageBoxes.ShowErrorOK(this, Localization.GetString("__err_cant_delete_assigned_policy__"));
                return;
            }

            NodeAccessor.SelectedNode.Remove();
            envCtrl.CheckIsUpToDate();
        }


        #endregion

        #region UndoCheckout

        /// <summary>
        /// Checks in with update false, then reloads the policy from the database so the in-memory
        /// object matches the stored one, and only then refreshes the tree so it shows the reloaded
        /// data.
        /// </summary>
        public void UndoCheckout()
        {
            Policy.CheckIn(_currentPolicy, false);
            LoadPolicyFromDataBase();
            NodeAccessor.Refresh();
        }
        #endregion

        #region Check-in / Check-out

        /// <summary>
        /// True only for a non-null policy in state BDD; Cached, InMemory and a null policy all
        /// give false.
        /// </summary>
        public bool NeedsCheckout()
        {
            if (_currentPolicy == null)
            {
                return false;
            }

            return _currentPolicy.DBState == skEntity.eDBState.BDD;
        }

        /// <summary>
        /// On failure, logs and returns false with the tree untouched. On success, it updates the
        /// selected node so its display follows the new state.
        /// </summary>
        public bool Checkout()
        {
            if (_currentPolicy == null)
            {
                return false;
            }

            if (!Policy.CheckOut(_currentPolicy))
            {
                LogLastError();
                return false;
            }
            NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true);
            return true;
        }

        /// <summary>
        /// With update true, the name must be non-blank and unique within the current environment,
        /// otherwise the method shows an error and returns before checking in. With update false
        /// those checks are skipped. After check-in it updates the node, refreshes the policy
        /// container so the list re-sorts, and rechecks the environment.
        /// </summary>
        public void CheckIn(bool update)
        {
            var envCtrl = ControllerFactory.GetController( typeof(skEnvironment) ) as EnvironmentController;
            skEnvironment curEnv = envCtrl.Current as skEnvironment;
                
            if (update && string.IsNullOrEmpty(_currentPolicy.Name.Trim()))
            {
                MessageBoxes.ShowErrorOK(this, "__err_empty_name__");
                return;
            }

            if (update && Policy.NameExists(curEnv, _currentPolicy, _currentPolicy.Name))
            {
                MessageBox.Show(
                    Localization.FormatString("__err_policy_name_exists_message__", _currentPolicy.Name),
                    Localization.GetString("__err__agentgroup_name_exists_title__"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            Policy.CheckIn(_currentPolicy, update);

            NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true);

            var policyContainer = ControllerFactory.GetController(typeof(PolicyCollection)) as PolicyContainerController;

            policyContainer.NodeAccessor.Refresh();    // resort
            envCtrl.CheckIsUpToDate();
        }
        #endregion

        /// <summary>
        /// Applies each selected template in list order, then commits with update true. Unlike
        /// CheckIn(bool), it runs no name checks. Each template first clears its own pack, so a
        /// later template in the same pack replaces the groups an earlier one added.
        /// </summary>
        public void CheckIn( List<skExtXPTemplate> selectedTemplates )
        {
            foreach( skExtXPTemplate template in selectedTemplates )
            {
                AddTemplateToPolicy( template );
            }

            Policy.CheckIn(_currentPolicy, true);
            NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true);

            var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            envCtrl.CheckIsUpToDate();
        }

        #region Template management

        /// <summary>
        /// Clears whatever this template's pack or the general settings previously put in the
        /// policy, so reapplying replaces rather than merges. Rule parameters go, by ParameterType,
        /// to the application, extension or trusted group/rule pair; Invalid and Settings rule
        /// parameters are ignored. Settings parameters are loaded into GeneralSetting. Parameters
        /// of any other type are skipped.
        /// </summary>
        public void AddTemplateToPolicy( skExtXPTemplate template )
        {
            RuleGroup templateGroup = new RuleGroup(template.TemplatePack, template.Name);

            ClearPolicyTemplate(template);

            foreach (skTemplateParameter p in template.Parameters)
            {
                skTemplateRuleParameter ruleParam = p as skTemplateRuleParameter;

                if (ruleParam != null)
                {
                    switch (p.ParameterType)
                    { 
                        case ETemplateType.Invalid:
                        case ETemplateType.Settings:
                            break;

                        case ETemplateType.Executable:
                            AddPolicyRule(_currentPolicy.ApplicationGroups, _currentPolicy.ApplicationRules,
                                templateGroup, ruleParam);
                            break;

                        case ETemplateType.Extension:
                            AddPolicyRule(_currentPolicy.ExtensionGroups, _currentPolicy.ExtensionRules,
                                templateGroup, ruleParam);
                            break;

                        case ETemplateType.Trusted:
                            AddPolicyRule(_currentPolicy.TrustedGroups, _currentPolicy.TrustedRules,
                                templateGroup, ruleParam);
                            break;
                    }
                    // Prevents a rule parameter from also being tested as a settings parameter.
                    continue;
                }

                skTemplateSettingsParameter settingsParam = p as skTemplateSettingsParameter;
                if (settingsParam != null)
                {
                    UpdateGeneralSettings(_currentPolicy, settingsParam);
                }
            }
        }

        /// <summary>
        /// A general-settings template resets GeneralSetting to a fresh object and marks its
        /// Version as TEMPLATE_NONE_NAME. Any other template removes the groups named after its
        /// pack.
        /// </summary>
        public void ClearPolicyTemplate( skExtXPTemplate template )
        {
            if (template.IsGeneralSettingsTemplate)
            {
                _currentPolicy.GeneralSetting = new GeneralPolicySetting();
                _currentPolicy.GeneralSetting.Version = skExtXPTemplate.TEMPLATE_NONE_NAME;
            }
            else
            {
                ClearGroupCollection(template.TemplatePack);
            }
        }

        /// <summary>
        /// Handles the application, extension and trusted collections the same way. The group
        /// indexer returns null when the name is absent, and only a found group is removed,
        /// together with its entries in the matching rule collection. An unknown name changes
        /// nothing.
        /// </summary>
        public void ClearGroupCollection( string groupName )
        {
            RuleGroup group = _currentPolicy.ApplicationGroups[groupName];
            if (group != null)
            {
                _currentPolicy.ApplicationGroups.Remove(group);
                _currentPolicy.ApplicationRules.Remove(group);
            }

            group = _currentPolicy.ExtensionGroups[groupName];
            if (group != null)
            {
                _currentPolicy.ExtensionGroups.Remove(group);
                _currentPolicy.ExtensionRules.Remove(group);
            }

            group = _currentPolicy.TrustedGroups[groupName];
            if (group != null)
            {
                _currentPolicy.TrustedGroups.Remove(group);
                _currentPolicy.TrustedRules.Remove(group);
            }
        }

        /// <summary>
        /// Loads the XML in settings.Data into the existing GeneralSetting object; for
        /// general-settings templates that object was just reset by ClearPolicyTemplate.
        /// </summary>
        private void UpdateGeneralSettings( skPolicy policy, skTemplateSettingsParameter settings )
        {
            XmlUtils.LoadConfiguration(policy.GeneralSetting, settings.Data);
        }

        /// <summary>
        /// Adds the group only when it is not already present. Each template rule is modified in
        /// place: it gets the group's name and reference, Rid 0, and its parent collection now
        /// points to the current policy. It is then added with AddNoParent only when the rule
        /// collection does not already contain it, so duplicates are dropped.
        /// </summary>
        private void AddPolicyRule( RuleGroupCollection groupCollection, RuleCollection ruleCollection, RuleGroup group,
            skTemplateRuleParameter rules )
        {
            if (!groupCollection.Exists(group))
            {
                groupCollection.Add(group);
            }
            foreach (Rule r in rules.Rules)
            {
                r.GroupName = group.Name;
                r.ParentRuleGroup = group;
                r.Rid = 0;
                r.ParentCollection.ParentPolicy = _currentPolicy;

                if (!ruleCollection.ItemExist(r))
                {
                    ruleCollection.AddNoParent(r);
                }
            }
        }

        /// <summary>
        /// Fills a container for the current environment from the database; on failure it logs the
        /// error and returns null.
        /// </summary>
        public skExtXPTemplateContainer GetAvailableTemplates()
        {
            var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment env = envCtrl.Current as skEnvironment;
            skExtXPTemplateContainer templates = new skExtXPTemplateContainer( env );

            if (Template.FillAllTemplatesFromBdd( templates ))
            {
                return templates;
            }
            else
            {
                Log(Template.LastErrorMessage, Template.LastErrorSeverity);
            }
            return null;
        }

        /// <summary>
        /// Overwrites the current policy's data with the stored version; does nothing when no
        /// policy is current.
        /// </summary>
        public void LoadPolicyFromDataBase()
        {
            if (_currentPolicy != null)
            {
                Policy.GetPolicyData(_currentPolicy);
            }
        }

        /// <summary>
        /// Registers the template in the current environment; on failure it logs the error and
        /// returns false.
        /// </summary>
        public bool AddTemplate( skExtXPTemplate template )
        {
            var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment env = envCtrl.Current as skEnvironment;
            if (!Template.AddTemplate(env, template))
            {
                Log(Template.LastErrorMessage, Template.LastErrorSeverity);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns Cancel when the dialog is cancelled or unzipping fails, Abort when adding the
        /// templates fails or any exception is thrown, and OK when the templates are added. The
        /// file filter is ".scer". The selected node is updated in finally whatever the outcome.
        /// </summary>
        public DialogResult ImportTemplates()
        {
            var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment env = envCtrl.Current as skEnvironment;
            skExtXPTemplateContainer templates = new skExtXPTemplateContainer(env);

            skTemplateImporter importer = new skTemplateImporter( templates, new [] { ".scer" } );

            var res = DialogResult.None;
            try
            {
                res = importer.OpenZippedTemplateDialog();

                if (res != DialogResult.Cancel)
                {
                    if (importer.UnzipTemplate())
                    {
                        List<skExtXPTemplate> firstVersionTemplates;
                        if (!Template.AddTemplate(templates, out firstVersionTemplates))
                        {
                            Log(Template.LastErrorMessage, Template.LastErrorSeverity);
                            res = DialogResult.Abort;
                        }
                        else
                        {
                            res = DialogResult.OK;
                        }

                        if (firstVersionTemplates.Count > 0)
                        {
                            // Builds "Pack (Name)" entries joined by ", ", e.g. "Office (v1),
                            // Browsers (v2)", and logs them as a success message.
                            StringBuilder sb = new StringBuilder();
                            bool firstTemplate = true;
                            foreach (skExtXPTemplate t in firstVersionTemplates)
                            {
                                if (!firstTemplate)
                                {
                                    sb.Append(", ");
                                }
                                sb.Append( string.Format("{0} ({1})", t.TemplatePack, t.Name) );
                                firstTemplate = false;
                            }

                            Log(Localization.FormatString("__info_template_list_success__", sb.ToString()), eMessageSeverity.Valid);
                        }
                    }
                    else
                    {
                        res = DialogResult.Cancel;
                    }
                }
            }
            catch (skTemplateImporter.TemplateImporterException)
            {
                res = DialogResult.Abort;
            }
            catch (Exception)
            {
                res = DialogResult.Abort;
            }
            finally
            {
                envCtrl = null;
                env = null;
                templates = null;
                importer = null;
                NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true);
            }

            return res;
        }

        /// <summary>
        /// Asks the Policy service which version of the template the current policy has applied.
        /// </summary>
        public string GetTemplateAppliedVersion( skExtXPTemplate template )
        {
            return Policy.GetTemplateAppliedVersion(_currentPolicy, template);
        }

        /// <summary>
        /// With confirm, loads every policy in the current environment and lists those whose
        /// applied version matches template.Name, ignoring case. The warning wording depends on
        /// that list, and anything but OK cancels. After removing the template from the store, the
        /// current policy's template content is cleared in memory only when it used this version;
        /// nothing is checked in here.
        /// </summary>
        public void RemoveTemplate( skExtXPTemplate template, bool confirm )
        {
            if (confirm)
            {
                var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
                skEnvironment curEnv = envCtrl.Current as skEnvironment;

                PolicyCollection policies;
                Policy.GetPoliciesFromBdd( curEnv,
                    out policies, true );

                StringBuilder policiesList = new StringBuilder();
                int count = 0;
                foreach (skPolicy p in policies)
                {
                    // Matching ignores case, so an applied version "V1" counts for a template
                    // named "v1".
                    if (string.Compare( Policy.GetTemplateAppliedVersion( p, template ), template.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        if (count > 0)
                        {
                            policiesList.Append(", ");
                        }
                        policiesList.Append(p.Name);
                        count++;
                    }
                }

                string msg;
                if (policiesList.Length > 0)
                {
                    // Picks the plural message when more than one policy is affected, e.g. count 2
                    // for "A, B".
                    msg = count > 1 ? "__template_removed_undefined_policies_plural__" : "__template_removed_undefined_policies__";
                    msg = Localization.FormatString( msg, template.TemplatePack, template.Name, policiesList.ToString());
                }
                else
                {
                    msg = Localization.GetString("__template_delete_confirm__");
                }
                if (MessageBoxes.ShowWarningOKCancel(this, msg, Localization.FormatString("__template_removed_title__")) != DialogResult.OK)
                {
                    return;
                }
            }

            if (!Template.RemoveTemplate(template))
            {
                Log(Template.LastErrorMessage, Template.LastErrorSeverity);
                return;
            }
            if (string.Compare( this.GetTemplateAppliedVersion( template ), template.Name, StringComparison.InvariantCultureIgnoreCase ) == 0)
            {
                ClearPolicyTemplate(template);
            }
        }

        /// <summary>
        /// Returns true only when no policy in the environment has a version of this template other
        /// than TEMPLATE_NONE_NAME. The names of those policies are returned in policiesList. For
        /// example, with A at none, B at v2 and C at v1, the list is "B, C" and the result is
        /// false.
        /// </summary>
        public bool CanRemoveTemplatePack( skExtXPTemplate template, out string policiesList )
        {
            policiesList = string.Empty;

            var envCtrl = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment curEnv = envCtrl.Current as skEnvironment;

            PolicyCollection policies;
            Policy.GetPoliciesFromBdd( curEnv,
                out policies, true );

            StringBuilder list = new StringBuilder();
            // Starts false and becomes true after the first matching policy; it both triggers the
            // ", " separator and decides the return value.
            bool firstPolicy = false;
            foreach( skPolicy p in policies )
            {
                if( string.Compare( Policy.GetTemplateAppliedVersion( p, template ), skExtXPTemplate.TEMPLATE_NONE_NAME, StringComparison.InvariantCultureIgnoreCase ) != 0)
                {
                    if (firstPolicy)
                    {
                        list.Append(", ");
                    }
                    list.Append(p.Name);
                    firstPolicy = true;                
                }
            }

            policiesList = list.ToString();
            return !firstPolicy;
        }

        /// <summary>
        /// Removes the pack from the store and then its groups from the current policy; on failure
        /// it logs and leaves the policy unchanged.
        /// </summary>
        public void RemovePack( string pack )
        {
            if (!Template.RemovePack(pack))
            {
                Log(Template.LastErrorMessage, Template.LastErrorSeverity);
                return;
            }
            this.ClearGroupCollection(pack);
        }

        #endregion

        #endregion

        #region Button Events

        private void _miRefresh_Click(object sender, EventArgs e)
        {
            NodeAccessor.Refresh();
        }

        private void _miDelete_Click(object sender, EventArgs e)
        {
            this.Delete();
        }

        #endregion

        #region Private methods

        private void LogLastError()
        {
            Log(AgentGroups.LastErrorMessage, AgentGroups.LastErrorSeverity);
        }

        /// <summary>
        /// Sends the message to the shared Logger instance as a user-facing message.
        /// </summary>
        private void Log(string message, eMessageSeverity severity)
        {
            Logger.Instance.LogUserMessage(message, severity);
        }

        #endregion

        #region MENU

        /// <summary>
        /// Recomputed on each opening. Check In and Undo are shown only for Cached policies, Check
        /// Out for any other non-null state (InMemory included), and Delete for any non-null policy
        /// that is not InMemory. Rename and Refresh are always shown.
        /// </summary>
        private void Menu_Popup(object sender, EventArgs e)
        {
            _miCheckIn.Visible = (_currentPolicy != null && _currentPolicy.DBState == skEntity.eDBState.Cached);
            _miCheckOut.Visible = (_currentPolicy != null && _currentPolicy.DBState != skEntity.eDBState.Cached);
            _miUndoCheckOut.Visible = (_currentPolicy != null && _currentPolicy.DBState == skEntity.eDBState.Cached);
            _miRename.Visible = true;
            _miRefresh.Visible = true;
            _miDelete.Visible = (_currentPolicy != null && _currentPolicy.DBState != skEntity.eDBState.InMemory);
        }

        private void _miCheckIn_Click(object sender, EventArgs e)
        {
            this.CheckIn(true);
        }

        private void _miCheckOut_Click(object sender, EventArgs e)
        {
            this.Checkout();
        }

        /// <summary>
        /// Checks in with update false, which skips the name checks; unlike UndoCheckout it does
        /// not reload the policy from the database.
        /// </summary>
        private void _miUndoCheckOut_Click(object sender, EventArgs e)
        {
            this.CheckIn(false);
        }

        /// <summary>
        /// Starts in-place label editing on the selected tree node.
        /// </summary>
        private void _miRename_Click(object sender, EventArgs e)
        {
            NodeAccessor.SelectedNode.BeginEdit();
        }


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container when one was created, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Item Index values set the menu order. The Text values set here are replaced by
        /// DalsavioLoadComponent. The Popup and Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.Menu = new System.Windows.Forms.ContextMenu();
            this._miCheckIn = new System.Windows.Forms.MenuItem();
            this._miCheckOut = new System.Windows.Forms.MenuItem();
            this._miUndoCheckOut = new System.Windows.Forms.MenuItem();
            this._miRename = new System.Windows.Forms.MenuItem();
            this._miDelete = new System.Windows.Forms.MenuItem();
            this._miRefresh = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // Menu
            // 
            this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this._miCheckIn,
                this._miCheckOut,
                this._miUndoCheckOut,
                this._miRename,
                this._miDelete,
                this._miRefresh});
            this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
            // 
            // _miCheckIn
            // 
            this._miCheckIn.Index = 0;
            this._miCheckIn.Text = "Check in";
            this._miCheckIn.Click += new System.EventHandler(this._miCheckIn_Click);
            // 
            // _miCheckOut
            // 
            this._miCheckOut.Index = 1;
            this._miCheckOut.Text = "Check out";
            this._miCheckOut.Click += new System.EventHandler(this._miCheckOut_Click);
            // 
            // _miUndoCheckOut
            // 
            this._miUndoCheckOut.Index = 2;
            this._miUndoCheckOut.Text = "Undo check out";
            this._miUndoCheckOut.Click += new System.EventHandler(this._miUndoCheckOut_Click);
            // 
            // _miRename
            // 
            this._miRename.Index = 3;
            this._miRename.Text = "Rename";
            this._miRename.Click += new System.EventHandler(this._miRename_Click);
            // 
            // _miDelete
            // 
            this._miDelete.Index = 4;
            this._miDelete.Text = "Delete";
            this._miDelete.Click += new System.EventHandler(this._miDelete_Click);
            // 
            // _miRefresh
            // 
            this._miRefresh.Index = 5;
            this._miRefresh.Text = "Refresh";
            this._miRefresh.Click += new System.EventHandler(this._miRefresh_Click);
            // 
            // PolicyController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PolicyController";
            this.Size = new System.Drawing.Size(150, 290);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
