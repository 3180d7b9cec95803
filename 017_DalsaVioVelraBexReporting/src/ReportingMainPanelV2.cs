/*
 * Hosts the reporting screen: a toolbar, a context menu of reports and a DashBoard that shows one
 * report body at a time. The constructor builds the report generator service from two database
 * connections. It then either wires up the interactive UI or, in service mode, creates a bare
 * DashBoard and points GenDel at GenerateReportAsImage. GetReport creates each report body on
 * first request, checks permissions and registers the body with the reports menu; a menu click
 * reaches UpdateDashBoardBody, which installs the body and calls GenerateReport.
 * ReportingConfiguration holds the state these methods share: the active connection, the cancel
 * flag and the service-mode flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Utils.AsyncTool;
using DalsaVio.VelraBex.Excel.Data.Impl;
using DalsaVio.VelraBex.Excel.Entities;
using DalsaVio.VelraBex.Excel.Services;
using DalsaVio.VelraBex.Excel.Services.Impl;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.Reporting
{
    public class ReportingMainPanelV2 : SkyUserControl
    {
        /// <summary>
        /// Fallback connection only; ClientConnection returns it just when the core monitoring
        /// database has no live connection.
        /// </summary>
        private IDatabaseClient _client = null;
        private IReportGeneratorSrv _ReportGeneratorSrv = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenu reportsMenu;
        private System.Windows.Forms.Panel panelReport;
        private DalsaVio._Controls.ToolBarEx toolBarEx1;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonReports;
        private DashBoard _panelDashBoard;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonGenerate;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonCancel;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonExportAs;

        /// <summary>
        /// The monitoring database's current connection wins on every read, so setting this
        /// property changes nothing while that connection exists; the setter only fills the
        /// fallback.
        /// </summary>
        private IDatabaseClient ClientConnection
        {
            get
            {
                MonitoringDatabase db = DalsaVio.VelraBex.Core.Instance.MonitoringDbManager;

                return db == null || db.Connection == null ? _client : db.Connection;
            }
            set { _client = value; }
        }

        public DashBoard DashBoardControl
        {
            get
            {
                return this._panelDashBoard;
            }
        }

        /// <summary>
        /// Created on demand: while the stored service is null, every read tries to build it again,
        /// so it appears once both connections exist.
        /// </summary>
        public IReportGeneratorSrv ReportGeneratorSrv
        {
            private get
            {
                if(_ReportGeneratorSrv == null)
                {
                    _ReportGeneratorSrv = GetReportGenerationSrv();
                }

                return _ReportGeneratorSrv;
            }
            set { _ReportGeneratorSrv = value; }
        }

        /// <summary>
        /// Unix time of the last finished interactive generation, stamped in
        /// dashBoard1_OnEndGenerate.
        /// </summary>
        private long _generationTimeStamp = 0;
        /// <summary>
        /// Each report body is created on first request in GetReport and then reused, so its menu
        /// entry, filters and chart settings are built only once.
        /// </summary>
        private Report_Security r_security = null;
        private Report_AgentsAndServers r_agentsAndServers = null;
        private Report_WorkStationIntegrity r_workstationIntegrity = null;
        private Report_Devices r_devices = null;
        private Report_Licenses r_licenses = null;
        /// <summary>
        /// Definition-driven reports keyed by definition Id; a duplicate Id replaces the earlier
        /// dictionary entry, though SetReportProperties still runs for each definition.
        /// </summary>
        private Dictionary<string, Report_Excel> r_excel_byId = null;

        /// <summary>
        /// The parameterless form is the interactive one (fromService false).
        /// </summary>
        public ReportingMainPanelV2()
            : this(false)
        {
        }

        /// <summary>
        /// Builds the generator from two SQL Server accessors: the server side uses the stored
        /// reporting connection, falling back to ClientConnection, and the agent side uses the core
        /// database connection. It returns null if either connection is missing, and callers then
        /// treat the service as unavailable.
        /// </summary>
        private ReportGeneratorSrv GetReportGenerationSrv()
        {
            IDatabaseClient serverCli = ReportingConfiguration.ReportingConnection ?? this.ClientConnection;
            IDatabaseClient agentCli = DalsaVio.VelraBex.Core.Instance.DatabaseConnection;

            if(serverCli == null || agentCli == null) return null;

            var accessor_server = new DbAccessor()
            {
                Provider = @"System.Data.SqlClient",
                ConnectionString = serverCli.ConnectionString
            };

            var accessor_agent = new DbAccessor()
            {
                Provider = @"System.Data.SqlClient",
                ConnectionString = agentCli.ConnectionString
            };

            // Report definitions come from ReportDefinitionDaoStatic; data queries go through
            // ReportDataDao, with Accessor for the server database and Accessor2 for the agent
            // database.
            var dao_definition = new ReportDefinitionDaoStatic();

            return new ReportGeneratorSrv()
            {
                ReportDefinitionDao = dao_definition,
                ReportDataDao = new ReportDataDao()
                {
                    Accessor = accessor_server,
                    Accessor2 = accessor_agent
                }
            };
        }

        private string lastMemUsage = string.Empty;

        public ReportingMainPanelV2(bool fromService)
        {
            // This runs before ReportingConnection is assigned below, so GetReportGenerationSrv
            // sees any connection stored earlier, or falls back to ClientConnection.
            ReportGeneratorSrv = GetReportGenerationSrv();
            if(!fromService)
            {
                // The connection must be stored before SetContextMenus, because building the Excel
                // menu can rebuild ReportGeneratorSrv, and that rebuild reads this value.
                ReportingConfiguration.ReportingConnection = ClientConnection;
                // InitializeComponent must run first, because InitializeDalsavioComponent and
                // SetContextMenus use the toolbar buttons, dashboard and reportsMenu it creates.
                InitializeComponent();
                InitializeDalsavioComponent();
                SetContextMenus();
            }
            else
            {
                //Creation of the Dashboard for automatic reports without the GUI context!!! (WindowsService)
                this._panelDashBoard = new DashBoard(true);
                // The service-mode dashboard is not added to this control's Controls; it is only
                // used to render reports to image files through GenDel.
                this._panelDashBoard.AutoScroll = true;
                this._panelDashBoard.BackColor = System.Drawing.Color.White;
                this._panelDashBoard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
                this._panelDashBoard.Dock = System.Windows.Forms.DockStyle.Fill;
                this._panelDashBoard.Location = new System.Drawing.Point(0, 193);
                this._panelDashBoard.Name = "dashBoard1";
                this._panelDashBoard.Size = new System.Drawing.Size(1041, 525);
                this._panelDashBoard.TabIndex = 1;

                // Service mode logs in console mode, the same mode GenerateReportAsImage passes
                // when it reports errors.
                Logger.Instance.Create("ReportingLog.txt", Logger.eLogMode.Console);
                // The constructor assigns GenDel only in service mode, giving callers a single
                // entry point that renders one report to a file.
                this.GenDel = GenerateReportAsImage;
            }

            // In the interactive path these handlers were already attached in
            // InitializeDalsavioComponent, so they run twice per generation; they only set toolbar
            // state, so the repeat has no visible effect.
            this._panelDashBoard.OnBeginGenerate += dashBoard1_OnBeginGenerate;
            this._panelDashBoard.OnEndGenerate += dashBoard1_OnEndGenerate;

            // Stores the creating thread's managed id and the mode; the begin and end generation
            // handlers read FromWindowsService to skip toolbar updates, since the service path
            // never creates the toolbar.
            ReportingConfiguration.ThreadId = Thread.CurrentThread.ManagedThreadId;
            ReportingConfiguration.FromWindowsService = fromService;
        }

        private void InitializeDalsavioComponent()
        {
            // Localized captions replace the placeholder texts that InitializeComponent sets.
            toolBarExButtonCancel.Text = Messages.GetString("__rep_b_cancel__", true);
            toolBarExButtonReports.Text = Messages.GetString("__g_tbutton_reports__", true);
            toolBarExButtonExportAs.Text = Messages.GetString("__rep_export__", true);
            toolBarExButtonGenerate.Text = Messages.GetString("__rep_update__", true);

            this._panelDashBoard.OnBeginGenerate += dashBoard1_OnBeginGenerate;
            this._panelDashBoard.OnEndGenerate += dashBoard1_OnEndGenerate;

            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        }

        private void dashBoard1_GenerateEvent()
        {
            GenerateReport();
        }

        /// <summary>
        /// Report kinds accepted by GetReport and GenerateReportAsImage; Excel only builds the menu
        /// of definition-driven reports and never yields a body.
        /// </summary>
        public enum eReports
        {
            ServersAndAgents,
            Devices,
            Security,
            WorkstationIntegrity,
            Licenses,
            Excel
        }

        /// <summary>
        /// Takes the same arguments as GenerateReportAsImage; a negative userId, or a null hostname
        /// or deviceName, leaves the body's current filter value unchanged.
        /// </summary>
        public delegate void GenerateReportAsImageDelegate(eReports reportType, DateTime startDate, DateTime endDate, int userId, string hostname, string deviceName, string ImagePath);

        public GenerateReportAsImageDelegate _genDel;

        public GenerateReportAsImageDelegate GenDel
        {
            get { return _genDel; }
            set { _genDel = value; }
        }

        /// <summary>
        /// Renders one report to ImagePath: it selects the body, applies the dates and optional
        /// filters, sets chart parameters on first use, updates the dashboard and saves it as an
        /// image. A missing connection or any exception is logged to the console instead of thrown,
        /// so the caller receives no error.
        /// </summary>
        public void GenerateReportAsImage(eReports reportType, DateTime startDate, DateTime endDate, int userId, string hostname, string deviceName, string ImagePath)
        {
            if(ClientConnection == null)
            {
                Logger.Instance.ShowException(new Exception(Messages.GetString("no database connectivity", true)), Logger.eLogMode.Console, false);
                return;
            }

            try
            {
                // GetReport returns null when OperationalStatus is not permitted, and always for
                // eReports.Excel; generation then stops without logging.
                DashBoardBody db = this.GetReport(reportType);
                if(db == null)
                {
                    return;
                }

                ReportingConfiguration.ReportingConnection = ClientConnection;

                // The body is replaced only when it differs, so repeated calls for the same report
                // reuse the body already attached.
                if(this._panelDashBoard.Body != db)
                {
                    this._panelDashBoard.SetBody(db);
                }

                this._panelDashBoard.Body.StartDate = startDate;
                this._panelDashBoard.Body.EndDate = endDate;
                // The full calendar date is compared, so only a start date of today counts as
                // realtime.
                this._panelDashBoard.Body.IsRealtime = startDate.Date == DateTime.Today;
                // For example, a 3-day range is 259200 seconds, which GetReportingPeriod maps to
                // Histo1W.
                this._panelDashBoard.Body.ReportPeriod = this.GetReportingPeriod(startDate, endDate);
                // These values persist in the cached body, so a later call that omits a filter
                // keeps the value from an earlier call.
                if(userId >= 0) this._panelDashBoard.Body.UserId = userId;
                if(hostname != null) this._panelDashBoard.Body.HostName = hostname;
                if(deviceName != null) this._panelDashBoard.Body.DeviceName = deviceName;

                // Chart parameters are set once per body; because PropertiesSet is shared with
                // UpdateDashBoardBody, that method then skips its own setup for this body,
                // including the Resize hook.
                if(!this._panelDashBoard.Body.PropertiesSet)
                {
                    ((IChartManager)this._panelDashBoard.Body).SetChartsParams();
                    this._panelDashBoard.Body.PropertiesSet = true;
                }

                this._panelDashBoard.UpdateDashBoard();

                this._panelDashBoard.SaveDashBoardAsImage(ImagePath);
            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
            }
        }

        /// <summary>
        /// Chooses the chart period from the span: under 172800 s (2 days) gives Histo24H, 2 to
        /// under 7 days Histo1W, 7 to under 14 days Histo2W, and 14 days or more Histo1M. For
        /// example, 10 days is 864000 s, which gives Histo2W; a negative span (end before start)
        /// also gives Histo24H.
        /// </summary>
        private DashBoardBody.eReportPeriod GetReportingPeriod(DateTime start, DateTime end)
        {
            TimeSpan ts = end.Subtract(start);

            if(ts.TotalSeconds < 86400)
            {
                return DashBoardBody.eReportPeriod.Histo24H;
            }
            if(ts.TotalSeconds >= 86400 && ts.TotalSeconds < 172800)//1 to 2 days max
            {
                return DashBoardBody.eReportPeriod.Histo24H;
            }
            if(ts.TotalSeconds >= 172800 && ts.TotalSeconds < 604800)//2 to 7 days max
            {
                return DashBoardBody.eReportPeriod.Histo1W;
            }
            if(ts.TotalSeconds >= 604800 && ts.TotalSeconds < 1209600)//7 to 14 days max
            {
                return DashBoardBody.eReportPeriod.Histo2W;
            }

            return DashBoardBody.eReportPeriod.Histo1M;
        }

        /// <summary>
        /// Returns the cached body for a report kind, creating it on the first call. Every kind
        /// except Licenses returns null without OperationalStatus permission, and that check runs
        /// on every call, not only when the body is created.
        /// </summary>
        private DashBoardBody GetReport(eReports reportType)
        {
            switch(reportType)
            {
                case eReports.ServersAndAgents:
                    if(!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.OperationalStatus)) return null;

                    if(r_agentsAndServers == null)
                    {
                        this.r_agentsAndServers = new Report_AgentsAndServers();
                        // Passes reportsMenu and ReportingMainPanelV2_Click, the handler that
                        // later reads the clicked item's Tag as the body to show.
                        this.r_agentsAndServers.SetReportProperties(Messages.GetString("servers/agents", true), Messages.GetString("servers/agents", true),
                            string.Empty, string.Empty, this.reportsMenu, new EventHandler(this.ReportingMainPanelV2_Click));
                        this.r_agentsAndServers.EnableTopValueInOptions = false;
                    }
                    return this.r_agentsAndServers;

                case eReports.Devices:
                    if(!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.OperationalStatus)) return null;

                    if(r_devices == null)
                    {
                        this.r_devices = new Report_Devices();
                        // Filter flags are combined with bitwise OR, so the devices report offers
                        // user, host, device and top filters at once.
                        this.r_devices.ReportFilter = DashBoardBody.eReportFilter.byUserName
                                                    | DashBoardBody.eReportFilter.byHostName
                                                    | DashBoardBody.eReportFilter.byDevice
                                                    | DashBoardBody.eReportFilter.byTop;
                        this.r_devices.SetReportProperties(Messages.GetString("device report", true), Messages.GetString("device report", true),
                            string.Empty, string.Empty, this.reportsMenu, new EventHandler(this.ReportingMainPanelV2_Click));
                        this.r_devices.EnableTopValueInOptions = true;
                    }
                    return this.r_devices;

                case eReports.Licenses:
                    if(r_licenses == null)
                    {
                        this.r_licenses = new Report_Licenses();
                        this.r_licenses.SetReportProperties(Messages.GetString("__rep_title_licences__", true), Messages.GetString("__rep_title_licences__", true),
                            string.Empty, string.Empty, this.reportsMenu, new EventHandler(this.ReportingMainPanelV2_Click));
                        this.r_licenses.EnableTopValueInOptions = false;
                    }
                    return this.r_licenses;

                case eReports.WorkstationIntegrity:
                    if(!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.OperationalStatus)) return null;

                    if(r_workstationIntegrity == null)
                    {
                        this.r_workstationIntegrity = new Report_WorkStationIntegrity();
                        this.r_workstationIntegrity.ReportFilter = DashBoardBody.eReportFilter.byTop
                                                                | DashBoardBody.eReportFilter.byHostName
                                                                | DashBoardBody.eReportFilter.byDevice;
                        this.r_workstationIntegrity.SetReportProperties(Messages.GetString("__rep_title_ws_integrity__", true), Messages.GetString("__rep_title_ws_integrity__", true),
                            string.Empty, string.Empty, this.reportsMenu, new EventHandler(this.ReportingMainPanelV2_Click));
                        this.r_workstationIntegrity.EnableTopValueInOptions = true;
                    }
                    return this.r_workstationIntegrity;

                case eReports.Security:
                    if(!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.OperationalStatus)) return null;

                    if(r_security == null)
                    {
                        this.r_security = new Report_Security();
                        this.r_security.ReportFilter = DashBoardBody.eReportFilter.byTop
                                                     | DashBoardBody.eReportFilter.byHostName
                                                     | DashBoardBody.eReportFilter.byDevice;
                        this.r_security.SetReportProperties(Messages.GetString("security report", true), Messages.GetString("security report", true),
                            string.Empty, string.Empty, this.reportsMenu, new EventHandler(this.ReportingMainPanelV2_Click));
                        this.r_security.EnableTopValueInOptions = true;
                    }
                    return this.r_security;

                case eReports.Excel:
                    if(!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.OperationalStatus)) return null;

                    // The dictionary is created before the service check, so it is built only
                    // once; if the service is null at that moment, the dictionary stays empty and
                    // later calls skip the loop.
                    if(r_excel_byId == null)
                    {
                        r_excel_byId = new Dictionary<string, Report_Excel>();

                        if(ReportGeneratorSrv == null)
                            return null;

                        // Each definition gets its own Report_Excel that shares the single
                        // generator service; its filters come from the definition's Need flags.
                        foreach(ReportDefinition report_def in ReportGeneratorSrv.SelectReportDefinitions())
                        {
                            Report_Excel report = new Report_Excel();

                            r_excel_byId[report_def.Id] = report;

                            report.Definition = report_def;
                            report.ReportGeneratorSrv = ReportGeneratorSrv;

							if(report_def.NeedDevice)
								report.ReportFilter |= DashBoardBody.eReportFilter.byDevice;
							if(report_def.NeedHost)
								report.ReportFilter |= DashBoardBody.eReportFilter.byHostName;
							if(report_def.NeedTop)
								report.ReportFilter |= DashBoardBody.eReportFilter.byTop;
							if(report_def.NeedUser)
								report.ReportFilter |= DashBoardBody.eReportFilter.byUserName;
							// Thresholds on DefaultPeriodDays: 1 or less gives Histo24H, up to 7
							// Histo1W, up to 14 Histo2W, anything above Histo1M (for example, 10
							// gives Histo2W); without NeedDate the report keeps its default
							// period.
							if(report_def.NeedDate)
                                report.ReportPeriod = report_def.DefaultPeriodDays <= 1  ? DashBoardBody.eReportPeriod.Histo24H
                                                    : report_def.DefaultPeriodDays <= 7  ? DashBoardBody.eReportPeriod.Histo1W
                                                    : report_def.DefaultPeriodDays <= 14 ? DashBoardBody.eReportPeriod.Histo2W
                                                    : /* else */                           DashBoardBody.eReportPeriod.Histo1M;

                            // The title falls back from the localized "report_" plus Id, to the
                            // definition Title, to the Id itself, moving on only when the previous
                            // value is null.
                            string title = Messages.GetString("report_" + report_def.Id, true) ?? report_def.Title ?? report_def.Id;

                            report.SetReportProperties(title, title, report_def.Description ?? string.Empty, report_def.Info ?? string.Empty, this.reportsMenu, this.ReportingMainPanelV2_Click);
                        }
                    }
                    return null; //Show mustn't be possible on this item.
            }
            return null;
        }

        /// <summary>
        /// Shows Cancel and disables Export and Generate while a report generates; the service-mode
        /// check keeps this from touching buttons that were never created.
        /// </summary>
        void dashBoard1_OnBeginGenerate(DashBoard dashBoard)
        {
            if(!ReportingConfiguration.FromWindowsService)
            {
                this.toolBarExButtonCancel.Visible = true;
                this.toolBarExButtonExportAs.Enabled = this.toolBarExButtonGenerate.Enabled = false;
            }
        }

        /// <summary>
        /// Restores the toolbar and stamps the finish time, skipped in service mode for the same
        /// reason as the begin handler.
        /// </summary>
        void dashBoard1_OnEndGenerate(DashBoard dashBoard)
        {
            if(!ReportingConfiguration.FromWindowsService)
            {
                _generationTimeStamp = DateUtils.DateTimeToUnixTime(DateTime.Now);
                this.toolBarExButtonCancel.Visible = false;
                this.toolBarExButtonExportAs.Enabled = this.toolBarExButtonGenerate.Enabled = true;
            }
        }

        /// <summary>
        /// Calls GetReport for every kind only for its side effect: each permitted body is created
        /// and registered with the reports menu.
        /// </summary>
        private void SetContextMenus()
        {
            DashBoardBody db;

            db = GetReport(eReports.ServersAndAgents);
            db = GetReport(eReports.WorkstationIntegrity);
            db = GetReport(eReports.Security);
            db = GetReport(eReports.Devices);
            db = GetReport(eReports.Licenses);
            db = GetReport(eReports.Excel);
        }

        /// <summary>
        /// Handles a reports-menu click. It ignores items without a Tag, and re-clicks on the
        /// checked item while a body is shown; otherwise it moves the check mark to the clicked
        /// item and shows its Tag as the body. Licenses may proceed without ClientConnection
        /// because GenerateReport uses the core database connection for that report.
        /// </summary>
        private void ReportingMainPanelV2_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;

                if(menuItem == null || menuItem.Tag == null)
                {
                    return;
                }

                if(menuItem.Checked && this._panelDashBoard.Body != null)
                {
                    return;
                }

                foreach(MenuItem m in reportsMenu.MenuItems)
                {
                    m.Checked = false;
                }

                menuItem.Checked = true;

                if(ClientConnection == null && !(menuItem.Tag is Report_Licenses))
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("no database connectivity", true), eMessageSeverity.Critical);
                    return;
                }
                // The Tag is cast with as, so a Tag that is not a DashBoardBody arrives as null;
                // the resulting ArgumentNullException is caught and logged below.
                UpdateDashBoardBody(menuItem.Tag as DashBoardBody);
            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console, false);
            }
        }

        /// <summary>
        /// Installs a body and decides whether to regenerate: it does so when the body is realtime,
        /// has never been generated, nothing is shown yet, or the shown body's dates differ.
        /// Otherwise only the header labels are refreshed and the cached content stays.
        /// </summary>
        private void UpdateDashBoardBody(DashBoardBody dashBoardBody)
        {
            if(dashBoardBody == null)
            {
                throw new ArgumentNullException("dashBoardBody");
            }

            bool fireGenerateReport = false;
            if(dashBoardBody.IsRealtime || !dashBoardBody.ReportGenerated || this._panelDashBoard.Body == null ||
                this._panelDashBoard.Body.StartDate != dashBoardBody.StartDate || this._panelDashBoard.Body.EndDate != dashBoardBody.EndDate)
            {
                // First-time setup clears chart managers, sets chart parameters and hooks
                // Body_Resize; PropertiesSet prevents a second Resize subscription when the user
                // switches back to this body.
                if(!dashBoardBody.PropertiesSet)
                {
                    dashBoardBody.ChartManagerList.Clear();
                    ((IChartManager)dashBoardBody).SetChartsParams();
                    dashBoardBody.PropertiesSet = true;
                    dashBoardBody.Resize += new EventHandler(this.Body_Resize);
                }
                fireGenerateReport = true;
            }
            else
            {
                this._panelDashBoard.SetHeaderLabels();
            }
            this._panelDashBoard.ShowReportOptions = dashBoardBody.ShowReportOptions;
            this._panelDashBoard.ShowHeader();
            this._panelDashBoard.HideFiltersOptions();
            // SetBody runs before GenerateReport, which inspects the shown body to choose the
            // licenses connection.
            this._panelDashBoard.SetBody(dashBoardBody);

            // Export and Generate stay hidden from InitializeComponent until the first report is
            // shown.
            toolBarExButtonExportAs.Visible = true;
            toolBarExButtonGenerate.Visible = true;

            if(fireGenerateReport)
            {
                GenerateReport();
            }
        }

        /// <summary>
        /// With a vertical scrollbar the header's right padding becomes 20; without one all sides
        /// use 5.
        /// </summary>
        private void Body_Resize(object sender, EventArgs e)
        {
            if(this._panelDashBoard.Body.VerticalScroll.Visible)
            {
                //Force header padding so that there is no track missing between panels.
                this._panelDashBoard.HeaderPanel.Padding = new Padding(5, 5, 20, 5);
            }
            else
            {
                this._panelDashBoard.HeaderPanel.Padding = new Padding(5, 5, 5, 5);
            }
        }

        private void toolBarExButtonGenerate_Click(object sender, EventArgs e)
        {
            GenerateReport();
        }

        private void toolBarExButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Raises the shared cancel flag before aborting the dashboard's generation; any
                // failure is logged rather than thrown.
                ReportingConfiguration.CancelChartGeneration = true;

                this._panelDashBoard.Abort();
            }
            catch(Exception exp)
            {
                Logger.Instance.ShowException(exp, Logger.eLogMode.Console, false);
            }
        }

        private void buttonExGenerate_Click(object sender, EventArgs e)
        {
            GenerateReport();
        }

        /// <summary>
        /// Maps the combo's selected text to an int id through a dictionary in its Tag, using the
        /// first string of the matching list. It returns -1 when nothing is selected, the Tag has
        /// another type, the text is not a key, or the id does not parse.
        /// </summary>
        private int GetSelectedId(ComboBox combo)
        {
            if(combo.SelectedItem == null)
            {
                return (-1);
            }
            Dictionary<string, List<string>> hostNames = combo.Tag as Dictionary<string, List<string>>;
            if(hostNames == null)
            {
                return (-1);
            }

            string selectedHostName = combo.SelectedItem.ToString();
            if(hostNames.ContainsKey(selectedHostName))
            {
                string hostId = hostNames[selectedHostName][0];
                int id = (-1);
                if(int.TryParse(hostId, out id))
                {
                    return (id);
                }
            }

            return (-1);
        }

        /// <summary>
        /// Points ReportingConnection at the right database before generating. The licenses report
        /// always uses the core database connection, even when it is null. Every other report needs
        /// ClientConnection and stops with a critical user message when it is missing.
        /// </summary>
        private void GenerateReport()
        {
            if(this._panelDashBoard.Body is Report_Licenses)
            {
                IDatabaseClient client = DalsaVio.VelraBex.Core.Instance.DatabaseConnection;

                if(ReportingConfiguration.ReportingConnection != client)
                {
                    ReportingConfiguration.ReportingConnection = client;
                }
            }
            else
            {
                IDatabaseClient client = this.ClientConnection;

                if(this.ClientConnection == null)
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("no database connectivity", true), eMessageSeverity.Critical);
                    return;
                }
                if(ReportingConfiguration.ReportingConnection != client)
                {
                    ReportingConfiguration.ReportingConnection = client;
                }
            }
            this._panelDashBoard.GenerateReport();
        }

        /// <summary>
        /// Exports the shown body: definition-driven reports save as CSV, any other report as a PNG
        /// image, with the dashboard title as the default file name. Export is visible only after
        /// UpdateDashBoardBody has set a body.
        /// </summary>
        private void toolBarExButtonExportAs_Click(object sender, EventArgs e)
        {
            Report_Excel r_csv = this._panelDashBoard.Body as Report_Excel;

			using(SaveFileDialog dlg = FileDialogFactory.CreateSaveFileDialog())
			{
				dlg.FileName = this._panelDashBoard.Body.DashBoardTitle;
				dlg.Filter = r_csv != null ? "*.csv|*.csv": "*.png|*.png";

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					// Layout on both the dashboard and the body is suspended during the save and
					// resumed in finally, so an exception, shown in a message box, still leaves
					// layout running.
					this._panelDashBoard.SuspendLayout();

					this._panelDashBoard.Body.SuspendLayout();

					try
					{
					if(r_csv != null)
					{
						r_csv.SaveDashboardAsCSV(dlg.FileName);
					}
					else
					{
						this._panelDashBoard.SaveDashBoardAsImage(dlg.FileName);
					}
					}
					catch(Exception ex)
					{
						Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
					}
					finally
					{
					this._panelDashBoard.ResumeLayout();
					this._panelDashBoard.Body.ResumeLayout();
					}
				}
			}
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the interactive layout: a panel filling the control holds a toolbar docked at the
        /// top and the dashboard filling the rest. The Reports button opens reportsMenu; Export,
        /// Generate and Cancel start hidden with placeholder captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportsMenu = new System.Windows.Forms.ContextMenu();
            this.panelReport = new System.Windows.Forms.Panel();
            this._panelDashBoard = new DashBoard();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonReports = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonExportAs = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonGenerate = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonCancel = new DalsaVio._Controls.ToolBarExButton();
            this.panelReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelReport
            // 
            this.panelReport.Controls.Add(this._panelDashBoard);
            this.panelReport.Controls.Add(this.toolBarEx1);
            this.panelReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelReport.Location = new System.Drawing.Point(0, 0);
            this.panelReport.Name = "panelReport";
            this.panelReport.Size = new System.Drawing.Size(1041, 718);
            this.panelReport.TabIndex = 1;
            // 
            // _panelDashBoard
            // 
            this._panelDashBoard.AutoScroll = true;
            this._panelDashBoard.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._panelDashBoard.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this._panelDashBoard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._panelDashBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelDashBoard.Location = new System.Drawing.Point(0, 25);
            this._panelDashBoard.Name = "_panelDashBoard";
            this._panelDashBoard.Size = new System.Drawing.Size(1041, 693);
            this._panelDashBoard.TabIndex = 1;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
                this.toolBarExButtonReports,
                this.toolBarExButtonGenerate,
                this.toolBarExButtonExportAs,
                this.toolBarExButtonCancel});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(1041, 25);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonReports
            // 
            this.toolBarExButtonReports.ContextMenu = this.reportsMenu;
            this.toolBarExButtonReports.ImageName = "generic_notification_chart_pie";
            this.toolBarExButtonReports.Parent = this.toolBarEx1;
            this.toolBarExButtonReports.Text = "__g_tbutton_reports__";
            // 
            // toolBarExButtonExportAs
            // 
            this.toolBarExButtonExportAs.ImageName = "generic_action_export";
            this.toolBarExButtonExportAs.Parent = this.toolBarEx1;
            this.toolBarExButtonExportAs.Text = "__g_button_export_as__";
            this.toolBarExButtonExportAs.Visible = false;
            this.toolBarExButtonExportAs.Click += new System.EventHandler(this.toolBarExButtonExportAs_Click);
            // 
            // toolBarExButtonGenerate
            // 
            this.toolBarExButtonGenerate.ImageName = "generic_action_refresh";
            this.toolBarExButtonGenerate.Parent = this.toolBarEx1;
            this.toolBarExButtonGenerate.Text = "Generate";
            this.toolBarExButtonGenerate.Visible = false;
            this.toolBarExButtonGenerate.Click += new System.EventHandler(this.toolBarExButtonGenerate_Click);
            // 
            // toolBarExButtonCancel
            // 
            this.toolBarExButtonCancel.ImageName = "generic_action_delete";
            this.toolBarExButtonCancel.Parent = this.toolBarEx1;
            this.toolBarExButtonCancel.Text = "Cancel";
            this.toolBarExButtonCancel.Visible = false;
            this.toolBarExButtonCancel.Click += new System.EventHandler(this.toolBarExButtonCancel_Click);
            // 
            // ReportingMainPanelV2
            // 
            this.Controls.Add(this.panelReport);
            this.Name = "ReportingMainPanelV2";
            this.Size = new System.Drawing.Size(1041, 718);
            this.panelReport.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
