/*
 * Serves as the environment-manager tree controller for the dashboard node, and is also the
 * control that owns the dashboard panel. Create builds the single dashboard tree node.
 * DisplayDetails puts the panel into the details container, hands it the object held in Current,
 * and asks it to regenerate its report. The four report methods let the panel fill DataSets
 * through the shared reporting connection. SetupImages must run before Create, or the node gets
 * image index -1.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using DalsaVio.VelraBex;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Services;

using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels;
using System.Resources;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Reporting;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    internal class DashboardController : UserControl, IController
    {
        private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.ExtXPDashboardPanel _dashboardPanel;
        /// <summary>
        /// Set only through Current; a value of any other type stored there leaves this null, and
        /// DisplayDetails then hands null to the panel.
        /// </summary>
        private skExtXPDashboardContainer _currentDashboard = null;
        private INodeAccessor _NodeAccessor;
        private IControllerFactory _ControllerFactory;
        private IContainer components;
        private ContextMenu _cmDashboard;
        private MenuItem _miRefresh;

        public object Current
        {
          get
          {
            return this._currentDashboard;
          }
          set
          {
            this._currentDashboard = value as skExtXPDashboardContainer;
          }
        }

        public INodeAccessor NodeAccessor
        {
          get
          {
            return this._NodeAccessor;
          }
          set
          {
            this._NodeAccessor = value;
          }
        }

        public IControllerFactory ControllerFactory
        {
          get
          {
            return this._ControllerFactory;
          }
          set
          {
            this._ControllerFactory = value;
          }
        }

        /// <summary>
        /// Remains -1 until SetupImages registers the icon.
        /// </summary>
        private int _DashboardImageIndex = -1;

        public DashboardController()
        {
            // InitializeComponent must come first because the next call writes to _miRefresh,
            // which exists only after it; the localized text then replaces the default "Refresh".
            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
          this._miRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
          this._dashboardPanel = new ExtXPDashboardPanel(this);
        }

        public TreeNodeBase Create(object obj)
        {
          skExtXPDashboardContainer dashboard = obj as skExtXPDashboardContainer;
          if (dashboard == null)
            throw new ArgumentException("obj");
          // The node is keyed by the empty-Guid string, so there is one fixed key for the
          // dashboard; the type check above only rejects objects that are not dashboard
          // containers.
          return this.NodeAccessor.CreateNode(Messages.GetString("__dashboard_node__"), Guid.Empty.ToString(), this._DashboardImageIndex, this, obj, this._cmDashboard, FilterState.NotFiltered);
        }

        public void GetAgentStatistics(DataSet ds, int nbLastDay)
        {
          // Each report method fills the caller's DataSet by passing the shared reporting
          // connection, a fixed report name and the caller's limits straight to Report.
          Report.GetAgentStatistics(ReportingConfiguration.ReportingConnection, "urd..rp_agent_statistics", ds, nbLastDay);
        }

        public void GetLastEvent(DataSet ds, int nbEvent)
        {
          Report.GetLastEvent(ReportingConfiguration.ReportingConnection, "velrabex..rp_last_event", ds, nbEvent);
        }

        public void GetSignificantEvent(DataSet ds, int period, int maxEvent)
        {
          Report.GetSignificantEvent(ReportingConfiguration.ReportingConnection, "velrabex..rp_significant_event", ds, period, maxEvent);
        }

        public void GetComputerEvent(DataSet ds, int nbEvent, int nbDay, int nbComputer)
        {
          Report.GetComputerEvent(ReportingConfiguration.ReportingConnection, "velrabex..rp_computer_event", ds, nbEvent, nbDay, nbComputer);
        }

        public Properties GetProperties()
        {
          return null;
        }

        public void RequestNodes(TreeNodeBase parentNode)
        {
        }

        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
          // The panel is swapped in only when something else is shown, so reselecting the node
          // keeps the same control in place.
          if (parentContainer != null && parentContainer.Control != this._dashboardPanel)
            parentContainer.Control = this._dashboardPanel;
          // The panel gets the current dashboard before GenerateReport, so every display rebuilds
          // the report from whatever Current holds at that moment.
          this._dashboardPanel.Object = this._currentDashboard;
          if (parentContainer != null && currentNode.TreeView != null)
          {
            parentContainer.ImageIndex = 113;
            // For example, with PathSeparator "\" and FullPath "Env\Dashboard", the label becomes
            // the localized prefix followed by "\Env\Dashboard".
            parentContainer.Label = Messages.GetString("__g_desc_environmentmanager__") + currentNode.TreeView.PathSeparator + currentNode.FullPath;
          }
          this._dashboardPanel.GenerateReport();
        }

        public void SetupImages(ImageList imageList)
        {
            Type type = this.GetType();
            this._DashboardImageIndex = Utils.AddImage(type, imageList, "dashboard.png");
        }

        private void _miRefresh_Click(object sender, EventArgs e)
        {
          // Refresh is delegated entirely to the node accessor.
          this.NodeAccessor.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
          if (disposing && this.components != null)
            this.components.Dispose();
          base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
          this._cmDashboard = new ContextMenu();
          this._miRefresh = new MenuItem();
          this.SuspendLayout();
          this._cmDashboard.MenuItems.AddRange(new MenuItem[] { this._miRefresh });
          this._miRefresh.Index = 0;
          this._miRefresh.Text = "Refresh";
          this._miRefresh.Click += new EventHandler(this._miRefresh_Click);
          this.AutoScaleDimensions = new SizeF(6f, 13f);
          this.AutoScaleMode = AutoScaleMode.Font;
          this.Name = "DashboardController";
          this.Size = new Size(150, 195);
          this.ResumeLayout(false);
        }
    }
}
