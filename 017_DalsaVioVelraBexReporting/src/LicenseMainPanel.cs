namespace DalsaVio.VelraBex.Reporting
{
    using System;
    using System.Windows.Forms;
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using DalsaVio._Utils;

    public partial class LicenseMainPanel : UserControl
    {
        #region Field(s)
        private System.Windows.Forms.Timer _reportTimer = null;
        private bool _isGenerating = false;
        #endregion

        /// <summary>
        /// Read on every access, so a connection replaced on Core is picked up at the next
        /// generation.
        /// </summary>
        public DalsaVio._Utils.IDatabaseClient _clientConnexion { get { return Core.Instance.DatabaseConnection; } }

        #region Constructor(s)
        public LicenseMainPanel()
        {
            // Requis pour la prise en charge du Concepteur Windows Form
            this.InitializeComponent();
            // Mise à jour des messages
            this.toolBarExButton2.Text = Messages.GetString("__rep_export__", true);
            Report_Licenses report = new Report_Licenses();
            // Configuration dans le header
            report.SetReportProperties(Messages.GetString("__rep_title_licences__", true), Messages.GetString("__rep_title_licences__", true), string.Empty, string.Empty, null, null);
            this.dashBoard1.ShowReportOptions = false;
            // The body must be set before its period, realtime mode and Resize handler are
            // configured, since those lines go through Body.
            this.dashBoard1.SetBody(report);
            // on panel activation display 24 hours histo in realtime mode
            this.dashBoard1.Body.ReportPeriod = DashBoardBody.eReportPeriod.Histo24H;
            this.dashBoard1.Body.IsRealtime = true;

            this.dashBoard1.ShowHeader();
            this.dashBoard1.OnEndGenerate += dashBoard1_OnEndGenerate;
            this.dashBoard1.Body.Resize += new EventHandler(Body_Resize);

            // The interval is in milliseconds, so 5000 gives one tick every 5 seconds while the
            // timer runs.
            _reportTimer = new Timer();
            _reportTimer.Interval = 5000; // default 5 sec.
            _reportTimer.Tick += new EventHandler(_reportTimer_Tick);

            // refresh on show panel
            this.VisibleChanged += new EventHandler(LicenseMainPanel_VisibleChanged);
        }
        #endregion

        #region Events Header Override

        void Body_Resize(object sender, EventArgs e)
        {
            // Présence de la barre de défilement, on modifie le padding du panel header
            dashBoard1.HeaderPanel.Height = 133;
            // When the body shows a vertical scrollbar, the header gets 20 px of right padding
            // instead of 5, so it stays aligned with the body content.
            if (dashBoard1.Body.VerticalScroll.Visible)
                dashBoard1.HeaderPanel.Padding = new Padding(5, 5, 20, 5);
            else
                dashBoard1.HeaderPanel.Padding = new Padding(5, 5, 5, 5);
        }
        #endregion

        #region Event Management
        /// <summary>
        /// The dashboard raises this when generation completes, and it resets the busy flag; a
        /// failed generation resets it in GenerateReport instead.
        /// </summary>
        void dashBoard1_OnEndGenerate(DashBoard dashBoard)
        {
            // set to false on gen complete to allow further refresh

            this._isGenerating = false;
        }
        #endregion

        // refresh on show panel
        #region VisibleChanged
        void LicenseMainPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the panel refreshes it only when no generation is pending, so toggling
            // visibility quickly does not stack refreshes. Hiding the panel never triggers one.
            if (this.Visible &&  ! _isGenerating)
            {
                // start gen
                this.GenerateReport();
            }
        }
        #endregion

        // When timer elapses 
        #region Tick
        void _reportTimer_Tick(object sender, EventArgs e)
        {
            // generate
            this.GenerateReport();

        }
        #endregion // Tick

        #region Method(s)
        private void LicenseMainPanel_Load(object sender, EventArgs e)
        {
            this.GenerateReport();
        }

        private void toolBarExButton1_Click(object sender, EventArgs e)
        {
            this.GenerateReport();
        }

        #region GENERATE REPORT
        private void GenerateReport()
        {
            // Without a connection, nothing is generated, the busy flag is left untouched and the
            // user gets a logged error instead of an exception.
            if (_clientConnexion == null)
            {
                Logger.Instance.LogUserMessage("No database connectivity", eMessageSeverity.Error);
                return;
            }

            // Set before any chart work so that a VisibleChanged arriving mid-generation is
            // ignored. It is cleared by the dashboard's end-of-generate event, or here when generation throws.
            this._isGenerating = true;

            // Layout is suspended while charts are rebuilt so the panel lays out once at the end.
            // The finally block resumes it even when generation throws.
            dashBoard1.SuspendLayout();
            try
            {
                // show dashboard export
                this.toolBarExButton2.Visible = true;

                // DataBase connection
                if (ReportingConfiguration.ReportingConnection != this._clientConnexion)
                    ReportingConfiguration.ReportingConnection = this._clientConnexion;

                // flush diags
                dashBoard1.Body.ChartManagerList.Clear(); // Absolutely required as control ids may reset and collision may occur due to client reuse

                // get configuration from database and generate dashboard
                ((IChartManager)dashBoard1.Body).SetChartsParams();
                dashBoard1.UpdateDashBoard();
            }
            catch (Exception ex)
            {
                // exception reporting with code location info
                this._isGenerating = false;
                Logger.Instance.ShowException(ex, Logger.eLogMode.ExceptionAndCodeLocation, false);
            }
            finally
            {
                dashBoard1.ResumeLayout();
            }
        }
        #endregion GENERATE REPORT
        #endregion

        private void toolBarExButton2_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateSaveFileDialog())
            {
                // The dashboard title is offered as the default file name. The filter restricts
                // the dialog to .png files.
                saveFileDialog.FileName = dashBoard1.Body.DashBoardTitle;
                saveFileDialog.Filter = "*.png|*.png";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    dashBoard1.SaveDashBoardAsImage(saveFileDialog.FileName);
                }
            }
        }
    }
}
