/*
 * A user control for editing agent configurations. The left side holds a batch list editor of the
 * domain's configurations. The right side shows a property grid for the selected statement and a
 * name/IP server list with a toolbar. ParentDomain stores the domain, binds its Configurations to
 * the batch editor and rebuilds TypeCore's shared configuration list. The batch editor's
 * RefreshBatch event drives the CurrentStatement setter, and AddEvent pre-fills a new
 * configuration's servers. The toolbar handlers change the current configuration's ServersList and
 * redraw the list view, passing any exception to Logger.Instance.ShowException.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections;
using System.Resources;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins;
using DalsaVio._Utils;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
	public class ConfigurationEditorMainPanel : System.Windows.Forms.UserControl
	{
        private DalsaVio._Controls.SplitterPanel splitterPanel1;
        private BatchListEditorPanel _configurationEditor;
        private System.ComponentModel.Container components;
        private DalsaVio._Controls.StaticImageList staticImageList1;
        private System.Windows.Forms.Panel panel1;
        private DalsaVio._Controls.PropertyGridView propertyGridView1;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel2;
        private DalsaVio._Controls.ToolBarEx toolBarEx1;
        private DalsaVio._Controls.PropertyListView propertyListView1;
        private System.Windows.Forms.Panel panel3;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
        private DalsaVio._Controls.GroupBox groupBox3;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdd;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonUp;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonDown;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExID;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExAlias;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonFillUp;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonFillDown;

        /// <summary>
        /// Statement last reported by the batch editor through RefreshBatch; it may be null or a
        /// statement that is not an AgentConfiguration.
        /// </summary>
        skStatement _CurrentStatement;        
        /// <summary>
        /// Typed view of the current statement, null when nothing is selected or the statement is
        /// another type; the add and remove handlers check for null before using it.
        /// </summary>
        AgentConfiguration _Conf { get { return _CurrentStatement as AgentConfiguration; } }
        /// <summary>
        /// Set by ParentDomain; AddEvent uses it only when it is an skEnvironment.
        /// </summary>
        skDomain _ParentDomain;

        [Browsable(false)]
        skStatement CurrentStatement
        {
            get { return _CurrentStatement; }
            set
            {
                // The grid's Module is refreshed from the licence access on every assignment,
                // before the new object is bound to the grid.
                propertyGridView1.Module = (long)TypeCore.Instance.GetPermitLicenceAccess();

                _CurrentStatement = value;
                propertyGridView1.Object = _CurrentStatement;

                AgentConfiguration c = _CurrentStatement as AgentConfiguration;

                // A statement that is not an AgentConfiguration still gets a grid, but the server
                // list is emptied through ShowNetwork(null).
                if (c != null)
                {
                    ShowNetwork(c.ServersList);
                }
                else
                {
                    ShowNetwork(null);
                }

                // Only persistent statements are editable; any other DB state locks the grid and
                // the list and disables the toolbar. A locked list also makes the Delete key
                // handler do nothing.
                if (_CurrentStatement != null && _CurrentStatement.DBState == skEntity.eDBState.kPersistent)
                {
                    propertyGridView1.Locked = false;
                    propertyListView1.Locked = false;
                    toolBarEx1.Enabled = true;
                }
                else
                {
                    propertyGridView1.Locked = true;
                    propertyListView1.Locked = true;
                    toolBarEx1.Enabled = false;
                }
            }
        }

        public ConfigurationEditorMainPanel()
        {
            Visible = false;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
			// Runs after InitializeComponent so the localized labels replace the literal labels
			// set by the designer code.
			DalsavioLoadComponent();

			// Tells the batch editor which statement type it manages.
			_configurationEditor.type = typeof(AgentConfiguration);

            // Colors
            try
            {
                groupBoxContainer1._GradientColor1 = Colors._Control;
                groupBoxContainer1._GradientColor2 = Colors._ControlLightLight;
                groupBoxContainer1.Font = Fonts._TitleMediumBold;
                groupBoxContainer1._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
                groupBoxContainer1.RecalculateGradients();

                groupBoxContainer2._GradientColor1 = Colors._Control;
                groupBoxContainer2._GradientColor2 = Colors._ControlLightLight;
                groupBoxContainer2.Font = Fonts._TitleMediumBold;
                groupBoxContainer2._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
                groupBoxContainer2.RecalculateGradients();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationEditorMainPanel));
            this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
            this.groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox3 = new DalsaVio._Controls.GroupBox();
            this._configurationEditor = new DalsaVio.VelraBex.Plugins.BatchListEditorPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.groupBox2 = new DalsaVio._Controls.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnExAlias = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExID = new DalsaVio._Controls.ListViewColumnEx();
            this.panel3 = new System.Windows.Forms.Panel();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.splitterPanel1.SuspendLayout();
            this.groupBoxContainer2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterPanel1
            // 
            this.splitterPanel1.CommandControl = this.groupBoxContainer2;
            this.splitterPanel1.Controls.Add(this.panel1);
            this.splitterPanel1.Controls.Add(this.groupBoxContainer2);
            this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanel1.Location = new System.Drawing.Point(0, 0);
            this.splitterPanel1.MainControl = this.panel1;
            this.splitterPanel1.Name = "splitterPanel1";
            this.splitterPanel1.Size = new System.Drawing.Size(568, 352);
            this.splitterPanel1.SplitterSize = 3;
            this.splitterPanel1.TabIndex = 0;
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Controls.Add(this.groupBox3);
            this.groupBoxContainer2.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBoxContainer2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer2.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox3});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(276, 352);
            this.groupBoxContainer2.TabIndex = 1;
            this.groupBoxContainer2.Text = "groupBoxContainer2";
            // 
            // groupBox3
            // 
            this.groupBox3.Control = this._configurationEditor;
            this.groupBox3.Controls.Add(this._configurationEditor);
            this.groupBox3.ImageIndex = 211;
            this.groupBox3.Label = "Configurations";
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(276, 352);
            this.groupBox3.TabIndex = 1;
            // 
            // _configurationEditor
            // 
            this._configurationEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._configurationEditor.BatchType = DalsaVio.VelraBex.Plugins.eBatchType.config;
            this._configurationEditor.CommandPanel = null;
            this._configurationEditor.contextMenuTreeView = null;
            this._configurationEditor.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.AgentConfigurationUpdate;
            this._configurationEditor.ImageIndex = 211;
            this._configurationEditor.Label = "Configuration";
            this._configurationEditor.Location = new System.Drawing.Point(3, 25);
            this._configurationEditor.Name = "_configurationEditor";
            this._configurationEditor.Size = new System.Drawing.Size(270, 325);
            this._configurationEditor.statementEditor = null;
            this._configurationEditor.TabIndex = 1;
            this._configurationEditor.AddEvent += new DalsaVio.VelraBex.Plugins.AddViewEventHandler(this._configurationEditor_AddEvent);
            this._configurationEditor.RefreshBatch += new DalsaVio.VelraBex.Plugins.RefreshViewEventHandler(this._configurationEditor_RefreshBatch);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(279, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(289, 352);
            this.panel1.TabIndex = 1;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Controls.Add(this.groupBox2);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1,
            this.groupBox2});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(289, 352);
            this.groupBoxContainer1.TabIndex = 3;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.propertyGridView1;
            this.groupBox1.Controls.Add(this.propertyGridView1);
            this.groupBox1.ImageIndex = 109;
            this.groupBox1.Label = "Configuration";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(289, 176);
            this.groupBox1.TabIndex = 1;
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridView1.AutoScroll = true;
            this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.ImageList = this.staticImageList1;
            this.propertyGridView1.Items = new System.Collections.ArrayList();
            this.propertyGridView1.Location = new System.Drawing.Point(3, 25);
            this.propertyGridView1.Module = ((long)(-1));
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.ShowClassHeader = false;
            this.propertyGridView1.Size = new System.Drawing.Size(283, 149);
            this.propertyGridView1.TabIndex = 2;
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // groupBox2
            // 
            this.groupBox2.Control = this.panel2;
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.ImageIndex = 137;
            this.groupBox2.Label = "Servers";
            this.groupBox2.Location = new System.Drawing.Point(0, 176);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(289, 176);
            this.groupBox2.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.propertyListView1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Location = new System.Drawing.Point(3, 25);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(3);
            this.panel2.Size = new System.Drawing.Size(283, 149);
            this.panel2.TabIndex = 0;
            // 
            // propertyListView1
            // 
            this.propertyListView1.AutoScroll = true;
            this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExAlias,
            this.listViewColumnExID});
            this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView1.ImageList = this.staticImageList1;
            this.propertyListView1.Location = new System.Drawing.Point(3, 26);
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(277, 120);
            this.propertyListView1.TabIndex = 1;
            this.propertyListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListView1_KeyDown);
            // 
            // listViewColumnExAlias
            // 
            this.listViewColumnExAlias.Bounds = new System.Drawing.Rectangle(0, 0, 100, 120);
            this.listViewColumnExAlias.ImageIndex = 204;
            this.listViewColumnExAlias.Text = "Name";
            // 
            // listViewColumnExID
            // 
            this.listViewColumnExID.Bounds = new System.Drawing.Rectangle(100, 0, 200, 120);
            this.listViewColumnExID.ImageIndex = 195;
            this.listViewColumnExID.Text = "IP";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.toolBarEx1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.panel3.Size = new System.Drawing.Size(277, 23);
            this.panel3.TabIndex = 2;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUp,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(277, 20);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.toolBarExButtonAdd.ImageIndex = 21;
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.toolBarExButtonRemove.ImageIndex = 22;
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(38, 0, 17, 19);
            this.toolBarExButtonFillUp.ImageIndex = 220;
            this.toolBarExButtonFillUp.Parent = this.toolBarEx1;
            this.toolBarExButtonFillUp.Click += new EventHandler(this.toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Bounds = new System.Drawing.Rectangle(57, 0, 17, 19);
            this.toolBarExButtonUp.ImageIndex = 25;
            this.toolBarExButtonUp.Parent = this.toolBarEx1;
            this.toolBarExButtonUp.Click += new EventHandler(this.toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(76, 0, 17, 19);
            this.toolBarExButtonDown.ImageIndex = 26;
            this.toolBarExButtonDown.Parent = this.toolBarEx1;
            this.toolBarExButtonDown.Click += new EventHandler(this.toolBarExButtonDown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(95, 0, 17, 19);
            this.toolBarExButtonFillDown.ImageIndex = 221;
            this.toolBarExButtonFillDown.Parent = this.toolBarEx1;
            this.toolBarExButtonFillDown.Click += new EventHandler(this.toolBarExButtonFillDown_Click);
            // 
            // ConfigurationEditorMainPanel
            // 
            this.Controls.Add(this.splitterPanel1);
            this.Name = "ConfigurationEditorMainPanel";
            this.Size = new System.Drawing.Size(568, 352);
            this.splitterPanel1.ResumeLayout(false);
            this.groupBoxContainer2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces the group box labels, column headers and editor label with strings from
		/// Messages.
		/// </summary>
		private void DalsavioLoadComponent()
		{
            groupBox1.Label = Messages.GetString("__g_groupbox_configuration1__");
            groupBox2.Label = Messages.GetString("__g_groupbox_configuration2__");
            groupBox3.Label = Messages.GetString("__g_groupbox_configuration3__");

            listViewColumnExAlias.Text = Messages.GetString("__g_column_name__");
            listViewColumnExID.Text = Messages.GetString("__g_column_ip__");

            _configurationEditor.Label = Messages.GetString("__g_desc_configurationeditor__");

		}

		/// <summary>
		/// Stores the domain before rebuilding, so a later AddEvent sees the new parent; exceptions
		/// are logged, not rethrown.
		/// </summary>
		public void ParentDomain(skDomain domain, skPool pool)
		{
			try
			{
				_ParentDomain = domain;

                UpdateConfigurations(_ParentDomain, pool);
			}
			catch(Exception e)
			{
				Logger.Instance.ShowException(e);
			}

		}

		/// <summary>
		/// A null domain returns at once and leaves the previous collection bound. Otherwise the
		/// editor gets the domain's collection, and the shared TypeCore.Instance.Configurations is
		/// cloned from it. The pool's configurations are concatenated only when the domain is an
		/// skEnvironment and a pool is given. The result is then sorted.
		/// </summary>
		private void UpdateConfigurations(skDomain domain, skPool pool)
		{
			try 
			{
				if(domain == null)
					return;

				_configurationEditor.CurrentCollection = domain.Configurations;
				_configurationEditor.ParentDomain = domain;

				TypeCore.Instance.Configurations.CloneFrom(domain.Configurations);

				if(domain is skEnvironment && pool != null)
				{
					TypeCore.Instance.Configurations.Concat(pool.Configurations);
				}
				TypeCore.Instance.Configurations.Sort();
			}
			catch(Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}

		/// <summary>
		/// Every refresh from the batch editor goes through the CurrentStatement setter, which
		/// rebinds the grid, the server list and the lock state.
		/// </summary>
		private void _configurationEditor_RefreshBatch(skStatementCollection collection, skStatement currentStatement, Control editor, ContextMenu menu, object sender)
        {
            try
            {
                CurrentStatement = currentStatement;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
		}

        /// <summary>
        /// Fills a newly added AgentConfiguration with one identifier per master followed by that
        /// master's slaves. For example, masters M1 with slave S1 and M2 with slave S2 give the
        /// order M1, S1, M2, S2. Each identifier gets a new HostCollection built from the WAN IP
        /// address. Nothing happens unless the parent domain is an skEnvironment.
        /// </summary>
        private void _configurationEditor_AddEvent(skStatement currentStatement)
        {
            try
            {
                AgentConfiguration c = currentStatement as AgentConfiguration;
                skEnvironment env = _ParentDomain as skEnvironment;

                if (c != null && env != null)
                {
                    foreach (skMaster m in env.Masters)
                    {
                        NetworkIdentifier id = new NetworkIdentifier();
                        id.IPAddress = new HostCollection(m.WanServerNetworkConfiguration.IPAddress);
                        id.Name = m.Name;
                        c.ServersList.Add(id);

                        foreach (skServer s in m.Slaves)
                        {
                            NetworkIdentifier idSlave = new NetworkIdentifier();
                            idSlave.IPAddress = new HostCollection(s.WanServerNetworkConfiguration.IPAddress);
                            idSlave.Name = s.Name;
                            c.ServersList.Add(idSlave);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

		/// <summary>
		/// Opens the host editor on the new identifier's IPAddress collection; any result other
		/// than OK returns before anything is stored or shown.
		/// </summary>
		private void toolBarExButtonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				NetworkIdentifier id = new NetworkIdentifier();
				using(HostCollectionEditor host = new HostCollectionEditor(id.IPAddress, eAddressType.kAddress, eAddressType.kAddress))
				{
					host.strIPAddress = Messages.GetString("IP Address:");
					if(host.ShowDialog(this) != DialogResult.OK)
						return;
				}
				if(_Conf != null)
						_Conf.ServersList.Add(id);
				
				// BeginInit and EndRefresh bracket the new line, as in ShowNetwork.
				propertyListView1.BeginInit();
                AddLine(id);
				propertyListView1.EndRefresh();
				
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

        /// <summary>
        /// Builds a two-cell line for the identifier by passing the list's Lines collection and the
        /// identifier to the constructor; the line is not added anywhere else here. The cells read
        /// the "Name" and "IPAddressSimple" properties, in the same order as the Name and IP
        /// columns.
        /// </summary>
        private void AddLine(NetworkIdentifier id)
        {
            try
            {
                ListViewLineEx line = new ListViewLineEx(2, propertyListView1.Lines, id);

                line.Items.Add(new ListViewItemEx("Name", eItemInfo.kFlat));
                line.Items.Add(new ListViewItemEx("IPAddressSimple", eItemInfo.kFlat));
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

		/// <summary>
		/// Clears both the lines and the selection before refilling, so stale selected lines cannot
		/// outlive a rebuild; a null collection leaves the list empty.
		/// </summary>
		void ShowNetwork(NetworkIdentifierCollection nets)
		{
			try
			{
				propertyListView1.Lines.Clear();
                propertyListView1.SelectedLines.Clear();

				propertyListView1.BeginInit();
					
				if(nets != null)
				{
					foreach(NetworkIdentifier n in nets)
                    {
                        AddLine(n);
					}
				}
				propertyListView1.EndRefresh();
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Returns without change when there is no AgentConfiguration, no selected line, or the
		/// user answers No. Each selected line's Tag is removed from ServersList, then the whole
		/// view is rebuilt from the list rather than editing lines one by one.
		/// </summary>
		private void toolBarExButtonRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				AgentConfiguration conf = _Conf;
				if(conf == null)
					return;

				ListViewLineCollectionEx lines = propertyListView1.SelectedLines;

				if(lines.Count <= 0 || MessageBoxes.ShowQuestionYesNo(this, "Remove selected item(s) ?") == DialogResult.No)
					return;

				foreach(ListViewLineEx line in lines)
				{
					NetworkIdentifier id = line.Tag as NetworkIdentifier;
					conf.ServersList.Remove(id);
				}
				
				ShowNetwork(conf.ServersList);

			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// The Delete key reuses the remove handler with null arguments, and is ignored while the
		/// list is locked for a statement that is not persistent.
		/// </summary>
		private void propertyListView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if(propertyListView1.Locked)
					return;
				
				if(e.KeyData == Keys.Delete)
				{
					toolBarExButtonRemove_Click(null, null);
				}
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Hands the configuration's server list to the list view's MoveUp, so the same list backs
		/// both the view and the move.
		/// </summary>
		private void toolBarExButtonUp_Click(object sender, System.EventArgs e)
		{
			try
			{
                propertyListView1.MoveUp(_Conf.ServersList);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Same as the up handler, using MoveDown on the configuration's server list.
		/// </summary>
		private void toolBarExButtonDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				propertyListView1.MoveDown(_Conf.ServersList);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Hands the configuration's server list to the list view's FillUp.
		/// </summary>
		private void toolBarExButtonFillUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				propertyListView1.FillUp(_Conf.ServersList);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Hands the configuration's server list to the list view's FillDown.
		/// </summary>
		private void toolBarExButtonFillDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				propertyListView1.FillDown(_Conf.ServersList);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
	}
}
