/*
 * Shows the networks of one entity in two lists, unassigned above and assigned with a rank below,
 * and lets the user move networks between them and reorder the assigned ones. Each network
 * property getter reads fresh data from the database for the current parent entity, so every list
 * refresh reflects the stored state. Assign and unassign write through NetworkStoredProcedures,
 * record a diff tree with SkyDiff, rebuild both lists, then call UpdateRanks with the assigned
 * list view. The reorder buttons first check that the assigned list view still matches the
 * database. They then move the selected line, call UpdateRanks, rebuild the assigned list and
 * reselect the moved line. UpdateNetworks must run first, because every query is scoped by the
 * parent set there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// User control holding two ListViewEx lists inside collapsible group boxes, with toolbars for
    /// assigning and ordering.
    /// </summary>
    public class AgentAssignerPanel : UserControl
    {
        /// <summary>
        /// Entity whose networks are shown; every database call in this class passes it.
        /// </summary>
        private skEntity _skparent;
        /// <summary>
        /// Overwritten by every read of UnassignedNetworks, so it only holds the latest query
        /// result.
        /// </summary>
        private NetworkCollection _unassignedNetworks;
        /// <summary>
        /// Overwritten by every read of AssignedNetworks, so it only holds the latest query result.
        /// </summary>
        private NetworkCollection _assignedNetworks;


        /// <summary>
        /// InitializeComponent must run first because it creates the group boxes whose labels are
        /// set next. The designer's label keys are then replaced with localized text.
        /// </summary>
        public AgentAssignerPanel()
        {
            this.InitializeComponent();
            this.groupBox2.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_assignednetworks__");
            this.groupBox1.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_unassignednetworks__");
        }

        /// <summary>
        /// Entry point that binds the panel to an entity. The parent is stored before the lists are
        /// rebuilt because both network getters query by it. Rank errors are shown to the user
        /// instead of being thrown.
        /// </summary>
        public void UpdateNetworks(skEntity parent)
        {
            this.skParent = parent;

            this.UpdateListViews();

            try
            {
                NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        #region Private Methods

        /// <summary>
        /// Tells whether the displayed lines still match a freshly queried collection, matching
        /// line i to network i by name.
        /// </summary>
        private bool CompareLists(ListViewLineCollectionEx lines, NetworkCollection networks)
        {
            // A count mismatch returns early, which also keeps the loop from indexing past the end
            // of either list.
            if (lines.Count != networks.Count) return false;
            for (int i = 0; i < lines.Count; i++)
            {
                // Reads the second item, since AddLine puts the rank item first in the assigned
                // list that this is called with.
                if (lines[i].Items[1].ToString() != ((skNetwork)networks[i]).Name) return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the unassigned list from a new database query; clearing the selection keeps it
        /// from pointing at lines that no longer exist.
        /// </summary>
        private void UpdateListView1()
        {
            try
            {
                this.propertyListView1.Lines.Clear();
                this.propertyListView1.SelectedLines.Clear();
                this.propertyListView1.BeginInit();
                foreach (skNetwork skNetwork in this.UnassignedNetworks)
                {
                    this.AddLine(this.propertyListView1, skNetwork, -1);
                }
                this.propertyListView1.EndRefresh();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// Rebuilds the assigned list in query order, numbering lines from 1. For example, three
        /// networks get ranks 1, 2 and 3.
        /// </summary>
        private void UpdateListView2()
        {
            try
            {
                this.propertyListView2.Lines.Clear();
                this.propertyListView2.SelectedLines.Clear();
                this.propertyListView2.BeginInit();
                int rank = 1;
                foreach (skNetwork skNetwork in this.AssignedNetworks)
                {
                    this.AddLine(this.propertyListView2, skNetwork, rank);
                    rank++;
                }
                this.propertyListView2.EndRefresh();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// Refreshes both lists, since an assignment change moves a network from one to the other.
        /// </summary>
        private void UpdateListViews()
        {
            this.UpdateListView1();
            this.UpdateListView2();
        }

        /// <summary>
        /// Builds one line tagged with its network; later handlers read the network back from
        /// line.Tag. A rank of -1 means no rank column, giving a one-item line for the unassigned
        /// list and a two-item line for the assigned list.
        /// </summary>
        private void AddLine(ListViewEx propertyListView, skNetwork network, int rank)
        {
            try
            {
                ListViewLineEx line;
                if (rank != -1)
                {
                    // Two items here match the two columns (rank, then name) that the designer
                    // gives propertyListView2.
                    line = new ListViewLineEx(2, propertyListView.Lines, network);
                    ListViewItemEx item = new ListViewItemEx(rank.ToString(), eItemInfo.normal);
                    line.Items.Add(item);
                }
                else
                {
                    line = new ListViewLineEx(1, propertyListView.Lines, network);
                }

                ListViewItemEx item2 = new ListViewItemEx("Name", eItemInfo.computer_name);
                line.Items.Add(item2);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        #region Assign & Unassign

        /// <summary>
        /// Assigns every selected unassigned network and records one diff child per network under a
        /// single root.
        /// </summary>
        private void Assign()
        {
            // Stops only when there is neither a selected index nor any selected line.
            if (this.propertyListView1.SelectedIndex == -1 && this.propertyListView1.SelectedLines.Count <= 0) return;
            try
            {
                SkyDiffItem root = new SkyDiffItem("AssignedNetworks");
                foreach (ListViewLineEx line in this.propertyListView1.SelectedLines)
                {
                    skNetwork network = line.Tag as skNetwork;
                    SkyDiffItem diffitem = new SkyDiffItem(Messages.GetString("__diff_net_assignement__"), SkyDiffItem.eActionType.modified);
                    root.Children.Add(diffitem);
                    SkyDiffItem diffsub = new SkyDiffItem(network.Name, SkyDiffItem.eActionType.modified);
                    diffsub.OldValue = Messages.GetString("__diff_unassigned__");
                    diffsub.NewValue = Messages.GetString("__diff_assigned__");
                    diffitem.Children.Add(diffsub);
                    // The lines are not refreshed inside the loop, so every network in one
                    // multi-selection gets the same count value. For example, with 3 assigned and
                    // 2 selected, both receive 3.
                    NetworkStoredProcedures.AssignNetwork(Instance.databaseConnection, this.skParent, network, this.propertyListView2.Lines.Count);
                }

                // Refreshed before calling UpdateRanks so that the assigned list view passed to it
                // already holds the newly assigned networks.
                this.UpdateListViews();
                SkyDiff.PushDiffInDataBase(skParent.Name, "UP", "GA", SkyDiff.GetDiffData(root));

                NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// Mirrors Assign for the assigned list, with old and new values swapped in the diff.
        /// </summary>
        private void Unassign()
        {
            if (this.propertyListView2.SelectedIndex == -1 && this.propertyListView2.SelectedLines.Count <= 0) return;
            try
            {
                SkyDiffItem root = new SkyDiffItem("UnassignedNetworks");
                foreach (ListViewLineEx line in this.propertyListView2.SelectedLines)
                {
                    skNetwork network = line.Tag as skNetwork;
                    SkyDiffItem diffitem = new SkyDiffItem(Messages.GetString("__diff_net_assignement__"), SkyDiffItem.eActionType.modified);
                    root.Children.Add(diffitem);                    
                    SkyDiffItem diffsub = new SkyDiffItem(network.Name, SkyDiffItem.eActionType.modified);
                    diffsub.OldValue = Messages.GetString("__diff_assigned__");
                    diffsub.NewValue = Messages.GetString("__diff_unassigned__");
                    diffitem.Children.Add(diffsub);                    
                    // Unlike assigning, no position is passed; the remaining order is written
                    // afterwards by UpdateRanks.
                    NetworkStoredProcedures.UnassignNetwork(Instance.databaseConnection, this.skParent, network);
                }
                
                this.UpdateListViews();
                SkyDiff.PushDiffInDataBase(skParent.Name, "UP", "GA", SkyDiff.GetDiffData(root));

                NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        #endregion

        #endregion
        #region Private Events

        private void assignButton_Click(object sender, EventArgs e)
        {
            this.Assign();
        }

        private void unassignButton_Click(object sender, EventArgs e)
        {
            this.Unassign();
        }

        #region Order

        /// <summary>
        /// Moves the selected assigned network one place up, saves the order and keeps it selected.
        /// </summary>
        private void networkUp_Click(object sender, EventArgs e)
        {
            try
            {
                int backindex = this.propertyListView2.SelectedIndex;
                // Drops a selection that points past the current line count to -1, so the check
                // below rejects it.
                this.propertyListView2.SelectedIndex = (this.propertyListView2.Lines.Count > backindex) ? backindex : -1;

                // Needs a selected line with another line above it.
                if (this.propertyListView2.SelectedIndex != -1 && (this.propertyListView2.SelectedIndex - 1) >= 0)
                {
                    // Rebuilds the lists if they no longer match the database, so the move applies
                    // to current data.
                    if (!CompareLists(this.propertyListView2.Lines, this.AssignedNetworks))
                    {
                        this.UpdateListViews();
                    }

                    // The AssignedNetworks getter runs a new query here, so MoveUp receives a
                    // fresh collection.
                    this.propertyListView2.MoveUp(this.AssignedNetworks);
                    NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);

                    this.UpdateListView2();
                    // Follows the moved line, e.g. a selection at index 2 ends at index 1.
                    this.propertyListView2.SelectedIndex = backindex - 1;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// Moves the selected network to the first place; a selection already at index 0 is
        /// ignored.
        /// </summary>
        private void networkTop_Click(object sender, EventArgs e)
        {
            try
            {
                int backindex = this.propertyListView2.SelectedIndex;
                this.propertyListView2.SelectedIndex = (this.propertyListView2.Lines.Count > backindex) ? backindex : -1;

                if (this.propertyListView2.SelectedIndex != -1 && this.propertyListView2.SelectedIndex != 0)
                {
                    if (!CompareLists(this.propertyListView2.Lines, this.AssignedNetworks))
                    {
                        this.UpdateListViews();
                    }

                    // After the move, UpdateRanks saves the order shown in the list view, and the
                    // list is then rebuilt from the database.
                    this.propertyListView2.FillUp(this.AssignedNetworks);
                    NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);

                    this.UpdateListView2();
                    this.propertyListView2.SelectedIndex = 0;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// Moves the selected network one place down; it needs a line below the selection.
        /// </summary>
        private void networkDown_Click(object sender, EventArgs e)
        {
            try
            {
                int backindex = this.propertyListView2.SelectedIndex;
                this.propertyListView2.SelectedIndex = (this.propertyListView2.Lines.Count > backindex) ? backindex : -1;

                if (this.propertyListView2.SelectedIndex != -1 && (this.propertyListView2.SelectedIndex + 1) < this.propertyListView2.Lines.Count)
                {
                    if (!CompareLists(this.propertyListView2.Lines, this.AssignedNetworks))
                    {
                        this.UpdateListViews();
                    }

                    this.propertyListView2.MoveDown(this.AssignedNetworks);
                    NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);

                    this.UpdateListView2();
                    // Follows the moved line, e.g. a selection at index 1 ends at index 2.
                    this.propertyListView2.SelectedIndex = backindex + 1;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// Moves the selected network to the last place; a selection already on the last line is
        /// ignored.
        /// </summary>
        private void networkBottom_Click(object sender, EventArgs e)
        {
            try
            {
                int backindex = this.propertyListView2.SelectedIndex;
                this.propertyListView2.SelectedIndex = (this.propertyListView2.Lines.Count > backindex) ? backindex : -1;

                if (this.propertyListView2.SelectedIndex != -1 && this.propertyListView2.SelectedIndex != (this.propertyListView2.Lines.Count - 1))
                {
                    if (!CompareLists(this.propertyListView2.Lines, this.AssignedNetworks))
                    {
                        this.UpdateListViews();
                    }

                    this.propertyListView2.FillDown(this.AssignedNetworks);
                    NetworkStoredProcedures.UpdateRanks(Instance.databaseConnection, this.skParent, this.propertyListView2);

                    this.UpdateListView2();
                    // Reselects the last line, which now holds the moved network.
                    this.propertyListView2.SelectedIndex = this.propertyListView2.Lines.Count - 1;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        #endregion
        #region DoubleClick

        /// <summary>
        /// Double-clicking the unassigned list assigns its selection.
        /// </summary>
        private void propertyListView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Assign();
        }

        /// <summary>
        /// Double-clicking the assigned list unassigns its selection.
        /// </summary>
        private void propertyListView2_DoubleClick(object sender, EventArgs e)
        {
            this.Unassign();
        }

        #endregion
        #region Clicks

        /// <summary>
        /// When zero or one line is selected, a click re-syncs the lists with the database. The
        /// lists are only rebuilt if the assigned list no longer matches, and the old index is
        /// restored if it still exists.
        /// </summary>
        private void propertyListView2_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.propertyListView2.SelectedLines.Count <= 1)
                {
                    int backindex = this.propertyListView2.SelectedIndex;
                    if (CompareLists(this.propertyListView2.Lines, this.AssignedNetworks)) return;

                    this.UpdateListViews();
                    this.propertyListView2.SelectedIndex = (this.propertyListView2.Lines.Count > backindex) ? backindex : -1;
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        /// <summary>
        /// With exactly one line selected, a click reloads both lists and reselects the same index
        /// position in the unassigned list.
        /// </summary>
        private void propertyListView1_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.propertyListView1.SelectedLines.Count == 1)
                {
                    int backindex = this.propertyListView1.SelectedIndices[0];

                    this.UpdateListViews();
                    this.propertyListView1.SetSelection(backindex);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
            }
        }

        #endregion

        #endregion
        #region Public Properties

        /// <summary>
        /// Must be set before either network property is read, since both query by it.
        /// </summary>
        public skEntity skParent
        {
            get { return this._skparent; }
            set { this._skparent = value; }
        }

        /// <summary>
        /// Each read runs a database query for networks flagged as unassigned. A successful read
        /// overwrites any value set through the setter.
        /// </summary>
        public NetworkCollection UnassignedNetworks
        {
            get
            {
                try
                {
                    NetworkStoredProcedures.GetNetworks(Instance.databaseConnection, this.skParent, false, out this._unassignedNetworks);
                }
                catch (Exception exception)
                {
                    Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
                }
                return this._unassignedNetworks;
            }
            set { this._unassignedNetworks = value; }
        }

        /// <summary>
        /// Each read runs a database query for networks flagged as assigned.
        /// </summary>
        public NetworkCollection AssignedNetworks
        {
            get
            {
                try
                {
                    NetworkStoredProcedures.GetNetworks(Instance.databaseConnection, this.skParent, true, out this._assignedNetworks);
                }
                catch (Exception exception)
                {
                    Logger.Instance.ShowException(exception, Logger.eLogMode.logUser);
                }
                return this._assignedNetworks;
            }
            set { this._assignedNetworks = value; }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer container released in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DalsaVio._Controls.GroupBox groupBox2;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private Panel panel1;
        private ToolBarEx toolBarEx1;
        private Panel panel2;
        private ToolBarEx toolBarEx2;
        /// <summary>
        /// Unassigned networks, one column per line.
        /// </summary>
        private ListViewEx propertyListView1;
        /// <summary>
        /// The four reorder buttons sit on toolBarEx2 at the top of the assigned-networks box.
        /// </summary>
        private ToolBarExButton networkUp;
        private ToolBarExButton networkTop;
        private ToolBarExButton networkDown;
        private StaticImageList staticImageList1;
        /// <summary>
        /// The unassign button is a local in InitializeComponent; both buttons sit on the toolbar
        /// under the unassigned list.
        /// </summary>
        private ToolBarExButton assignButton;
        private ToolBarExButton networkBottom;
        /// <summary>
        /// Assigned networks, with rank and name columns.
        /// </summary>
        private ListViewEx propertyListView2;
        private ListViewColumnEx listViewColumnEx2;
        private ListViewColumnEx listViewColumnEx3;
        private ListViewColumnEx listViewColumnEx1;

        /// <summary>
        /// Standard dispose pattern; the designer container is released only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: two stacked group boxes in a container, each holding a panel with a
        /// list view and a toolbar. The toolbar buttons, clicks and double-clicks are wired to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.assignButton = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.groupBox2 = new DalsaVio._Controls.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.propertyListView2 = new DalsaVio._Controls.ListViewEx();
            this.toolBarEx2 = new DalsaVio._Controls.ToolBarEx();
            this.networkTop = new DalsaVio._Controls.ToolBarExButton();
            this.networkUp = new DalsaVio._Controls.ToolBarExButton();
            this.networkDown = new DalsaVio._Controls.ToolBarExButton();
            this.networkBottom = new DalsaVio._Controls.ToolBarExButton();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.propertyListView1 = new DalsaVio._Controls.ListViewEx();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.listViewColumnEx2 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx3 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx1 = new DalsaVio._Controls.ListViewColumnEx();
            DalsaVio._Controls.ToolBarExButton toolBarExButton1 = new DalsaVio._Controls.ToolBarExButton();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.groupBoxContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarExButton1
            // 
            toolBarExButton1.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            toolBarExButton1.ImageIndex = 25;
            toolBarExButton1.Parent = this.toolBarEx1;
            toolBarExButton1.Click += new System.EventHandler(this.unassignButton_Click);
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            toolBarExButton1,
            this.assignButton});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 171);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(580, 20);
            this.toolBarEx1.TabIndex = 1;
            // 
            // assignButton
            // 
            this.assignButton.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.assignButton.ImageIndex = 26;
            this.assignButton.Parent = this.toolBarEx1;
            this.assignButton.Click += new System.EventHandler(this.assignButton_Click);
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // groupBox2
            // 
            this.groupBox2.Control = this.panel2;
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.ImageIndex = 149;
            this.groupBox2.Label = "__g_groupbox_assignednetworks__";
            this.groupBox2.Location = new System.Drawing.Point(0, 218);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(586, 218);
            this.groupBox2.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.propertyListView2);
            this.panel2.Controls.Add(this.toolBarEx2);
            this.panel2.Location = new System.Drawing.Point(3, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(580, 191);
            this.panel2.TabIndex = 0;
            // 
            // propertyListView2
            // 
            this.propertyListView2.AutoScroll = true;
            this.propertyListView2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyListView2.ColumnHeaderHeight = 0;
            this.propertyListView2.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnEx2,
            this.listViewColumnEx3});
            this.propertyListView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView2.ImageList = this.staticImageList1;
            this.propertyListView2.Location = new System.Drawing.Point(0, 20);
            this.propertyListView2.Name = "propertyListView2";
            this.propertyListView2.Size = new System.Drawing.Size(580, 171);
            this.propertyListView2.TabIndex = 2;
            this.propertyListView2.DoubleClick += new System.EventHandler(this.propertyListView2_DoubleClick);
            this.propertyListView2.Click += new System.EventHandler(this.propertyListView2_Click);
            // 
            // toolBarEx2
            // 
            this.toolBarEx2.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.networkTop,
            this.networkUp,
            this.networkDown,
            this.networkBottom});
            this.toolBarEx2.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarEx2.ImageList = this.staticImageList1;
            this.toolBarEx2.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx2.Name = "toolBarEx2";
            this.toolBarEx2.Size = new System.Drawing.Size(580, 20);
            this.toolBarEx2.TabIndex = 0;
            // 
            // networkTop
            // 
            this.networkTop.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.networkTop.ImageIndex = 220;
            this.networkTop.Parent = this.toolBarEx2;
            this.networkTop.Click += new System.EventHandler(this.networkTop_Click);
            // 
            // networkUp
            // 
            this.networkUp.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.networkUp.ImageIndex = 25;
            this.networkUp.Parent = this.toolBarEx2;
            this.networkUp.Click += new System.EventHandler(this.networkUp_Click);
            // 
            // networkDown
            // 
            this.networkDown.Bounds = new System.Drawing.Rectangle(38, 0, 17, 19);
            this.networkDown.ImageIndex = 26;
            this.networkDown.Parent = this.toolBarEx2;
            this.networkDown.Click += new System.EventHandler(this.networkDown_Click);
            // 
            // networkBottom
            // 
            this.networkBottom.Bounds = new System.Drawing.Rectangle(57, 0, 17, 19);
            this.networkBottom.ImageIndex = 221;
            this.networkBottom.Parent = this.toolBarEx2;
            this.networkBottom.Click += new System.EventHandler(this.networkBottom_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.panel1;
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.ImageIndex = 150;
            this.groupBox1.Label = "__g_groupbox_unassignednetworks__";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(586, 218);
            this.groupBox1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.propertyListView1);
            this.panel1.Controls.Add(this.toolBarEx1);
            this.panel1.Location = new System.Drawing.Point(3, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(580, 191);
            this.panel1.TabIndex = 1;
            // 
            // propertyListView1
            // 
            this.propertyListView1.AutoScroll = true;
            this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyListView1.ColumnHeaderHeight = 0;
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnEx1});
            this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView1.ImageList = this.staticImageList1;
            this.propertyListView1.Location = new System.Drawing.Point(0, 0);
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(580, 171);
            this.propertyListView1.TabIndex = 0;
            this.propertyListView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.propertyListView1_MouseDoubleClick);
            this.propertyListView1.Click += new System.EventHandler(this.propertyListView1_Click);
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Controls.Add(this.groupBox2);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", ((float)(8.25F)));
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1,
            this.groupBox2});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(586, 436);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // listViewColumnEx2
            // 
            this.listViewColumnEx2.Bounds = new System.Drawing.Rectangle(0, 0, 40, 0);
            // 
            // listViewColumnEx3
            // 
            this.listViewColumnEx3.Bounds = new System.Drawing.Rectangle(0, 0, 510, 0);
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Bounds = new System.Drawing.Rectangle(0, 0, 550, 0);
            // 
            // AgentAssignerPanel
            // 
            this.Controls.Add(this.groupBoxContainer1);
            this.Name = "AgentAssignerPanel";
            this.Size = new System.Drawing.Size(586, 436);
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.groupBoxContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
