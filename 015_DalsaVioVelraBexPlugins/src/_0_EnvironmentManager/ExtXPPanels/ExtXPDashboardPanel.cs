/*
 * Shows four report dashboards and a legend they share, and refreshes them when the refresh button
 * is clicked or every 30 seconds. The constructor builds the controls, then binds each dashboard
 * to a body; three of the chart bodies get the same legend instance. GenerateReport stops the
 * timer and runs all four GetData calls on a new thread, which then queues EndRefresh back onto
 * the UI thread to clear the busy flag and restart the timer. The static reporting connection is
 * pointed at the current connection before setup and before each refresh.
 */
using System;
using DalsaVio._Utils;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
	internal class ExtXPDashboardPanel : skEntityPanel
	{
		#region global variables

		private IDatabaseClient     _client;
		public  DashboardController _dashboardController = null;

		/// <summary>
		/// Returns the monitoring database's dashboard connection when there is one, otherwise the
		/// stored value, so reading this can return a different object than was assigned.
		/// </summary>
		public IDatabaseClient _clientConnexion
		{
			get
			{
				MonitoringDatabase monitorDb = Core.Instance.MonitoringDbManager as MonitoringDatabase;
				if ((monitorDb != null) && (monitorDb.DashboardConnection != null))
					return monitorDb.DashboardConnection;
				else
                    return _client;
			}
			set
			{
                _client = value;
			}
		}
		private CommonLegend      _commonLegend = null;
		
		bool _isCollapsed = false;
		/// <summary>
		/// Holds the legend width from before a collapse so the next double-click can restore it.
		/// </summary>
		int  _legendWidth = 0;
		/// <summary>
		/// Set on the UI thread in GenerateReport and cleared only in EndRefresh, so it stays true
		/// for the whole background fetch.
		/// </summary>
		bool _isRefreshing = false;

		#endregion
		#region dalsavio initialization

		public ExtXPDashboardPanel(DashboardController _controler)
		{
			InitializeComponent();
			_dashboardController = _controler;
			DalsaVioLoadComponent();
		}

		void DalsaVioLoadComponent()
		{
		    // Set before any dashboard body is created or initialised below.
		    ReportingConfiguration.ReportingConnection = _clientConnexion;

			// A single legend instance is passed to three bodies and is cleared before each
			// refresh.
			_commonLegend = new CommonLegend(true);

			InitChart(dbLegend,               _commonLegend);
			InitChart(dboardAgentStatistics,  new AgentStatisticsDashboard(this));
			InitChart(dboardLastEvent,        new LastEventDashboard(_commonLegend, this));
			InitChart(dbEventsPerComputer,    new EventPerComputerDashboard(_commonLegend, this));
			InitChart(dboardSignificantEvent, new SignificantEventDashboard(_commonLegend, this));
		}

		void InitChart(DashBoard dashboard, DashBoardBody body)
		{
			dashboard.HeaderPanel.Height = 0;
			dashboard.ShowReportOptions = false;

			// Create Body
			dashboard.SetBody (body);
			dashboard.Body.ReportPeriod = DashBoardBody.eReportPeriod.Histo24H;
			dashboard.Body.IsRealtime = true;

			dashboard.SuspendLayout ();
			try
			{
			    // Errors from chart setup are shown to the user and not rethrown, so the remaining
			    // InitChart calls in DalsaVioLoadComponent still run.
			    if ( ReportingConfiguration.ReportingConnection != _clientConnexion )
				{
				    ReportingConfiguration.ReportingConnection = _clientConnexion;
				}
				// Cleared first so SetChartsParams starts from an empty list.
				dashboard.Body.ChartManagerList.Clear ();
				((IChartManager)dashboard.Body).SetChartsParams ();
			    dashboard.UpdateDashBoard();
			}
			catch ( Exception ex )
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.e_LOG_MESSAGE_BOX);
			}
			finally
			{
				dashboard.ResumeLayout ();
			}
		}

		void RefreshSubDashboards()
		{
			// The timer is stopped on the UI thread while the four bodies fetch so a tick cannot
			// start another refresh mid-way. It restarts only after all four return.
			try
			{
				(dboardAgentStatistics.Body as AgentStatisticsDashboard).GetData(true);
				(dboardLastEvent.Body      as LastEventDashboard      ).GetData(true);
				(dbEventsPerComputer.Body  as EventPerComputerDashboard).GetData(true);	
				(dboardSignificantEvent.Body as SignificantEventDashboard).GetData(true);
			}
			finally
			{
				// Runs even if a GetData call throws; if the panel is disposed or has no handle,
				// EndRefresh is never queued and the timer stays stopped.
				if ( !this.IsDisposed && this.IsHandleCreated )
					this.BeginInvoke(new MethodInvoker(EndRefresh));
			}
		}

		private void EndRefresh()
		{
			_isRefreshing = false;
			timerRefreshReport.Start();
		}

	    public void GenerateReport()
		{
			// Returns before the timer is stopped, so the timer keeps firing and retries every 30
			// 000 ms.
			if ( _clientConnexion == null )
			{
				Logger.Instance.LogUserMessage("No database connectivity", eMessageSeverity.e_ERROR);
				return;
			}

			// A click or tick during a running refresh is ignored rather than queued.
			if ( _isRefreshing )
				return;

		    if ( ReportingConfiguration.ReportingConnection != _clientConnexion )
			{
			    ReportingConfiguration.ReportingConnection = _clientConnexion;
			}
			this._commonLegend.ClearLegend();

			_isRefreshing = true;
			// Stopped before the thread starts so no tick can start a second refresh; EndRefresh
			// restarts it.
			timerRefreshReport.Stop();
			System.Threading.Thread rightDashboardsThread = new System.Threading.Thread(new System.Threading.ThreadStart(RefreshSubDashboards));
			rightDashboardsThread.Start();
		}
		
		private void timerRefreshReport_Tick(object sender, EventArgs e)
		{
			this.GenerateReport();
		}

		private void _bntRefresh_Click(object sender, System.EventArgs e)
		{	
			this.GenerateReport();
		}

		private void _splitter_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// For example, a 200-pixel legend is saved and set to 0, and the next double-click
			// restores it to 200.
			if ( _isCollapsed )
			{
				this._tabLegend.Width = this._legendWidth;
				this._isCollapsed = false;
			}
			else
			{
				this._legendWidth = this._tabLegend.Width;
				this._tabLegend.Width = 0;
				this._isCollapsed = true;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// The refresh timer was created in this container, so disposing it stops
					// further ticks.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion 

		#region code generated by dalsavio

		private System.ComponentModel.IContainer     components;
		private System.Windows.Forms.Panel           _pnMainPanel;
		private DalsaVio._Controls.ToolBarEx         _tbMenu;
		private DalsaVio._Controls.ToolBarExButton   _bntRefresh;
		private DalsaVio._Controls.SplitterEx        _splitter;
		private System.Windows.Forms.Timer           timerRefreshReport;
		private System.Windows.Forms.TableLayoutPanel tableMainPanel;
		private DashBoard dboardAgentStatistics;
		private DashBoard dboardLastEvent;
		private DashBoard dboardSignificantEvent;
		private DashBoard dbEventsPerComputer;
		private System.Windows.Forms.TableLayoutPanel _tabLegend;
		private DashBoard dbLegend;

		/// <summary>
		/// The timer is enabled here, so the first automatic refresh comes 30 000 ms after
		/// construction.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerRefreshReport = new System.Windows.Forms.Timer(this.components);
			this._tbMenu = new DalsaVio._Controls.ToolBarEx();
			this._bntRefresh = new DalsaVio._Controls.ToolBarExButton();
			this._pnMainPanel = new System.Windows.Forms.Panel();
			this.tableMainPanel = new System.Windows.Forms.TableLayoutPanel();
			this.dboardAgentStatistics = new DalsaVio.VelraBex.Reporting.DashBoard();
			this.dbEventsPerComputer = new DalsaVio.VelraBex.Reporting.DashBoard();
			this.dboardSignificantEvent = new DalsaVio.VelraBex.Reporting.DashBoard();
			this.dboardLastEvent = new DalsaVio.VelraBex.Reporting.DashBoard();
			this._splitter = new DalsaVio._Controls.SplitterEx();
			this._tabLegend = new System.Windows.Forms.TableLayoutPanel();
			this.dbLegend = new DalsaVio.VelraBex.Reporting.DashBoard();
			this._pnMainPanel.SuspendLayout();
			this.tableMainPanel.SuspendLayout();
			this._tabLegend.SuspendLayout();
			this.SuspendLayout();
			// 
			// timerRefreshReport
			// 
			this.timerRefreshReport.Enabled = true;
			this.timerRefreshReport.Interval = 30000;
			this.timerRefreshReport.Tick += new System.EventHandler(this.timerRefreshReport_Tick);
			// 
			// _tbMenu
			// 
			this._tbMenu.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this._bntRefresh});
			this._tbMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this._tbMenu.ImageList = (DalsaVio._Controls.ImageListEx)this.staticImageList1;
			this._tbMenu.Location = new System.Drawing.Point(0, 0);
			this._tbMenu.Name = "_tbMenu";
			this._tbMenu.Size = new System.Drawing.Size(747, 20);
			this._tbMenu.TabIndex = 0;
			// 
			// _bntRefresh
			// 
			this._bntRefresh.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
			this._bntRefresh.ImageIndex = 110;
			this._bntRefresh.Parent = this._tbMenu;
			this._bntRefresh.Click += new System.EventHandler(this._bntRefresh_Click);
			// 
			// _pnMainPanel
			// 
			this._pnMainPanel.Controls.Add(this.tableMainPanel);
			this._pnMainPanel.Controls.Add(this._splitter);
			this._pnMainPanel.Controls.Add(this._tabLegend);
			this._pnMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pnMainPanel.Location = new System.Drawing.Point(0, 20);
			this._pnMainPanel.Name = "_pnMainPanel";
			this._pnMainPanel.Size = new System.Drawing.Size(747, 473);
			this._pnMainPanel.TabIndex = 1;
			// 
			// tableMainPanel
			// 
			this.tableMainPanel.BackColor = System.Drawing.Color.White;
			this.tableMainPanel.ColumnCount = 2;
			this.tableMainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
			this.tableMainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67F));
			this.tableMainPanel.Controls.Add(this.dboardAgentStatistics, 0, 0);
			this.tableMainPanel.Controls.Add(this.dbEventsPerComputer, 0, 1);
			this.tableMainPanel.Controls.Add(this.dboardSignificantEvent, 1, 1);
			this.tableMainPanel.Controls.Add(this.dboardLastEvent, 1, 0);
			this.tableMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableMainPanel.Location = new System.Drawing.Point(0, 0);
			this.tableMainPanel.Name = "tableMainPanel";
			this.tableMainPanel.RowCount = 2;
			this.tableMainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableMainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableMainPanel.Size = new System.Drawing.Size(539, 473);
			this.tableMainPanel.TabIndex = 3;
			// 
			// dboardAgentStatistics
			// 
			this.dboardAgentStatistics.AutoScroll = true;
			this.dboardAgentStatistics.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dboardAgentStatistics.BackColor = System.Drawing.Color.White;
			this.dboardAgentStatistics.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.dboardAgentStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dboardAgentStatistics.Location = new System.Drawing.Point(3, 3);
			this.dboardAgentStatistics.Name = "dboardAgentStatistics";
			this.dboardAgentStatistics.Size = new System.Drawing.Size(171, 230);
			this.dboardAgentStatistics.TabIndex = 0;
			// 
			// dbEventsPerComputer
			// 
			this.dbEventsPerComputer.AutoScroll = true;
			this.dbEventsPerComputer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dbEventsPerComputer.BackColor = System.Drawing.Color.White;
			this.dbEventsPerComputer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.dbEventsPerComputer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dbEventsPerComputer.Location = new System.Drawing.Point(3, 239);
			this.dbEventsPerComputer.Name = "dbEventsPerComputer";
			this.dbEventsPerComputer.Size = new System.Drawing.Size(171, 231);
			this.dbEventsPerComputer.TabIndex = 3;
			// 
			// dboardSignificantEvent
			// 
			this.dboardSignificantEvent.AutoScroll = true;
			this.dboardSignificantEvent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dboardSignificantEvent.BackColor = System.Drawing.Color.White;
			this.dboardSignificantEvent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.dboardSignificantEvent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dboardSignificantEvent.Location = new System.Drawing.Point(180, 239);
			this.dboardSignificantEvent.Name = "dboardSignificantEvent";
			this.dboardSignificantEvent.Size = new System.Drawing.Size(356, 231);
			this.dboardSignificantEvent.TabIndex = 4;
			// 
			// dboardLastEvent
			// 
			this.dboardLastEvent.AutoScroll = true;
			this.dboardLastEvent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dboardLastEvent.BackColor = System.Drawing.Color.White;
			this.dboardLastEvent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.dboardLastEvent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dboardLastEvent.Location = new System.Drawing.Point(180, 3);
			this.dboardLastEvent.Name = "dboardLastEvent";
			this.dboardLastEvent.Size = new System.Drawing.Size(356, 230);
			this.dboardLastEvent.TabIndex = 3;
			// 
			// _splitter
			// 
			this._splitter.Dock = System.Windows.Forms.DockStyle.Right;
			this._splitter.Location = new System.Drawing.Point(539, 0);
			this._splitter.MinExtra = 0;
			this._splitter.MinSize = 0;
			this._splitter.Name = "_splitter";
			this._splitter.Size = new System.Drawing.Size(8, 473);
			this._splitter.TabIndex = 6;
			this._splitter.TabStop = false;
			this._splitter.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._splitter_MouseDoubleClick);
			// 
			// _tabLegend
			// 
			this._tabLegend.ColumnCount = 1;
			this._tabLegend.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tabLegend.Controls.Add(this.dbLegend, 0, 0);
			this._tabLegend.Dock = System.Windows.Forms.DockStyle.Right;
			this._tabLegend.Location = new System.Drawing.Point(547, 0);
			this._tabLegend.Name = "_tabLegend";
			this._tabLegend.RowCount = 1;
			this._tabLegend.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tabLegend.Size = new System.Drawing.Size(200, 473);
			this._tabLegend.TabIndex = 7;
			// 
			// dbLegend
			// 
			this.dbLegend.AutoScroll = true;
			this.dbLegend.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dbLegend.BackColor = System.Drawing.Color.White;
			this.dbLegend.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.dbLegend.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dbLegend.Location = new System.Drawing.Point(3, 3);
			this.dbLegend.Name = "dbLegend";
			this.dbLegend.Size = new System.Drawing.Size(194, 467);
			this.dbLegend.TabIndex = 9;
			// 
			// ExtXPDashboardPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._pnMainPanel);
			this.Controls.Add(this._tbMenu);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ExtXPDashboardPanel";
			this.Size = new System.Drawing.Size(747, 493);
			this._pnMainPanel.ResumeLayout(false);
			this.tableMainPanel.ResumeLayout(false);
			this._tabLegend.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
