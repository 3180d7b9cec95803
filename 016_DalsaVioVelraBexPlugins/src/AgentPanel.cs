/*
 * Shows monitored agents in an upper list and, below it, a category list of networks, servers or
 * statuses that filters which agents appear above. Two background threads feed it. The server-list
 * thread fills the shared server, policy and network collections, and its callback starts the
 * agent thread, which fills the shared agent table. The agent thread's callback rebuilds the
 * category list and then the agent list. The category selection is kept as indices in
 * selectedIndexes_, so FillAgentList can restore it after each rebuild. In realtime mode a timer
 * starts new agent polls, context-menu actions export to XML, remove entries locally, or contact
 * each server to send messages or delete agents, and the host must call ActivateDesactivateThread
 * on visibility changes and Destroy before closing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Text;
using System.Timers;
using System.Collections.Generic;

using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Summary description for AgentPanel.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public sealed class AgentPanel : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Enum to select between networks, servers and conf version filters.
        /// </summary>
        enum eMonitoringFilter:int
        {
            /// <summary>
            /// These values are compared with comboBoxSelectType.SelectedIndex, so their order must
            /// match the three combo items added in DalsavioLoadComponent: 0 networks, 1 servers, 2
            /// status.
            /// </summary>
            Network = 0,
            Server,
            Status
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Shared with AgentThread, which fills it. Its _agents dictionary is keyed by host id, as
		/// the removals below show, and reads and removals here take a lock on this object.
		/// </summary>
		private AgentsTable      agentsCollection_;
		/// <summary>
		/// Keys are network names, used as category labels and tags. The same instance goes to both
		/// thread objects, and enumeration and removal here lock on it.
		/// </summary>
		private Hashtable        networkCollection_;
        /// <summary>
        /// Holds the worker whose ThreadProc runs on agentThread_. It receives the shared
        /// collections and the two callbacks.
        /// </summary>
        private AgentThread      agentThreadClass_;
        private ServerListThread serverList_;
        /// <summary>
        /// Null means no agent poll is running. The timer and the server-list callback start a new
        /// thread only while it is null, and GetDataCallBack clears it when a poll ends.
        /// </summary>
        private System.Threading.Thread agentThread_;
        /// <summary>
        /// Null means no server-list fetch is running. GetServerListCallBack clears it, so the next
        /// ActivateDesactivateThread(true) can start another fetch.
        /// </summary>
        private System.Threading.Thread serverThread_;
        /// <summary>
        /// Indices into listViewCategories.Items, stored as boxed ints. They survive the
        /// Items.Clear done by the Fill methods, so the selection can be reapplied. An empty list
        /// means no filter, and all agents are shown.
        /// </summary>
        private ArrayList              selectedIndexes_;
        private System.Windows.Forms.Panel panelAgent;
        private System.Windows.Forms.ContextMenu contextMenuAgent;
        private System.Windows.Forms.Panel panelNetwork;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx1;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx2;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx3;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx4;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx5;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx6;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx7;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx8;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx9;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx10;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx11;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx12;
        /// <summary>
        /// Set while FillAgentList reselects category items in code. It stops
        /// listViewCategories_SelectedIndexChanged from clearing selectedIndexes_ and calling
        /// FillAgentList again from inside the refill.
        /// </summary>
        private bool                   internalSelection_;
        private System.Windows.Forms.Panel panelNetworkProgress;
        private System.Windows.Forms.Panel panelNetworkList;
        private System.Windows.Forms.ProgressBar progressBar1;
        private ImageList imageList1;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.GroupBox groupBox2;
        private ContextMenu contextMenuNetworks;
        private MenuItem menuItem2;
        /// <summary>
        /// Shared with both thread objects. It is never read directly in this control.
        /// </summary>
        private ArrayList policyList_;
        /// <summary>
        /// Server address strings filled by the thread objects. They serve as category labels, as
        /// filter tags matched against host.serverIP, and as connection targets in deleteAgent and
        /// sendMessage.
        /// </summary>
        private ArrayList serversList_;
        private MenuItem menuItemSend;
        private MenuItem menuItemClear;
        private DalsaVio._Controls.ToolBarEx toolBarExAgent;
        private Panel panel1;
        private StaticImageList staticImageList;
        private ToolBarExButton toolBarExButtonAgentRealTime;
        private ToolBarExButton toolBarExButtonAgentReview;
        private ToolBarExButton toolBarExButton3;
        private ToolBarExButton toolBarExButtonRefresh;
        private ComboBox comboBoxSelectType;
        private ListViewEx listViewAgent;
        private System.Windows.Forms.ListView listViewCategories;
        private MenuItem menuItemDeleteNetwork;
        private CheckBox checkBox1;
        private MenuItem menuItemDeleteOnServer;
        private MenuItem menuItem3;
        /// <summary>
        /// A System.Timers.Timer with no SynchronizingObject, so Elapsed runs on a thread-pool
        /// thread. It is created stopped and only started in realtime mode.
        /// </summary>
        private System.Timers.Timer timer_;

        /// <summary>
        /// Default constructor.
        /// </summary>
		public AgentPanel()
		{
            // Runs first because every later step sets properties on controls created here.
            InitializeComponent();

            // Set manually the localization of the component
            DalsavioLoadComponent();

            // Applies the saved column layout after the designer texts are replaced by localized
            // ones.
            InitializeLayout();
            // Creates the shared collections, the thread objects and the timer. Setting
            // SelectedIndex in code does not raise SelectionChangeCommitted, so the category list
            // stays empty until a thread callback fills it.
            Initialize();

            // Hides the policy column. The localized header text set on it still remains.
            listViewColumnEx8.Invisible = true;
            listViewColumnEx8.Visible = false;
        }
        /// <summary>
        /// Initialize the layout of the panel.
        /// </summary>
        private void InitializeLayout()
        {
            // Any layout failure is logged instead of escaping the constructor, so the control is
            // still built.
            try
            {
                // Listview setup
                this.listViewAgent.Columns.Key    = Core.Instance.GetKey(this, this.listViewAgent);
                // Loads the stored column settings for the key assigned just above from the core
                // XML configuration.
                XmlUtils.LoadSingleConfiguration(this.listViewAgent.Columns, Core.Instance.XmlcoreConfiguration);
                // Registers the columns in the shared layout table after they have been loaded.
                Core.Instance.LayoutTable.Add(this.listViewAgent.Columns);

                // Splitter setup
                this.groupBoxContainer1.MoveGroups(1, 95);
                // Recomputes the group split after MoveGroups has repositioned the groups.
                this.groupBoxContainer1.RecalculatePercentages();

                // Styling has its own catch, so a failure here is logged on its own.
                try
                {
                    // Group box container setup.
                    groupBoxContainer1._GradientColor1 = DalsaVio._Controls.Drawing.Colors._Control;
                    groupBoxContainer1._GradientColor2 = DalsaVio._Controls.Drawing.Colors._ControlLightLight;
                    groupBoxContainer1.Font = DalsaVio._Controls.Drawing.Fonts._TitleMediumBold;

                    groupBoxContainer1._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
                    // Called after both gradient colours, the font and the brush have been
                    // assigned.
                    groupBoxContainer1.RecalculateGradients();
                }
                catch (Exception ew)
                {
                    Logger.Instance.ShowException(ew, Logger.eLogMode.USER);
                }

            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Initialize class properties.
        /// </summary>
        private void Initialize()
        {
            try
            {
                // Every collection is created before the thread objects, which keep references to
                // these same instances. Updates made by the threads are then visible here, and
                // locking on the objects coordinates access.
                this.agentsCollection_ = new AgentsTable();
                this.networkCollection_ = new Hashtable();
                this.selectedIndexes_   = new ArrayList();
                this.policyList_        = new ArrayList();
                this.serversList_       = new ArrayList();
                // GetDataCallBack is invoked when an agent poll ends, and ProgressCallback reports
                // its progress. This control is passed in as well.
                this.agentThreadClass_ = new AgentThread(new AgentThreadCallBack(GetDataCallBack),
                                                         new ProgressBarCallBack(ProgressCallback),
                                                         this,
                                                         agentsCollection_,
                                                         serversList_,
                                                         policyList_,
                                                         networkCollection_);
                // The server-list worker receives only the network, policy and server collections,
                // plus GetServerListCallBack as its completion callback.
                this.serverList_ = new ServerListThread(new AgentThreadCallBack(GetServerListCallBack),
                                                        networkCollection_,
                                                        policyList_,
                                                        serversList_);

                // The 30000 ms (30 s) is only an initial value. Every place that starts or
                // refreshes the timer overwrites Interval with the configured seconds times 1000.
                this.timer_          = new System.Timers.Timer(30000);
                // Elapsed only starts an agent poll when none is running; see timer__Elapsed.
                this.timer_.Elapsed += new ElapsedEventHandler(this.timer__Elapsed);

                // Index 0 selects the networks view, matching eMonitoringFilter.Network.
                this.comboBoxSelectType.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Destroy the thread that poll network agent informations.
        /// </summary>
        /// <remarks>
        /// This method should be called before closing the monitoring pane to avoid continuous polling.
        /// </remarks>
        public void Destroy()
        {
            // Each thread is aborted and its field set to null, so later checks see no running
            // thread and a new one can be started.
            if (this.agentThread_ != null)
            {
                this.agentThread_.Abort();
                this.agentThread_ = null;
            }
            if (this.serverThread_ != null)
            {
                this.serverThread_.Abort();
                this.serverThread_ = null;
            }
            // Stopping the timer keeps Elapsed from starting a new poll after the threads have
            // been torn down.
            this.timer_.Stop();
        }

        /// <summary>
        /// Handle the localization of the control.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            // Replaces the designer texts with localized strings looked up by key. Column order
            // matches the twelve items built in DisplayHost.
            this.listViewColumnEx1.Text = Messages.GetString("__g_column_hostname__");
            this.listViewColumnEx2.Text = Messages.GetString("__g_column_os__");
            this.listViewColumnEx3.Text = Messages.GetString("__g_column_ip__");
            this.listViewColumnEx4.Text = Messages.GetString("__g_column_netmask__");
            this.listViewColumnEx5.Text = Messages.GetString("__g_column_ad__");
            this.listViewColumnEx6.Text = Messages.GetString("__g_column_agentversion__");
            this.listViewColumnEx7.Text = Messages.GetString("__g_column_configstatus__");
            this.listViewColumnEx8.Text = Messages.GetString("__g_column_policy__");
            this.listViewColumnEx9.Text = Messages.GetString("__g_column_agentstatus__");
            this.listViewColumnEx10.Text = Messages.GetString("__g_column_firstco__");
            this.listViewColumnEx11.Text = Messages.GetString("__g_column_lastco__");
            this.listViewColumnEx12.Text = Messages.GetString("__g_column_confupdate__");

            this.menuItemSend.Text = Messages.GetString("__g_m_sendmessage__");
            this.menuItem2.Text = Messages.GetString("__g_m_export__");
            this.menuItemClear.Text = Messages.GetString("__g_m_clearundef__");
            this.menuItemDeleteOnServer.Text = Messages.GetString("__g_m_deleteonserver__");
            this.menuItemDeleteNetwork.Text = Messages.GetString("__g_m_delete__");

            this.toolBarExButtonAgentRealTime.Text = Messages.GetString("__g_tbutton_realtime__");
            this.toolBarExButtonAgentReview.Text = Messages.GetString("__g_tbutton_review__");
            this.toolBarExButtonRefresh.Text = Messages.GetString("__g_tbutton_refresh__");

            this.checkBox1.Text = Messages.GetString("__g_checkbox_hideunknown__");

            // The designer items are replaced in the same order, Networks, Servers, Status, which
            // eMonitoringFilter depends on.
            this.comboBoxSelectType.Items.Clear();
            this.comboBoxSelectType.Items.AddRange(new object[] {
                Messages.GetString("__g_combo_networks__"),
                Messages.GetString("__g_combo_servers__"),
                Messages.GetString("__g_combo_status__")});
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are released only when disposing is true, as the standard Dispose
			// pattern requires.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(this.timer_ != null)
				{
					// The timer is not registered in components, so it must be disposed here on
					// its own.
					this.timer_.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.panelAgent = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listViewAgent = new DalsaVio._Controls.ListViewEx();
            this.listViewColumnEx1 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx2 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx3 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx4 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx5 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx6 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx7 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx8 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx9 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx10 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx11 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx12 = new DalsaVio._Controls.ListViewColumnEx();
            this.contextMenuAgent = new System.Windows.Forms.ContextMenu();
            this.menuItemSend = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemClear = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteOnServer = new System.Windows.Forms.MenuItem();
            this.toolBarExAgent = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAgentRealTime = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonAgentReview = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButton3 = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList = new DalsaVio._Controls.StaticImageList();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.panelNetwork = new System.Windows.Forms.Panel();
            this.panelNetworkList = new System.Windows.Forms.Panel();
            this.listViewCategories = new System.Windows.Forms.ListView();
            this.contextMenuNetworks = new System.Windows.Forms.ContextMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteNetwork = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelNetworkProgress = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.groupBox2 = new DalsaVio._Controls.GroupBox();
            this.comboBoxSelectType = new System.Windows.Forms.ComboBox();
            this.panelAgent.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewAgent)).BeginInit();
            this.panelNetwork.SuspendLayout();
            this.panelNetworkList.SuspendLayout();
            this.panelNetworkProgress.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAgent
            // 
            this.panelAgent.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.panelAgent.Controls.Add(this.panel1);
            this.panelAgent.Controls.Add(this.toolBarExAgent);
            this.panelAgent.DockPadding.Bottom = 3;
            this.panelAgent.DockPadding.Left = 3;
            this.panelAgent.DockPadding.Right = 3;
            this.panelAgent.DockPadding.Top = 3;
            this.panelAgent.Location = new System.Drawing.Point(3, 25);
            this.panelAgent.Name = "panelAgent";
            this.panelAgent.Size = new System.Drawing.Size(634, 213);
            this.panelAgent.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listViewAgent);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.DockPadding.Top = 3;
            this.panel1.Location = new System.Drawing.Point(3, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(628, 185);
            this.panel1.TabIndex = 2;
            // 
            // listViewAgent
            // 
            this.listViewAgent.AutoScroll = true;
            this.listViewAgent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.listViewAgent.ClickableHeader = true;
            this.listViewAgent.ColumnHeaderHeight = 19;
            this.listViewAgent.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnEx1,
            this.listViewColumnEx2,
            this.listViewColumnEx3,
            this.listViewColumnEx4,
            this.listViewColumnEx5,
            this.listViewColumnEx6,
            this.listViewColumnEx7,
            this.listViewColumnEx8,
            this.listViewColumnEx9,
            this.listViewColumnEx10,
            this.listViewColumnEx11,
            this.listViewColumnEx12});
            this.listViewAgent.ContextMenu = this.contextMenuAgent;
            this.listViewAgent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewAgent.LineColoration = DalsaVio._Controls.ListViewColoration.CELL;
            this.listViewAgent.Location = new System.Drawing.Point(0, 3);
            this.listViewAgent.Name = "listViewAgent";
            this.listViewAgent.Size = new System.Drawing.Size(628, 182);
            this.listViewAgent.TabIndex = 0;
            this.listViewAgent.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewAgent_ColumnClick);
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Bounds = new System.Drawing.Rectangle(0, 0, 100, 182);
            this.listViewColumnEx1.Text = "Hostname";
            // 
            // listViewColumnEx2
            // 
            this.listViewColumnEx2.Bounds = new System.Drawing.Rectangle(100, 0, 100, 182);
            this.listViewColumnEx2.Text = "OS";
            // 
            // listViewColumnEx3
            // 
            this.listViewColumnEx3.Bounds = new System.Drawing.Rectangle(200, 0, 100, 182);
            this.listViewColumnEx3.Text = "IP";
            // 
            // listViewColumnEx4
            // 
            this.listViewColumnEx4.Bounds = new System.Drawing.Rectangle(300, 0, 100, 182);
            this.listViewColumnEx4.Text = "Netmask";
            // 
            // listViewColumnEx5
            // 
            this.listViewColumnEx5.Bounds = new System.Drawing.Rectangle(400, 0, 100, 182);
            this.listViewColumnEx5.Text = "AD name";
            // 
            // listViewColumnEx6
            // 
            this.listViewColumnEx6.Bounds = new System.Drawing.Rectangle(500, 0, 100, 182);
            this.listViewColumnEx6.Text = "Agent version";
            // 
            // listViewColumnEx7
            // 
            this.listViewColumnEx7.Bounds = new System.Drawing.Rectangle(600, 0, 100, 182);
            this.listViewColumnEx7.Text = "Conf. status";
            // 
            // listViewColumnEx8
            // 
            this.listViewColumnEx8.Bounds = new System.Drawing.Rectangle(700, 0, 100, 182);
            this.listViewColumnEx8.Text = "Policy";
            // 
            // listViewColumnEx9
            // 
            this.listViewColumnEx9.Bounds = new System.Drawing.Rectangle(800, 0, 100, 182);
            this.listViewColumnEx9.Text = "Agent status";
            // 
            // listViewColumnEx10
            // 
            this.listViewColumnEx10.Bounds = new System.Drawing.Rectangle(900, 0, 100, 182);
            this.listViewColumnEx10.Text = "First connection";
            // 
            // listViewColumnEx11
            // 
            this.listViewColumnEx11.Bounds = new System.Drawing.Rectangle(1000, 0, 100, 182);
            this.listViewColumnEx11.Text = "Last connection";
            // 
            // listViewColumnEx12
            // 
            this.listViewColumnEx12.Bounds = new System.Drawing.Rectangle(1100, 0, 100, 182);
            this.listViewColumnEx12.Text = "Conf. update";
            // 
            // contextMenuAgent
            // 
            this.contextMenuAgent.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSend,
            this.menuItem3,
            this.menuItemClear,
            this.menuItemDeleteOnServer});
            this.contextMenuAgent.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.contextMenuAgent.Popup += new System.EventHandler(this.contextMenuAgent_Popup);
            // 
            // menuItemSend
            // 
            this.menuItemSend.Index = 0;
            this.menuItemSend.Text = "Send message...";
            this.menuItemSend.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // menuItemClear
            // 
            this.menuItemClear.Index = 2;
            this.menuItemClear.Text = "Clear undefined";
            this.menuItemClear.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItemDeleteOnServer
            // 
            this.menuItemDeleteOnServer.Index = 3;
            this.menuItemDeleteOnServer.Text = "Delete on server";
            this.menuItemDeleteOnServer.Click += new System.EventHandler(this.menuItemDeleteOnServer_Click);
            // 
            // toolBarExAgent
            // 
            this.toolBarExAgent.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAgentRealTime,
            this.toolBarExButtonAgentReview,
            this.toolBarExButton3,
            this.toolBarExButtonRefresh});
            this.toolBarExAgent.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarExAgent.ImageList = this.staticImageList;
            this.toolBarExAgent.Location = new System.Drawing.Point(3, 3);
            this.toolBarExAgent.Name = "toolBarExAgent";
            this.toolBarExAgent.Size = new System.Drawing.Size(628, 22);
            this.toolBarExAgent.TabIndex = 1;
            // 
            // toolBarExButtonAgentRealTime
            // 
            this.toolBarExButtonAgentRealTime.Bounds = new System.Drawing.Rectangle(0, 0, 65, 21);
            this.toolBarExButtonAgentRealTime.Enabled = false;
            this.toolBarExButtonAgentRealTime.ImageIndex = 3;
            this.toolBarExButtonAgentRealTime.Parent = this.toolBarExAgent;
            this.toolBarExButtonAgentRealTime.Text = "Realtime";
            this.toolBarExButtonAgentRealTime.Click += new System.EventHandler(this.toolBarExButtonAgentRealTime_Click);
            // 
            // toolBarExButtonAgentReview
            // 
            this.toolBarExButtonAgentReview.Bounds = new System.Drawing.Rectangle(67, 0, 57, 21);
            this.toolBarExButtonAgentReview.ImageIndex = 98;
            this.toolBarExButtonAgentReview.Parent = this.toolBarExAgent;
            this.toolBarExButtonAgentReview.Text = "Review";
            this.toolBarExButtonAgentReview.Click += new System.EventHandler(this.toolBarExButtonAgentReview_Click);
            // 
            // toolBarExButton3
            // 
            this.toolBarExButton3.Bounds = new System.Drawing.Rectangle(126, 0, 17, 21);
            this.toolBarExButton3.Enabled = false;
            this.toolBarExButton3.Parent = this.toolBarExAgent;
            // 
            // toolBarExButtonRefresh
            // 
            this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(145, 0, 60, 21);
            this.toolBarExButtonRefresh.ImageIndex = 110;
            this.toolBarExButtonRefresh.Parent = this.toolBarExAgent;
            this.toolBarExButtonRefresh.Text = "Refresh";
            this.toolBarExButtonRefresh.Click += new System.EventHandler(this.toolBarExButtonRefresh_Click);
            // 
            // staticImageList
            // 
            this.staticImageList.ImageIndex = -1;
            this.staticImageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // checkBox1
            // 
            this.checkBox1.BackColor = System.Drawing.Color.Transparent;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.checkBox1.ForeColor = System.Drawing.Color.Black;
            this.checkBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox1.Location = new System.Drawing.Point(203, 4);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(163, 18);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "Hide unknown";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // panelNetwork
            // 
            this.panelNetwork.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.panelNetwork.Controls.Add(this.panelNetworkList);
            this.panelNetwork.Controls.Add(this.panelNetworkProgress);
            this.panelNetwork.Location = new System.Drawing.Point(3, 25);
            this.panelNetwork.Name = "panelNetwork";
            this.panelNetwork.Size = new System.Drawing.Size(634, 213);
            this.panelNetwork.TabIndex = 2;
            // 
            // panelNetworkList
            // 
            this.panelNetworkList.Controls.Add(this.listViewCategories);
            this.panelNetworkList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNetworkList.Location = new System.Drawing.Point(0, 0);
            this.panelNetworkList.Name = "panelNetworkList";
            this.panelNetworkList.Size = new System.Drawing.Size(634, 205);
            this.panelNetworkList.TabIndex = 1;
            // 
            // listViewCategories
            // 
            this.listViewCategories.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewCategories.ContextMenu = this.contextMenuNetworks;
            this.listViewCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCategories.Location = new System.Drawing.Point(0, 0);
            this.listViewCategories.Name = "listViewCategories";
            this.listViewCategories.Size = new System.Drawing.Size(634, 205);
            this.listViewCategories.SmallImageList = this.imageList1;
            this.listViewCategories.TabIndex = 0;
            this.listViewCategories.View = System.Windows.Forms.View.List;
            this.listViewCategories.SelectedIndexChanged += new System.EventHandler(this.listViewCategories_SelectedIndexChanged);
            // 
            // contextMenuNetworks
            // 
            this.contextMenuNetworks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItemDeleteNetwork});
            this.contextMenuNetworks.Popup += new System.EventHandler(this.contextMenuNetworks_Popup);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.Text = "Save to XML";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItemDeleteNetwork
            // 
            this.menuItemDeleteNetwork.Index = 1;
            this.menuItemDeleteNetwork.Text = "Delete Network";
            this.menuItemDeleteNetwork.Click += new System.EventHandler(this.menuItemDeleteNetwork_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelNetworkProgress
            // 
            this.panelNetworkProgress.Controls.Add(this.progressBar1);
            this.panelNetworkProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelNetworkProgress.Location = new System.Drawing.Point(0, 205);
            this.panelNetworkProgress.Name = "panelNetworkProgress";
            this.panelNetworkProgress.Size = new System.Drawing.Size(634, 8);
            this.panelNetworkProgress.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(634, 8);
            this.progressBar1.TabIndex = 0;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Controls.Add(this.groupBox2);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1,
            this.groupBox2});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(640, 480);
            this.groupBoxContainer1.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.panelAgent;
            this.groupBox1.Controls.Add(this.panelAgent);
            this.groupBox1.ImageIndex = 192;
            this.groupBox1.Label = "Agents";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(640, 240);
            this.groupBox1.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Control = this.panelNetwork;
            this.groupBox2.Controls.Add(this.comboBoxSelectType);
            this.groupBox2.Controls.Add(this.panelNetwork);
            this.groupBox2.Controls.Add(this.checkBox1);
            this.groupBox2.ImageIndex = 8;
            this.groupBox2.Location = new System.Drawing.Point(0, 240);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(640, 240);
            this.groupBox2.TabIndex = 2;
            // 
            // comboBoxSelectType
            // 
            this.comboBoxSelectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.comboBoxSelectType.ItemHeight = 13;
            this.comboBoxSelectType.Items.AddRange(new object[] {
            "Networks",
            "Servers",
            "Status"});
            this.comboBoxSelectType.Location = new System.Drawing.Point(34, 3);
            this.comboBoxSelectType.Name = "comboBoxSelectType";
            this.comboBoxSelectType.Size = new System.Drawing.Size(160, 21);
            this.comboBoxSelectType.TabIndex = 3;
            this.comboBoxSelectType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSelectType_SelectionChangeCommitted);
            // 
            // AgentPanel
            // 
            this.Controls.Add(this.groupBoxContainer1);
            this.Name = "AgentPanel";
            this.Size = new System.Drawing.Size(640, 480);
            this.panelAgent.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewAgent)).EndInit();
            this.panelNetwork.ResumeLayout(false);
            this.panelNetworkList.ResumeLayout(false);
            this.panelNetworkProgress.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Display agent information on the list view.
        /// </summary>
        /// <param name="host">Host to display.</param>
        private void DisplayHost(MHost host)
        {
            // A null entry in the agent table is skipped silently.
            if (host == null)
            {
                return;
            }
            // Undefined agents are hidden only while the checkbox is both enabled and checked. The
            // status view disables the box, so that view always shows them.
            if (this.checkBox1.Enabled && this.checkBox1.Checked && host.status == eMonitoringAgentMode.UNDEFINED)
            {
                return;
            }

            // Builds one line for the host. sendMessage and menuItemDeleteOnServer_Click later
            // read the host back from the line's Tag.
            ListViewLineEx  lineEx = new ListViewLineEx(15, this.listViewAgent.Lines, host);
            // Twelve items follow, one per column in the order of listViewColumnEx1 to
            // listViewColumnEx12. The hostname, ip and SoftVersion items are created with
            // TAG_FORMAT.
            lineEx.Items.Add(new ListViewItemEx("hostname", eItemInfo.TAG_FORMAT));
            lineEx.Items.Add(new ListViewItemEx("OS"));
            lineEx.Items.Add(new ListViewItemEx("ip", eItemInfo.TAG_FORMAT));
            lineEx.Items.Add(new ListViewItemEx("net_mask"));
            lineEx.Items.Add(new ListViewItemEx("adname"));
            lineEx.Items.Add(new ListViewItemEx("SoftVersion", eItemInfo.TAG_FORMAT));
            lineEx.Items.Add(new ListViewItemEx("conf_version"));
            lineEx.Items.Add(new ListViewItemEx("confName"));
            lineEx.Items.Add(new ListViewItemEx("status"));
            lineEx.Items.Add(new ListViewItemEx("Stimestamp"));
            lineEx.Items.Add(new ListViewItemEx("Ltimestamp"));
            lineEx.Items.Add(new ListViewItemEx("Ctimestamp"));
            // Line background by status: disconnected is pale pink, undefined is moccasin, and
            // every other status is pale green.
            if (host.status == eMonitoringAgentMode.DISCONNECTED)
            {
                lineEx.BackGroundBrush = DalsaVio._Controls.Drawing.Brushes._PinkLight;
            }
            else if (host.status == eMonitoringAgentMode.UNDEFINED)
            {
                lineEx.BackGroundBrush = DalsaVio._Controls.Drawing.Brushes._Moccasin;
            }
            else
            {
                lineEx.BackGroundBrush = DalsaVio._Controls.Drawing.Brushes._GreenLight;
            }
        }

        /// <summary>
        /// Fill the categories list view with network name.
        /// </summary>
        private void FillNetworks()
        {
            // Clears first so repeated calls from each poll callback do not duplicate entries.
            this.listViewCategories.Items.Clear();

            // Locked because the thread objects write networkCollection_. Hashtable key order is
            // not defined, so an index in selectedIndexes_ may name a different network after a
            // refill.
            lock (this.networkCollection_)
            {
                foreach (string net in this.networkCollection_.Keys)
                {
                    // Uses image 0 of imageList1, and the Tag holds the network name that
                    // menuItemDeleteNetwork_Click reads.
                    ListViewItem lvi = new ListViewItem(net, 0);
                    lvi.Tag = net;
                    this.listViewCategories.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// Fil the categories list view with servers name.
        /// </summary>
        private void FillServers()
        {
            // The Tag is the server address, which DisplaySelectedServers compares with
            // host.serverIP.
            this.listViewCategories.Items.Clear();

            foreach (string net in this.serversList_)
            {
                ListViewItem lvi = new ListViewItem(net);
                lvi.Tag = net;
                this.listViewCategories.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Fill the categories list view with conf version status.
        /// </summary>
        void FillSatus()
        {
            // Five fixed entries whose Tag is the eMonitoringAgentMode value.
            // DisplaySelectedStatus and the export cast it back, and the fixed order keeps stored
            // indices valid across refills.
            this.listViewCategories.Items.Clear();

            ListViewItem lvi = new ListViewItem(Messages.GetString("Connected"));
            lvi.Tag = eMonitoringAgentMode.ONLINE;
            this.listViewCategories.Items.Add(lvi);

            ListViewItem lvi2 = new ListViewItem(Messages.GetString("StandBy"));
            lvi2.Tag = eMonitoringAgentMode.STANDBY;
            this.listViewCategories.Items.Add(lvi2);

            ListViewItem lvi3 = new ListViewItem(Messages.GetString("Warning"));
            lvi3.Tag = eMonitoringAgentMode.ALERT;
            this.listViewCategories.Items.Add(lvi3);

            ListViewItem lvi4 = new ListViewItem(Messages.GetString("Disconnected"));
            lvi4.Tag = eMonitoringAgentMode.DISCONNECTED;
            this.listViewCategories.Items.Add(lvi4);

            ListViewItem lvi5 = new ListViewItem(Messages.GetString("Unknown"));
            lvi5.Tag = eMonitoringAgentMode.UNDEFINED;
            this.listViewCategories.Items.Add(lvi5);
        }

        /// <summary>
        /// Fill the agent list view.
        /// </summary>
        private void FillAgentList()
        {
            // Totals shown in the group label. Disconnected agents go to disconnected, undefined
            // agents to neither, and every other status to connected.
            int connected     = 0;
            int disconnected  = 0;

            try
            {
                // Brackets the rebuild so the list is redrawn once, at EndRefresh.
                this.listViewAgent.BeginRefresh();
                // The agent list is rebuilt from scratch on every call. No incremental update is
                // done.
                this.listViewAgent.Lines.Clear();

                // Clears any highlight left from a previous fill before the stored selection is
                // reapplied.
                foreach (ListViewItem lvi in this.listViewCategories.Items)
                {
                    lvi.BackColor = SystemColors.Window;
                    lvi.ForeColor = SystemColors.WindowText;
                }
                if (this.selectedIndexes_.Count > 0)
                {
                    // Selecting items in code raises SelectedIndexChanged. The flag makes that
                    // handler ignore these changes.
                    this.internalSelection_ = true;
                    for (int i = 0; i < this.selectedIndexes_.Count; ++i)
                    {
                        int ind = (int)this.selectedIndexes_[i];
                        // A stored index can outgrow the list after a refill shrinks it. With
                        // stored index 4 and three items, that index is skipped.
                        if (ind < this.listViewCategories.Items.Count)
                        {
                            // Sets the colours explicitly as well as Selected, so the chosen
                            // categories stay visibly highlighted even when the list does not have
                            // focus.
                            this.listViewCategories.Items[ind].BackColor = SystemColors.Highlight;
                            this.listViewCategories.Items[ind].ForeColor = SystemColors.HighlightText;
                            this.listViewCategories.Items[ind].Selected = true;
                        }
                    }
                    this.listViewCategories.Invalidate();
                    this.internalSelection_ = false;

                    // SelectedIndex holds a single value, so at most one of the three branches
                    // runs.
                    if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Network)
                    {
                        this.DisplaySelectedNetworks(ref connected, ref disconnected);
                    }
                    if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Server)
                    {
                        this.DisplaySelectedServers(ref connected, ref disconnected);
                    }
                    if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Status)
                    {
                        this.DisplaySelectedStatus(ref connected, ref disconnected);
                    }
                }
                else
                {
                    // With no category selected, every agent is shown. The lock keeps the agent
                    // thread from changing the table during the loop.
                    lock (this.agentsCollection_)
                    {
                        foreach (MHost host in this.agentsCollection_._agents.Values)
                        {
                            if (host == null)
                            {
                                continue;
                            }
                            // Example: 3 online, 1 standby, 2 disconnected and 1 undefined give
                            // connected 4 and disconnected 2. The checkbox only hides lines, so it
                            // never changes these counts.
                            if (host.status == eMonitoringAgentMode.DISCONNECTED)
                            {
                                ++disconnected;
                            }
                            else if (host.status != eMonitoringAgentMode.UNDEFINED)
                            {
                                ++connected;
                            }
                            this.DisplayHost(host);
                        }
                    }
                }
                // The localized format receives four arguments: connected count, "connected" text,
                // disconnected count and "disconnected" text.
                this.groupBox1.Label = String.Format(Messages.GetString("__g_groupbox_logmonitor__"),
                                                              connected,
                                                              Messages.GetString("connected"),
                                                              disconnected,
                                                              Messages.GetString("disconnected"));
                // Forces a repaint so the new label is drawn.
                this.groupBox1.Invalidate();
                this.listViewAgent.EndRefresh();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Update the agent list by displaying only agents on the selected conf version status.
        /// </summary>
        /// <param name="connected">Number of agent officially connected.</param>
        /// <param name="disconnected">Number of agent officially disconnected.</param>
        private void DisplaySelectedStatus(ref int connected, ref int disconnected) 
        {
             try
             {
                // One lock covers the whole scan so the agent table cannot change between the
                // selected items.
                lock (this.agentsCollection_)
                {
                    foreach (ListViewItem item in this.listViewCategories.SelectedItems)
                    {
                        // The Tag holds the status set by FillSatus. This method is only called in
                        // the status view.
                        eMonitoringAgentMode mode = (eMonitoringAgentMode)item.Tag;
                        foreach (MHost host in this.agentsCollection_._agents.Values)
                        {
                            if (host == null)
                            {
                                continue;
                            }
                            // Each host has one status and each selected item one status, so a
                            // host is counted and shown at most once here.
                            if (host.status == mode)
                            {
                                if (host.status == eMonitoringAgentMode.DISCONNECTED)
                                {
                                    ++disconnected;
                                }
                                else if (host.status != eMonitoringAgentMode.UNDEFINED)
                                {
                                    ++connected;
                                }
                                this.DisplayHost(host);
                            }
                        }
                    }
                }
             }
             catch (Exception e)
             {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER);
             }
        }

        /// <summary>
        /// Update the agent list by displaying only agent from the selected servers.
        /// </summary>
        /// <param name="connected">Number of agent officially connected.</param>
        /// <param name="disconnected">Number of agent officially disconnected.</param>
        private void  DisplaySelectedServers(ref int connected, ref int disconnected)
        {
            try
            {
                lock (this.agentsCollection_)
                {
                    foreach (ListViewItem item in this.listViewCategories.SelectedItems)
                    {
                        // The Tag holds the server address that FillServers stored.
                        string serv = item.Tag as string;
                        foreach (MHost host in this.agentsCollection_._agents.Values)
                        {
                            if (host == null)
                            {
                                continue;
                            }
                            // Uses the string == operator, so the comparison is ordinal and
                            // case-sensitive.
                            if (host.serverIP == serv)
                            {
                                if (host.status == eMonitoringAgentMode.DISCONNECTED)
                                {
                                    ++disconnected;
                                }
                                else if (host.status != eMonitoringAgentMode.UNDEFINED)
                                {
                                    ++connected;
                                }
                                this.DisplayHost(host);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Update the agent list by displaying only agent from the selected networks.
        /// </summary>
        /// <param name="connected">Number of agent officially connected.</param>
        /// <param name="disconnected">Number of agent officially disconnected.</param>
        private void DisplaySelectedNetworks(ref int connected, ref int disconnected)
        {
            // Has no try block of its own. Exceptions reach the catch in FillAgentList, which then
            // skips updating the label and EndRefresh.
            lock (this.agentsCollection_)
            {
                foreach (ListViewItem item in this.listViewCategories.SelectedItems)
                {
                    foreach (MHost host in this.agentsCollection_._agents.Values)
                    {
                        if (host == null)
                        {
                            continue;
                        }
                        // Compares the item text, which FillNetworks sets to the same network name
                        // as the Tag.
                        if (item.Text == host.networkID)
                        {
                            if (host.status == eMonitoringAgentMode.DISCONNECTED)
                            {
                                ++disconnected;
                            }
                            else if (host.status != eMonitoringAgentMode.UNDEFINED)
                            {
                                ++connected;
                            }
                            this.DisplayHost(host);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle the categories list view selection.
        /// </summary>
        /// <param name="sender">Categories list view.</param>
        /// <param name="e">Event arguments.</param>
        private void listViewCategories_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Changes made by FillAgentList's own reselection are ignored. Otherwise this handler
            // would clear selectedIndexes_ and start another refill.
            if (this.internalSelection_ == false)
            {
                ListView view = sender as ListView;
                // With no selection left, selectedIndexes_ stays empty and FillAgentList shows
                // every agent.
                this.selectedIndexes_.Clear();
                if (view.SelectedItems.Count > 0)
                {
                    // ListView can raise this event once per item whose selection changes, so one
                    // click may rebuild the agent list more than once.
                    foreach (int i in view.SelectedIndices)
                    {
                        this.selectedIndexes_.Add(i);
                    }
                    // The delete item is enabled only here and is disabled again whenever the
                    // category type changes.
                    this.menuItemDeleteNetwork.Enabled = true;
                }
                this.FillAgentList();
            }
        }

        /// <summary>
        /// Handle network menu displaying.
        /// </summary>
        /// <param name="sender">Network context menu.</param>
        /// <param name="e">EventArgs.</param>
        private void contextMenuNetworks_Popup(object sender, System.EventArgs e)
        {
            // SourceControl is the list the menu was opened on, which is the only control that
            // uses contextMenuNetworks.
            ContextMenu m = sender as ContextMenu;
            ListView View = m.SourceControl as ListView;
            // Without a selection there is nothing to export, so the save item is disabled.
            if (View.SelectedItems.Count <= 0)
            {
                this.menuItem2.Enabled = false;
                return;
            }
            this.menuItem2.Enabled = true;
        }

        /// <summary>
        /// Save network informations to an XML file.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The dialog is disposed whether or not the user saves.
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    // The default name is the current short date, " Agent Monitoring", and then ",
                    // label" for each selected category. With labels LAN and DMZ it ends in "Agent
                    // Monitoring, LAN, DMZ".
                    string name = DateTime.Now.ToShortDateString();
                    MNetworkCollection netCollection = new MNetworkCollection();

                    name += " Agent Monitoring";
                    foreach (ListViewItem item in this.listViewCategories.SelectedItems)
                    {
                        name += String.Format(", {0}", item.Text);
                        // In the networks view, each selected network becomes an MNetwork whose
                        // child collection holds that network's agents.
                        if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Network)
                        {
                            lock (this.networkCollection_)
                            {
                                // Scans the keys to find the one equal to the item text, under the
                                // network lock.
                                foreach (string key in this.networkCollection_.Keys)
                                {
                                    if (item.Text == key)
                                    {
                                        MNetwork net = new MNetwork();
                                        net.ChildCollection = new MHostCollection(net);
                                        net.networkid = key;
                                        netCollection.Add(net);

                                        foreach (MHost agent in this.agentsCollection_._agents.Values)
                                        {
                                            if (agent.networkID != key)
                                            {
                                                continue;
                                            }
                                            // Agents hidden by the checkbox are left out of the
                                            // export too. The status branch below does not consult
                                            // the checkbox.
                                            if (this.checkBox1.Checked && agent.status == eMonitoringAgentMode.UNDEFINED)
                                            {
                                                continue;
                                            }
                                            net.ChildCollection.Add(agent);
                                        }
                                    }
                                }
                            }
                        }
                        // In the servers view, matching hosts are added straight to the top-level
                        // collection, not wrapped in an MNetwork.
                        if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Server)
                        {
                            foreach (MHost host in this.agentsCollection_._agents.Values)
                            {
                                if (host == null || item == null)
                                {
                                    continue;
                                }
                                string server  = item.Tag as string;
                                // String.Compare with ignoreCase false makes the match
                                // case-sensitive, the same as the display filter.
                                if (String.Compare(host.serverIP, server, false) == 0)
                                {
                                    if (this.checkBox1.Checked && host.status == eMonitoringAgentMode.UNDEFINED)
                                    {
                                        continue;
                                    }
                                    netCollection.Add(host);
                                }
                            }
                        }
                        if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Status)
                        {
                            foreach (MHost host in this.agentsCollection_._agents.Values)
                            {
                                if (host == null || item == null)
                                {
                                    continue;
                                }
                                // The Tag holds the status value stored by FillSatus.
                                eMonitoringAgentMode statusFilter  = (eMonitoringAgentMode)item.Tag;
                                if (statusFilter == host.status)
                                {
                                    netCollection.Add(host);
                                }
                            }
                        }
                    }
                    // Slashes and colons are not allowed in Windows file names, so the slashes of
                    // a short date become dashes and any colons become underscores.
                    name = name.Replace("/", "-");
                    name = name.Replace(":", "_");
                    dlg.Filter = "XML file (*.xml)|*.xml";
                    dlg.FileName = String.Format("{0}.xml", name);
                    // The file is written only if the user confirms the dialog.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        XmlUtils.SaveConfiguration(netCollection, dlg.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Clear the list from agent undefined.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Host ids are collected first because removing entries from a dictionary while
                // enumerating its Values throws.
                ArrayList hostsToClear = new ArrayList();

                foreach (MHost host in this.agentsCollection_._agents.Values)
                {
                    if (host != null && host.hostid != null && host.status == eMonitoringAgentMode.UNDEFINED)
                    {
                        hostsToClear.Add(host.hostid);
                    }
                }

                // The removals run under the lock the agent thread also respects.
                lock (this.agentsCollection_)
                {
                    foreach (string key in hostsToClear)
                    {
                        if (key != null)
                        {
                            this.agentsCollection_._agents.Remove(key);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
            // Placed outside the try, so the list is refreshed even when clearing fails partway.
            this.FillAgentList();
        }

        /// <summary>
        /// Handle and update context menu based on permissions.
        /// </summary>
        /// <param name="sender">Click emitter</param>
        /// <param name="e">EventArgs.</param>
        private void contextMenuAgent_Popup(object sender, System.EventArgs e)
        {
            try
            {
                // Both items start disabled. A selection enables them, and a missing SENDACTION
                // permission disables them again, so they are enabled only with both a selection
                // and the permission.
                this.menuItemSend.Enabled = false;
                this.menuItemDeleteOnServer.Enabled = false;

                if (this.listViewAgent.SelectedLines.Count > 0)
                {
                    this.menuItemSend.Enabled = true;
                    this.menuItemDeleteOnServer.Enabled = true;
                }
                if (!Core.Instance.Permissions.IsPermitted(ePermissions.SENDACTION))
                {
                    this.menuItemSend.Enabled = false;
                    this.menuItemDeleteOnServer.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Handle header click to sort data.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Column click event arguments.</param>
        private void listViewAgent_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            try
            {
                // The list sorts on the clicked column when it is refreshed.
                this.listViewAgent.SortColumnIndex = e.Column;
                this.listViewAgent.RefreshList();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Change the displayed filter.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void comboBoxSelectType_SelectionChangeCommitted(object sender, System.EventArgs e) 
        {
            // Re-enabled on every switch and disabled again only for the status view, where
            // DisplayHost then stops hiding undefined agents.
            this.checkBox1.Enabled = true;

            if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Network)
            {
                this.groupBox2.ImageIndex = 8;
                this.groupBox2.Invalidate();
                this.menuItemDeleteNetwork.Visible = true;
                this.FillNetworks();
                // The stored indices referred to the previous category list, so they are dropped
                // after the new one is filled.
                this.selectedIndexes_.Clear();
            }
            if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Server)
            {
                this.groupBox2.ImageIndex = 137;
                this.groupBox2.Invalidate();
                this.menuItemDeleteNetwork.Visible = false;
                this.FillServers();
                this.selectedIndexes_.Clear();
            }
            if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Status)
            {
                this.checkBox1.Enabled = false;
                this.groupBox2.ImageIndex = 209;
                this.groupBox2.Invalidate();
                this.menuItemDeleteNetwork.Visible = false;
                this.FillSatus();
                this.selectedIndexes_.Clear();
            }
            // Nothing is selected after a switch, so deletion stays off until the user picks a
            // network.
            this.menuItemDeleteNetwork.Enabled = false;
            // With the selection cleared, this shows all agents under the new view.
            this.FillAgentList();
        }

        /// <summary>
        /// Delete network (only for network filter).
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void menuItemDeleteNetwork_Click(object sender, System.EventArgs e)
        {
            try
            {
                ArrayList hostsToClear = new ArrayList();
                ArrayList netToClear = new ArrayList();

                // Always takes the first selected item and removes it from Items, which also
                // removes it from SelectedItems. Each pass shrinks the selection until it is
                // empty.
                while (this.listViewCategories.SelectedItems.Count > 0)
                {
                    ListViewItem item = this.listViewCategories.SelectedItems[0];

                    if (item != null)
                    {
                        // In the networks view, the one where this item is visible, the Tag is the
                        // network name set by FillNetworks.
                        string net = item.Tag as string;
                        if (net != null)
                        {
                            foreach (MHost host in this.agentsCollection_._agents.Values)
                            {
                                // Collects every agent in the network, so the agents go away
                                // together with the network.
                                if (host != null && host.hostid != null && host.networkID.Equals(net))
                                {
                                    hostsToClear.Add(host.hostid);
                                }
                            }
                            netToClear.Add(net);
                            this.listViewCategories.Items.Remove(item);
                        }
                    }
                }
                // Networks and agents are removed in two separate locked steps, after the
                // selection loop has finished.
                lock (this.networkCollection_)
                {
                    foreach (string key in netToClear)
                    {
                        if (key != null)
                        {
                            this.networkCollection_.Remove(key);
                        }
                    }
                }
                lock (this.agentsCollection_)
                {
                    foreach (string key in hostsToClear)
                    {
                        if (key != null)
                        {
                            this.agentsCollection_._agents.Remove(key);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
            // Runs after the try, so the view reflects whatever was removed even if an error
            // occurred.
            this.FillAgentList();
        }

        /// <summary>
        /// Callback method called when the network agent informations is retreived from TCP connection.
        /// </summary>
        private void GetDataCallBack()
        {
            // Clearing the field marks the poll as finished, so the timer or a refresh can start
            // the next one.
            this.agentThread_ = null;
            // Refills the category list for the current view. FillAgentList then reapplies
            // selectedIndexes_ to the new items.
            if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Network)
            {
                this.FillNetworks();
            }
            if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Server)
            {
                this.FillServers();
            }
            if (this.comboBoxSelectType.SelectedIndex == (int)eMonitoringFilter.Status)
            {
                 this.FillSatus();
            }
            this.FillAgentList();
        }

        /// <summary>
        /// Callback method called when the network list is retreived from TCP connection.
        /// </summary>
        private void GetServerListCallBack()
        {
            // Clearing the field lets a later ActivateDesactivateThread(true) fetch the server
            // list again.
            this.serverThread_ = null;
            // An enabled Realtime button means review mode, set by the Review handler, so no agent
            // poll starts automatically.
            if (this.toolBarExButtonAgentRealTime.Enabled)
            {
                return;
            }
            // Starts a poll only if none is running. The thread is a lowest-priority background
            // thread, so it does not keep the process alive.
            if (this.agentThread_ == null)
            {
                this.agentThread_ = new Thread(new ThreadStart(this.agentThreadClass_.ThreadProc));
                this.agentThread_.Priority = ThreadPriority.Lowest;
                this.agentThread_.IsBackground = true;
                this.agentThread_.Name = "Agent monitoring thread";
                this.agentThread_.Start();
            }
        }

        /// <summary>
        /// Report thread progression to the progress bar.
        /// </summary>
        /// <param name="val">Progression value.</param>
        /// <param name="max">Max value.</param>
        private void ProgressCallback(int val, int max)
        {
            // Sets the maximum first and applies the value only when it falls within range. With
            // max 10, a value of 12 is ignored and the bar keeps its previous position.
            this.progressBar1.Maximum = max;
            if (this.progressBar1.Minimum <= val && this.progressBar1.Maximum >= val)
            {
                this.progressBar1.Value = val;
            }
        }

        /// <summary>
        /// Handle the loading and displaying event to advice if the thread should be stoped or not
        /// (avoid continuous polling).
        /// </summary>
        /// <param name="visible">Indicate if the panel is visible.</param>
        public void ActivateDesactivateThread(bool visible)
        {
            // When shown, the server list is fetched if no fetch is running. Its callback then
            // triggers the agent poll.
            if (visible)
            {
                if (this.serverThread_ == null)
                {
                    this.serverThread_ = new Thread(new ThreadStart(serverList_.ThreadProc));
                    this.serverThread_.Name = "Get servers and policy list";
                    this.serverThread_.Priority = ThreadPriority.Lowest;
                    this.serverThread_.IsBackground = true;
                    this.serverThread_.Start();
                }
                // The timer runs only in realtime mode, which is when the Realtime button is
                // disabled.
                if (this.toolBarExButtonAgentRealTime.Enabled == false)
                {
                    this.timer_.Start();
                    // Example: a configured interval of 30 gives 30000 ms.
                    this.timer_.Interval = Core.Instance.Configuration.AgentMonitoringInterval * 1000;
                }
            }
            else
            {
                // When hidden, only the timer stops. A poll that is already running is left to
                // finish.
                this.timer_.Stop();
            }
        }

        /// <summary>
        /// Handle click on review button form toolbar.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event argument.</param>
        private void toolBarExButtonAgentReview_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Enters review mode by stopping periodic polls. The enabled state of the two
                // buttons is the mode flag that the rest of the control reads.
                this.timer_.Stop();
                this.toolBarExButtonAgentReview.Enabled = false;
                this.toolBarExButtonAgentRealTime.Enabled = true;
           }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Handle click on realtime button form toolbar.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event argument.</param>
        private void toolBarExButtonAgentRealTime_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The timer starts first, and the handler is then called directly so a poll begins
                // at once instead of after the first interval.
                this.timer_.Start();
                this.timer_.Interval = Core.Instance.Configuration.AgentMonitoringInterval * 1000;
                this.timer__Elapsed(null, null);
                // Swaps the buttons so that GetServerListCallBack and ActivateDesactivateThread
                // see realtime mode.
                this.toolBarExButtonAgentReview.Enabled = true;
                this.toolBarExButtonAgentRealTime.Enabled = false;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Handle click on refresh button from toolbar to update data from network.
        /// </summary>
        /// <param name="sender">Button emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void toolBarExButtonRefresh_Click(object sender, System.EventArgs e)
        {
            // Polls immediately in either mode. The timer is not started, so review mode stays
            // paused.
            this.timer_.Interval = Core.Instance.Configuration.AgentMonitoringInterval * 1000;
            this.timer__Elapsed(null, null);
        }

        /// <summary>
        /// Handle timer elapsed event.
        /// </summary>
        /// <param name="sender">Timer emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void timer__Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Does nothing while a poll is running, so overlapping ticks or refresh clicks never
            // start a second agent thread.
            if (this.agentThread_ == null)
            {
                this.agentThread_ = new Thread(new ThreadStart(this.agentThreadClass_.ThreadProc));
                this.agentThread_.Priority = ThreadPriority.Lowest;
                this.agentThread_.IsBackground = true;
                this.agentThread_.Name = "Agent monitoring thread";
                this.agentThread_.Start();
            }
        }

        /// <summary>
        /// Delete an agent on the particular server.
        /// </summary>
        /// <param name="sender">Dialog emitter.</param>
        /// <param name="lines">Lines to remove.</param>
        void deleteAgent(IWin32Window sender, IEnumerable<MHost> lines)
        {
            // Runs as the WaitDialogV2 callback, receiving the selected disconnected hosts.
            try
            {
                NetworkConnection conn;

                // The server list stays locked for all connections, so the worker threads cannot
                // change it during the loop.
                lock (this.serversList_)
                {
                    // Every known server receives a delete request for every listed agent, not
                    // just the server the agent reported.
                    foreach (string str in this.serversList_)
                    {
                        conn = new NetworkConnection(eSecureProtocol.ONE_WAY);
                        try
                        {
                            // Opens a one-way secured connection to port 16007 using the
                            // configured certificate settings. A failed connect throws into the
                            // per-server catch below.
                            if (conn.CreateConnection(str, 16007, Core.Instance.Configuration.CertificateConfiguration) == false)
                            {
                                throw (new DalsaVioException(Messages.GetString("Unable To Connect")));
                            }
                            try
                            {
                                foreach (MHost agent in lines)
                                {
                                    // Requests go only for agents with a server address and a
                                    // parent collection that belongs to a network.
                                    if (agent != null &&
                                        agent.serverIP != null &&
                                        agent.ParentCollection != null &&
                                        agent.ParentCollection.ParentNetwork != null)
                                    {
                                        conn.DeleteMonitoringAgent(agent.hostid);
                                    }
                                }
                            }
                            catch (Exception exSetAgent)
                            {
                                // A deletion error on one server is logged with that server's
                                // address, and the connection is still closed below.
                                Logger.Instance.LogUserMessage(String.Format("{0} : {1}.", Messages.GetString(exSetAgent.Message), str), eMessageSeverity.ERROR);
                            }
                            conn.Close();
                        }
                        catch (Exception ex)
                        {
                            conn.Close();
                            Logger.Instance.LogUserMessage(String.Format("{0} : {1}.", Messages.GetString(ex.Message), str), eMessageSeverity.ERROR);
                            // After a certificate failure, the remaining servers are not tried.
                            if (conn.InvalidCertificate)
                            {
                                break;
                            }
                        }
                    }
                }
                // The agents are removed locally once the server loop ends, whatever the servers
                // answered.
                lock (this.agentsCollection_)
                {
                    foreach (MHost host in lines)
                    {
                        if (host != null && host.hostid != null)
                        {
                            this.agentsCollection_._agents.Remove(host.hostid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message), eMessageSeverity.ERROR);
            }
        }

        /// <summary>
        /// Send message to all selected agents.
        /// </summary>
        /// <param name="sender">Emitter.</param>
        /// <param name="userparams">Message to send to agent.</param>
        void sendMessage(IWin32Window sender, string userparams)
        {
            // Maps each server address to an ArrayList of agent IPs, so each server gets one
            // connection for all its agents.
            Hashtable msgs = new Hashtable();

            try
            {
                msgs.Clear();
                foreach (ListViewLineEx item in this.listViewAgent.SelectedLines)
                {
                    MHost host = item.Tag as MHost;

                    // Skips disconnected and undefined agents, so only agents with another status
                    // receive the message.
                    if (host != null &&
                        host.serverIP != null &&
                        host.status != eMonitoringAgentMode.DISCONNECTED &&
                        host.status != eMonitoringAgentMode.UNDEFINED)
                    {
                        // Example: hosts A and B on server S1 and C on S2 give S1 → [A.ip, B.ip]
                        // and S2 → [C.ip]. That means two connections, with S1 receiving two
                        // SetAction calls.
                        ArrayList hosts = msgs[host.serverIP] as ArrayList;
                        if (hosts == null)
                        {
                            hosts = new ArrayList();
                            msgs[host.serverIP] = hosts;
                        }
                        hosts.Add(host.ip);
                        hosts = null;
                    }
                }
                {
                    NetworkConnection conn;

                    foreach (string serv in msgs.Keys)
                    {
                        // Empty server keys are skipped, since they have no address to connect to.
                        if (String.IsNullOrEmpty(serv) == false)
                        {
                            ArrayList hosts = msgs[serv] as ArrayList;
                            if (hosts != null)
                            {
                                conn = new NetworkConnection(eSecureProtocol.ONE_WAY);
                                try
                                {
                                    // Uses the same port and certificate settings as deleteAgent.
                                    // A failure throws into the catch, which logs the error with
                                    // the server address.
                                    if (conn.CreateConnection(serv, 16007, Core.Instance.Configuration.CertificateConfiguration) == false)
                                    {
                                        throw (new DalsaVioException(Messages.GetString("Unable To Connect")));
                                    }
                                    foreach (string ip in hosts)
                                    {
                                        if (ip != null)
                                        {
                                            // The message goes to the agent's IP, not its host id.
                                            conn.SetAction(ip, userparams);
                                        }
                                    }
                                    conn.Close();
                                }
                                catch (Exception ex)
                                {
                                    Logger.Instance.LogUserMessage(String.Format("{0} : {1}.", Messages.GetString(ex.Message), serv), eMessageSeverity.ERROR);
                                    conn.Close();
                                    // After a certificate failure, the remaining servers are not
                                    // contacted.
                                    if (conn.InvalidCertificate)
                                    {
                                        break;
                                    }
                                }
                                hosts = null;
                            }
                        }
                    }
                    msgs.Clear();
                    msgs = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(String.Format("{0}.", Messages.GetString(ex.Message)), eMessageSeverity.ERROR);
            }
        }

        /// <summary>
        /// Displaye the dialog box used to enter user message.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Repeats the permission and selection checks that contextMenuAgent_Popup applies
                // to the menu item.
                if (Core.Instance.Permissions.IsPermitted(ePermissions.SENDACTION) == false)
                {
                    return;
                }
                if (this.listViewAgent.SelectedLines.Count <= 0)
                {
                    return;
                }
                // A cancelled message dialog sends nothing.
                using (TokenMessage dlg = new TokenMessage())
                {
                    if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    // WaitDialogV2 calls sendMessage with the entered text as its userparams
                    // argument.
                    using (WaitDialogV2<String> msgDlg = new WaitDialogV2<String>("Sending Action", new WaitDialogCallback<String>(this.sendMessage), dlg.Msg))
                    {
                        msgDlg.ShowWaitDialog(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.ERROR);
            }
        }

        /// <summary>
        /// Update list view when filter is chanche.
        /// </summary>
        /// <param name="sender">Check box emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Re-filters the current view, because DisplayHost reads the checkbox on each
                // fill.
                this.FillAgentList();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.USER);
            }
        }

        /// <summary>
        /// Handle delete on server context menu.
        /// </summary>
        /// <param name="sender">Click emitter.</param>
        /// <param name="e">Event arguments.</param>
        private void menuItemDeleteOnServer_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (Core.Instance.Permissions.IsPermitted(ePermissions.SENDACTION) == false)
                {
                    return;
                }
                if (this.listViewAgent.SelectedLines.Count <= 0)
                {
                    return;
                }

                // Only disconnected agents are collected. Other selected lines are ignored without
                // notice.
                List<MHost>     lines = new List<MHost>();

                foreach (ListViewLineEx item in this.listViewAgent.SelectedLines)
                {
                    if (item != null && 
                        item.Tag != null && 
                        ((MHost)item.Tag).status == eMonitoringAgentMode.DISCONNECTED)
                    {
                        lines.Add(item.Tag as MHost);
                    }
                    
                }

                // If no selected agent is disconnected, no dialog opens and only the list is
                // refreshed.
                if (lines.Count > 0)
                {
                    using (WaitDialogV2< IEnumerable<MHost> > dlg = new WaitDialogV2< IEnumerable<MHost> >("Sending Action", new WaitDialogCallback< IEnumerable<MHost> >(this.deleteAgent), lines))
                    {
                        dlg.ShowWaitDialog(this);
                    }
                }
                // Refreshes after the wait dialog closes, so agents removed by deleteAgent
                // disappear from the list.
                this.FillAgentList();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.ERROR);
            }
        }
    }
}
