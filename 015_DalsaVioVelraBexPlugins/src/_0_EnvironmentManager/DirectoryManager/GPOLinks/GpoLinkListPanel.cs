/*
 * Shows the GPO links of one link target in a grid, with a toolbar to add, remove and reorder
 * them. An owner passes link data to UpdateLinks(list), which reloads the GPOs available for
 * GpoType and rebuilds every row from the sorted _Links. Each row's Tag holds its GpoLinkInfo, so
 * renumbering, reachability marking and styling change the same objects the list holds. Condition
 * or policy edits and reorder moves are written through GpoLink at once. Add and remove call
 * GpoLink and then raise OnLinkCountChanged without rebuilding the grid, and Refreshing stops a
 * rebuild from starting inside another one.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
    using Controls;
    using static DalsaVio._Controls.Drawing;
    using Controls.GroupBox;
    using static Core;
    using CommandPanel;
    using _Localization;
    using ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
    using Services;
    using DalsaVio._Controls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Types;
    using Types.CommonConfiguration;
    using Types.CommonConfiguration.Enums;
    using Types.Conditions;
    using Types.Environment;
    using Types.UserManagement.Permissions;

    public partial class GpoLinkListPanel : SkyUserControl, IResizableGroupBoxControl
    {
        #region private consts

        /// <summary>
        /// Selection back color for links on this target; SetRowStyle replaces it for inherited
        /// rows.
        /// </summary>
        private readonly Color _linkSelectionBackColor          = Colors.ListView_SelectionBack;
        private readonly Color _inheritedLinkSelectionForeColor = Colors.ControlText;
        /// <summary>
        /// Inherited rows use this as both normal and selected background, so selecting them does
        /// not change their color.
        /// </summary>
        private readonly Color _inheritedLinkBackColor          = Colors.Link_Inherited;

        #endregion


        #region private variables

        /// <summary>
        /// Set only while ClearSelection runs, so clearing from outside does not raise
        /// OnLinkSelectionChanged; the toolbar is still updated.
        /// </summary>
        private             bool _DisableSelectionChangedEvent;
        /// <summary>
        /// Indexes into _InheritedFromImageList; they stay -1 until SetupImages fills them from the
        /// constructor.
        /// </summary>
        private             int _DomainImageIndex                   = -1;
        private             int _ComputerGroupImageIndex            = -1;
        private             int _OrganizationlUnitImageIndex        = -1;
        private             int _NoneImageIndex                     = -1;
        private             int _EnvironmentGroupImageIndex         = -1;
        private             int _ActiveDirectoryImageIndex          = -1;
        private             int _InternalDirectoryImageIndex        = -1;

        /// <summary>
        /// GPOs offered in every policy combo box, sorted by name; tbtAdd_Click links the first
        /// entry.
        /// </summary>
        private readonly    List<SKGpo> _AvailableGpo = new List<SKGpo>();
        /// <summary>
        /// Link data for the current target; rows hold these same GpoLinkInfo objects, so LinkOrder
        /// and IsReachable changes made through rows show up here.
        /// </summary>
        private readonly    List<GpoLinkInfo> _Links = new List<GpoLinkInfo>();
        #endregion


        #region public events

        /// <summary>
        /// Raised after a link is created or deleted; the grid rows change only when
        /// UpdateLinks(list) is called again.
        /// </summary>
        public event EventHandler OnLinkCountChanged;
        /// <summary>
        /// Sends a LinkSelectionEventArgs holding the current row's GpoLinkInfo, or null when there
        /// is no current row.
        /// </summary>
        public event EventHandler OnLinkSelectionChanged;
        #endregion


        #region public properties

        /// <summary>
        /// True while a move or rebuild runs; lvLinks_CellValueChanged then saves the edit but
        /// skips its own rebuild.
        /// </summary>
        public bool Refreshing { get; set; }

        /// <summary>
        /// When null, every toolbar button stays disabled and every row is made read-only.
        /// </summary>
        public PermissionCollection CurrentPermissions { get; set; }


        /// <summary>
        /// Target passed to GpoLink.CreateGpoLink when the Add button is pressed.
        /// </summary>
        public IGpoLinksTarget LinkTarget { get; set; }

        /// <summary>
        /// Chooses which GPOs are listed and which permission the toolbar and renumbering check;
        /// SetRowStyle checks each link's own GPO type instead.
        /// </summary>
        public GpoType GpoType { get; set; }

        #endregion

        #region Setup images

        /// <summary>
        /// Stores the index each image gets in the image list, so UpdateLinks can pick an icon per
        /// link target kind.
        /// </summary>
        private void SetupImages()
        {
            _DomainImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_network_ad_domain");
            _ComputerGroupImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_network_ad_computer_group");
            _OrganizationlUnitImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_network_ad_ou");
            _NoneImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_notification_none");
            _EnvironmentGroupImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_network_ad_group");
            _ActiveDirectoryImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_network_ad");
            _InternalDirectoryImageIndex = Utils.AddResourceImage(_InheritedFromImageList, "generic_network_ldap");
        }
        #endregion


        #region constructor

        /// <summary>
        /// Runs the designer setup first, because DalsaVioLoadComponent changes the controls it
        /// creates.
        /// </summary>
        public GpoLinkListPanel()
        {
            InitializeComponent();
            DalsaVioLoadComponent();
        }

        /// <summary>
        /// Applies shared fonts and colors and localized header, button and tooltip texts, then
        /// loads the inherited-from icons.
        /// </summary>
        private void DalsaVioLoadComponent()
        {
            dgvLinks.SetupFontAndColors();
            tbLinks.Font = Fonts.Big;
            lvcPolicy        .HeaderText = Messages.GetString("__g_gpo_name__", true);
            lvcLinkOrder     .HeaderText = Messages.GetString("__gpo_link_order__", true);
            lvcInheritedFrom .HeaderText = Messages.GetString("__inherited_from__", true);
            lvcCondition     .HeaderText = Messages.GetString("condition", true);
            tbtAdd           .Text = Messages.GetString("__g_tbutton_add__", true);
            tbtRemove        .Text = Messages.GetString("__g_tbutton_remove__", true);
            tbtFillUp        .ToolTipText = Messages.GetString("__g_tbutton_fill_up__", true);
            tbtUp            .ToolTipText = Messages.GetString("__g_tbutton_up__", true);
            tbtDown          .ToolTipText = Messages.GetString("__g_tbutton_down__", true);
            tbtFillDown      .ToolTipText = Messages.GetString("__g_tbutton_fill_down__", true);
            // Replaces the designer's MiddleRight alignment so the icon is centered in its narrow
            // column.
            lvcInheritedFromIcon.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            SetupImages();
        }
        #endregion


        #region public functions

        /// <summary>
        /// Height of the header plus all rows plus a fixed 6 pixels; since the grid has no scroll
        /// bars, this is the height needed to show every link.
        /// </summary>
        private int GetlvLinksTotalHeight()
        {
            return dgvLinks.ColumnHeadersHeight + dgvLinks.Rows.GetRowsHeight(DataGridViewElementStates.None) + 6;
        }

        /// <summary>
        /// Keeps the grid's preferred width but sizes the height to fit every row plus the toolbar;
        /// with 3 rows of 22 and a 25-pixel header that gives 25+66+6 = 97, plus the 25-pixel
        /// toolbar, 122.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var lSize = dgvLinks.GetPreferredSize(proposedSize);
            lSize.Height = GetlvLinksTotalHeight();
            return new Size(lSize.Width, lSize.Height + tbLinks.Height);
        }

        /// <summary>
        /// Disables every button first, so each early return leaves the ones not yet enabled off.
        /// </summary>
        private void UpdateToolbarState()
        {
            tbtAdd       .Enabled = false;
            tbtRemove    .Enabled = false;
            tbtFillDown  .Enabled = false;
            tbtDown      .Enabled = false;
            tbtUp        .Enabled = false;
            tbtFillUp    .Enabled = false;
            if (CurrentPermissions == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType)))
                return;

            // For a GPO type that can be linked only once on an OU, a first row that is not
            // inherited means this target already has its own link, so Add stays disabled.
            bool lContainsInheritedBlock = false;
            if ((Gpo.GetSpecialAttributes(GpoType, EGpoSpecialAttributes.None) & EGpoSpecialAttributes.IsTypeLinkableOnceOnOU) == EGpoSpecialAttributes.IsTypeLinkableOnceOnOU
                && dgvLinks.Rows.Count > 0)
            {
                var lGpoLinkInfo = dgvLinks.Rows[0].Tag as GpoLinkInfo;
                if (lGpoLinkInfo == null || !lGpoLinkInfo.IsInherited)
                {
                    lContainsInheritedBlock = true;
                }
            }

            // Add needs at least one available GPO to link.
            tbtAdd      .Enabled = _AvailableGpo.Count > 0
                                 && !lContainsInheritedBlock;

            if (dgvLinks.SelectedRows.Count == 1)
            {
                var lLinkInfo = dgvLinks.SelectedRows[0].Tag as GpoLinkInfo;
                // Inherited rows cannot be removed or moved, so all buttons except Add stay off
                // for them.
                if (lLinkInfo == null || lLinkInfo.IsInherited)
                    return;

                // Links with the BlockOu attribute can be moved but not removed.
                if (!lLinkInfo.GpoLink.SpecialAttributes.HasFlag(EGpoSpecialAttributes.BlockOu))
                {
                    tbtRemove.Enabled = true;
                }

                tbtFillUp  .Enabled = dgvLinks.SelectedRows[0].Index > 0;
                tbtUp      .Enabled = tbtFillUp.Enabled;

                // Down moves stop at the first inherited row below; the last row cannot move down.
                if (dgvLinks.SelectedRows[0].Index < (dgvLinks.Rows.Count - 1))
                {
                    var lNextLinkInfo = dgvLinks.Rows[dgvLinks.SelectedRows[0].Index + 1].Tag as GpoLinkInfo;
                    bool lNextIsInherited = lNextLinkInfo != null && lNextLinkInfo.IsInherited;

                    tbtFillDown.Enabled = !lNextIsInherited;
                    tbtDown    .Enabled = tbtFillDown.Enabled;
                }
            }
        }

        /// <summary>
        /// Rebuilds every row from _Links in LinkOrder order, then renumbers, marks reachability
        /// and styles rows, restores the current row by its old index and refreshes the toolbar.
        /// </summary>
        private void UpdateLinks()
        {
            _Links.Sort((x, y) => x.GpoLink.LinkOrder.CompareTo(y.GpoLink.LinkOrder));
            // The index is kept rather than the row, because Rows.Clear discards the row objects.
            int lOldLinkIndex = dgvLinks.CurrentRow != null ? dgvLinks.CurrentRow.Index : -1;

            dgvLinks.Rows.Clear();

            foreach (var lLinkInfo in _Links)
            {
                var lRowIndex = dgvLinks.Rows.Add();
                var lRow      = dgvLinks.Rows[lRowIndex];

                var lLink     = lLinkInfo.GpoLink;
                var lGpo      = lLink.Gpo;

                lRow.Tag = lLinkInfo;

                var lPolicyCombobox = (DataGridViewComboBoxCell)lRow.Cells[dgvLinks.Columns.IndexOf(lvcPolicy)];
                // Each row gets its own item list, so the cell's Value must be one of the SKGpo
                // objects in _AvailableGpo to be displayed.
                lPolicyCombobox.Items.Clear();
                foreach (var policy in _AvailableGpo)
                {
                    lPolicyCombobox.Items.Add(policy);
                }
                lPolicyCombobox.Value = lGpo;

                // Links on this target show the "none" icon; inherited links get an icon for the
                // kind of target they come from.
                int lIconIndex = _NoneImageIndex;

                if (lLinkInfo.IsInherited)
                {
                    lRow.Cells[dgvLinks.Columns.IndexOf(lvcInheritedFrom)].Value = lLink.LinkTarget.Name;

                    if (lLink.LinkTarget.Kind == ELinkTargetKind.OrganizationalUnit)
                        lIconIndex = _OrganizationlUnitImageIndex;
                    else if (lLink.LinkTarget.Kind == ELinkTargetKind.ComputerGroup)
                        lIconIndex = _ComputerGroupImageIndex;
                    else if (lLink.LinkTarget.Kind == ELinkTargetKind.Domain)
                        lIconIndex = _DomainImageIndex;
                    else if (lLink.LinkTarget.Kind == ELinkTargetKind.InternalDirectory)
                    {
                        // An internal directory target shows an icon and the directory name only
                        // for an SKAgentGroup of Rank 0; otherwise the target name and the "none"
                        // icon are kept.
                        var lAgtGrp = lLink.LinkTarget as SKAgentGroup;
                        if (lAgtGrp != null)
                        {
                            // Add inherited information
                            if (lAgtGrp.Rank == 0)
                            {
                                var lInternalDirectory = InternalDirectory.GetInternalDirectory(lAgtGrp);
                                lRow.Cells[dgvLinks.Columns.IndexOf(lvcInheritedFrom)].Value =
                                    lInternalDirectory.Name;
                                lIconIndex = _InternalDirectoryImageIndex;
                            }
                        }
                    }
                    else if (lLink.LinkTarget.Kind == ELinkTargetKind.ActiveDirectoryGroup) // Active Directory group
                        lIconIndex = _EnvironmentGroupImageIndex;
                    else if (lLink.LinkTarget.Kind == ELinkTargetKind.ActiveDirectoryDomain) // Active Directory domain
                        lIconIndex = _ActiveDirectoryImageIndex;
                }

                lRow.Cells[dgvLinks.Columns.IndexOf(lvcInheritedFromIcon)].Value = _InheritedFromImageList.Images[lIconIndex];

                var lConditionCombobox = (DataGridViewComboBoxCell)lRow.Cells[dgvLinks.Columns.IndexOf(lvcCondition)];
                lConditionCombobox.Items.Clear();
                // Conditions are listed and stored as display strings from the converter;
                // lvLinks_CellValueChanged turns the chosen string back into a Guid.
                foreach (var test in SKTestGuidTypeConverter.TestList)
                {
                    lConditionCombobox.Items.Add(SKTestGuidTypeConverter.ConvertTo(test.Guid));
                }
                lRow.Cells[dgvLinks.Columns.IndexOf(lvcCondition)].Value = SKTestGuidTypeConverter.ConvertTo(lLink.ConditionGuid);

                // Shows the stored order; UpdateLinkOrder then overwrites it with the sequential
                // number, except for links whose order is -1.
                lRow.Cells[dgvLinks.Columns.IndexOf(lvcLinkOrder)].Value = lLink.LinkOrder;
            }

            // Renumbering must run before UpdateReachableLinks, which walks rows in the order that
            // the same comparer produces.
            UpdateLinkOrder();

            UpdateReachableLinks();

            // A saved index beyond the new row count, for example after a delete, falls back to no
            // selection.
            if ((lOldLinkIndex != -1) && (lOldLinkIndex < dgvLinks.Rows.Count))
                dgvLinks.CurrentCell = dgvLinks.Rows[lOldLinkIndex].Cells[0];
            else
                dgvLinks.ClearSelection();

            UpdateToolbarState();
        }

        /// <summary>
        /// A null list keeps the current _Links and only refreshes the available GPOs and the rows.
        /// </summary>
        internal void UpdateLinks(List<GpoLinkInfo> linkInfoList)
        {
            // Without an environment controller the earlier GPO list is kept.
            var lEnvironmentController = ControllerFactory.GetInstance<EnvironmentController>();

            if (lEnvironmentController != null)
            {
                _AvailableGpo.Clear();
                _AvailableGpo.AddRange(Gpo.ListGpoFromGpoTypeByEnvironment(GpoType, lEnvironmentController.Current as SKEnvironment));
                _AvailableGpo.Sort((x, y) => x.Name.CompareTo(y.Name));
            }
            
            if (linkInfoList != null)
            {
                _Links.Clear();
                _Links.AddRange(linkInfoList);
            }

            // Clearing the current cell makes UpdateLinks see no current row, so after a reload
            // nothing is selected.
            dgvLinks.ClearSelection();
            dgvLinks.CurrentCell = null;
            UpdateLinks();
        }

        // Update the style of a row containing a link depending on
        // its properties.
        private void SetRowStyle(DataGridViewRow row, GpoLinkInfo info)
        {
            // Rebuilds the row's style from scratch each call, so styles from an earlier call do
            // not remain.
            if (row == null)
                return;

            var lLink = info.GpoLink;
            var lGpo  = lLink.Gpo;

            row.DefaultCellStyle = new DataGridViewCellStyle
            {
                SelectionBackColor = _linkSelectionBackColor
            };

            // The font style starts from the inherited font and gains italic and strikeout flags
            // below, so both can apply together.
            var lFontStyle = row.InheritedStyle.Font.Style;

            // If the link is inherited, then condition and policy are not editable
            // and the background color and selection color are different
            if (info.IsInherited)
            {
                ((DataGridViewComboBoxCell)row.Cells[dgvLinks.Columns.IndexOf(lvcCondition)]).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                ((DataGridViewComboBoxCell)row.Cells[dgvLinks.Columns.IndexOf(lvcPolicy)])   .DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                // Read-only plus hidden combo box arrows make inherited rows look and act as plain
                // text.
                row.ReadOnly = true;
                row.DefaultCellStyle.BackColor           = _inheritedLinkBackColor;
                row.DefaultCellStyle.SelectionBackColor  = _inheritedLinkBackColor;
                row.DefaultCellStyle.SelectionForeColor  = _inheritedLinkSelectionForeColor;
            }

            // If target or policy has BlockInheritance attribute then condition is not editable
            if (((lGpo.SpecialAttributes & EGpoSpecialAttributes.BlockInheritance) != 0) || ((lLink.SpecialAttributes & EGpoSpecialAttributes.BlockInheritance) != 0))
            {
                ((DataGridViewComboBoxCell)row.Cells[dgvLinks.Columns.IndexOf(lvcCondition)]).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                // Only the condition cell is locked here; the policy can still be changed.
                row.Cells[dgvLinks.Columns.IndexOf(lvcCondition)].ReadOnly = true;
            }

            // If link is enforced, font is italic
            if ((lLink.SpecialAttributes & EGpoSpecialAttributes.BlockOu) != 0)
                lFontStyle |= FontStyle.Italic;

            // If link is not reachable, font is strikeout
            if (!info.IsReachable)
                lFontStyle |= FontStyle.Strikeout;

            // The new font is built from the inherited font with the combined style flags.
            row.DefaultCellStyle.Font = new Font(row.InheritedStyle.Font, lFontStyle);

            // Uses the link's own GPO type, not the panel's GpoType, to decide if the row may be
            // edited.
            if (CurrentPermissions == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(lLink.Gpo.GpoType)))
            {
                row.ReadOnly = true;
                ((DataGridViewComboBoxCell)row.Cells[dgvLinks.Columns.IndexOf(lvcCondition)]).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                ((DataGridViewComboBoxCell)row.Cells[dgvLinks.Columns.IndexOf(lvcPolicy)]).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            }
        }

        /// <summary>
        /// Numbers rows from 1 in grid order, skipping links whose order is -1; rows ordered 3, 7,
        /// -1, 9 become 1, 2, -1, 3.
        /// </summary>
        private void UpdateLinkOrder()
        {
            int lIndex = 1;
            foreach (DataGridViewRow lRow in dgvLinks.Rows)
            {
                var lLinkInfo = lRow.Tag as GpoLinkInfo;
                if (lLinkInfo != null)
                {
                    var lLink = lLinkInfo.GpoLink;
                    // Orders are changed only with permission, and only links on this target are
                    // saved; inherited links are renumbered just in memory.
                    if (lLink.LinkOrder != lIndex && lLink.LinkOrder != -1 && CurrentPermissions != null && CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(GpoType)))
                    {
                        lLink.LinkOrder = lIndex;
                        if (!lLinkInfo.IsInherited)
                            GpoLink.UpdateGpoLink(lLink);
                    }

                    if (lLink.LinkOrder != -1)
                    {
                        // Rows with order -1 keep the value UpdateLinks wrote and do not take a
                        // number.
                        lRow.Cells[dgvLinks.Columns.IndexOf(lvcLinkOrder)].Value = lIndex.ToString(CultureInfo.InvariantCulture);
                        ++lIndex;
                    }
                }
            }

            // Sorts the grid rows after numbering, using the same comparer as
            // UpdateReachableLinks.
            dgvLinks.Sort(new SKGpoLinkRowComparer(SortOrder.Ascending));
        }

        /// <summary>
        /// Walks rows in comparer order and marks a link unreachable when an earlier link makes it
        /// useless, then styles every row.
        /// </summary>
        private void UpdateReachableLinks()
        {
            var lHasTrueTest         = false;
            var lHasConnectedTest    = false;
            var lHasDisconnectedTest = false;

            // Conditions already used by reachable links earlier in the order.
            var lFoundGuidsLookup = new List<Guid>();

            var lSortedRows = new List<DataGridViewRow>();
            foreach (DataGridViewRow lRow in dgvLinks.Rows)
                lSortedRows.Add(lRow);

            // A separate list is sorted so the grid's own row order is left unchanged.
            lSortedRows.Sort(new SKGpoLinkRowComparer(SortOrder.Ascending));

            foreach (var lRow in lSortedRows)
            {
                var lInfo = (lRow.Tag as GpoLinkInfo);

                if (lInfo != null)
                {
                    // With conditions A, TrueTest, B, A: A and TrueTest are reachable, while B and
                    // the second A are not, since a TrueTest link or an earlier A comes before
                    // them; a Connected link plus a Disconnected link also hide every later link.
                    if (lHasTrueTest || (lHasConnectedTest && lHasDisconnectedTest) || lFoundGuidsLookup.Contains(lInfo.GpoLink.ConditionGuid))
                        lInfo.IsReachable = false;
                    else
                    {
                        lInfo.IsReachable = true;
                        lFoundGuidsLookup.Add(lInfo.GpoLink.ConditionGuid);
                    }

                    // Flags are set after the check, so the link holding TrueTest stays reachable
                    // itself.
                    lHasTrueTest         |= (lInfo.GpoLink.ConditionGuid == SKDefinedGuids.TrueTest);
                    lHasConnectedTest    |= (lInfo.GpoLink.ConditionGuid == SKDefinedGuids.ConnectedTest);
                    lHasDisconnectedTest |= (lInfo.GpoLink.ConditionGuid == SKDefinedGuids.DisconnectedTest);

                    // Styling happens here, so the strikeout matches the reachability just
                    // computed.
                    SetRowStyle(lRow, lInfo);
                }
            }
        }

        /// <summary>
        /// Moves a row to a new index, saves the new numbering and rebuilds the grid with the moved
        /// link still current.
        /// </summary>
        private void MoveRow(int source, int dest)
        {
            // Out-of-range targets and no-op moves return here, so callers can pass an index of -1
            // or one past the end.
            if (source == dest || dest < 0 || dest >= dgvLinks.Rows.Count)
                return;

            var lSourceRow = dgvLinks.Rows[source];

            var lLink = (lSourceRow.Tag as GpoLinkInfo).GpoLink;

            // Links with order -1 have no place in the numbering and are not moved.
            if (lLink == null || lLink.LinkOrder == -1)
                return;

            Refreshing = true;
            dgvLinks.Rows.Remove(lSourceRow);
            dgvLinks.Rows.Insert(dest, lSourceRow);
            // Renumbering follows the new row positions, and the changed LinkOrder values reach
            // _Links because rows share its objects.
            UpdateLinkOrder();
            // UpdateLinks restores the current row by index, so setting the moved row as current
            // here keeps it selected after the rebuild.
            dgvLinks.CurrentCell = dgvLinks.Rows[lSourceRow.Index].Cells[0];

            UpdateLinks();

            Refreshing = false;
        }

        /// <summary>
        /// Deletes the link in the current cell's row, unless it is inherited, carries BlockOu, or
        /// its GPO type is not permitted.
        /// </summary>
        private void DeleteSelectedLink()
        {
            if (dgvLinks.SelectedCells.Count > 0)
            {
                var lInfo = dgvLinks.Rows[dgvLinks.CurrentCell.RowIndex].Tag as GpoLinkInfo;
                if (lInfo == null || lInfo.IsInherited || (lInfo.GpoLink.SpecialAttributes & EGpoSpecialAttributes.BlockOu) != 0 || CurrentPermissions == null || !CurrentPermissions.IsPermitted(GpoLink.GpoTypeToPermission(lInfo.GpoLink.Gpo.GpoType)))
                    return;

                // Only a successful delete is reported; the owner must reload before the row
                // disappears.
                if (GpoLink.DeleteGpoLink(lInfo.GpoLink))
                {
                    if (OnLinkCountChanged != null)
                        OnLinkCountChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion


        #region events

        /// <summary>
        /// Handling the event keeps the grid from showing its default error dialog, for example for
        /// a combo box value that is not in its list.
        /// </summary>
        private void lvLinks_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // No message box for errors
        }

        private void tbtAdd_Click(object sender, EventArgs e)
        {
            // Links the alphabetically first available GPO with order 0 and the TrueTest
            // condition; the owner sees the change through OnLinkCountChanged.
            if (_AvailableGpo.Count > 0 && GpoLink.CreateGpoLink(LinkTarget, _AvailableGpo[0], 0, SKDefinedGuids.TrueTest, EGpoSpecialAttributes.None))
            {
                if (OnLinkCountChanged != null)
                    OnLinkCountChanged(this, EventArgs.Empty);
            }
        }

        private void tbtRemove_Click(object sender, EventArgs e)
        {
            DeleteSelectedLink();
        }

        /// <summary>
        /// Saves condition or policy edits to the link, then rebuilds the grid so order,
        /// reachability and styles follow the change.
        /// </summary>
        private void lvLinks_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes made while the grid is hidden are ignored.
            if (!dgvLinks.Visible)
                return;

            if (e.RowIndex < 0)
                return;

            if (e.ColumnIndex != dgvLinks.Columns.IndexOf(lvcCondition) &&
                e.ColumnIndex != dgvLinks.Columns.IndexOf(lvcPolicy))
                return;

            var lLink = (dgvLinks.Rows[e.RowIndex].Tag as GpoLinkInfo).GpoLink;

            if (lLink == null)
                return;

            if (e.ColumnIndex == dgvLinks.Columns.IndexOf(lvcCondition))
            {
                var lNewConditionName = dgvLinks.Rows[e.RowIndex].Cells[dgvLinks.Columns.IndexOf(lvcCondition)].Value as String;
                if (string.IsNullOrWhiteSpace(lNewConditionName))
                    return;

                var lCondition = SKTestGuidTypeConverter.ConvertFromName(lNewConditionName);
                // Unknown names and unchanged conditions are not saved; rebuilding fills condition
                // cells with the stored value, so its events stop here.
                if (lCondition == Guid.Empty || lCondition == lLink.ConditionGuid)
                    return;

                lLink.ConditionGuid = lCondition;
            }
            else if (e.ColumnIndex == dgvLinks.Columns.IndexOf(lvcPolicy))
            {
                var lPolicyValue = dgvLinks.Rows[e.RowIndex].Cells[dgvLinks.Columns.IndexOf(lvcPolicy)].Value;
                // The cell value may be the SKGpo itself or its name as a string; both are matched
                // by exact ordinal name.
                var lNewPolicyName = lPolicyValue is SKGpo ? ((SKGpo)lPolicyValue).Name : lPolicyValue as string;
                var lGpo = _AvailableGpo.Find(gpo => string.CompareOrdinal(gpo.Name, lNewPolicyName) == 0);

                // Picking the GPO the link already uses saves nothing.
                if (lGpo == null || lGpo.Guid == lLink.GpoGuid)
                    return;

                lLink.Gpo = lGpo;
            }
            else
                return;

            GpoLink.UpdateGpoLink(lLink);

            // Inside MoveRow or another rebuild the edit is saved but the running rebuild is left
            // to finish.
            if (Refreshing)
                return;

            Refreshing = true;
            UpdateLinks();
            Refreshing = false;
        }

        /// <summary>
        /// Commits a combo box choice right away, so CellValueChanged fires without leaving the
        /// cell.
        /// </summary>
        private void lvLinks_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgvLinks.IsCurrentCellDirty)
            {
                dgvLinks.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void lvLinks_SelectionChanged(object sender, EventArgs e)
        {
            // The toolbar follows every selection change, even when the event is suppressed.
            UpdateToolbarState();

            if (!_DisableSelectionChangedEvent)
            {
                var lLinkInfo = dgvLinks.CurrentRow == null ? null : dgvLinks.CurrentRow.Tag as GpoLinkInfo;
                OnLinkSelectionChanged?.Invoke(this, new LinkSelectionEventArgs(lLinkInfo));
            }
        }

        /// <summary>
        /// Moves the selected link to the last row held by this target, just above the first
        /// inherited row.
        /// </summary>
        private void tbtFillDown_Click(object sender, EventArgs e)
        {
            if (dgvLinks.Rows.Count <= 1)
                return;

            int lIndex = 0;
            var lLinkInfo = dgvLinks.Rows[lIndex].Tag as GpoLinkInfo;
            // Stops at the first inherited row or at the last row; with rows own, own, inherited,
            // inherited it stops at index 2 and moves to 1, and with three own rows it stops at 2
            // and moves there.
            while (lLinkInfo != null && (!lLinkInfo.IsInherited && (lIndex + 1) < dgvLinks.Rows.Count))
            {
                ++lIndex;
                lLinkInfo = dgvLinks.Rows[lIndex].Tag as GpoLinkInfo;
            }

            if (lLinkInfo != null && !lLinkInfo.IsInherited)
                MoveRow(dgvLinks.SelectedRows[0].Index, lIndex);
            else
                MoveRow(dgvLinks.SelectedRows[0].Index, lIndex - 1);
        }

        private void tbtDown_Click(object sender, EventArgs e)
        {
            // The last row cannot move down, and a row never moves below an inherited one.
            if (dgvLinks.SelectedRows[0].Index >= (dgvLinks.Rows.Count - 1))
                return;

            var lLinkInfo = dgvLinks.Rows[dgvLinks.SelectedRows[0].Index + 1].Tag as GpoLinkInfo;
            if (lLinkInfo != null && !lLinkInfo.IsInherited)
                MoveRow(dgvLinks.SelectedRows[0].Index, dgvLinks.SelectedRows[0].Index + 1);
        }

        /// <summary>
        /// Moves the link one row up; the first row stays put.
        /// </summary>
        private void tbtUp_Click(object sender, EventArgs e)
        {
            if (dgvLinks.SelectedRows[0].Index > 0)
                MoveRow(dgvLinks.SelectedRows[0].Index, dgvLinks.SelectedRows[0].Index - 1);
        }

        /// <summary>
        /// Moves the link to the top; MoveRow ignores the move when it is already first.
        /// </summary>
        private void tbtFillUp_Click(object sender, EventArgs e)
        {
            MoveRow(dgvLinks.SelectedRows[0].Index, 0);
        }

        /// <summary>
        /// Escape clears the selection and raises OnLinkSelectionChanged; Delete removes the link
        /// under the same rules as the Remove button.
        /// </summary>
        private void lvLinks_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    dgvLinks.ClearSelection();
                    break;
                case Keys.Delete:
                    DeleteSelectedLink();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Clears the grid selection without raising OnLinkSelectionChanged, so an owner can
        /// deselect without being called back.
        /// </summary>
        internal void ClearSelection()
        {
            _DisableSelectionChangedEvent = true;
            dgvLinks.ClearSelection();
            _DisableSelectionChangedEvent = false;
        }
    }
}
