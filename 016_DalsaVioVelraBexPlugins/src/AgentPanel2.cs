/*
 * A WinForms panel that lists monitored agents, filters them by a category picked in a combo box
 * (server, status, license option or agent version) and by a text search, and lets the user merge,
 * delete or export them to XML. A System.Timers.Timer, or a button, starts a low-priority
 * background pass of AgentThreadMonitoring.ThreadProc, but only when none is running. That pass
 * shares the agents list and the server, policy and configuration dictionaries with this panel and
 * reports back through GetDataThreadCallBack, which rebuilds the category list and calls
 * FillAgentList(true). FillAgentList turns matching agents into cached lines, applies the category
 * predicate, keeps the selection by AgentID and swaps the lines into listViewAgent. Readers and
 * writers coordinate by locking on agents, agents_lines, _servers and listViewAgent themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Keeps the panel out of the Visual Studio toolbox.
	/// </summary>
	[ToolboxItem(false)]
	public class AgentPanel2 : SkyUserControl
	{
		#region Attributes

		public enum eLicInfo
		{
			Professional = 7,
			Secure = 15,
			Professional_AVP_Deprecated = 268435463,
			Secure_AVP_Deprecated = 268435471,
			SSE = 16777223, // SSP
			SSE_AVP_Deprecated = 285212679 // SSP
		};
		
		/// <summary>
		/// Handle of the running monitoring pass. Null means no pass is running, and _timer_Elapsed
		/// only starts a new thread in that state. GetDataThreadCallBack and Destroy set it back to
		/// null.
		/// </summary>
		private Thread _agentThread;
		/// <summary>
		/// Drives periodic passes. Its interval is the configured number of seconds times 1000; for
		/// example, 30 becomes 30000 ms. It is created here but only started by
		/// ActivateDesactivateThread, the RealTime button or the restart after a merge.
		/// </summary>
		private System.Timers.Timer _timer;
		/// <summary>
		/// Keyed by a long server identifier. The same instance is handed to AgentThreadMonitoring,
		/// and FillServers reads it under a lock on the dictionary.
		/// </summary>
		private Dictionary<long, ServerDBInfo> _servers;
		/// <summary>
		/// Positions of the category items the user selected. FillAgentList reapplies them after
		/// the category list is rebuilt, and any position at or past the new item count is skipped.
		/// </summary>
		private List<int> categories_selectedIndices;

		/// <summary>
		/// Shared with AgentThreadMonitoring. Readers in this panel lock on the list object itself
		/// before walking it.
		/// </summary>
		private List<MonitoringAgent> agents;
		/// <summary>
		/// Cache of lines built from agents that passed the text search. Only FillAgentList(true)
		/// rebuilds it, while category changes just refilter it.
		/// </summary>
		private List<ListViewLineEx> agents_lines;
		/// <summary>
		/// This and _configurations are created here and passed to AgentThreadMonitoring, so the
		/// pass works on these same instances.
		/// </summary>
		private Dictionary<int, MonitorFiles> _policies;
		private Dictionary<int, MonitorFiles> _configurations;

		/// <summary>
		/// A single instance is reused across passes, and each new Thread runs its ThreadProc.
		/// </summary>
		AgentThreadMonitoring _agentThreadClass;
		/// <summary>
		/// Set while FillAgentList selects category items in code.
		/// listViewCategories_SelectedIndexChanged then returns early instead of overwriting
		/// categories_selectedIndices and re-entering FillAgentList.
		/// </summary>
		private bool internalSelection_;
		/// <summary>
		/// Working list shared by MergeAgentsIteratively, DoMerge and DropAgents. Each DoMerge
		/// round reads it, and its result replaces it.
		/// </summary>
		private List<MonitoringAgent> _monitoringAgents;

		private System.ComponentModel.IContainer components;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.GroupBox groupBox2;
		private System.Windows.Forms.Panel panelAgent;
		private System.Windows.Forms.Panel panel1;
		private DalsaVio._Controls.ToolBarEx toolBarEx1;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRealTime;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonReview;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRefresh;
		private DalsaVio._Controls.ListViewEx listViewAgent;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExHostname;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExHostid;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExOs;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExIP;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExMask;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExAD;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExVersion;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExConfStatus;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExPolicy;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExConf;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExFirstCnx;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLastCnx;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExConfUpdate;
		private System.Windows.Forms.ListView listViewCategories;
		private System.Windows.Forms.ComboBox comboBoxSelectType;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonAD;
		private System.Windows.Forms.ContextMenu contextMenuAgentList;
		private System.Windows.Forms.MenuItem menuItemMergeSelected;
		private System.Windows.Forms.MenuItem menuItemDrop;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLicInfo;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRecommendation;
		private System.Windows.Forms.MenuItem menuItemMerge;
		private System.Windows.Forms.MenuItem menuItemMergeByHostName;
		private System.Windows.Forms.MenuItem menuItemMergeByAdName;
		private DalsaVio._Controls.TextBoxSearch tbSearch;
		private System.Windows.Forms.ContextMenu cmTbSearch;
		private System.Windows.Forms.MenuItem miHostname;
		private System.Windows.Forms.MenuItem miHostid;
		private System.Windows.Forms.MenuItem miOs;
		private System.Windows.Forms.MenuItem miIP;
		private System.Windows.Forms.MenuItem miAdname;
		private System.Windows.Forms.MenuItem miPolicyName;
		private System.Windows.Forms.MenuItem miConfName;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonExport;
		private System.Windows.Forms.ContextMenuStrip cmTbExport;
		private System.Windows.Forms.ToolStripMenuItem cmiTbExportAll;
		private System.Windows.Forms.ToolStripMenuItem cmiTbExportSelected;
		private System.Windows.Forms.ToolStripMenuItem cmiTbExportDisplayed;
		private System.Windows.Forms.Panel searchPanel;
		private DalsaVio._Controls.SKControlBorder skControlBorder1;
		#endregion

		#region NestedClasses
		/// <summary>
		/// The values must match the order of the items added to comboBoxSelectType in
		/// DalsavioLoadComponent, because SelectedIndex is cast straight to this enum.
		/// </summary>
		private enum eMonitoringFilter : int
		{
			Server = 0,
			Status = 1,
			Option = 2,
			AgentVersion = 3
		}
		#endregion

		#region UserCtors
		/// <summary>
		/// The call order matters. The controls must exist before texts are set, and the combo must
		/// hold its four items before Initialize sets SelectedIndex to 1. With an empty combo that
		/// assignment throws, and Initialize's catch would only report the error.
		/// </summary>
		public AgentPanel2()
		{
			InitializeComponent();
			DalsavioLoadComponent();
			InitializeLayout();
			Initialize();
		}
		#endregion
		#region Methods
		#region Load
		private void DalsavioLoadComponent()
		{
			groupBox1.HeaderFont = Fonts.GroupBoxTitle;

			// Column headers, menu items and buttons get localized texts. The designer only sets
			// placeholder keys.
			listViewColumnExHostname.Text = Messages.GetString("__g_column_hostname__", true);
			listViewColumnExHostid.Text = Messages.GetString("__g_column_hostid__", true);
			listViewColumnExOs.Text = Messages.GetString("__g_column_os__", true);
			listViewColumnExIP.Text = Messages.GetString("__g_column_ip__", true);
			listViewColumnExMask.Text = Messages.GetString("__g_column_netmask__", true);
			listViewColumnExAD.Text = Messages.GetString("__g_column_ad__", true);
			listViewColumnExVersion.Text = Messages.GetString("__g_column_agentversion__", true);
			listViewColumnExConfStatus.Text = Messages.GetString("__g_column_configstatus__", true);
			listViewColumnExPolicy.Text = Messages.GetString("__g_column_policy__", true);
			listViewColumnExConf.Text = Messages.GetString("__g_column_configuration__", true);
			listViewColumnExState.Text = Messages.GetString("__g_column_agentstatus__", true);
			listViewColumnExFirstCnx.Text = Messages.GetString("__g_column_firstco__", true);
			listViewColumnExLastCnx.Text = Messages.GetString("__g_column_lastco__", true);
			listViewColumnExConfUpdate.Text = Messages.GetString("__g_column_confupdate__", true);
			listViewColumnExLicInfo.Text = Messages.GetString("__g_column_licinfo__", true);

			listViewColumnExRecommendation.Text = Messages.GetString("__g_column_recommendation__", true);

			// The search menu items reuse the column header texts, so each search field is labeled
			// like its column.
			miHostname.Text = listViewColumnExHostname.Text;
			miHostid.Text = listViewColumnExHostid.Text;
			miOs.Text = listViewColumnExOs.Text;
			miIP.Text = listViewColumnExIP.Text;
			miAdname.Text = listViewColumnExAD.Text;
			miPolicyName.Text = listViewColumnExPolicy.Text;
			miConfName.Text = listViewColumnExConf.Text;

			menuItemDrop.Text = Messages.GetString("__g_m_delete__", true);
			menuItemMergeSelected.Text = Messages.GetString("__g_m_selected__", true);
			menuItemMergeByHostName.Text = Messages.GetString("__g_m_byhostname__", true);
			menuItemMergeByAdName.Text = Messages.GetString("__g_m_byadname__", true);
			menuItemMerge.Text = Messages.GetString("__g_m_merge__", true);

			toolBarExButtonRealTime.Text = Messages.GetString("__g_tbutton_realtime__", true);
			toolBarExButtonReview.Text = Messages.GetString("__g_tbutton_review__", true);
			toolBarExButtonRefresh.Text = Messages.GetString("__g_tbutton_refresh__", true);
			toolBarExButtonAD.Text = Messages.GetString("__g_tbutton_ad__", true);
			toolBarExButtonExport.Text = Messages.GetString("__g_tbutton_export__", true);
			cmiTbExportAll.Text = Messages.GetString("__g_m_export_all__", true);
			cmiTbExportSelected.Text = Messages.GetString("__g_m_export_selected__", true);
			cmiTbExportDisplayed.Text = Messages.GetString("__g_m_export_displayed__", true);

			// The item order here is what eMonitoringFilter relies on when SelectedIndex is cast
			// to it.
			comboBoxSelectType.Items.Clear();
			comboBoxSelectType.Items.AddRange(
				new Object[]{
								Messages.GetString("__g_combo_servers__", true),
								Messages.GetString("__g_combo_status__", true),
								Messages.GetString("options", true),
								Messages.GetString("agent version", true)
							}
				);

			// The date and IP columns sort through handlers that compare typed values on
			// MonitoringAgent (DateTime-like fields and ip_database) rather than the displayed
			// text.
			listViewColumnExFirstCnx.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExFirstCnx_compareColumns);
			listViewColumnExLastCnx.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExLastCnx_compareColumns);
			listViewColumnExConfUpdate.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExConfUpdate_compareColumns);
			listViewColumnExIP.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExIP_compareColumns);

			// Starts disabled because nothing is selected yet. listViewAgent_SelectedIndexChanged
			// and FillAgentList update it later.
			cmiTbExportSelected.Enabled = false;
		}

		private void InitializeLayout()
		{
			try
			{
				// Gives the column set a key, loads saved column settings from the core XML
				// configuration, and registers the columns in Core's layout table.
				listViewAgent.Columns.Key = Core.Instance.GetKey(this, this.listViewAgent);
				XmlUtils.LoadSingleConfiguration(listViewAgent.Columns, Core.Instance.XmlcoreConfiguration);
				Core.Instance.LayoutTable.Add(listViewAgent.Columns);
				groupBoxContainer1.MoveGroups(1, 95);
				groupBoxContainer1.RecalculatePercentages();
			}
			catch (Exception ex)
			{
				// Layout failures are shown to the user and construction continues with the
				// designer layout.
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		private void Initialize()
		{
			try
			{
				// The AD button stays disabled until the first pass has reported back through
				// GetDataThreadCallBack.
				this.toolBarExButtonAD.Enabled = false;
				categories_selectedIndices = new List<int>();
				// A disabled RealTime button is the panel's marker for real-time mode.
				// ActivateDesactivateThread and DoMergeAgentsBy test !Enabled to decide whether
				// the timer should run.
				this.toolBarExButtonRealTime.Enabled = false;
				this.agents = new List<MonitoringAgent>();
				this.agents_lines = new List<ListViewLineEx>();

				_policies = new Dictionary<int, MonitorFiles>();
				_configurations = new Dictionary<int, MonitorFiles>();
				_servers = new Dictionary<long, ServerDBInfo>();
				// The monitoring class receives the same collection instances the panel reads, so
				// the locks taken here on those objects are what keep both sides consistent.
				_agentThreadClass = new AgentThreadMonitoring(
					agents, _configurations, _policies, _servers,
					new AgentMonitoringThreadCallback(GetDataThreadCallBack),
					this
				);

				_timer = new System.Timers.Timer();
				// For example, a configured value of 60 gives 60000 ms.
				_timer.Interval = Core.Instance.Configuration.AgentMonitoringInterval * 1000;
				// With no SynchronizingObject set, Elapsed is raised on a thread-pool thread, not
				// on the UI thread.
				_timer.Elapsed += new System.Timers.ElapsedEventHandler(this._timer_Elapsed);
				// Starts in the Status filter. A programmatic index change does not raise
				// SelectionChangeCommitted, so FillStatus is not called here; the category list
				// stays empty until the first pass calls GetDataThreadCallBack.
				this.comboBoxSelectType.SelectedIndex = 1;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		#endregion

		#region threads

		/// <summary>
		/// Stops the timer and a running monitoring pass, if any, and clears the handle so a later
		/// start can run a fresh one.
		/// </summary>
		public void Destroy()
		{
			//Tentative de libération claireur
			if (_agentThread != null)
			{
				_agentThread.Abort();
				_agentThread = null;
			}
			// The timer is only stopped, not disposed, so ActivateDesactivateThread can start it
			// again. Dispose releases it.
			if (_timer != null)
			{
				_timer.Stop();
			}
		}

		/// <summary>Start or Stop the timer.</summary>
		/// <param name="visible"></param>
		public void ActivateDesactivateThread(bool visible)
		{
			// When shown, the timer starts and an immediate pass runs only in real-time mode
			// (RealTime button disabled). In review mode nothing starts. When hidden, the timer
			// stops in either mode.
			if (visible)
			{
				if(!this.toolBarExButtonRealTime.Enabled)
				{
					_timer.Start();
					this.toolBarExButtonRefresh_Click(null, null);
				}
			}
			else
			{
				_timer.Stop();
			}
		}
		#endregion

		#region fill

		private delegate Int32 DoMergeHandler();
		private delegate void FillListHandler(List<MonitoringAgent> collection);
		/// <summary>
		/// A predicate deciding whether an agent's cached line is shown. A null delegate means
		/// every line is shown.
		/// </summary>
		private delegate bool ShouldDisplayAgentCallback(MonitoringAgent agent);

		/// <summary>
		/// Builds the category predicate from the current combo mode and the selected category
		/// items. It returns null when nothing is selected or the index matches no mode, so
		/// FillAgentList shows every line. For example, in Status mode with Connected and Warning
		/// selected, the captured array is {connected, warning}, and an agent in standby yields
		/// false.
		/// </summary>
		private ShouldDisplayAgentCallback Create_ShouldDisplayAgentCallback()
		{
			if (listViewCategories.SelectedItems.Count == 0)
			{
				// Ne rien faire, car rien n'est sélectionné
				return null;
			}

			if (comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Server)
			{
				// Octroyer une hard coded copie de selected items pour ne pas dépendre de l'état de listViewCategories
				ServerDBInfo[] selectedServers = new ServerDBInfo[listViewCategories.SelectedItems.Count];
				int i = 0;
				foreach (ListViewItem item in listViewCategories.SelectedItems)
				{
					// In Server mode each item's Tag holds the ServerDBInfo set by FillServers.
					// Agents match when their ServerID equals a selected server's Identifier.
					selectedServers[i++] = (ServerDBInfo)item.Tag;
				}
				return delegate(MonitoringAgent agent)
				{
					long servid = agent.ServerID;
					foreach (ServerDBInfo server in selectedServers)
					{
						if (server.Identifier == servid)
						{
							return true;
						}
					}
					return false;
				};
			}
			else if (comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Status)
			{
				// Octroyer une hard coded copie de selected items pour ne pas dépendre de l'état de listViewCategories
				eMonitoringAgentState[] selectedStates = new eMonitoringAgentState[listViewCategories.SelectedItems.Count];
				int i = 0;
				foreach (ListViewItem item in listViewCategories.SelectedItems)
				{
					// The Tags are the eMonitoringAgentState values set by FillStatus.
					selectedStates[i++] = (eMonitoringAgentState)item.Tag;
				}
				return delegate(MonitoringAgent agent)
				{
					eMonitoringAgentState state = agent.status;
					foreach (eMonitoringAgentState optionState in selectedStates)
					{
						if (optionState == state)
						{
							return true;
						}
					}
					return false;
				};
			}
			else if (comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Option)
			{
				// Octroyer une hard coded copie de selected items pour ne pas dépendre de l'état de listViewCategories
				string[] selectedLicences = new string[listViewCategories.SelectedItems.Count];
				int i = 0;
				foreach (ListViewItem item in listViewCategories.SelectedItems)
				{
					// FillOptions items carry no Tag, so matching uses the displayed localized
					// text. An agent matches only if lic_info equals that text exactly, with
					// ordinal and case-sensitive comparison.
					selectedLicences[i++] = item.Text;
				}
				return delegate(MonitoringAgent agent)
				{
					string licence = agent.lic_info;
					foreach (string optionState in selectedLicences)
					{
						if (optionState == licence)
						{
							return true;
						}
					}
					return false;
				};
			}

			else if (comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.AgentVersion)
			{
				// The set collapses duplicate versions, and Contains uses the default
				// case-sensitive string comparison.
				HashSet<string> selectedVersions = new HashSet<string>();
				foreach (ListViewItem item in listViewCategories.SelectedItems)
				{
					selectedVersions.Add(item.Text);
				}
				return delegate(MonitoringAgent agent)
				{
					return selectedVersions.Contains(agent.SoftVersion);
				};
			}

			return null;
		}

		/// <summary>
		/// Builds one display line per agent. The 16 items are added in the same order as the 16
		/// columns declared in InitializeComponent, so adding or reordering a column needs the same
		/// change here.
		/// </summary>
		private ListViewLineEx PrepareAgentLine(MonitoringAgent agent)
		{
			if (agent == null)
			{
				// ne rien retourner car agent n'est pas celui ecrit
				return null;
			}

			// The agent becomes the line's Tag. FillAgentList, the merge, export and sort code
			// read it back from there.
			ListViewLineEx line = new ListViewLineEx(16, null, agent);

			line.Items.Add(new ListViewItemEx("hostname", eItemInfo.cannotBrowse));
			line.Items.Add(new ListViewItemEx("OS"));
			line.Items.Add(new ListViewItemEx("IP", eItemInfo.cannotBrowse));
			line.Items.Add(new ListViewItemEx("NetMask"));
			line.Items.Add(new ListViewItemEx("lic_info"));
			line.Items.Add(new ListViewItemEx("adname"));
			line.Items.Add(new ListViewItemEx("SoftVersion", eItemInfo.cannotBrowse));
			line.Items.Add(new ListViewItemEx("conf_version"));
			line.Items.Add(new ListViewItemEx("PolicyName"));
			line.Items.Add(new ListViewItemEx("ConfName"));
			line.Items.Add(new ListViewItemEx("UpdateConfDate"));
			line.Items.Add(new ListViewItemEx("status"));
			line.Items.Add(new ListViewItemEx("agent_recommendation"));
			line.Items.Add(new ListViewItemEx("FirstConnection"));
			line.Items.Add(new ListViewItemEx("LastConnection"));
			line.Items.Add(new ListViewItemEx("hostid", eItemInfo.cannotBrowse));

			// Background color follows status. Connected, standby and warning all share the
			// LightOK brush.
			if (agent.status == eMonitoringAgentState.disconnected)
			{
				line.BackGroundBrush = Brushes.AgentDisconnected;
			}
			else if (agent.status == eMonitoringAgentState.licenseExceeded)
			{
				line.BackGroundBrush = Brushes.LicenseExceeded;
			}
			else if (agent.status == eMonitoringAgentState.undefined)
			{
				line.BackGroundBrush = Brushes.UndefinedAgentState;
			}
			else
			{
				line.BackGroundBrush = Brushes.LightOK;
			}
			return line;
		}

		/// <summary>
		/// Text search over the fields whose search-menu item is checked, case-insensitive. If no
		/// field is checked, every agent matches. An empty search string matches every agent too,
		/// because IndexOf of an empty string returns 0. For example, the search "srv" with only
		/// the IP field checked rejects an agent whose hostname is "srv01".
		/// </summary>
		private bool AgentMatchesFilter(MonitoringAgent agent)
		{
			string search = tbSearch.Text;

			if (agent == null)
			{
				return false;
			}

			if (!miHostname.Checked
				&& !miHostid.Checked
				&& !miOs.Checked
				&& !miIP.Checked
				&& !miAdname.Checked
				&& !miPolicyName.Checked
				&& !miConfName.Checked)
			{
				return true;
			}

			if (miHostname.Checked && agent.hostname.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			if (miHostid.Checked && agent.hostid.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			if (miOs.Checked && agent.OS.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			if (miIP.Checked && agent.IP.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			if (miAdname.Checked && agent.adname.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			if (miPolicyName.Checked && agent.PolicyName.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			if (miConfName.Checked && agent.ConfName.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// With rebuild_listview_lines true, the cache is rebuilt from agents using the text
		/// search. With false, the cache is reused and only the category predicate and selection
		/// are reapplied, so search text only takes effect on a rebuild.
		/// </summary>
		private void FillAgentList(bool rebuild_listview_lines = false)
		{
			Cursor savedCursor = Cursor;
			Cursor = Cursors.WaitCursor;

			// Disconnected agents are counted on their own. Undefined agents go in neither
			// counter, and every other shown state counts as connected. For example, 3 connected,
			// 1 undefined and 2 disconnected give 3 and 2.
			int nbConnected = 0;
			int nbDisconnected = 0;
			try
			{
				// Pour les lignes du comboBox
				foreach (ListViewItem item in listViewCategories.Items)
				{
					// All category items get their normal colors back before the saved positions
					// are highlighted again.
					item.BackColor = Colors.Window;
					item.ForeColor = Colors.WindowText;
				}
				// Ne sélectionner que ceux qui apparaissent sur la liste
				if (categories_selectedIndices.Count > 0)
				{
					// Guards the selection changes below from re-entering through
					// listViewCategories_SelectedIndexChanged.
					internalSelection_ = true;
					foreach (int index in categories_selectedIndices)
					{
						// Positions left over from a longer list, such as after a server
						// disappeared, are ignored.
						if (index < listViewCategories.Items.Count)
						{
							ListViewItem item = listViewCategories.Items[index];

							item.BackColor = Colors.Highlight;
							item.ForeColor = Colors.HighlightText;
							item.Selected = true;
						}
					}
					listViewCategories.Invalidate();
					internalSelection_ = false;
				}

				List<ListViewLineEx> lines_filtered = new List<ListViewLineEx>();

				// On ne doit bloquer que le temps de récupérer les lignes à afficher.
				// Le temps de préparer les lignes (ce qui prend du temps...) ne doit pas
				// être bloquant...
				lock (agents_lines)
				{
					if (rebuild_listview_lines)
					{
						// The lock order is agents_lines, then agents. Any other code that takes
						// both locks must use the same order.
						agents_lines.Clear();
						// pour ne pas freezer l'agentMonitoring quand on fait un tri
						lock (agents)
						{
							foreach (MonitoringAgent agent in this.agents)
							{
								// Le filtre: on ne converti que les agents qu'on affiche
								if (AgentMatchesFilter(agent))
								{
									ListViewLineEx line = PrepareAgentLine(agent);
									if (line != null)
									{
										agents_lines.Add(line);
									}
								}
							}
						}
					}

					// Les agents déjà sélectionnés dans la agents_view doit l'être aussi dans la
					// listView originale
					HashSet<long> agid_selection = new HashSet<long>();
					// Selection is keyed by AgentID because rebuilt lines are new objects, while
					// the ID stays the same across passes.
					foreach (ListViewLineEx line in listViewAgent.SelectedLines)
					{
						MonitoringAgent agent = (MonitoringAgent)line.Tag;
						agid_selection.Add(agent.AgentID);
					}
					// The predicate is built once per fill from a snapshot of the category
					// selection.
					ShouldDisplayAgentCallback shouldAgentBeDisplayed = Create_ShouldDisplayAgentCallback();

					// Les ajouter dans l'ordre.
					foreach (ListViewLineEx line in agents_lines)
					{
						MonitoringAgent agent = (MonitoringAgent)line.Tag;

						// Every cached line is deselected first, so lines hidden by the filter do
						// not stay selected.
						line.Selected = false;

						if (shouldAgentBeDisplayed == null || shouldAgentBeDisplayed(agent))
						{
							// Calculer le status connected / disconnected
							if (agent.status == eMonitoringAgentState.disconnected)
							{
								nbDisconnected++;
							}
							else if (agent.status != eMonitoringAgentState.undefined)
							{
								// N'affiche pas les "?" dans disconnected
								// alors pourquoi les afficher dans connected !!!!!!
								nbConnected++;
							}
							if (agid_selection.Contains(agent.AgentID))
							{
								line.Selected = true;
							}
							lines_filtered.Add(line);
						}
					}
				}

				// On bloque juste le temps de la mise à jour de la liste pour éviter les
				// modifications concourantes qui renvoient une exception un peu épouvantable au
				// milieu de l'affichage...
				lock (listViewAgent)
				{
					// Enregistrer le scroll offset
					int yoffset = listViewAgent.YScrollOffset;

					// Wraps the swap so the list redraws once instead of per line.
					listViewAgent.BeginRefresh();
					listViewAgent.Lines.Clear();
					listViewAgent.Lines.AddRange(lines_filtered);
					listViewAgent.EndRefresh();

					// Restaurer le scroll offset
					listViewAgent.YScrollOffset = yoffset;
				}

				// The localized label is split at its first space. The part up to and including
				// the space becomes Label, and the rest is a format string with four placeholders.
				// For example, "Agents {0} {1} / {2} {3}" gives "Agents " and "5 connected / 2
				// disconnected". Without a space, spacePos is -1, Label becomes empty, and the
				// whole text is formatted.
				string label = Messages.GetString("__g_groupbox_logmonitor__", true);

				int spacePos = label.IndexOf(' ');
				String label1 = label.Substring(0, spacePos + 1);
				String label2 = label.Substring(spacePos + 1);

				groupBox1.Label = label1;
				groupBox1.Label2 = String.Format(label2,
					nbConnected, Messages.GetString("connected", true),
					nbDisconnected, Messages.GetString("disconnected", true));
				
				groupBox1.FontColor2 = Colors.GrayText;
				// Export-all depends on known agents, export-displayed on visible lines, and
				// export-selected on the current selection.
				cmiTbExportAll.Enabled = this.agents.Count != 0;
				cmiTbExportDisplayed.Enabled = listViewAgent.Lines.Count != 0;
				cmiTbExportSelected.Enabled = listViewAgent.HasSelection();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
			// Reached after the catch too, since the catch does not rethrow, so the wait cursor is
			// always cleared.
			Cursor = savedCursor;
		}

		/// <summary>
		/// One item per known server, tagged with its ServerDBInfo. The list control sorts
		/// ascending, so positions stored in categories_selectedIndices refer to the sorted order.
		/// </summary>
		private void FillServers()
		{
			this.listViewCategories.Items.Clear();
			lock (_servers)
			{
				foreach (ServerDBInfo server in _servers.Values)
				{
					ListViewItem item = new ListViewItem(server.hostname);
					item.Tag = server;
					listViewCategories.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Six fixed status items, each tagged with the eMonitoringAgentState the Status predicate
		/// compares against.
		/// </summary>
		private void FillStatus()
		{
			this.listViewCategories.Items.Clear();

			// Dans l'ordre d'importance de chaque état.
			ListViewItem item1 = new ListViewItem(Messages.GetString("Connected", true));
			item1.Tag = eMonitoringAgentState.connected;
			listViewCategories.Items.Add(item1);

			ListViewItem item2 = new ListViewItem(Messages.GetString("StandBy", true));
			item2.Tag = eMonitoringAgentState.standby;
			listViewCategories.Items.Add(item2);

			ListViewItem item3 = new ListViewItem(Messages.GetString("Warning", true));
			item3.Tag = eMonitoringAgentState.warning;
			listViewCategories.Items.Add(item3);

			ListViewItem item4 = new ListViewItem(Messages.GetString("Disconnected", true));
			item4.Tag = eMonitoringAgentState.disconnected;
			listViewCategories.Items.Add(item4);

			ListViewItem item5 = new ListViewItem(Messages.GetString("Unknown", true));
			item5.Tag = eMonitoringAgentState.undefined;
			listViewCategories.Items.Add(item5);

			ListViewItem item6 = new ListViewItem(Messages.GetString("__license_exceeded__", true));
			item6.Tag = eMonitoringAgentState.licenseExceeded;
			listViewCategories.Items.Add(item6);
		}

		/// <summary>
		/// Three license items without Tags. The Option predicate matches their text against
		/// agent.lic_info.
		/// </summary>
		private void FillOptions()
		{
			this.listViewCategories.Items.Clear();

			ListViewItem item3 = new ListViewItem(Messages.GetString("__lic_pro__", true));
			listViewCategories.Items.Add(item3);


			ListViewItem item4 = new ListViewItem(Messages.GetString("__lic_secure__", true));
			listViewCategories.Items.Add(item4);

			ListViewItem item5 = new ListViewItem(Messages.GetString("__lic_ssp__", true));
			listViewCategories.Items.Add(item5);
		}

		/// <summary>
		/// One item per distinct SoftVersion; HashSet.Add returns false for repeats. For example,
		/// versions 2.1, 2.0 and 2.1 give two items.
		/// </summary>
		private void FillAgentVersions()
		{
			HashSet<string> versions = new HashSet<string>();
			this.listViewCategories.Items.Clear();
			foreach (MonitoringAgent agent in this.agents)
			{
				if (versions.Add(agent.SoftVersion))
				{
					ListViewItem item1 = new ListViewItem(agent.SoftVersion);
					listViewCategories.Items.Add(item1);
				}
			}
		}

		#endregion

		#region handlers

		/// <summary>
		/// Runs when a monitoring pass reports back. It rebuilds the category list for the current
		/// mode while keeping categories_selectedIndices, so the selection is restored by position.
		/// It then fully rebuilds the agent lines, clears _agentThread so the next tick can start a
		/// pass, and enables the AD button now that data exists.
		/// </summary>
		private void GetDataThreadCallBack()
		{
			switch ((eMonitoringFilter)this.comboBoxSelectType.SelectedIndex)
			{
				case eMonitoringFilter.Server:
					this.FillServers();
					break;
				case eMonitoringFilter.Status:
					this.FillStatus();
					break;
				case eMonitoringFilter.Option:
					this.FillOptions();
					break;
				case eMonitoringFilter.AgentVersion:
					this.FillAgentVersions();
					break;
			}
			this.FillAgentList(true);
			this._agentThread = null;
			this.toolBarExButtonAD.Enabled = true;
		}

		#endregion
		/// <summary>
		/// Sorts by ip_database instead of the displayed IP text. Non-agent inputs compare as
		/// equal.
		/// </summary>
		private int listViewColumnExIP_compareColumns(object obj1, object obj2)
		{
			MonitoringAgent agent1 = obj1 as MonitoringAgent;
			MonitoringAgent agent2 = obj2 as MonitoringAgent;

			if (agent1 == null || agent2 == null)
			{
				return 0;
			}
			return agent1.ip_database.CompareTo(agent2.ip_database);
		}

		/// <summary>
		/// This handler and the next two sort by the typed connection and update dates rather than
		/// their displayed text. Non-agent inputs compare as equal.
		/// </summary>
		private int listViewColumnExFirstCnx_compareColumns(object obj1, object obj2)
		{
			MonitoringAgent agent1 = obj1 as MonitoringAgent;
			MonitoringAgent agent2 = obj2 as MonitoringAgent;

			if (agent1 == null || agent2 == null)
			{
				return 0;
			}
			return agent1.FirstConnectionD.CompareTo(agent2.FirstConnectionD);
		}

		private int listViewColumnExLastCnx_compareColumns(object obj1, object obj2)
		{
			MonitoringAgent agent1 = obj1 as MonitoringAgent;
			MonitoringAgent agent2 = obj2 as MonitoringAgent;

			if (agent1 == null || agent2 == null)
			{
				return 0;
			}
			return agent1.LastConnectionD.CompareTo(agent2.LastConnectionD);
		}

		private int listViewColumnExConfUpdate_compareColumns(object obj1, object obj2)
		{
			MonitoringAgent agent1 = obj1 as MonitoringAgent;
			MonitoringAgent agent2 = obj2 as MonitoringAgent;

			if (agent1 == null || agent2 == null)
			{
				return 0;
			}
			return agent1.UpdateConfDateD.CompareTo(agent2.UpdateConfDateD);
		}

		/// <summary>
		/// Also called directly with null arguments by the refresh, real-time and search handlers.
		/// Because it checks _agentThread, at most one pass runs at a time, and extra requests are
		/// dropped. The background flag keeps the thread from holding the process open.
		/// </summary>
		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (_agentThread == null)
			{
				_agentThread = new Thread(new ThreadStart(_agentThreadClass.ThreadProc));
				_agentThread.Priority = ThreadPriority.Lowest;
				_agentThread.IsBackground = true;
				_agentThread.Name = "Agent monitoring thread v2";
				_agentThread.Start();
			}
		}
		/// <summary>
		/// Sets the sort column on the custom list view, which then redraws in that order.
		/// </summary>
		private void listViewAgent_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				this.listViewAgent.SortColumnIndex = e.Column;
				this.listViewAgent.RefreshList();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		#region Button Top
		/// <summary>
		/// Enters real-time mode. The interval is reloaded from configuration, a pass starts at
		/// once instead of waiting one interval, and the button states mark the mode.
		/// </summary>
		private void toolBarExButtonRealTime_Click(object sender, EventArgs e)
		{
			try
			{
				this._timer.Start();
				this._timer.Interval = Core.Instance.Configuration.AgentMonitoringInterval * 1000;
				this._timer_Elapsed(null, null);
				this.toolBarExButtonRealTime.Enabled = false;
				this.toolBarExButtonReview.Enabled = true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		/// <summary>
		/// Leaves real-time mode. A pass already running still finishes and calls back.
		/// </summary>
		private void toolBarExButtonReview_Click(object sender, EventArgs e)
		{
			try
			{
				this._timer.Stop();
				this.toolBarExButtonReview.Enabled = false;
				this.toolBarExButtonRealTime.Enabled = true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		/// <summary>
		/// Runs a single pass without starting the timer. The interval is reapplied so a changed
		/// setting takes effect on the next start.
		/// </summary>
		private void toolBarExButtonRefresh_Click(object sender, EventArgs e)
		{
			this._timer.Interval = Core.Instance.Configuration.AgentMonitoringInterval * 1000;
			this._timer_Elapsed(null, null);
		}
		#endregion

		/// <summary>
		/// Switches the category icon and items for the new mode. The saved positions are cleared
		/// because they referred to the old list, and the cached lines are refiltered without a
		/// rebuild.
		/// </summary>
		private void comboBoxSelectType_SelectionChangeCommitted(object sender, EventArgs e)
		{
			switch ((eMonitoringFilter)comboBoxSelectType.SelectedIndex)
			{
				case eMonitoringFilter.Server:
					this.groupBox2.Image = Resources.GetBitmap("environment_server");
					FillServers();
					break;

				case eMonitoringFilter.Status:
					this.groupBox2.Image = Resources.GetBitmap("generic_notification_information");
					FillStatus();
					break;

				case eMonitoringFilter.Option:
					this.groupBox2.Image = Resources.GetBitmap("generic_action_settings");
					FillOptions();
					break;
				case eMonitoringFilter.AgentVersion:
					this.groupBox2.Image = Resources.GetBitmap("environment_agent");
					FillAgentVersions();
					break;
			}

			this.groupBox2.Invalidate();
			categories_selectedIndices.Clear();
			FillAgentList();
		}

		/// <summary>
		/// Records the user's category selection by position and refilters the cached lines.
		/// </summary>
		private void listViewCategories_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (internalSelection_)
			{
				// Modification par programme, on ne veut pas de rebond
				return;
			}

			ListView listView = sender as ListView;
			categories_selectedIndices.Clear();

			if (listView.SelectedItems.Count > 0)
			{
				foreach (int index in listView.SelectedIndices)
				{
					categories_selectedIndices.Add(index);
				}
			}
			FillAgentList();
		}

		private void toolBarExButtonAD_Click(object sender, EventArgs e)
		{
			try
			{
				using (AdRepartition adrep = new AdRepartition())
				{
					// The dialog receives the live agents list, not a copy.
					adrep.InitCollection(this.agents);
					adrep.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		#region context menu

		/// <summary>
		/// Merge-selected is disabled when SelectedLines is null or holds exactly one line. Both
		/// top-level items, merge and delete, are hidden without the live-monitoring actions
		/// permission.
		/// </summary>
		private void contextMenuAgentList_Popup(object sender, EventArgs e)
		{
			try
			{
				// Enable when at least two are selected.
				menuItemMergeSelected.Enabled = true;
				if (listViewAgent.SelectedLines == null || listViewAgent.SelectedLines.Count == 1)
				{
					menuItemMergeSelected.Enabled = false;
				}

				// Enable when we have rights
				bool visible = Core.Instance.Permissions.IsPermitted(EPermission.liveMonitoringActions);
				foreach (MenuItem menuItem in this.contextMenuAgentList.MenuItems)
				{
					menuItem.Visible = visible;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		private void menuItemMerge_Click(object sender, EventArgs e)
		{
			try
			{
				if (listViewAgent.SelectedLines == null)
				{
					return;
				}

				DialogResult dlgRes;
				// MergeAgentsIteratively runs inside the wait dialog with a null parameter. A
				// Cancel result only shows an information message.
				using (WaitDialogV2<string> wDlg = new WaitDialogV2<string>(Messages.GetString("__msg_mergingagents__", true), new WaitDialogCallback<string>(this.MergeAgentsIteratively), null))
				{
					dlgRes = wDlg.ShowWaitDialog(this);
				}

				if (dlgRes == DialogResult.Cancel)
				{
					MessageBoxes.ShowInformationOK_NoTranslate(this, Messages.GetString("User Cancelled", true));
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("An error occurred during the procedure.", true), eMessageSeverity.error);
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		private void menuItemMergeByHostname_Click(object sender, EventArgs e)
		{
			DoMergeAgentsBy(new DoMergeHandler(this.DoMergeByHostname));
		}

		private void menuItemMergeByAdName_Click(object sender, EventArgs e)
		{
			DoMergeAgentsBy(new DoMergeHandler(this.DoMergeByAdName));
		}

		/// <summary>
		/// Stops the timer so no new pass starts during a server-side merge. The callback also
		/// waits for a running pass. On success an immediate pass shows the merged result. The
		/// finally block restarts the timer only in real-time mode and only if the timer still
		/// exists.
		/// </summary>
		private void DoMergeAgentsBy(DoMergeHandler doMergeHandler)
		{
			try
			{
				this._timer.Stop();

				DialogResult dlgRes;
				using (WaitDialogV2<DoMergeHandler> wDlg = new WaitDialogV2<DoMergeHandler>(Messages.GetString("__msg_mergingagents__", true), new WaitDialogCallback<DoMergeHandler>(this.MergeAgentsByCallback), doMergeHandler))
				{
					dlgRes = wDlg.ShowWaitDialog(this);
				}

				if (dlgRes == DialogResult.Cancel)
				{
					MessageBoxes.ShowInformationOK_NoTranslate(this, Messages.GetString("User Cancelled", true));
				}
				else
				{
					this.toolBarExButtonRefresh_Click(null, null);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("An error occurred during the procedure.", true), eMessageSeverity.error);
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
			finally
			{
				if (!this.toolBarExButtonRealTime.Enabled && this._timer != null)
				{
					this._timer.Start();
				}
			}
		}

		/// <summary>
		/// Executed by the wait dialog. With more than 1000 agents, a longer description is shown.
		/// A running pass gets up to 10 seconds (10000 ms) to finish before the merge. The
		/// handler's returned count is not used.
		/// </summary>
		private void MergeAgentsByCallback(IWin32Window sender, DoMergeHandler doMergeHandler)
		{
			WaitDialogV2<DoMergeHandler> wDlg = sender as WaitDialogV2<DoMergeHandler>;

			if (doMergeHandler == null || wDlg == null)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("An error occurred during the procedure.", true), eMessageSeverity.error);
				return;
			}

			if (agents.Count > 1000)
			{
				wDlg.UpdateTextLabel(Messages.GetString("__msg_mergingagents_desc__", true));
			}
			
			if (_agentThread != null)
			{
				_agentThread.Join(10000);
			}

			doMergeHandler.Invoke();
		}

		private Int32 DoMergeByHostname()
		{
			return AgentMonitorProcedure.Instance.MergeAgentsByHostName();
		}

		private Int32 DoMergeByAdName()
		{
			return AgentMonitorProcedure.Instance.MergeAgentsByAdName();
		}

		/// <summary>
		/// Merges the selection in pairwise rounds until one agent is left. For example, with IDs 1
		/// to 5: round one merges 1+2 keeping 2 and 3+4 keeping 4, and carries 5, giving [2,4,5].
		/// Round two gives [4,5], and round three gives [5]. That is 4 merges, one fewer than the
		/// count.
		/// </summary>
		private void MergeAgentsIteratively(IWin32Window sender, String param)
		{
			// On merge par 2 jusqu'à arriver à 1
			_monitoringAgents = GetSelectedAgents();
			do
			{
				_monitoringAgents = DoMerge();
			}
			while (_monitoringAgents != null);
			this.toolBarExButtonRefresh_Click(null, null);
		}

		/// <summary>
		/// Locks listViewAgent like FillAgentList does, so the list's lines cannot be swapped while
		/// they are read. A line whose Tag is not a MonitoringAgent adds a null entry, which
		/// DoMerge rejects with an exception.
		/// </summary>
		private List<MonitoringAgent> GetSelectedAgents()
		{
			List<MonitoringAgent> res = new List<MonitoringAgent>();

			// On bloque les lignes le temps de récupérer nos agents
			lock (listViewAgent)
			{
				if (listViewAgent.HasSelection())
				{
					foreach (ListViewLineEx selected in listViewAgent.SelectedLines)
					{
						MonitoringAgent monitoringAgent = selected.Tag as MonitoringAgent;
						res.Add(monitoringAgent);
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Performs one round. It returns null once fewer than two agents remain, which ends the
		/// loop in MergeAgentsIteratively. An odd last agent is carried to the next round unmerged.
		/// </summary>
		private List<MonitoringAgent> DoMerge()
		{
			if (_monitoringAgents == null || _monitoringAgents.Count <= 1)
			{
				return null;
			}

			List<MonitoringAgent> remaining = new List<MonitoringAgent>();
			for (int i = 0; i < _monitoringAgents.Count; i += 2)
			{
				MonitoringAgent first = _monitoringAgents[i];
				if (i + 1 >= _monitoringAgents.Count)
				{
					remaining.Add(first);
					break;
				}

				MonitoringAgent second = _monitoringAgents[i + 1];
				if (first == null || second == null)
				{
					throw new DalsaVioException("Tag is not set with the right type.");
				}

				AgentMonitorProcedure.Instance.MergeAgents(first, second);
				// Garder le plus récent
				if (first.AgentID > second.AgentID)
				{
					remaining.Add(first);
				}
				else
				{
					remaining.Add(second);
				}
			}
			return remaining;
		}

		/// <summary>
		/// Deletes the selected agents one at a time. The progress index is zero-based, so three
		/// agents show (0/3), (1/3) and (2/3). An exception stops the loop; agents already dropped
		/// stay dropped, and the refresh runs only when every drop succeeded.
		/// </summary>
		private void DropAgents(IWin32Window sender, String param)
		{
			WaitDialogV2<string> wDlg = sender as WaitDialogV2<string>;
			_monitoringAgents = GetSelectedAgents();
			try
			{
				for (int i = 0; i < _monitoringAgents.Count; i++)
				{
					if (wDlg != null && param != null)
					{
						wDlg.UpdateLabel(string.Format("{0} ({1}/{2})", param, i, _monitoringAgents.Count));
					}
					AgentMonitorProcedure.Instance.DropAgents(_monitoringAgents[i]);
				}
				this.toolBarExButtonRefresh_Click(null, null);
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("An error occurred during the procedure.", true), eMessageSeverity.error);
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		private void menuItemDrop_Click(object sender, EventArgs e)
		{
			try
			{
				// The same localized text serves as the dialog message and as the progress label
				// prefix that DropAgents formats.
				using (WaitDialogV2<string> wDlg = new WaitDialogV2<string>(Messages.GetString("__g_deleting_agent__", true), new WaitDialogCallback<string>(DropAgents), Messages.GetString("__g_deleting_agent__", true)))
				{
					if (wDlg.ShowWaitDialog(this) == DialogResult.Cancel)
					{
						MessageBoxes.ShowInformationOK_NoTranslate(this, Messages.GetString("User Cancelled", true));
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("An error occurred during the procedure.", true), eMessageSeverity.error);
				Logger.Instance.ShowException(ex, Logger.eLogMode.TraceAndMessageBox);
			}
		}
		#endregion

		/// <summary>
		/// Starts a pass rather than refiltering, because the text search is only applied when the
		/// cache is rebuilt. If a pass is already running, the new text takes effect on the next
		/// one.
		/// </summary>
		private void tbSearch_TextChanged(object sender, EventArgs e)
		{
			_timer_Elapsed(null, null);
		}

		#region export
		/// <summary>
		/// Writes the agents as indented UTF-8 XML under an "srx" root with an invariant yyyyMMdd
		/// date attribute, each agent writing its own element. An empty list returns before any
		/// dialog is shown. The document is built in memory and then copied to the chosen file.
		/// </summary>
		private void ExportTo(List<MonitoringAgent> agents)
		{
			if (agents.Count == 0)
			{
				return;
			}

			string filename = choose_export_filename();
			if (filename == null)
			{
				return;
			}

			try
			{
				// Also stops on an empty file name, which the null check above lets through.
				if (string.IsNullOrEmpty(filename))
				{
					return;
				}

				// Le niveau de formatage avec les longueurs des contenus, ça devient franchement
				// inutilisable sinon.
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8))
					{
						xmlWriter.Formatting = Formatting.Indented;

						xmlWriter.WriteStartDocument();
						xmlWriter.WriteStartElement("srx");
						xmlWriter.WriteAttributeString("date", DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));

						foreach (MonitoringAgent hta in agents)
						{
							hta.ToExportXml(xmlWriter);
						}

						xmlWriter.WriteEndElement();
						xmlWriter.WriteEndDocument();
						// Flushing pushes the writer's buffered output into the memory stream
						// before it is copied to the file.
						xmlWriter.Flush();

						XmlUtils.MemoryToFileStream(filename, memoryStream);
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.TraceAndMessageBox);
			}
		}

		/// <summary>
		/// Suggests a default name built from the culture's short date plus " Agent Monitoring",
		/// with slashes turned into dashes and colons into underscores. It returns the chosen path,
		/// or null on cancel or error.
		/// </summary>
		private string choose_export_filename()
		{
			try
			{
				using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
				{
					string date = DateTime.Now.ToShortDateString();
					date += " Agent Monitoring";
					date = date.Replace("/", "-");
					date = date.Replace(":", "_");

					saveFileDialog.Filter = "XML file (*.xml)|*.xml";
					saveFileDialog.FileName = string.Format("{0}.xml", date);

					DialogResult dr = saveFileDialog.ShowDialog(this);

					if (dr == DialogResult.OK)
					{
						return saveFileDialog.FileName;
					}
				}
			}
			catch (Exception esc)
			{
				Logger.Instance.ShowException(esc, Logger.eLogMode.TraceAndMessageBox);
			}
			return null;
		}

		/// <summary>
		/// Copies the list under its lock so the export works on a snapshot while passes keep
		/// updating agents.
		/// </summary>
		private void cmiTbExportAll_Click(object sender, EventArgs e)
		{
			List<MonitoringAgent> agents = new List<MonitoringAgent>();

			lock (this.agents)
			{
				agents.AddRange(this.agents);
			}
			ExportTo(agents);
		}

		private void cmiTbExportSelected_Click(object sender, EventArgs e)
		{
			// Exports the lines currently selected in the list, in list order.
			List<MonitoringAgent> agents = GetSelectedAgents();
			ExportTo(agents);
		}

		private void cmiTbExportDisplayed_Click(object sender, EventArgs e)
		{
			List<MonitoringAgent> agents = new List<MonitoringAgent>();

			// On bloque les lignes le temps de récupérer nos agents
			lock (listViewAgent)
			{
				// Exports exactly what is shown, in the current display order.
				foreach (ListViewLineEx displayed in listViewAgent.Lines)
				{
					MonitoringAgent agent = displayed.Tag as MonitoringAgent;
					agents.Add(agent);
				}
			}

			ExportTo(agents);
		}
		#endregion

		private void listViewAgent_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Keeps export-selected in step with the selection between fills.
			cmiTbExportSelected.Enabled = listViewAgent.HasSelection();
		}
		#endregion

		/// <summary>
		/// The timer is stopped, disposed and set to null, so the null checks in Destroy and
		/// DoMergeAgentsBy skip it afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (this._timer != null)
				{
					this._timer.Stop();
					this._timer.Dispose();
					this._timer = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and event wiring. Texts set here are keys that DalsavioLoadComponent
		/// replaces. All seven search fields start checked, so the search covers every field until
		/// the user unchecks some. The export menu is attached to the export button, and
		/// listViewCategories is set to sort ascending.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentPanel2));
			this.contextMenuAgentList = new System.Windows.Forms.ContextMenu();
			this.menuItemMerge = new System.Windows.Forms.MenuItem();
			this.menuItemMergeSelected = new System.Windows.Forms.MenuItem();
			this.menuItemMergeByHostName = new System.Windows.Forms.MenuItem();
			this.menuItemMergeByAdName = new System.Windows.Forms.MenuItem();
			this.menuItemDrop = new System.Windows.Forms.MenuItem();
			this.cmTbSearch = new System.Windows.Forms.ContextMenu();
			this.miHostname = new System.Windows.Forms.MenuItem();
			this.miHostid = new System.Windows.Forms.MenuItem();
			this.miOs = new System.Windows.Forms.MenuItem();
			this.miIP = new System.Windows.Forms.MenuItem();
			this.miAdname = new System.Windows.Forms.MenuItem();
			this.miPolicyName = new System.Windows.Forms.MenuItem();
			this.miConfName = new System.Windows.Forms.MenuItem();
			this.cmTbExport = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmiTbExportAll = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiTbExportSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiTbExportDisplayed = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelAgent = new System.Windows.Forms.Panel();
			this.listViewAgent = new DalsaVio._Controls.ListViewEx();
			this.listViewColumnExHostname = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExOs = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExIP = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExMask = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExLicInfo = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExAD = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExVersion = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExConfStatus = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExPolicy = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExConf = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExConfUpdate = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRecommendation = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExFirstCnx = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExLastCnx = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExHostid = new DalsaVio._Controls.ListViewColumnEx();
			this.panel1 = new System.Windows.Forms.Panel();
			this.searchPanel = new System.Windows.Forms.Panel();
			this.tbSearch = new DalsaVio._Controls.TextBoxSearch();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonRealTime = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonReview = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonAD = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonExport = new DalsaVio._Controls.ToolBarExButton();
			this.groupBox2 = new DalsaVio._Controls.GroupBox();
			this.listViewCategories = new System.Windows.Forms.ListView();
			this.comboBoxSelectType = new System.Windows.Forms.ComboBox();
			this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
			this.cmTbExport.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelAgent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listViewAgent)).BeginInit();
			this.panel1.SuspendLayout();
			this.searchPanel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.skControlBorder1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuAgentList
			// 
			this.contextMenuAgentList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemMerge,
            this.menuItemDrop});
			this.contextMenuAgentList.Popup += new System.EventHandler(this.contextMenuAgentList_Popup);
			// 
			// menuItemMerge
			// 
			this.menuItemMerge.Index = 0;
			this.menuItemMerge.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemMergeSelected,
            this.menuItemMergeByHostName,
            this.menuItemMergeByAdName});
			this.menuItemMerge.Text = "__g_m_merge__";
			// 
			// menuItemMergeSelected
			// 
			this.menuItemMergeSelected.Index = 0;
			this.menuItemMergeSelected.Text = "__g_m_selected__";
			this.menuItemMergeSelected.Click += new System.EventHandler(this.menuItemMerge_Click);
			// 
			// menuItemMergeByHostName
			// 
			this.menuItemMergeByHostName.Index = 1;
			this.menuItemMergeByHostName.Text = "__g_m_byname__";
			this.menuItemMergeByHostName.Click += new System.EventHandler(this.menuItemMergeByHostname_Click);
			// 
			// menuItemMergeByAdName
			// 
			this.menuItemMergeByAdName.Index = 2;
			this.menuItemMergeByAdName.Text = "__g_m_byadname__";
			this.menuItemMergeByAdName.Click += new System.EventHandler(this.menuItemMergeByAdName_Click);
			// 
			// menuItemDrop
			// 
			this.menuItemDrop.Index = 1;
			this.menuItemDrop.Text = "__g_m_drop__";
			this.menuItemDrop.Click += new System.EventHandler(this.menuItemDrop_Click);
			// 
			// cmTbSearch
			// 
			this.cmTbSearch.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miHostname,
            this.miHostid,
            this.miOs,
            this.miIP,
            this.miAdname,
            this.miPolicyName,
            this.miConfName});
			// 
			// miHostname
			// 
			this.miHostname.Checked = true;
			this.miHostname.Index = 0;
			this.miHostname.Text = "__hostname__";
			// 
			// miHostid
			// 
			this.miHostid.Checked = true;
			this.miHostid.Index = 1;
			this.miHostid.Text = "__hostid__";
			// 
			// miOs
			// 
			this.miOs.Checked = true;
			this.miOs.Index = 2;
			this.miOs.Text = "__OS__";
			// 
			// miIP
			// 
			this.miIP.Checked = true;
			this.miIP.Index = 3;
			this.miIP.Text = "__IP__";
			// 
			// miAdname
			// 
			this.miAdname.Checked = true;
			this.miAdname.Index = 4;
			this.miAdname.Text = "__adname__";
			// 
			// miPolicyName
			// 
			this.miPolicyName.Checked = true;
			this.miPolicyName.Index = 5;
			this.miPolicyName.Text = "__policyname__";
			// 
			// miConfName
			// 
			this.miConfName.Checked = true;
			this.miConfName.Index = 6;
			this.miConfName.Text = "__confname__";
			// 
			// cmTbExport
			// 
			this.cmTbExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiTbExportAll,
            this.cmiTbExportSelected,
            this.cmiTbExportDisplayed});
			this.cmTbExport.Name = "cmExport";
			this.cmTbExport.Size = new System.Drawing.Size(211, 70);
			// 
			// cmiTbExportAll
			// 
			this.cmiTbExportAll.Name = "cmiTbExportAll";
			this.cmiTbExportAll.Size = new System.Drawing.Size(210, 22);
			this.cmiTbExportAll.Text = "__g_m_export_all__";
			this.cmiTbExportAll.Click += new System.EventHandler(this.cmiTbExportAll_Click);
			// 
			// cmiTbExportSelected
			// 
			this.cmiTbExportSelected.Name = "cmiTbExportSelected";
			this.cmiTbExportSelected.Size = new System.Drawing.Size(210, 22);
			this.cmiTbExportSelected.Text = "__g_m_export_selected__";
			this.cmiTbExportSelected.Click += new System.EventHandler(this.cmiTbExportSelected_Click);
			// 
			// cmiTbExportDisplayed
			// 
			this.cmiTbExportDisplayed.Name = "cmiTbExportDisplayed";
			this.cmiTbExportDisplayed.Size = new System.Drawing.Size(210, 22);
			this.cmiTbExportDisplayed.Text = "__g_m_export_displayed__";
			this.cmiTbExportDisplayed.Click += new System.EventHandler(this.cmiTbExportDisplayed_Click);
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Controls.Add(this.groupBox2);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1,
            this.groupBox2});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(1018, 470);
			this.groupBoxContainer1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.panelAgent;
			this.groupBox1.Controls.Add(this.panelAgent);
			this.groupBox1.Image = global::DalsaVio._Resources.Shared.environment_agent_group;
			this.groupBox1.Label = "Agents";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1018, 235);
			this.groupBox1.TabIndex = 1;
			// 
			// panelAgent
			// 
			this.panelAgent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelAgent.Controls.Add(this.listViewAgent);
			this.panelAgent.Controls.Add(this.panel1);
			this.panelAgent.Location = new System.Drawing.Point(0, 29);
			this.panelAgent.Name = "panelAgent";
			this.panelAgent.Size = new System.Drawing.Size(1018, 204);
			this.panelAgent.TabIndex = 0;
			// 
			// listViewAgent
			// 
			this.listViewAgent.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.listViewAgent.CanBrowseItem = null;
			this.listViewAgent.ClickableHeader = true;
			this.listViewAgent.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
			this.listViewColumnExHostname,
            this.listViewColumnExOs,
            this.listViewColumnExIP,
            this.listViewColumnExMask,
            this.listViewColumnExLicInfo,
            this.listViewColumnExAD,
            this.listViewColumnExVersion,
            this.listViewColumnExConfStatus,
            this.listViewColumnExPolicy,
            this.listViewColumnExConf,
			this.listViewColumnExConfUpdate,
            this.listViewColumnExState,
            this.listViewColumnExRecommendation,
            this.listViewColumnExFirstCnx,
            this.listViewColumnExLastCnx,
            this.listViewColumnExHostid});
			this.listViewAgent.ContextMenuLine = this.contextMenuAgentList;
			this.listViewAgent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewAgent.DraggableColumns = true;
			this.listViewAgent.LineColoration = DalsaVio._Controls.ListViewColoration.LineBased;
			this.listViewAgent.Location = new System.Drawing.Point(0, 25);
			this.listViewAgent.Module = ((long)(0));
			this.listViewAgent.Name = "listViewAgent";
			this.listViewAgent.Object = null;
			this.listViewAgent.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.listViewAgent.Size = new System.Drawing.Size(1018, 179);
			this.listViewAgent.TabIndex = 0;
			this.listViewAgent.SelectedIndexChanged += new System.EventHandler(this.listViewAgent_SelectedIndexChanged);
			this.listViewAgent.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewAgent_ColumnClick);
			// 
			// listViewColumnExHostname
			// 
			this.listViewColumnExHostname.VisibleIndex = 0;
			this.listViewColumnExHostname.Width = 100;
			// 
			// listViewColumnExOs
			// 
			this.listViewColumnExOs.VisibleIndex = 1;
			this.listViewColumnExOs.Width = 50;
			// 
			// listViewColumnExIP
			// 
			this.listViewColumnExIP.VisibleIndex = 2;
			this.listViewColumnExIP.Width = 80;
			// 
			// listViewColumnExMask
			// 
			this.listViewColumnExMask.VisibleIndex = 3;
			this.listViewColumnExMask.Width = 80;
			// 
			// listViewColumnExLicInfo
			// 
			this.listViewColumnExLicInfo.VisibleIndex = 4;
			this.listViewColumnExLicInfo.Width = 100;
			// 
			// listViewColumnExAD
			// 
			this.listViewColumnExAD.VisibleIndex = 5;
			this.listViewColumnExAD.Width = 100;
			// 
			// listViewColumnExVersion
			// 
			this.listViewColumnExVersion.VisibleIndex = 6;
			this.listViewColumnExVersion.Width = 50;
			// 
			// listViewColumnExConfStatus
			// 
			this.listViewColumnExConfStatus.VisibleIndex = 7;
			this.listViewColumnExConfStatus.Width = 50;
			// 
			// listViewColumnExPolicy
			// 
			this.listViewColumnExPolicy.VisibleIndex = 8;
			this.listViewColumnExPolicy.Width = 100;
			// 
			// listViewColumnExConf
			// 
			this.listViewColumnExConf.VisibleIndex = 9;
			
			this.listViewColumnExConf.Width = 100;
			// 
			// listViewColumnExConfUpdate
			// 
			this.listViewColumnExConfUpdate.VisibleIndex = 10;
			this.listViewColumnExConfUpdate.Width = 10;
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.VisibleIndex = 11;
			this.listViewColumnExState.Width = 50;
			// 
			// listViewColumnExRecommendation
			// 
			this.listViewColumnExRecommendation.VisibleIndex = 12;
			this.listViewColumnExRecommendation.Width = 50;
			// 
			// listViewColumnExFirstCnx
			// 
			this.listViewColumnExFirstCnx.VisibleIndex = 13;
			this.listViewColumnExFirstCnx.Width = 100;
			// 
			// listViewColumnExLastCnx
			// 
			this.listViewColumnExLastCnx.VisibleIndex = 14;
			this.listViewColumnExLastCnx.Width = 10;
			// 
			// listViewColumnExHostid
			// 
			this.listViewColumnExHostid.VisibleIndex = 15;
			this.listViewColumnExHostid.Width = 100;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.searchPanel);
			this.panel1.Controls.Add(this.toolBarEx1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1018, 25);
			this.panel1.TabIndex = 0;
			// 
			// searchPanel
			// 
			this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.searchPanel.Controls.Add(this.tbSearch);
			this.searchPanel.Location = new System.Drawing.Point(810, 2);
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Size = new System.Drawing.Size(206, 22);
			this.searchPanel.TabIndex = 2;
			// 
			// tbSearch
			// 
			this.tbSearch.AutomaticMode = false;
			this.tbSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbSearch.Location = new System.Drawing.Point(0, 0);
			this.tbSearch.MenuSearch = this.cmTbSearch;
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.tbSearch.Size = new System.Drawing.Size(206, 22);
			this.tbSearch.TabIndex = 1;
			this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonRealTime,
            this.toolBarExButtonReview,
            this.toolBarExButtonRefresh,
            this.toolBarExButtonAD,
			this.toolBarExButtonExport
			});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
			this.toolBarEx1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.OmitBottomBorder = true;
			this.toolBarEx1.Size = new System.Drawing.Size(1018, 25);
			this.toolBarEx1.TabIndex = 0;
			// 
			// toolBarExButtonRealTime
			// 
			this.toolBarExButtonRealTime.Bounds = new System.Drawing.Rectangle(0, 1, 153, 24);
			this.toolBarExButtonRealTime.ImageName = "generic_notification_time";
			this.toolBarExButtonRealTime.Parent = this.toolBarEx1;
			this.toolBarExButtonRealTime.Text = "__g_tbutton_realtime__";
			this.toolBarExButtonRealTime.Click += new System.EventHandler(this.toolBarExButtonRealTime_Click);
			// 
			// toolBarExButtonReview
			// 
			this.toolBarExButtonReview.Bounds = new System.Drawing.Rectangle(155, 1, 144, 24);
			this.toolBarExButtonReview.ImageName = "generic_action_review";
			this.toolBarExButtonReview.Parent = this.toolBarEx1;
			this.toolBarExButtonReview.Text = "__g_tbutton_review__";
			this.toolBarExButtonReview.Click += new System.EventHandler(this.toolBarExButtonReview_Click);
			// 
			// toolBarExButtonRefresh
			// 
			this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(301, 1, 146, 24);
			this.toolBarExButtonRefresh.ImageName = "generic_action_refresh";
			this.toolBarExButtonRefresh.Parent = this.toolBarEx1;
			this.toolBarExButtonRefresh.Text = "__g_tbutton_refresh__";
			this.toolBarExButtonRefresh.Click += new System.EventHandler(this.toolBarExButtonRefresh_Click);
			// 
			// toolBarExButtonAD
			// 
			this.toolBarExButtonAD.Bounds = new System.Drawing.Rectangle(449, 1, 123, 24);
			this.toolBarExButtonAD.ImageName = "generic_network_ad";
			this.toolBarExButtonAD.Parent = this.toolBarEx1;
			this.toolBarExButtonAD.Text = "__g_tbutton_ad__";
			this.toolBarExButtonAD.Click += new System.EventHandler(this.toolBarExButtonAD_Click);
			// 
			// toolBarExButtonExport
			// 
			this.toolBarExButtonExport.Bounds = new System.Drawing.Rectangle(574, 1, 143, 24);
			this.toolBarExButtonExport.ContextMenuStrip = this.cmTbExport;
			this.toolBarExButtonExport.ImageName = "generic_action_export";
			this.toolBarExButtonExport.Parent = this.toolBarEx1;
			this.toolBarExButtonExport.Text = "__g_tbutton_export__";

			// 
			// groupBox2
			// 
			this.groupBox2.Control = this.listViewCategories;
			this.groupBox2.Controls.Add(this.comboBoxSelectType);
			this.groupBox2.Controls.Add(this.skControlBorder1);
			this.groupBox2.Image = global::DalsaVio._Resources.Resources.GetBitmap("generic_notification_information");
			this.groupBox2.Location = new System.Drawing.Point(0, 235);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(1018, 235);
			this.groupBox2.TabIndex = 2;
			// 
			// listViewCategories
			// 
			this.listViewCategories.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewCategories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewCategories.Location = new System.Drawing.Point(1, 1);
			this.listViewCategories.Name = "listViewCategories";
			this.listViewCategories.Size = new System.Drawing.Size(1016, 203);
			this.listViewCategories.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewCategories.TabIndex = 0;
			this.listViewCategories.UseCompatibleStateImageBehavior = false;
			this.listViewCategories.View = System.Windows.Forms.View.List;
			this.listViewCategories.SelectedIndexChanged += new System.EventHandler(this.listViewCategories_SelectedIndexChanged);
			// 
			// comboBoxSelectType
			// 
			this.comboBoxSelectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSelectType.Location = new System.Drawing.Point(35, 3);
			this.comboBoxSelectType.Name = "comboBoxSelectType";
			this.comboBoxSelectType.Size = new System.Drawing.Size(135, 23);
			this.comboBoxSelectType.TabIndex = 3;
			this.comboBoxSelectType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSelectType_SelectionChangeCommitted);
			// 
			// skControlBorder1
			// 
			this.skControlBorder1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.skControlBorder1.Controls.Add(this.listViewCategories);
			this.skControlBorder1.Location = new System.Drawing.Point(0, 30);
			this.skControlBorder1.Name = "skControlBorder1";
			this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
			this.skControlBorder1.Size = new System.Drawing.Size(1018, 205);
			this.skControlBorder1.TabIndex = 4;
			// 
			// AgentPanel2
			// 
			this.Controls.Add(this.groupBoxContainer1);
			this.Name = "AgentPanel2";
			this.Size = new System.Drawing.Size(1018, 470);
			this.cmTbExport.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelAgent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listViewAgent)).EndInit();
			this.panel1.ResumeLayout(false);
			this.searchPanel.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.skControlBorder1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
