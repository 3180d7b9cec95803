/*
 * Lists the agent groups of an internal directory in a grid ordered by rank, leaving out the
 * default group, and lets the user reorder them with four move buttons. Each move rebuilds the
 * affected row and renumbers the Rank of every listed group from 1 in grid order, writing straight
 * into the SKAgentGroup objects kept in row tags. Check-in, check-out and undo go through the
 * controller, and each result decides which toolbar buttons show and whether the grid is enabled.
 * The Controller setter must be called before any other use, because it loads the directory and
 * builds the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Services.Agent.API;
using DalsaVio.VelraBex.PluginsArea.Dialogs;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Agent;
using DalsaVio.VelraBex.Services.Agent.API.Enums;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services.Agent.API.Exceptions;
using DalsaVio.VelraBex.Services.Agent.API.Listeners;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.Module;
using InternalDirectoryForDalsaVio = DalsaVio.VelraBex.Types.InternalDirectory.SKInternalDirectory;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel {
    public partial class InternalDirectoryOrderPanel : SkyUserControl {
        InternalDirectoryController _controller = null;
        InternalDirectoryForDalsaVio _directory = null;

        public InternalDirectoryController Controller {
            set {
                // A null controller, or one with no current object, is rejected before any state
                // changes.
                if(value == null || value.Current == null) {
                    throw new ArgumentNullException();
                }

                _controller = value;

                _directory = _controller.Current as InternalDirectoryForDalsaVio;
                RefreshInterface();
            }
        }

        /// <summary>
        /// Sentinel for "no row selected"; it and its neighbours -41 and -43 are negative, so the
        /// dest &gt;= 0 test in CanMoveRow fails and the selection handler disables every move
        /// button.
        /// </summary>
        const Int32 invalidRowIndex = -42;

        Int32 SelectedRowIndex
        {
            get
            {
                if (agentGroupsRanksDataGridView.SelectedRows.Count == 0)
                {
                    return invalidRowIndex;
                }
                return agentGroupsRanksDataGridView.SelectedRows[0].Index;
            }
        }

        readonly Color _readOnlyBackColor = Colors.WindowDark;
        readonly Color _editableBackColor = Colors.Window;
        
        public InternalDirectoryOrderPanel() {
            InitializeComponent();
            DalsavioLoadComponent();
        }
        
        private void DalsavioLoadComponent() {
            agentGroupsRanksDataGridView.SetupFontAndColors();

            toolBarExButtonDown.ToolTipText     = Messages.GetString("__g_tbutton_down__", true);
            toolBarExButtonFillDown.ToolTipText = Messages.GetString("__g_tbutton_fill_down__", true);
            toolBarExButtonUp.ToolTipText       = Messages.GetString("__g_tbutton_up__", true);
            toolBarExButtonFillUp.ToolTipText   = Messages.GetString("__g_tbutton_fill_up__", true);

            toolBarExButtonCheckIn.Text = Messages.GetString("__g_m_checkin__", true);
            toolBarExButtonCheckOut.Text = Messages.GetString("__g_m_checkout__", true);
            toolBarExButtonUndo.Text = Messages.GetString("__g_tbutton_undo__", true);

            ColumnRank.HeaderText = Messages.GetString("__g_column_rank__", true);
            ColumnName.HeaderText = Messages.GetString("__g_column_name__", true);
        }

        private void RefreshInterface()
        {
            agentGroupsRanksDataGridView.Rows.Clear();

            // The directory's default agent group is never listed, so it never receives a rank
            // from UpdateRanksFromViewOrder.
            foreach(SKAgentGroup agentGroup in _directory.AgentGroups)
            {
                if (!AgentGroup.IsDefault(agentGroup)) 
                {
                    AddAgentGroup(agentGroup);
                }
            }
            // Rows are added in collection order, so this sort on the rank column is what makes
            // grid position match rank before any renumbering.
            agentGroupsRanksDataGridView.Sort(ColumnRank, ListSortDirection.Ascending);

            // Check-in availability controls both the check-in and undo buttons and whether the
            // grid can be used; check-out visibility is decided on its own.
            var visible = InternalDirectory.CanCheckIn(_directory);

            // Buttons
            toolBarExButtonCheckOut.Visible = InternalDirectory.CanCheckOut(_directory);
            toolBarExButtonUndo.Visible = toolBarExButtonCheckIn.Visible = visible;

            EnableRankEdition(visible);
        }

        private void EnableRankEdition(bool value)
        {
            // Clearing the selection fires the selection handler, which disables the move buttons
            // until a row is picked again.
            agentGroupsRanksDataGridView.ClearSelection();
            agentGroupsRanksDataGridView.Enabled = value;

            // One style object is shared by all rows; the back color marks the grid as editable or
            // read-only.
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            cellStyle.BackColor = value ? _editableBackColor : _readOnlyBackColor;
            foreach(DataGridViewRow row in agentGroupsRanksDataGridView.Rows)
            {
                row.DefaultCellStyle = cellStyle;
            }
        }

        private void AddAgentGroup(SKAgentGroup agentGroup, Int32? index = null)
        {
            if(index == null)
            {
                // With no index given, the row is appended at the end.
                index = agentGroupsRanksDataGridView.Rows.Count;
            }

            // One empty row is inserted and then filled; the group is kept in Tag so moves and
            // renumbering can get it back.
            agentGroupsRanksDataGridView.Rows.Insert(index.Value, 1);
            DataGridViewRow row = agentGroupsRanksDataGridView.Rows[index.Value];
            row.Tag = agentGroup;

            // Cells are found by the columns' current positions rather than fixed indexes.
            row.Cells[agentGroupsRanksDataGridView.Columns.IndexOf(ColumnRank)].Value = agentGroup.Rank;
            row.Cells[agentGroupsRanksDataGridView.Columns.IndexOf(ColumnName)].Value = agentGroup.Name;
        }

        private bool CanMoveRow(Int32 source, Int32 dest)
        {
            // Example with 5 rows: (2, 1) is allowed; (0, -1) and (4, 5) fall outside 0..4 and are
            // refused, and (3, 3) is refused as a no-op.
            return source != dest && dest < agentGroupsRanksDataGridView.Rows.Count && dest >= 0;
        }

        private void MoveRow(Int32 source, Int32 dest)
        {
            if (!CanMoveRow(source, dest))
            {
                return;
            }

            // Example: MoveRow(3, 1) with 5 rows removes the group at 3 and inserts it at 1, so
            // the groups that were at 1 and 2 shift to 2 and 3; renumbering then gives ranks 1 to
            // 5 in the new order.
            SKAgentGroup agentGroup = agentGroupsRanksDataGridView.Rows[source].Tag as SKAgentGroup;
            agentGroupsRanksDataGridView.Rows.RemoveAt(source);
            AddAgentGroup(agentGroup, dest);

            // Making the moved row current keeps it selected, so repeated clicks keep moving the
            // same group.
            agentGroupsRanksDataGridView.CurrentCell = agentGroupsRanksDataGridView.Rows[dest].Cells[0];

            UpdateRanksFromViewOrder();
        }

        private void UpdateRanksFromViewOrder()
        {
            foreach (DataGridViewRow row in agentGroupsRanksDataGridView.Rows)
            {
                SKAgentGroup agentGroup = row.Tag as SKAgentGroup;
                // Rank is one-based: row 0 gets rank 1.
                agentGroup.Rank = row.Index + 1;
                
                row.Cells[agentGroupsRanksDataGridView.Columns.IndexOf(ColumnRank)].Value = agentGroup.Rank;
            }
        }

        #region Events
        /// <summary>
        /// Each move button passes the current selection as the source; MoveRow ignores a target
        /// that CanMoveRow refuses.
        /// </summary>
        private void toolBarExButtonFillUp_Click(object sender, EventArgs e)
        {
            MoveRow(SelectedRowIndex, 0);
        }
        private void toolBarExButtonUp_Click(object sender, EventArgs e)
        {
            MoveRow(SelectedRowIndex, SelectedRowIndex - 1);
        }
        private void toolBarExButtonDown_Click(object sender, EventArgs e)
        {
            MoveRow(SelectedRowIndex, SelectedRowIndex + 1);
        }
        private void toolBarExButtonFillDown_Click(object sender, EventArgs e)
        {
            MoveRow(SelectedRowIndex, agentGroupsRanksDataGridView.Rows.Count - 1);
        }

        private void toolBarExButtonCheckIn_Click(object sender, EventArgs e)
        {
            // A true result shows check-out and hides check-in and undo, and the grid is then
            // disabled.
            bool visible = _controller.CheckIn(true);

            // Buttons
            toolBarExButtonCheckOut.Visible = visible;
            toolBarExButtonUndo.Visible = toolBarExButtonCheckIn.Visible = !visible;
            EnableRankEdition(!visible);
        }

        private void toolBarExButtonUndo_Click(object sender, EventArgs e)
        {
            // After the rollback, Current is read again and the grid rebuilt, which drops the rank
            // changes made in the grid; RefreshInterface also recomputes button visibility from
            // CanCheckIn and CanCheckOut.
            bool visible = _controller.RollBack(true);

            // Buttons
            toolBarExButtonCheckOut.Visible = visible;
            toolBarExButtonUndo.Visible = toolBarExButtonCheckIn.Visible = !visible;

            _directory = _controller.Current as InternalDirectoryForDalsaVio;
            RefreshInterface();
        }

        private void toolBarExButtonCheckOut_Click(object sender, EventArgs e)
        {
            // A true result shows check-in and undo, hides check-out and enables the grid.
            bool visible = _controller.CheckOut(true);

            // Buttons
            toolBarExButtonUndo.Visible = toolBarExButtonCheckIn.Visible = visible;
            toolBarExButtonCheckOut.Visible = !visible;
            EnableRankEdition(visible);
        }


        private void agentGroupsRanksDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Each fill button uses the same one-step test as its neighbour, so it is enabled only
            // when the selected row is not already first or last.
            toolBarExButtonDown.Enabled = CanMoveRow(SelectedRowIndex, SelectedRowIndex + 1);
            toolBarExButtonFillDown.Enabled = CanMoveRow(SelectedRowIndex, SelectedRowIndex + 1);
            toolBarExButtonUp.Enabled = CanMoveRow(SelectedRowIndex, SelectedRowIndex - 1);
            toolBarExButtonFillUp.Enabled = CanMoveRow(SelectedRowIndex, SelectedRowIndex - 1);
        }
        private void InternalDirectoryMainPanel_Load(object sender, EventArgs e)
        {
            // Starting with no selection keeps all move buttons disabled until the user picks a
            // row.
            agentGroupsRanksDataGridView.ClearSelection();
        }
        #endregion
    }
}
