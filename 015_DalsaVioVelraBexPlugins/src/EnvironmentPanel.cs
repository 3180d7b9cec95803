/*
 * A WinForms user control that shows one environment on three tabs: GPO links, servers, and a
 * parameters tab holding a property grid. Setting CurrentEnvironment feeds the environment into
 * the grid and both child panels, along with the shared permissions. Controller hands the same
 * controller to both child panels. When the grid reports an edit, the handler writes the directory
 * priority back through VelrabexEnvironment and then either logs the error or raises a server
 * resource change notification.
 */
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Controls;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Servers;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.Environment;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins
{
    public class EnvironmentPanel : SkyUserControl
    {
        private DalsaVio._Controls.GroupBox environmentHeader;
        private PropertyGridView propertyGridViewEnvironment;
        private System.Windows.Forms.Panel helperPanel;
        private System.Windows.Forms.Label _labelInfo;
        private System.Windows.Forms.Label _labeldesc;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_Policies;
        private GroupBoxContainer mainGroupBoxContainer;
        private System.Windows.Forms.TabPage tabPage_Servers;
        private System.Windows.Forms.TabPage tabPage_Parameters;
        private DirectoryGpoLinksMainPanel directoryGpoLinksMainPanel;
        private ServersPanel environmentServersPanel;
        private System.ComponentModel.Container components = null;
        private SKControlBorder skControlBorder1;

        #region Properties
        SKEnvironment _currentEnvironment = null;
        public SKEnvironment CurrentEnvironment
        {
            get
            {
                return _currentEnvironment;
            }
            // Permissions go to the GPO links panel first, and the servers panel copies them from
            // there, so these two lines must stay in this order.
            set
            {
                _currentEnvironment = value;

                propertyGridViewEnvironment.Object = _currentEnvironment;
                directoryGpoLinksMainPanel.CurrentPermissions = Instance.Permissions;
                environmentServersPanel.CurrentPermissions = directoryGpoLinksMainPanel.CurrentPermissions;
                directoryGpoLinksMainPanel.LinksTarget = _currentEnvironment;
                environmentServersPanel.ServerTarget = _currentEnvironment;
            }
        }
        /// <summary>
        /// Write-only property; both child panels end up sharing one controller instance.
        /// </summary>
        public EnvironmentController Controller
        {
            set
            {
                directoryGpoLinksMainPanel.Controller = value;
                environmentServersPanel.Controller = value;
            }
        }
        #endregion
        /// <summary>
        /// Localized texts are assigned after InitializeComponent so they replace the "##"
        /// placeholder texts the designer code sets.
        /// </summary>
        public EnvironmentPanel()
        {
            InitializeComponent();
            _labeldesc.Font = Fonts.MediumBold;
            helperPanel.BackColor = Colors.Info;
            environmentHeader.Label = Messages.GetString("__g_column_environment__", true);
            tabPage_Policies.Text = Messages.GetString("__g_gpo_links__", true);
            tabPage_Servers.Text = Messages.GetString("__g_servers__", true);
            tabPage_Parameters.Text = Messages.GetString("parameters", true);

            _labeldesc.Text = Messages.GetString("__g_directory_priority__", true); 
            _labelInfo.Text = Messages.GetString("__g_helper_directory_priority__", true); 

        }
        /// <summary>
        /// Passes the environment with its current DirectoryPriority. On failure it logs the stored
        /// last error with its severity and returns before any notification. Only a successful
        /// write reaches NotifyServerRessourcesChange.
        /// </summary>
        private void propertyGridViewEnvironment_ValueChanged(object Sender, PropertyListViewChangedEventArgs e)
        {
            if (VelrabexEnvironment.SetEnvironmentDirectoryPriority(_currentEnvironment, _currentEnvironment.DirectoryPriority) == false)
            {
                Logger.Instance.LogUserMessage(VelrabexEnvironment.LastErrorMessage, VelrabexEnvironment.LastErrorSeverity);
                return;
            }
            Server.NotifyServerRessourcesChange();
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose and only if it was
        /// created; base disposal always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Nesting is tab control, then parameters page, then group box container, then header
        /// group box; the header holds the filling property grid above a 60-pixel helper border
        /// docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentPanel));
            this.environmentHeader = new DalsaVio._Controls.GroupBox();
            this.propertyGridViewEnvironment = new PropertyGridView();
            this.skControlBorder1 = new SKControlBorder();
            this.helperPanel = new System.Windows.Forms.Panel();
            this._labelInfo = new System.Windows.Forms.Label();
            this._labeldesc = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_Policies = new System.Windows.Forms.TabPage();
            this.directoryGpoLinksMainPanel = new DirectoryGpoLinksMainPanel();
            this.tabPage_Servers = new System.Windows.Forms.TabPage();
            this.environmentServersPanel = new ServersPanel();
            this.tabPage_Parameters = new System.Windows.Forms.TabPage();
            this.mainGroupBoxContainer = new GroupBoxContainer();
            this.environmentHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewEnvironment)).BeginInit();
            this.skControlBorder1.SuspendLayout();
            this.helperPanel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_Policies.SuspendLayout();
            this.tabPage_Servers.SuspendLayout();
            this.tabPage_Parameters.SuspendLayout();
            this.mainGroupBoxContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // environmentHeader
            // 
            this.environmentHeader.Controls.Add(this.propertyGridViewEnvironment);
            this.environmentHeader.Controls.Add(this.skControlBorder1);
            this.environmentHeader.Label = "## Environment";
            this.environmentHeader.Location = new System.Drawing.Point(0, 0);
            this.environmentHeader.Name = "environmentHeader";
            this.environmentHeader.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.environmentHeader.Size = new System.Drawing.Size(864, 513);
            this.environmentHeader.TabIndex = 1;
            // 
            // propertyGridViewEnvironment
            // 
            this.propertyGridViewEnvironment.AutoResizeLastColumn = false;
            this.propertyGridViewEnvironment.BackColor = Colors.Window;
            this.propertyGridViewEnvironment.CanBrowseItem = null;
            this.propertyGridViewEnvironment.Categories = new System.Collections.ArrayList();
            this.propertyGridViewEnvironment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridViewEnvironment.DrawHorizontalGridLines = false;
            this.propertyGridViewEnvironment.Items = new System.Collections.ArrayList();
            this.propertyGridViewEnvironment.Location = new System.Drawing.Point(0, 28);
            this.propertyGridViewEnvironment.Module = -1L;
            this.propertyGridViewEnvironment.Name = "propertyGridViewEnvironment";
            this.propertyGridViewEnvironment.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.propertyGridViewEnvironment.Size = new System.Drawing.Size(864, 425);
            this.propertyGridViewEnvironment.TabIndex = 1;
            this.propertyGridViewEnvironment.TextBoxLimit = 1024;
            this.propertyGridViewEnvironment.ValueChanged += new PropertyListViewChangedDelegate(this.propertyGridViewEnvironment_ValueChanged);
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.helperPanel);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 453);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.skControlBorder1.Size = new System.Drawing.Size(864, 60);
            this.skControlBorder1.TabIndex = 3;
            // 
            // helperPanel
            // 
            this.helperPanel.BackColor = Colors.Info;
            this.helperPanel.Controls.Add(this._labelInfo);
            this.helperPanel.Controls.Add(this._labeldesc);
            this.helperPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helperPanel.Location = new System.Drawing.Point(1, 0);
            this.helperPanel.Name = "helperPanel";
            this.helperPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.helperPanel.Size = new System.Drawing.Size(862, 59);
            this.helperPanel.TabIndex = 4;
            // 
            // _labelInfo
            // 
            this._labelInfo.AutoSize = true;
            this._labelInfo.BackColor = System.Drawing.Color.Transparent;
            this._labelInfo.Location = new System.Drawing.Point(40, 23);
            this._labelInfo.Name = "_labelInfo";
            this._labelInfo.Size = new System.Drawing.Size(0, 15);
            this._labelInfo.TabIndex = 2;
            // 
            // _labeldesc
            // 
            this._labeldesc.AutoSize = true;
            this._labeldesc.BackColor = System.Drawing.Color.Transparent;
            this._labeldesc.Location = new System.Drawing.Point(10, 6);
            this._labeldesc.Name = "_labeldesc";
            this._labeldesc.Size = new System.Drawing.Size(0, 15);
            this._labeldesc.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage_Policies);
            this.tabControl1.Controls.Add(this.tabPage_Servers);
            this.tabControl1.Controls.Add(this.tabPage_Parameters);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(882, 551);
            this.tabControl1.TabIndex = 5;
            this.tabControl1.TabStop = false;
            // 
            // tabPage_Policies
            // 
            this.tabPage_Policies.Controls.Add(this.directoryGpoLinksMainPanel);
            this.tabPage_Policies.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Policies.Name = "tabPage_Policies";
            this.tabPage_Policies.Size = new System.Drawing.Size(874, 523);
            this.tabPage_Policies.TabIndex = 0;
            this.tabPage_Policies.Text = "##Policies";
            this.tabPage_Policies.UseVisualStyleBackColor = true;
            // 
            // directoryGpoLinksMainPanel
            // 
            this.directoryGpoLinksMainPanel.BackColor = System.Drawing.Color.Transparent;
            this.directoryGpoLinksMainPanel.Controller = null;
            this.directoryGpoLinksMainPanel.CurrentPermissions = null;
            this.directoryGpoLinksMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.directoryGpoLinksMainPanel.LinksTarget = null;
            this.directoryGpoLinksMainPanel.Location = new System.Drawing.Point(0, 0);
            this.directoryGpoLinksMainPanel.Name = "directoryGpoLinksMainPanel";
            this.directoryGpoLinksMainPanel.Size = new System.Drawing.Size(874, 523);
            this.directoryGpoLinksMainPanel.TabIndex = 0;
            // 
            // tabPage_Servers
            // 
            this.tabPage_Servers.Controls.Add(this.environmentServersPanel);
            this.tabPage_Servers.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Servers.Name = "tabPage_Servers";
            this.tabPage_Servers.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Servers.Size = new System.Drawing.Size(874, 523);
            this.tabPage_Servers.TabIndex = 1;
            this.tabPage_Servers.Text = "##Servers";
            this.tabPage_Servers.UseVisualStyleBackColor = true;
            // 
            // environmentServersPanel
            // 
            this.environmentServersPanel.BackColor = System.Drawing.Color.Transparent;
            this.environmentServersPanel.CurrentPermissions = null;
            this.environmentServersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.environmentServersPanel.Location = new System.Drawing.Point(3, 3);
            this.environmentServersPanel.Name = "environmentServersPanel";
            this.environmentServersPanel.ServerTarget = null;
            this.environmentServersPanel.Size = new System.Drawing.Size(868, 517);
            this.environmentServersPanel.TabIndex = 0;
            // 
            // tabPage_Parameters
            // 
            this.tabPage_Parameters.Controls.Add(this.mainGroupBoxContainer);
            this.tabPage_Parameters.Location = new System.Drawing.Point(4, 24);
            this.tabPage_Parameters.Name = "tabPage_Parameters";
            this.tabPage_Parameters.Padding = new System.Windows.Forms.Padding(5);
            this.tabPage_Parameters.Size = new System.Drawing.Size(874, 523);
            this.tabPage_Parameters.TabIndex = 2;
            this.tabPage_Parameters.Text = "##Parameters";
            this.tabPage_Parameters.UseVisualStyleBackColor = true;
            // 
            // mainGroupBoxContainer
            // 
            this.mainGroupBoxContainer.Controls.Add(this.environmentHeader);
            this.mainGroupBoxContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.environmentHeader});
            this.mainGroupBoxContainer.Location = new System.Drawing.Point(5, 5);
            this.mainGroupBoxContainer.Name = "mainGroupBoxContainer";
            this.mainGroupBoxContainer.Size = new System.Drawing.Size(864, 513);
            this.mainGroupBoxContainer.TabIndex = 6;
            // 
            // EnvironmentPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tabControl1);
            this.Name = "EnvironmentPanel";
            this.Size = new System.Drawing.Size(880, 550);
            this.environmentHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridViewEnvironment)).EndInit();
            this.skControlBorder1.ResumeLayout(false);
            this.helperPanel.ResumeLayout(false);
            this.helperPanel.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage_Policies.ResumeLayout(false);
            this.tabPage_Servers.ResumeLayout(false);
            this.tabPage_Parameters.ResumeLayout(false);
            this.mainGroupBoxContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
