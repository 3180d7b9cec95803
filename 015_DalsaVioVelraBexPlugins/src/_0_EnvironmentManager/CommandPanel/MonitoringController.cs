/*
 * Acts as the environment-manager tree controller for monitoring nodes, handling two alert types,
 * SYSTEM and SOFTWARE, each with its own node label, icon and details panel. Create builds the
 * node and the matching panel. DisplayDetails later picks the panel from the TypeAlert of the
 * object set through Current. The panels call back into RequestCount, RequestAlerts and
 * ExportAlerts, which build a threaded request from the current monitoring object and start it.
 * That means Current must be set before any of these calls. SetupImages must run before Create so
 * the nodes get real icon indexes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    internal class MonitoringController : UserControl, IController
    {
        private skExtXPMonitoring _currentMonitoring = null;
        private INodeAccessor _NodeAccessor;
        private IControllerFactory _ControllerFactory;
        /// <summary>
        /// Each panel field is created only by Create for its alert type, and DisplayDetails uses
        /// it without a null check, so Create must have run for that type first.
        /// </summary>
        private ExtXPMonitoringSystemPanel _monitoringSystemPanel;
        private ExtXPMonitoringSoftwarePanel _monitoringSoftwarePanel;
        private IContainer components;
        private ContextMenu _cmMonitoring;
        private MenuItem _miRefresh;

        public object Current
        {
          get
          {
            return (object) this._currentMonitoring;
          }
          set
          {
            this._currentMonitoring = value as skExtXPMonitoring;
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
        /// Both indexes stay -1 until SetupImages adds the icons.
        /// </summary>
        private int _MonitoringSystemImageIndex = -1;
        private int _MonitoringSoftwareImageIndex = -1;

        public MonitoringController()
        {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
          this._miRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
        }

        public TreeNodeBase Create(object obj)
        {
          skExtXPMonitoring obj1 = obj as skExtXPMonitoring;
          if (obj1 == null)
            throw new ArgumentException("obj");
          // Remains null, and is returned as null, when TypeAlert is neither SYSTEM nor SOFTWARE.
          TreeNodeBase treeNodeBase = (TreeNodeBase) null;
          switch (obj1.TypeAlert)
          {
            case eAlertType.SYSTEM:
              treeNodeBase = this.NodeAccessor.CreateNode(Messages.GetString("__monitoring_system_node__"), "__monitoring_system_node__", this._MonitoringSystemImageIndex, this._MonitoringSystemImageIndex, obj, this._cmMonitoring);
              // Every Create call for this type replaces the panel with a new one, so
              // DisplayDetails shows the panel made by the latest Create.
              this._monitoringSystemPanel = new ExtXPMonitoringSystemPanel(this);
              break;
            case eAlertType.SOFTWARE:
              treeNodeBase = this.NodeAccessor.CreateNode(Messages.GetString("__monitoring_software_node__"), "__monitoring_software_node__", this._MonitoringSoftwareImageIndex, this._MonitoringSoftwareImageIndex, obj, this._cmMonitoring);
              this._monitoringSoftwarePanel = new ExtXPMonitoringSoftwarePanel(this);
              break;
          }
          return treeNodeBase;
        }

        public void RequestNodes(TreeNodeBase parentNode)
        {
        }

        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
          // The label is only set when both a container and an attached tree view exist, since
          // FullPath and PathSeparator come from the tree.
          if (parentContainer != null && currentNode.TreeView != null)
          {
            parentContainer.ImageIndex = 114;
            parentContainer.Label = Messages.GetString("__g_desc_environmentmanager__") + currentNode.TreeView.PathSeparator + currentNode.FullPath;
          }
          // The branch follows the object set through Current, not the node passed in, so Current
          // must be non-null and match the node being shown.
          switch (this._currentMonitoring.TypeAlert)
          {
            case eAlertType.SYSTEM:
              if (parentContainer != null && parentContainer.Control != this._monitoringSystemPanel)
                parentContainer.Control = (Control) this._monitoringSystemPanel;
              // UpdatePanel runs even when no container is given, refreshing the panel's data in
              // place.
              this._monitoringSystemPanel.UpdatePanel();
              break;
            case eAlertType.SOFTWARE:
              if (parentContainer != null && parentContainer.Control != this._monitoringSoftwarePanel)
                parentContainer.Control = (Control) this._monitoringSoftwarePanel;
              this._monitoringSoftwarePanel.UpdatePanel();
              break;
          }
        }

        public void SetupImages(ImageList imageList)
        {
            Type type = this.GetType();
            this._MonitoringSystemImageIndex = Utils.AddImage(type, imageList, "system.png");
            this._MonitoringSoftwareImageIndex = Utils.AddImage(type, imageList, "application.png");
        }

        private void _miRefresh_Click(object sender, EventArgs e)
        {
          this.NodeAccessor.Refresh();
        }

        /// <summary>
        /// Builds the base request shared by count, page and export queries. Both handlers must not
        /// be null because their Invoke methods are bound here.
        /// </summary>
        private ExtXPThreadedRequest CreateThreadedRequest(DateTime start, DateTime end, string filter, ThreadedRequest.AlertsReceivedHandler alertReveived, ThreadedRequest.CountReceivedHandler countReceived)
        {
          ExtXPThreadedRequest threadedRequest = new ExtXPThreadedRequest();
          threadedRequest.AlertsReceived += new ThreadedRequest.AlertsReceivedHandler(alertReveived.Invoke);
          threadedRequest.CountReceived += new ThreadedRequest.CountReceivedHandler(countReceived.Invoke);
          // Both bounds go through DateUtils.DateTimeToUnixTime before being stored.
          threadedRequest.Time0 = DateUtils.DateTimeToUnixTime(start);
          threadedRequest.Time1 = DateUtils.DateTimeToUnixTime(end);
          // Host and device filters are always cleared, so narrowing comes only from the filter
          // string.
          threadedRequest.HostsFilter = string.Empty;
          threadedRequest.DeviceIDsFilter = string.Empty;
          // Alert type and table name are read from the current monitoring object, which must
          // already be set.
          threadedRequest.Type = this._currentMonitoring.TypeAlert;
          threadedRequest.TableName = this._currentMonitoring.LogDb;
          threadedRequest.Filter = filter;
          return threadedRequest;
        }

        private ExtXPThreadedRequest CreateThreadedRequest(DateTime start, DateTime end, string filter, int noPage, int realCount, string sortColumnName, bool sortOrderAsc, ThreadedRequest.AlertsReceivedHandler alertReceived, ThreadedRequest.CountReceivedHandler countReceived)
        {
          // Starts from the base request and adds paging and sorting.
          ExtXPThreadedRequest threadedRequest = this.CreateThreadedRequest(start, end, filter, alertReceived, countReceived);
          threadedRequest.NoPage = noPage;
          // The page size is read from the global configuration on every request rather than taken
          // from the caller.
          threadedRequest.NbPerPage = Core.Instance.Configuration.AlertsPerPage;
          threadedRequest.RealCount = realCount;
          threadedRequest.SortColumnName = sortColumnName;
          threadedRequest.SortOrderAsc = sortOrderAsc;
          return threadedRequest;
        }

        public void RequestCount(DateTime start, DateTime end, string filter, ThreadedRequest.AlertsReceivedHandler alertReceived, ThreadedRequest.CountReceivedHandler countReceived)
        {
          // Only the count query is started; results arrive through the handlers.
          this.CreateThreadedRequest(start, end, filter, alertReceived, countReceived).GetCount();
        }

        public void RequestAlerts(int noPage, DateTime start, DateTime end, int realCount, string filter, string sortColumnName, bool sortOrderAsc, ThreadedRequest.AlertsReceivedHandler alertReceived, ThreadedRequest.CountReceivedHandler countReceived)
        {
          this.CreateThreadedRequest(start, end, filter, noPage, realCount, sortColumnName, sortOrderAsc, alertReceived, countReceived).GetAlerts();
        }

        public void ExportAlerts(string filename, DateTime start, DateTime end, int realCount, string filter, string sortColumnName, bool sortOrderAsc, ThreadedRequest.AlertsReceivedHandler alertReceived, ThreadedRequest.CountReceivedHandler countReceived)
        {
          // A null filename starts no request at all.
          if (filename == null)
            return;
          // An export always starts at page 0 and keeps the same range, filter, count and sort as
          // the list view.
          this.CreateThreadedRequest(start, end, filter, 0, realCount, sortColumnName, sortOrderAsc, alertReceived, countReceived).ExportAlert(filename);
        }

        protected override void Dispose(bool disposing)
        {
          if (disposing && this.components != null)
            this.components.Dispose();
          base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
          this._cmMonitoring = new ContextMenu();
          this._miRefresh = new MenuItem();
          this.SuspendLayout();
          this._cmMonitoring.MenuItems.AddRange(new MenuItem[] { this._miRefresh });
          this._miRefresh.Index = 0;
          this._miRefresh.Text = "Refresh";
          this._miRefresh.Click += new EventHandler(this._miRefresh_Click);
          this.AutoScaleDimensions = new SizeF(6f, 13f);
          this.AutoScaleMode = AutoScaleMode.Font;
          this.Name = "MonitoringController";
          this.Size = new Size(150, 208);
          this.ResumeLayout(false);
        }
    }
}
