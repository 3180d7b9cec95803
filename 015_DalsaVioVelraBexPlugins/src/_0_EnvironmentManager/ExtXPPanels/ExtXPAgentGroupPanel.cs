/*
 * Shows the agents of one network group in a sortable, filterable list and edits the group's
 * hostnames, assigned policy and agent settings. Setting Object loads the group, refreshes toolbar
 * and input states, then fills the list, the policy box and the settings controls. The list is
 * built on a BackgroundWorker from a shared monitoring dictionary that RefreshMonitoringData
 * replaces under a lock. FillAgentsFinished swaps the built lines into the list and reselects the
 * hostnames saved before the fill. Edits go through the AgentGroupController, which is asked to
 * check out the group before any hostname is added or removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Controls.Tree;
using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    internal class ExtXPAgentGroupPanel : skEntityPanel
    {
        /// <summary>
        /// Group whose agents are shown; every state check and every fill reads it, so it must be
        /// set through Object before most members run.
        /// </summary>
        private skNetwork _currentNetwork;
        /// <summary>
        /// Settings of the current group; while null, UpdateConfiguration and the settings handlers
        /// do nothing.
        /// </summary>
        private AgentConfiguration _currentAgentConfiguration;
        private AgentGroupController _AgentGroupController;
        /// <summary>
        /// Builds list lines off the UI thread; only one run may be active, so callers cancel it
        /// and wait before starting another.
        /// </summary>
        private BackgroundWorker _FillAgentsBackgroundWorker;
        /// <summary>
        /// Set while controls are filled from code, so their change handlers return instead of
        /// pushing the same values back to the controller.
        /// </summary>
        private bool _updating;
        private Panel _pnToolBar;
        private ToolBarExButton _btnAddHostname;
        private ToolBarExButton _btnImportCsv;
        private ToolBarExButton _btnExportCsv;
        private Label _lbPolicy;
        private ComboBox _cbPolicy;
        private ComboBox _cbMode;
        private CheckBox _chNotifications;
        private ComboBox _cbLanguage;
        private TextBoxSearch _tbSearch;
        private FlowLayoutPanel _flConfig;
        private ListViewEx _lvAgents;
        private ListViewColumnEx _colStatus;
        private ListViewColumnEx _colHostname;
        private ListViewColumnEx _colOS;
        private ListViewColumnEx _colIPv4;
        private ListViewColumnEx _colADHostname;
        private ListViewColumnEx _colLastConnection;
        private ListViewColumnEx _colPolicyStatus;
        private ToolBarExButton _btnDeleteHostname;
        private ToolBarExButton _btnCheckin;
        private ToolBarExButton _btnUndo;
        private ToolBarEx _toMain;
        private ProgressBar progressBarLoadAgents;
        private Panel _LoadingAgentsPanel;
        private Label _lablelLoadingAgents;
        private Panel panelListView;
        private ListViewColumnEx _colConfigurationMode;
        private ListViewColumnEx _colPolicyUpdate;
        private ContextMenu _cmExportCSV;
        private MenuItem _miExportAll;
        private MenuItem _miExportSelection;
        private ContextMenu _cmHostnames;
        private MenuItem _miExport;
        private MenuItem _miDeleteHostnames;
        private MenuItem _miAll;
        private MenuItem _miSelection;

        public override object Object
        {
            get { return this._Object; }
            set
            {
                // Cleared first so the new group's lines are not hidden by the previous group's
                // search text.
                this._tbSearch.ResetText();

                this._currentNetwork = value as skNetwork;
                // Loaded before UpdatePanel because UpdateConfiguration reads it to set the
                // language, mode and notification controls.
                this._currentAgentConfiguration = Services.AgentGroups.GetAgentConfiguration(this._currentNetwork, false);

                this.UpdatePanel();
            }
        }

        /// <summary>
        /// Latest monitoring record per hostname, shared between the UI thread and the fill worker
        /// and guarded with Monitor on the dictionary itself.
        /// </summary>
        private readonly Dictionary<string, MonitoringAgent> _monitoringCollection = new Dictionary<string, MonitoringAgent>();
        /// <summary>
        /// Hostnames selected before a fill; FillAgentsFinished removes each one as it reselects
        /// it, and the list is locked on itself.
        /// </summary>
        private readonly List<string> _SavedLinesKeys = new List<string>();

        public ExtXPAgentGroupPanel(AgentGroupController controller)
        {
            this._AgentGroupController = controller;

            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        /// <summary>
        /// Localizes the texts set in InitializeComponent, loads the choices of the language and
        /// mode boxes, and hooks the worker and the date comparers.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            this._btnCheckin.Text = Messages.GetString(this._btnCheckin.Text);
            this._btnUndo.Text = Messages.GetString(this._btnUndo.Text);

            this._btnAddHostname.Text = Messages.GetString(this._btnAddHostname.Text);
            this._btnDeleteHostname.Text = Messages.GetString(this._btnDeleteHostname.Text);
            this._btnImportCsv.Text = Messages.GetString(this._btnImportCsv.Text);
            this._btnExportCsv.Text = Messages.GetString(this._btnExportCsv.Text);

            this._miExport.Text = Messages.GetString(this._btnExportCsv.Text);

            this._lbPolicy.Text = Messages.GetString(this._lbPolicy.Text) + " :";
            this._chNotifications.Text = Messages.GetString(this._chNotifications.Text);

            this._colStatus.Text = Messages.GetString("__g_column_agentstatus__");
            this._colHostname.Text = Messages.GetString("__g_column_hostname__");
            this._colOS.Text = Messages.GetString("__g_column_os__");
            this._colIPv4.Text = Messages.GetString("__g_column_ip__");
            this._colADHostname.Text = Messages.GetString("__g_column_ad__");
            this._colConfigurationMode.Text = Messages.GetString("__g_column_mode__");
            this._colLastConnection.Text = Messages.GetString("__g_column_lastco__");
            this._colPolicyStatus.Text = Messages.GetString("__g_column_configstatus__");
            this._colPolicyUpdate.Text = Messages.GetString("__g_column_confupdate__");

            this._miDeleteHostnames.Text = Messages.GetString("__g_m_remove__");
            this._miAll.Text = Messages.GetString("__g_rbutton_all__");
            this._miExportAll.Text = Messages.GetString("__g_rbutton_all__");
            this._miSelection.Text = Messages.GetString("__selection__");
            this._miExportSelection.Text = Messages.GetString("__selection__");

            this._tbSearch.DefaultMessage = Messages.GetString(this._tbSearch.DefaultMessage);

            this._lvAgents._AutoResizeLastColumn = true;

            // A temporary settings object is made only so GetValues has an instance to reflect
            // over; it is cleared again below so UpdateConfiguration stays inert until a group is
            // loaded.
            this._currentAgentConfiguration = new AgentConfiguration();

            this._cbLanguage.DataSource = null;
            this._cbMode.DataSource = null;

            // The position of each name must match the numeric value of its enum member, since
            // UpdateConfiguration sets SelectedIndex from the enum and the handlers cast
            // SelectedIndex back to it.
            this._cbLanguage.DataSource      = this.GetValues(this._currentAgentConfiguration, "LocalSsmon");
            this._cbMode.DataSource          = this.GetValues(this._currentAgentConfiguration, "AgentMode");

            this._currentAgentConfiguration = null;

            this._lablelLoadingAgents.Text = Messages.GetString(this._lablelLoadingAgents.Text);
            this._FillAgentsBackgroundWorker = new BackgroundWorker();
            this._FillAgentsBackgroundWorker.WorkerSupportsCancellation = true;
            this._FillAgentsBackgroundWorker.DoWork += new DoWorkEventHandler(GenerateLinesThreadProc);
            this._FillAgentsBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FillAgentsFinished);

            // The two date columns sort on the stored DateTime values of the agents rather than on
            // the shown text.
            this._colLastConnection.compareColumns += _colLastConnection_compareColumns;
            this._colPolicyUpdate.compareColumns += _colPolicyUpdate_compareColumns;
        }

        /// <summary>
        /// Compares two lines by last connection time; when either object is not a MonitoringAgent
        /// it returns 0, so such lines count as equal.
        /// </summary>
        private int _colLastConnection_compareColumns(object obj1, object obj2)
        {
            MonitoringAgent agent1 = obj1 as MonitoringAgent;
            MonitoringAgent agent2 = obj2 as MonitoringAgent;
            if (agent1 == null || agent2 == null) return 0;
            else return agent1.LastConnexionD.CompareTo(agent2.LastConnexionD);
        }

        /// <summary>
        /// Compares two lines by configuration update time, with the same 0 result when either
        /// object is not a MonitoringAgent.
        /// </summary>
        private int _colPolicyUpdate_compareColumns(object obj1, object obj2)
        {
            MonitoringAgent agent1 = obj1 as MonitoringAgent;
            MonitoringAgent agent2 = obj2 as MonitoringAgent;
            if (agent1 == null || agent2 == null) return 0;
            else return agent1.UpdateConfDateD.CompareTo(agent2.UpdateConfDateD);
        }



        #region Methods

        /// <summary>
        /// Returns the localized names declared on a property through
        /// LocalizableEnumTypeConverterAttribute, found by reflection on the runtime type of
        /// parent; returns null for a null parent, an empty name or a property without that
        /// attribute.
        /// </summary>
        private string[] GetValues(Object parent, string propertyName)
        {
            if (parent == null || propertyName == null || propertyName.Length == 0)
            {
                return null;
            }

            PropertyInfo pi = parent.GetType().GetProperty(propertyName);

            LocalizableEnumTypeConverterAttribute attrib = Attribute.GetCustomAttribute(pi, typeof(LocalizableEnumTypeConverterAttribute))
                as LocalizableEnumTypeConverterAttribute;
            if (attrib != null)
            {
                return attrib.LocalizableNames;
            }
            return null;
        }

        /// <summary>
        /// Check-in and Undo show only while the group is Pending. The default group only allows
        /// export, and any other group has all hostname editing disabled while it is in Checkout
        /// state.
        /// </summary>
        private void UpdateMainToolbarState()
        {
            bool bVisibility = this._currentNetwork.DBState == skEntity.eDBState.Pending;

            this._btnCheckin.Visible = bVisibility;
            this._btnUndo.Visible = bVisibility;

            if (Services.AgentGroups.IsDefaultGroup(this._currentNetwork.Name))
            {
                this._btnAddHostname.Enabled = false;
                this._btnDeleteHostname.Enabled = false;
                this._btnExportCsv.Enabled = true;
                this._btnImportCsv.Enabled = false;
                this._miDeleteHostnames.Enabled = false;
                return;
            }

            bool bEnabled = this._currentNetwork.DBState == skEntity.eDBState.Checkout ? false : true;

            this._btnAddHostname.Enabled = bEnabled;
            this._btnDeleteHostname.Enabled = bEnabled;
            this._btnExportCsv.Enabled = bEnabled;
            this._btnImportCsv.Enabled = bEnabled;
            this._miDeleteHostnames.Enabled = bEnabled;
        }

        /// <summary>
        /// The settings controls follow the same rule as the toolbar: disabled while the group is
        /// in Checkout state, enabled in any other state.
        /// </summary>
        private void UpdateInputState()
        {
            bool bEnabled = this._currentNetwork.DBState == skEntity.eDBState.Checkout ? false : true;
            this._cbLanguage.Enabled = bEnabled;
            this._cbMode.Enabled = bEnabled;
            this._cbPolicy.Enabled = bEnabled;
            this._chNotifications.Enabled = bEnabled;
        }

        /// <summary>
        /// Rebuilds the policy box from the controller's available policies and selects the one
        /// linked to the group; leaves the box untouched when the controller returns null.
        /// </summary>
        private void UpdatePolicy()
        {
            PolicyCollection availablePolicies = this._AgentGroupController.GetAvailablePoliciesList();

            if (availablePolicies == null)
            {
                return;
            }

            this._updating = true;

            int index;

            this._cbPolicy.Items.Clear();

            NetworkPolicyLink policyLink = Services.AgentGroups.GetPolicyLink(this._currentNetwork, false);

            // Stays -1 when the group has no policy link or its policy is not in the list, which
            // leaves the box with no selection.
            int selectedIndex = -1;
            foreach(skPolicy policy in availablePolicies)
            {
                // Each item pairs the display name with the policy, so DisplayMember and
                // ValueMember below read Key and Value.
                index = this._cbPolicy.Items.Add(new KeyValuePair<string, skPolicy>(policy.Name, policy));
                if(policyLink != null && policy.Guid == policyLink.policyGuid)
                {
                    selectedIndex = index;
                }
            }

            this._cbPolicy.DisplayMember = "Key";
            this._cbPolicy.ValueMember = "Value";
            this._cbPolicy.SelectedIndex = selectedIndex;

            this._updating = false;
        }

        /// <summary>
        /// Refreshes the enabled states first, then, if the data can be had, the list, the policy
        /// box and the settings, in that order.
        /// </summary>
        private void UpdatePanel()
        {
            this.UpdateInputState();
            this.UpdateMainToolbarState();

            // A Pending group is shown from what is already in memory; for any other state the
            // group data is fetched, and a failed fetch leaves the list and settings as they were.
            if (this._currentNetwork.DBState != skEntity.eDBState.Pending &&!Services.AgentGroups.GetAgentGroupData(this._currentNetwork))
            {
                return;
            }

            this.FillAgents(false);
            this.UpdatePolicy();
            this.UpdateConfiguration();
        }

        private void UpdateConfiguration()
        {
            if (this._currentAgentConfiguration == null)
            {
                return;
            }

            this._updating = true;

            // The enum values are used directly as indexes, for example a mode whose value is 1
            // selects the second name in the mode box.
            this._cbLanguage.SelectedIndex = (int)this._currentAgentConfiguration.LocalSsmon;
            this._cbMode.SelectedIndex = (int)this._currentAgentConfiguration.AgentMode;
            this._chNotifications.Checked = (this._currentAgentConfiguration.ssmonState == eOnOff.ON);

            this._updating = false;
        }

        /// <summary>
        /// Case-insensitive substring test against the search text, and an empty search matches
        /// everything; for example "SRV" matches "web-srv01".
        /// </summary>
        private bool MatchesFilter(string value)
        {
            if(string.IsNullOrEmpty(this._tbSearch.Text))
            {
                return true;
            }

            return value.ToUpperInvariant().Contains(this._tbSearch.Text.ToUpperInvariant());
        }

        /// <summary>
        /// Accepts a drag over the agent list with any effect the source allows.
        /// </summary>
        private void _lvAgents_DragEnter(object sender, DragEventArgs args)
        {
            if(sender == this._lvAgents)
            {
                args.Effect = args.AllowedEffect;
            }
        }

        /// <summary>
        /// Drags the hostnames of the selected lines as a List of strings, clearing the selection
        /// first.
        /// </summary>
        private void _lvAgents_ItemDrag(object sender, ItemDragEventArgs e)
        {
            List<string> keys = this.GetSelectedLinesKeys();
            this._lvAgents.SelectedLines.Clear();
            this._lvAgents.DoDragDrop(keys, DragDropEffects.Move);
        }

        #endregion Methods

        #region Events Handler

        #region Checkin/Checkout

        private void _btnUndo_Click(object sender, EventArgs e)
        {
        	this._AgentGroupController.Checkin(false);
        }

        private void _btnCheckin_Click(object sender, EventArgs e)
        {
        	this._AgentGroupController.Checkin(true);
        }

        #endregion

        #region Hostnames

        private void BtnAddHostname_Click(object sender, EventArgs args)
        {
            AddHostname();
        }

        private void BtnDeleteHostname_Click(object sender, EventArgs args)
        {
            DeleteHostname();
        }

        /// <summary>
        /// Delete key removes the selected hostnames, under the same rules that disable the delete
        /// button: not for the default group and not in Checkout state.
        /// </summary>
        private void LvAgents_KeyDown(object sender, KeyEventArgs args)
        {
            if (args.KeyCode == Keys.Delete)
            {
                if (this._currentNetwork.DBState == skEntity.eDBState.Checkout ||
                    Services.AgentGroups.IsDefaultGroup(this._currentNetwork.Name))
                {
                    return;
                }

                this.DeleteHostname();
            }
        }

        #endregion

        #region Import/Export CSV

        void _cmExportCSV_Popup(object sender, EventArgs e)
        {
            // Export Selection is offered only while at least one line is selected.
            this._miExportSelection.Enabled = this._lvAgents.SelectedLines.Count > 0;
        }

        void MiExportAll_Click(object sender, EventArgs e)
        {
            // Lines still holds the lines hidden by the search filter, so exporting all writes
            // them too.
            this.Export(this._lvAgents.Lines);
        }

        void MiExportSelection_Click(object sender, EventArgs e)
        {
            this.Export(this._lvAgents.SelectedLines);
        }

        private void BtnExportCsv_Click(object sender, EventArgs args)
        {
            this.Export(this._lvAgents.Lines);
        }

        /// <summary>
        /// Imports hostnames from a text file, one per line, with each whole line used as a name
        /// and no splitting on commas. Reading stops at the end of file or at the first empty line.
        /// </summary>
        private void BtnImportCsv_Click(object sender, EventArgs args)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "CSV Files (*.csv)|*.csv";
            if(ofd.ShowDialog(this) == DialogResult.OK)
            {
                string fileName = ofd.FileName;
                if(string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                StreamReader sr = null;
                try
                {
                    sr = new StreamReader(fileName);

                    string text = string.Empty;
                    StringBuilder sbError = new StringBuilder();
                    StringBuilder sbInvalidHostnames = new StringBuilder();

                    List<ListViewLineEx> lines = new List<ListViewLineEx>();

                    // We refresh only when finished otherwise creation is too long
                    this._lvAgents.BeginRefresh();

                    // Every hostname already known in any network; names added during the import
                    // are put in as well, so a name repeated in the file is reported as existing
                    // the second time.
                    Dictionary<string, NetworkIdentifier> _identifiers = this._AgentGroupController.GetAllNetworksIdentifiers();

                    // Each line ends in one of three outcomes: an invalid NetBIOS name is
                    // collected for one error box, a known name for another, and any other name is
                    // added to the group.
                    while(!string.IsNullOrEmpty(text = sr.ReadLine()))
                    {
                        if (!NetworkUtils.IsValidNetBios(text))
                        {
                            if (sbInvalidHostnames.Length > 0)
                            {
                                sbInvalidHostnames.Append(Environment.NewLine);
                            }
                            sbInvalidHostnames.Append(text);
                        }
                        else if (this._AgentGroupController.HostnameExists(text, _identifiers))
                        {
                            if (sbError.Length > 0)
                            {
                                sbError.Append(Environment.NewLine);
                            }
                            sbError.Append(text);
                        }
                        else
                        {
                            ListViewLineEx line = this.AddHostname(text);
                            lines.Add(line);

                            NetworkIdentifier identifier = line.Tag as NetworkIdentifier;
                            _identifiers.Add(text, identifier);
                        }
                    }

                    if (sbError.Length > 0)
                    {
			            RichMessageBox.Show(this, Messages.GetString("__err__hostnames_exists__"), sbError.ToString(), MessageBoxIcon.Hand);
                    }
                    
                    if (sbInvalidHostnames.Length > 0)
                    {
                        RichMessageBox.Show(this, Messages.GetString("__err__invalid_net_bios__"), sbInvalidHostnames.ToString(), MessageBoxIcon.Hand);
                    }

                    // The list is rebuilt from the group data after the import, so lines appear
                    // only through FillAgents and not one by one.
                    this._lvAgents.EndRefresh();
                    this.FillAgents(false);
                }
                catch (SystemException ex)
                {
                    // Read or file errors are shown in a message box, and the reader is closed in
                    // finally whether or not reading succeeded.
                    MessageBox.Show(this, ex.Message, "DalsaVio", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    if (sr != null) sr.Close();
                }
            }
        }

        #endregion Import/Export CSV

        #region Filter

        /// <summary>
        /// Hides lines whose hostname column does not match the search text instead of removing
        /// them, so clearing the search brings them back without a reload.
        /// </summary>
        private void TbSearch_TextChanged(object sender, EventArgs args)
        {
            string value = null;

            foreach (ListViewLineEx line in this._lvAgents.Lines)
            {
                value = line.Items[this._colHostname.AbsoluteIndex].ToString();

                line.Hidden = !this.MatchesFilter(value);
            }

            this._lvAgents.RefreshList();
        }

        #endregion Filter

        #region Group update (defines how the entire checked lines will be updated)

        /// <summary>
        /// Writes the hostname column of the given lines to a chosen file, one name per line with
        /// no header; does nothing when there are no lines or the dialog is cancelled.
        /// </summary>
        private void Export(ListViewLineCollectionEx lines)
        {
            if (lines.Count > 0)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "CSV Files (*.csv)|*.csv";
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    string fileName = sfd.FileName;
                    if (string.IsNullOrEmpty(fileName))
                    {
                        return;
                    }

                    StreamWriter sw = null;
                    try
                    {
                        sw = new StreamWriter(fileName);

                        string text = null;
                        foreach(ListViewLineEx line in lines)
                        {
                            text = line.Items[this._colHostname.AbsoluteIndex].ToString();
                            sw.WriteLine(text);
                        }
                    }
                    catch (SystemException ex)
                    {
                        MessageBox.Show(this, ex.Message, "DalsaVio", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        if (sw != null) sw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a hostname and adds it; after an invalid or already used name it shows the
        /// error and opens the dialog again, until the user cancels or gives a valid new name.
        /// </summary>
        private void AddHostname()
        {
            userDialog dialog = new userDialog(eUserDldg.AddHostname);
            DialogResult answer = dialog.ShowDialog(this);

            if (answer == DialogResult.OK)
            {
                string name = dialog.LoginName;
                if(!NetworkUtils.IsValidNetBios(name))
                {
                    MessageBox.Show(Messages.FormatString("__err__invalid_net_bios_message__", name), Messages.GetString("__err__invalid_net_bios_title__"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.AddHostname();
                    return;
                }

                if(this._AgentGroupController.HostnameExists(name))
                {
                    MessageBox.Show(Messages.FormatString("__err__hostname_exists_message__", name), Messages.GetString("__err__hostname_exists_title__"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.AddHostname();
                    return;
                }
                this.CreateHostname(name);
            }
        }

        /// <summary>
        /// Adds a single new line to the list in place instead of running a full fill.
        /// </summary>
        private void CreateHostname(string hostname)
        {
            ListViewLineEx line = this.AddHostname(hostname);
            if (line == null)
            {
                return;
            }

            this._lvAgents.Lines.Add(line);
            this._lvAgents.RefreshList();
        }

        /// <summary>
        /// Adds the hostname to the group and returns a list line for it tagged with the new
        /// identifier, or null when the controller returns no identifier.
        /// </summary>
        private ListViewLineEx AddHostname(string hostname)
        {
            if (this._AgentGroupController.NeedsCheckout())
            {
                this._AgentGroupController.Checkout();
                // Waits, pumping window messages, for any running fill to end; FillAgentsFinished
                // clears the list when it completes, which would otherwise drop the line added
                // here.
                while (this._FillAgentsBackgroundWorker.IsBusy)
                {
                    Application.DoEvents();
                }
            }

            NetworkIdentifier identifier = this._AgentGroupController.AddHostname(hostname);
            if (identifier != null)
            {
                MonitoringAgent agent = new MonitoringAgent();
                // A new agent with only its hostname set, as no monitoring data exists for it yet.
                agent.hostname = hostname;

                ListViewLineEx line = this.CreateLine(agent);
                line.Tag = identifier;
                return line;
            }
            return null;
        }

        /// <summary>
        /// Returns the hostname column text of each selected line, in selection order.
        /// </summary>
        private List<string> GetSelectedLinesKeys()
        {
            List<string> keys = new List<string>();
            foreach (ListViewLineEx line in this._lvAgents.SelectedLines)
            {
                keys.Add(line.Items[this._colHostname.AbsoluteIndex].ToString());
            }
            return keys;
        }

        /// <summary>
        /// Asks for confirmation, then removes the selected hostnames from the group and from the
        /// list.
        /// </summary>
        public void DeleteHostname()
        {
            string strInfo = Messages.GetString("Remove definitively selected item(s) ?");
            if (MessageBoxes.ShowQuestionOKCancel(this, strInfo) == DialogResult.Cancel)
            {
                return;
            }

            // The keys are read before checkout, because waiting for a running fill can clear the
            // list and its selection.
            List<string> keys = GetSelectedLinesKeys();
            if (this._AgentGroupController.NeedsCheckout())
            {
                this._AgentGroupController.Checkout();
                while (this._FillAgentsBackgroundWorker.IsBusy)
                {
                    Application.DoEvents();
                }
            }

            if (this._AgentGroupController.DeleteHostname(keys))
            {
                // Fewer than 100 names are removed from the list directly; 100 or more trigger a
                // full reload, since each removal here scans the key list for every line.
                if (keys.Count < 100)
                {
                    this._lvAgents.BeginRefresh();
                    // Walks backward so removing a line does not shift the indexes of the lines
                    // not yet visited.
                    for (int i = this._lvAgents.Lines.Count - 1; i >= 0; i--)
                    {
                        if (keys.Contains(this._lvAgents.Lines[i].Items[this._colHostname.AbsoluteIndex].ToString()))
                        {
                            this._lvAgents.Lines.Remove(this._lvAgents.Lines[i]);
                        }
                    }
                    this._lvAgents.EndRefresh();
                }
                else
                {
                    FillAgents(false);
                }
            }
        }

        /// <summary>
        /// Returns the identifiers of the current group whose first address, read as a Host, has a
        /// name in keys.
        /// </summary>
        public NetworkIdentifierCollection GetHostnamesFromKeys(List<string> keys)
        {
            NetworkIdentifierCollection identifiers = new NetworkIdentifierCollection();

            Host host = null;
            foreach (NetworkIdentifier identifier in this._currentNetwork.WanWiviserConfiguration.Identifier)
            {
                host = identifier.IPAddressSimple[0] as Host;
                if (keys.Contains(host.strHost))
                {
                    identifiers.Add(identifier);
                }
            }

            return identifiers;
        }

        #endregion Group update (defines how the entire checked lines will be updated)

        #region Details item handler

        /// <summary>
        /// Assigns the chosen policy to the group, then rebuilds the box so it shows the link as
        /// the controller now holds it.
        /// </summary>
        private void _cbPolicy_SelectedValueChanged(object sender, EventArgs args)

        {
            if(this._updating)
            {
                return;
            }
            
            if (this._cbPolicy.SelectedItem == null)
            {
                return; // not found
            }

            KeyValuePair<string, skPolicy> selectedItem = (KeyValuePair<string, skPolicy>)this._cbPolicy.SelectedItem;
            skPolicy policy = selectedItem.Value;

            if (policy == null)
            {
                return;
            }

            this._AgentGroupController.AssignPolicy(policy);
            this.UpdatePolicy();
        }

        private void _cbMode_SelectedValueChanged(object sender, EventArgs args)
        {
            if (this._updating)
            {
                return;
            }

            if (this._currentNetwork == null || this._currentAgentConfiguration == null)
            {
                return;
            }

            // The index is cast straight to the enum, relying on the mode names being in enum
            // order.
            eAgentMode value = (eAgentMode)this._cbMode.SelectedIndex;
            this._AgentGroupController.SetAgentMode(value);
            // Resets the controls from the stored settings, with _updating guarding against
            // re-entry.
            this.UpdateConfiguration();
        }

        private void _chNotifications_CheckedChanged(object sender, EventArgs args)
        {
            if (this._updating)
            {
                return;
            }

            if (this._currentNetwork == null || this._currentAgentConfiguration == null)
            {
                return;
            }

            // Checked maps to ON and unchecked to OFF.
            eOnOff state = this._chNotifications.Checked ? eOnOff.ON : eOnOff.OFF;
            this._AgentGroupController.SetNotifications(state);
            this.UpdateConfiguration();
        }

        private void _cbLanguage_SelectedValueChanged(object sender, EventArgs args)
        {
            if (this._updating)
            {
                return;
            }

            if (this._currentNetwork == null || this._currentAgentConfiguration == null)
            {
                return;
            }

            // As with the mode box, the index is cast straight to the language enum.
            eLocal value = (eLocal)this._cbLanguage.SelectedIndex;
            this._AgentGroupController.SetLanguage(value);
            this.UpdateConfiguration();
        }

        #endregion

        #region FillAgents

        /// <summary>
        /// Builds one list line for an agent, with nine items in the same order as the nine
        /// columns; returns null for a null agent.
        /// </summary>
        private ListViewLineEx CreateLine(MonitoringAgent agent)
        {
            if (agent == null) return null;

            ListViewLineEx line = new ListViewLineEx(16, null, agent);
            line.Items.AddRange(new ListViewItemEx[]
                                    {
                                        new ListViewItemEx("ConnectionState"),
                                        new ListViewItemEx("hostname", eItemInfo.Modifiable),
                                        new ListViewItemEx("OS"),
                                        new ListViewItemEx("IP", eItemInfo.Modifiable),
                                        new ListViewItemEx("adname"),
                                        new ListViewItemEx("ConfigurationMode"),
                                        new ListViewItemEx("LastConnexion"),
                                        new ListViewItemEx("conf_version"),
                                        new ListViewItemEx("UpdateConfDate")
                                    });

            // Colour precedence: a driver error wins over unreachable, which wins over install
            // started (italic, default colour); any other status gets the green background.
            if (agent.DriverError)
            {
                line.BackGroundBrush = DalsaVio._Controls.Drawing.Brushes._Moccasin;
            }
            else if (agent.status == eMonitoringAgentState.eMonitoringAgent_Unreachable)
            {
                line.BackGroundBrush = DalsaVio._Controls.Drawing.Brushes._PinkLight;
            }
            else if (agent.status == eMonitoringAgentState.eMonitoringAgent_Install_Started)
            {
                line.Italic = true;
            }
            else
            {
                line.BackGroundBrush = DalsaVio._Controls.Drawing.Brushes._GreenLight;
            }

            // The search filter is applied at creation so lines built by a fill respect the
            // current search text.
            line.Hidden = !this.MatchesFilter(agent.hostname);

            return line;
        }

        /// <summary>
        /// For the default group: returns a line for each monitored agent whose hostname belongs to
        /// no network, under the monitoring lock; stops early when the fill is cancelled.
        /// </summary>
        private List<ListViewLineEx> GetAllUnassignedAgents(Dictionary<string, NetworkIdentifier> identifiers, ref DoWorkEventArgs e)
        {
            List<ListViewLineEx> lines = new List<ListViewLineEx>();

            Monitor.Enter(this._monitoringCollection);
            try
            {
                if (identifiers == null)
                {
                    return lines;
                }
                foreach (MonitoringAgent agent in this._monitoringCollection.Values)
                {
                    if (e.Cancel)
                    {
                        break;
                    }

                    // hostname exists => agent already present in a group
                    if (!identifiers.ContainsKey(agent.hostname))
                    {
                        ListViewLineEx line = this.CreateLine(agent);
                        lines.Add(line);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this._monitoringCollection);
            }
            return lines;
        }

        /// <summary>
        /// For a regular group: returns a line for each identifier, using the monitoring record for
        /// its hostname when there is one and a hostname-only agent otherwise, so hosts that were
        /// never seen are still listed.
        /// </summary>
        private List<ListViewLineEx> GetAllMatchingAgents(NetworkIdentifierCollection identifiers, ref DoWorkEventArgs e)
        {
            List<ListViewLineEx> lines = new List<ListViewLineEx>();

            // Get all monitoring
            try
            {
                MonitoringAgent monitoring = null;
                Host host = null;
                string hostname = null;
                ListViewLineEx line = null;
                foreach (NetworkIdentifier identifier in identifiers)
                {
                    if (e.Cancel)
                    {
                        break;
                    }

                    monitoring = null;
                    // The hostname is the name of the first entry of the identifier's address
                    // list, read as a Host.
                    host = identifier.IPAddressSimple[0] as Host;
                    hostname = host.strHost;
                    line = null;
                    if (this._monitoringCollection.ContainsKey(hostname))
                    {
                        monitoring = this._monitoringCollection[hostname];
                    }
                    else
                    {
                        monitoring = new MonitoringAgent();
                        monitoring.hostname = hostname;
                    }

                    line = CreateLine(monitoring);
                    if (line != null)
                    {
                        lines.Add(line);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // Exception when changing network while checking for update causes list modified
                e.Cancel = true;
                // Setting Cancel makes the worker report a cancelled run, so FillAgentsFinished
                // leaves the current list alone.
                lines.Clear();
            }

            return lines;
        }

        /// <summary>
        /// Runs on the UI thread after a fill; a cancelled or failed run changes nothing, otherwise
        /// the list is replaced by the built lines.
        /// </summary>
        private void FillAgentsFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                return;
            }

            List<ListViewLineEx> aList = e.Result as List<ListViewLineEx>;

            // Scroll position is saved so the view stays near the same place after the lines are
            // replaced.
            int saveDisplay = this._lvAgents.VSC.Value;

            this._lvAgents.BeginRefresh();

            if (aList != null)
            {
                this._lvAgents.Lines.Clear();
                this._lvAgents.SelectedLines.Clear();

                string name = null;

                Monitor.Enter(this._SavedLinesKeys);
                try
                {
                    foreach (ListViewLineEx line in aList)
                    {
                        // Stops checking once every saved hostname has been reselected; saved
                        // names that no longer exist are left in the list until the next fill
                        // clears it.
                        if (this._SavedLinesKeys.Count == 0)
                        {
                            break;
                        }
                        name = line.Items[this._colHostname.AbsoluteIndex].ToString();
                        if (this._SavedLinesKeys.Contains(name))
                        {
                            line.Selected = true;
                            this._SavedLinesKeys.Remove(name);
                        }
                    }
                    this._lvAgents.Lines.AddRange(aList);
                }
                finally
                {
                    Monitor.Exit(this._SavedLinesKeys);
                }
            }
            this._LoadingAgentsPanel.Visible = false;

            this._lvAgents.EndRefresh();

            // Clamped because the new list may be shorter; a saved value of 250 with a new maximum
            // of 120 scrolls to 120.
            this._lvAgents.VSC.Value = Math.Min(saveDisplay, this._lvAgents.VSC.Maximum);
        }

        /// <summary>
        /// Worker body: chooses unassigned agents for the default group and the group's own
        /// identifiers otherwise, and stores the lines in e.Result.
        /// </summary>
        private void GenerateLinesThreadProc(object sender, DoWorkEventArgs e)
        {
            skNetwork network = e.Argument as skNetwork;
            if (network == null)
            {
                // Thrown on the worker thread, so it reaches FillAgentsFinished as e.Error and the
                // list is left unchanged.
                throw new ArgumentNullException("e");
            }

            if (Services.AgentGroups.IsDefaultGroup(network.Name))
            {
                Dictionary<string, NetworkIdentifier> identifiers = this._AgentGroupController.GetAllNetworksIdentifiers();
                e.Result = this.GetAllUnassignedAgents(identifiers, ref e);
                return;
            }

            WivizerConfiguration wanConfiguration = network.WanWiviserConfiguration;
            NetworkIdentifierCollection currentIdentifiers = wanConfiguration.Identifier;

            e.Result = this.GetAllMatchingAgents(currentIdentifiers, ref e);
        }

        /// <summary>
        /// Procedure which fills agent list
        /// </summary>
        /// <param name="silent">True=don't clear before adding items</param>
        public void FillAgents(bool silent)
        {
            if (this._currentNetwork == null)
            {
                return;
            }
            // Group data is fetched first when it has not been loaded yet.
            if (this._currentNetwork.Data == null)
            {
                Services.AgentGroups.GetAgentGroupData(this._currentNetwork);
            }

            // Save selected items
            Monitor.Enter(this._SavedLinesKeys);
            try
            {
                this._SavedLinesKeys.Clear();
                this._SavedLinesKeys.AddRange(this.GetSelectedLinesKeys());
            }
            finally
            {
                Monitor.Exit(this._SavedLinesKeys);
            }

            Monitor.Enter(this._monitoringCollection);
            try
            {
                // Monitoring data is requested from the controller only when the dictionary is
                // still empty.
                if (this._monitoringCollection.Count == 0) // Get Monitoring Data if not available
                {
                    this._AgentGroupController.RefreshMonitoring();
                }
            }
            finally
            {
                Monitor.Exit(this._monitoringCollection);
            }

            // Stop BGW if busy
            if (this._FillAgentsBackgroundWorker.IsBusy)
            {
                this._FillAgentsBackgroundWorker.CancelAsync();
                while (this._FillAgentsBackgroundWorker.IsBusy)
                {
                    # region wait 
                    Application.DoEvents();
                    # endregion
                }
            }

            // A non-silent fill empties the list and centres the loading panel over it; for
            // example, a width of 811 and a panel width of 200 put the panel at left 305.
            if (!silent)
            {
                this._lvAgents.BeginRefresh();

                this._lvAgents.Lines.Clear();

                this._lvAgents.EndRefresh();

                this._LoadingAgentsPanel.Left = (this._lvAgents.Width - this._LoadingAgentsPanel.Width) / 2;
                this._LoadingAgentsPanel.Top = (this._lvAgents.Height - this._LoadingAgentsPanel.Height) / 2;
                this._LoadingAgentsPanel.Visible = true;
            }
            this._FillAgentsBackgroundWorker.RunWorkerAsync(this._currentNetwork);
        }

        /// <summary>
        /// Replaces the monitoring dictionary with the given agents, keeping only the most recent
        /// record per hostname, then refills the list silently.
        /// </summary>
        internal void RefreshMonitoringData(List<MonitoringAgent> monitoringCollection)
        {
            Monitor.Enter(this._monitoringCollection);
            try
            {
                this._monitoringCollection.Clear();
                foreach (MonitoringAgent agent in monitoringCollection)
                {
                    // replace agent only if lastconnection is more recent
                    if (this._monitoringCollection.ContainsKey(agent.hostname))
                    {
                        // For duplicate hostnames the record with the later last connection wins;
                        // a record from 10:00 is replaced by one from 11:00, while one from 09:00
                        // is ignored.
                        if (this._monitoringCollection[agent.hostname].LastConnexionD < agent.LastConnexionD)
                        {
                            this._monitoringCollection[agent.hostname] = agent;
                        }
                    }
                    else
                    {
                        this._monitoringCollection.Add(agent.hostname, agent);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this._monitoringCollection);
            }

            // Refresh UI
            if (this.InvokeRequired)
            {
                // When called off the UI thread, the silent refill is marshalled to it through
                // Invoke, because FillAgents touches controls.
                this.Invoke(new ThreadStart(delegate
                {
                    this.FillAgents(true);
                }
                ));
            }
        }

        private void _lvAgents_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking a header sorts by that column. The last-connection and policy-update
            // columns use the date comparers registered in DalsavioLoadComponent.
            this._lvAgents.SortColumnIndex = e.Column;
            this._lvAgents.RefreshList();
        }

        #endregion FillAgents

        #endregion Events Handler

        /// <summary>
        /// Builds the controls: a toolbar with the search box, a row with the policy and settings
        /// controls, and a panel holding the agent list with the loading panel on top of it. The
        /// three are added to the panel in reverse so docking stacks the toolbar first, the
        /// settings row below it and the list filling the rest. Text values here are message keys
        /// that DalsavioLoadComponent localizes afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this._pnToolBar = new Panel();
            this._tbSearch = new TextBoxSearch();
            this._toMain = new ToolBarEx();
            this._btnAddHostname = new ToolBarExButton();
            this._btnDeleteHostname = new ToolBarExButton();
            this._btnImportCsv = new ToolBarExButton();
            this._btnExportCsv = new ToolBarExButton();
            this._cmExportCSV = new ContextMenu();
            this._miExportAll = new MenuItem();
            this._miExportSelection = new MenuItem();
            this._btnCheckin = new ToolBarExButton();
            this._btnUndo = new ToolBarExButton();
            this._cbLanguage = new ComboBox();
            this._chNotifications = new CheckBox();
            this._cbMode = new ComboBox();
            this._cbPolicy = new ComboBox();
            this._lbPolicy = new Label();
            this._flConfig = new FlowLayoutPanel();
            this._lvAgents = new ListViewEx();
            this._colStatus = new ListViewColumnEx();
            this._colHostname = new ListViewColumnEx();
            this._colOS = new ListViewColumnEx();
            this._colIPv4 = new ListViewColumnEx();
            this._colADHostname = new ListViewColumnEx();
            this._colConfigurationMode = new ListViewColumnEx();
            this._colLastConnection = new ListViewColumnEx();
            this._colPolicyStatus = new ListViewColumnEx();
            this._colPolicyUpdate = new ListViewColumnEx();
            this._cmHostnames = new ContextMenu();
            this._miExport = new MenuItem();
            this._miAll = new MenuItem();
            this._miSelection = new MenuItem();
            this._miDeleteHostnames = new MenuItem();
            this.progressBarLoadAgents = new ProgressBar();
            this._LoadingAgentsPanel = new Panel();
            this._lablelLoadingAgents = new Label();
            this.panelListView = new Panel();
            this._pnToolBar.SuspendLayout();
            this._flConfig.SuspendLayout();
            ((ISupportInitialize)this._lvAgents).BeginInit();
            this._LoadingAgentsPanel.SuspendLayout();
            this.panelListView.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pnToolBar
            // 
            this._pnToolBar.Controls.Add(this._tbSearch);
            this._pnToolBar.Controls.Add(this._toMain);
            this._pnToolBar.Dock = DockStyle.Top;
            this._pnToolBar.Location = new Point(0, 0);
            this._pnToolBar.Name = "_pnToolBar";
            this._pnToolBar.Padding = new Padding(0, 3, 0, 3);
            this._pnToolBar.Size = new Size(811, 26);
            this._pnToolBar.TabIndex = 0;
            // 
            // _tbSearch
            // 
            this._tbSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._tbSearch.BorderStyle = BorderStyle.Fixed3D;
            this._tbSearch.ButtonSearchVisible = true;
            this._tbSearch.DefaultMessage = "__tb_search_hostname__";
            this._tbSearch.Location = new Point(619, 3);
            this._tbSearch.MenuSearchVisible = false;
            this._tbSearch.Name = "_tbSearch";
            this._tbSearch.Size = new Size(189, 20);
            this._tbSearch.TabIndex = 1;
            this._tbSearch.TextChanged += new EventHandler(this.TbSearch_TextChanged);
            // 
            // _toMain
            // 
            this._toMain.Buttons.AddRange(new ToolBarExButton[] {
                this._btnAddHostname,
                this._btnDeleteHostname,
                this._btnImportCsv,
                this._btnExportCsv,
                this._btnCheckin,
                this._btnUndo});
            this._toMain.Dock = DockStyle.Fill;
            this._toMain.ImageList = (ImageListEx)staticImageList1;
            this._toMain.Location = new Point(0, 3);
            this._toMain.Name = "_toMain";
            this._toMain.Size = new Size(811, 20);
            this._toMain.TabIndex = 0;
            // 
            // _btnAddHostname
            // 
            this._btnAddHostname.Bounds = new Rectangle(0, 0, 155, 19);
            this._btnAddHostname.ImageIndex = 21;
            this._btnAddHostname.Parent = this._toMain;
            this._btnAddHostname.Text = "__GpAgt_AddHostname__";
            this._btnAddHostname.Click += new EventHandler(this.BtnAddHostname_Click);
            // 
            // _btnDeleteHostname
            // 
            this._btnDeleteHostname.Bounds = new Rectangle(157, 0, 171, 19);
            this._btnDeleteHostname.ImageIndex = 22;
            this._btnDeleteHostname.Parent = this._toMain;
            this._btnDeleteHostname.Text = "__GptAgt_DeleteHostname__";
            this._btnDeleteHostname.Click += new EventHandler(this.BtnDeleteHostname_Click);
            // 
            // _btnImportCsv
            // 
            this._btnImportCsv.Bounds = new Rectangle(330, 0, 139, 19);
            this._btnImportCsv.ImageIndex = 186;
            this._btnImportCsv.Parent = this._toMain;
            this._btnImportCsv.Text = "__GpAgt_ImportCSV__";
            this._btnImportCsv.Click += new EventHandler(this.BtnImportCsv_Click);
            // 
            // _btnExportCsv
            // 
            this._btnExportCsv.Bounds = new Rectangle(471, 0, 140, 19);
            this._btnExportCsv.ContextMenu = this._cmExportCSV;
            this._btnExportCsv.ImageIndex = 24;
            this._btnExportCsv.Parent = this._toMain;
            this._btnExportCsv.Text = "__GpAgt_ExportCSV__";
            this._btnExportCsv.Click += new EventHandler(this.BtnExportCsv_Click);
            // 
            // _cmExportCSV
            // 
            this._cmExportCSV.MenuItems.AddRange(new MenuItem[] {
                this._miExportAll,
                this._miExportSelection});
            this._cmExportCSV.Popup += new EventHandler(this._cmExportCSV_Popup);
            // 
            // _miExportAll
            // 
            this._miExportAll.DefaultItem = true;
            this._miExportAll.Index = 0;
            this._miExportAll.Text = "Export All";
            this._miExportAll.Click += new EventHandler(this.MiExportAll_Click);
            // 
            // _miExportSelection
            // 
            this._miExportSelection.Index = 1;
            this._miExportSelection.Text = "Export Selection";
            this._miExportSelection.Click += new EventHandler(this.MiExportSelection_Click);
            // 
            // _btnCheckin
            // 
            this._btnCheckin.Bounds = new Rectangle(622, 0, 112, 19);
            this._btnCheckin.ImageIndex = 23;
            this._btnCheckin.Parent = this._toMain;
            this._btnCheckin.Text = "__g_m_checkin__";
            this._btnCheckin.Click += new EventHandler(this._btnCheckin_Click);
            // 
            // _btnUndo
            // 
            this._btnUndo.Bounds = new Rectangle(736, 0, 99, 19);
            this._btnUndo.ImageIndex = 185;
            this._btnUndo.Parent = this._toMain;
            this._btnUndo.Text = "__g_m_undo__";
            this._btnUndo.Click += new EventHandler(this._btnUndo_Click);
            // 
            // _cbLanguage
            // 
            this._cbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cbLanguage.Font = new Font("Microsoft Sans Serif", 8.25F);
            this._cbLanguage.FormattingEnabled = true;
            this._cbLanguage.Location = new Point(401, 3);
            this._cbLanguage.Name = "_cbLanguage";
            this._cbLanguage.Size = new Size(136, 21);
            this._cbLanguage.TabIndex = 4;
            this._cbLanguage.SelectedValueChanged += new EventHandler(this._cbLanguage_SelectedValueChanged);
            // 
            // _chNotifications
            // 
            this._chNotifications.AutoSize = true;
            this._chNotifications.CheckAlign = ContentAlignment.MiddleRight;
            this._chNotifications.Font = new Font("Microsoft Sans Serif", 8.25F);
            this._chNotifications.Location = new Point(543, 5);
            this._chNotifications.Margin = new Padding(3, 5, 3, 3);
            this._chNotifications.Name = "_chNotifications";
            this._chNotifications.Size = new Size(144, 17);
            this._chNotifications.TabIndex = 3;
            this._chNotifications.Text = "__GpAgt_Notifications__";
            this._chNotifications.UseVisualStyleBackColor = true;
            this._chNotifications.CheckedChanged += new EventHandler(this._chNotifications_CheckedChanged);
            // 
            // _cbMode
            // 
            this._cbMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cbMode.Font = new Font("Microsoft Sans Serif", 8.25F);
            this._cbMode.FormattingEnabled = true;
            this._cbMode.Location = new Point(274, 3);
            this._cbMode.Name = "_cbMode";
            this._cbMode.Size = new Size(121, 21);
            this._cbMode.TabIndex = 2;
            this._cbMode.SelectedValueChanged += new EventHandler(this._cbMode_SelectedValueChanged);
            // 
            // _cbPolicy
            // 
            this._cbPolicy.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cbPolicy.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._cbPolicy.FormattingEnabled = true;
            this._cbPolicy.Location = new Point(147, 3);
            this._cbPolicy.Name = "_cbPolicy";
            this._cbPolicy.Size = new Size(121, 21);
            this._cbPolicy.TabIndex = 1;
            this._cbPolicy.SelectedValueChanged += new EventHandler(this._cbPolicy_SelectedValueChanged);
            // 
            // _lbPolicy
            // 
            this._lbPolicy.AutoSize = true;
            this._lbPolicy.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._lbPolicy.Location = new Point(3, 3);
            this._lbPolicy.Margin = new Padding(3, 3, 3, 0);
            this._lbPolicy.Name = "_lbPolicy";
            this._lbPolicy.Size = new Size(138, 13);
            this._lbPolicy.TabIndex = 0;
            this._lbPolicy.Text = "__GpAgt_AssignedPolicy__";
            this._lbPolicy.TextAlign = ContentAlignment.BottomLeft;
            // 
            // _flConfig
            // 
            this._flConfig.Controls.Add(this._lbPolicy);
            this._flConfig.Controls.Add(this._cbPolicy);
            this._flConfig.Controls.Add(this._cbMode);
            this._flConfig.Controls.Add(this._cbLanguage);
            this._flConfig.Controls.Add(this._chNotifications);
            this._flConfig.Dock = DockStyle.Top;
            this._flConfig.Location = new Point(0, 26);
            this._flConfig.Name = "_flConfig";
            this._flConfig.Size = new Size(811, 26);
            this._flConfig.TabIndex = 3;
            // 
            // _lvAgents
            // 
            this._lvAgents.AllowDrop = true;
            this._lvAgents.AutoScroll = true;
            this._lvAgents.BackColor = Color.FromArgb(255, 255, 255);
            this._lvAgents.ClickableHeader = true;
            this._lvAgents.Columns.AddRange(new ListViewColumnEx[] {
                this._colStatus,
                this._colHostname,
                this._colOS,
                this._colIPv4,
                this._colADHostname,
                this._colConfigurationMode,
                this._colLastConnection,
                this._colPolicyStatus,
                this._colPolicyUpdate});
            this._lvAgents.ContextMenuLine = this._cmHostnames;
            this._lvAgents.Dock = DockStyle.Fill;
            this._lvAgents.LineColoration = ListViewColoration.Alternate;
            this._lvAgents.Location = new Point(0, 0);
            this._lvAgents.Name = "_lvAgents";
            this._lvAgents.Size = new Size(811, 533);
            this._lvAgents.TabIndex = 4;
            this._lvAgents.ColumnClick += new ColumnClickEventHandler(this._lvAgents_ColumnClick);
            this._lvAgents.ItemDrag += new ItemDragEventHandler(this._lvAgents_ItemDrag);
            this._lvAgents.DragEnter += new DragEventHandler(this._lvAgents_DragEnter);
            this._lvAgents.KeyDown += new KeyEventHandler(this.LvAgents_KeyDown);
            // 
            // columns
            // 
            this._colStatus.Bounds = new Rectangle(0, 0, 100, 533);
            this._colHostname.Bounds = new Rectangle(100, 0, 100, 533);
            this._colOS.Bounds = new Rectangle(200, 0, 100, 533);
            this._colIPv4.Bounds = new Rectangle(300, 0, 100, 533);
            this._colADHostname.Bounds = new Rectangle(400, 0, 150, 533);
            this._colConfigurationMode.Bounds = new Rectangle(550, 0, 100, 533);
            this._colLastConnection.Bounds = new Rectangle(650, 0, 130, 533);
            this._colPolicyStatus.Bounds = new Rectangle(780, 0, 100, 533);
            this._colPolicyUpdate.Bounds = new Rectangle(880, 0, 10, 533);
            // 
            // _cmHostnames
            // 
            this._cmHostnames.MenuItems.AddRange(new MenuItem[] {
                this._miExport,
                this._miDeleteHostnames});
            // 
            // _miExport
            // 
            this._miExport.Index = 0;
            this._miExport.MenuItems.AddRange(new MenuItem[] {
                this._miAll,
                this._miSelection});
            this._miExport.Text = "Export in CSV";
            // 
            // _miAll
            // 
            this._miAll.Index = 0;
            this._miAll.Text = "All";
            this._miAll.Click += new EventHandler(this.MiExportAll_Click);
            // 
            // _miSelection
            // 
            this._miSelection.Index = 1;
            this._miSelection.Text = "Selection";
            this._miSelection.Click += new EventHandler(this.MiExportSelection_Click);
            // 
            // _miDeleteHostnames
            // 
            this._miDeleteHostnames.Index = 1;
            this._miDeleteHostnames.Text = "Delete";
            this._miDeleteHostnames.Click += new EventHandler(this.BtnDeleteHostname_Click);
            // 
            // progressBarLoadAgents
            // 
            this.progressBarLoadAgents.Dock = DockStyle.Bottom;
            this.progressBarLoadAgents.Location = new Point(0, 15);
            this.progressBarLoadAgents.Name = "progressBarLoadAgents";
            this.progressBarLoadAgents.Size = new Size(200, 16);
            this.progressBarLoadAgents.Style = ProgressBarStyle.Marquee;
            this.progressBarLoadAgents.TabIndex = 5;
            // 
            // _LoadingAgentsPanel
            // 
            this._LoadingAgentsPanel.AutoSize = true;
            this._LoadingAgentsPanel.BackColor = Color.White;
            this._LoadingAgentsPanel.Controls.Add(this.progressBarLoadAgents);
            this._LoadingAgentsPanel.Controls.Add(this._lablelLoadingAgents);
            this._LoadingAgentsPanel.Location = new Point(295, 251);
            this._LoadingAgentsPanel.Name = "_LoadingAgentsPanel";
            this._LoadingAgentsPanel.Size = new Size(200, 31);
            this._LoadingAgentsPanel.TabIndex = 6;
            this._LoadingAgentsPanel.Visible = false;
            // 
            // _lablelLoadingAgents
            // 
            this._lablelLoadingAgents.Dock = DockStyle.Top;
            this._lablelLoadingAgents.Location = new Point(0, 0);
            this._lablelLoadingAgents.Name = "_lablelLoadingAgents";
            this._lablelLoadingAgents.Size = new Size(200, 13);
            this._lablelLoadingAgents.TabIndex = 6;
            this._lablelLoadingAgents.Text = "__info_loading_agents__";
            this._lablelLoadingAgents.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelListView
            // 
            this.panelListView.Controls.Add(this._LoadingAgentsPanel);
            this.panelListView.Controls.Add(this._lvAgents);
            this.panelListView.Dock = DockStyle.Fill;
            this.panelListView.Location = new Point(0, 52);
            this.panelListView.Name = "panelListView";
            this.panelListView.Size = new Size(811, 533);
            this.panelListView.TabIndex = 7;
            // 
            // ExtXPAgentGroupPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelListView);
            this.Controls.Add(this._flConfig);
            this.Controls.Add(this._pnToolBar);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ExtXPAgentGroupPanel";
            this.Size = new Size(811, 585);
            this._pnToolBar.ResumeLayout(false);
            this._flConfig.ResumeLayout(false);
            this._flConfig.PerformLayout();
            ((ISupportInitialize)this._lvAgents).EndInit();
            this._LoadingAgentsPanel.ResumeLayout(false);
            this.panelListView.ResumeLayout(false);
            this.panelListView.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
