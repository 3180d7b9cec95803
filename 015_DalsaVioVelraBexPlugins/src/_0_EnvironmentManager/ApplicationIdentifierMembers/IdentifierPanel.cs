/*
 * Shows a collection of application identifiers as a sortable, filterable list and runs the
 * actions on them: add, rename, remove, check out, check in, undo check-out, import, export and
 * copy/paste of entries. Setting the write-only Object property stores the collection and calls
 * UpdateUserInterface. That method rebuilds the rows through CreateLine, keeps the selection and
 * scroll position, then calls UpdateToolbarState. UpdateToolbarState sets which buttons and menu
 * items are enabled from the selection, the identifiers' DBState and the current permissions.
 * Persistence work goes through IdentifierController, which must be assigned before the add,
 * remove, check-in/out, import and export handlers run, and selection changes are reported through
 * IdentifierSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;

using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers {
    public class IdentifierPanel : SkyUserControl {

        #region ================= Events

        /// <summary>
        /// Event data for IdentifierSelectionChanged; SelectedIdentifier is null when nothing is
        /// selected, and also when the list handler sees more than one selected line.
        /// </summary>
        public class IdentifierSelectionChangedArgs : EventArgs {
            public SKApplicationIdentifier SelectedIdentifier {
                get;
                private set;
            }

            public IdentifierSelectionChangedArgs(SKApplicationIdentifier identifier) {
                SelectedIdentifier = identifier;
            }
        }

        public delegate void IdentifierSelectionChangedHandler(object sender, IdentifierSelectionChangedArgs e);

        /// <summary>
        /// Backing delegate for the explicit event accessors below; every raise site uses ?.Invoke,
        /// so having no subscriber is harmless.
        /// </summary>
        private IdentifierSelectionChangedHandler _IdentifierSelectionChanged = null;
        /// <summary>
        /// The accessors only combine into the private field; the panel raises the event itself
        /// from UpdateUserInterface, CreateLine (when selecting a new line), the list selection
        /// handler and the import handler.
        /// </summary>
        public event IdentifierSelectionChangedHandler IdentifierSelectionChanged {
            add {
                _IdentifierSelectionChanged += value;
            }

            remove {
                _IdentifierSelectionChanged -= value;
            }
        }

        #endregion // Events

        #region ================= Properties

        /// <summary>
        /// Receives add, remove, check-in/out, rollback, import, export and copy/paste requests;
        /// hidden from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public CommandPanel.ApplicationIdentifierController IdentifierController { get; set; }

        /// <summary>
        /// Snapshot taken from Core.Instance.Permissions on each UpdateUserInterface call; while it
        /// is null every permission-gated button stays disabled.
        /// </summary>
        private PermissionCollection _CurrentPermissions = null;
        /// <summary>
        /// Collection currently shown; while it is null UpdateUserInterface only refreshes the
        /// toolbar and leaves the rows untouched.
        /// </summary>
        private SKApplicationIdentifierCollection _IdentifierCollection = null;

        [Browsable(false)]
        public object Object {
            // A value that is not an SKApplicationIdentifierCollection becomes null through the as
            // cast, so the toolbar is refreshed but the existing lines stay as they were.
            set {
                this._IdentifierCollection = value as SKApplicationIdentifierCollection;
                UpdateUserInterface();
            }
        }

        /// <summary>
        /// Name filter set from the search box; an empty string disables filtering.
        /// </summary>
        private string _FilterText = string.Empty;

        /// <summary>
        /// Returns the first selected identifier
        /// </summary>
        private SKApplicationIdentifier SelectedIdentifier {
            get {
                // With a multi-selection this is only SelectedLines[0], which UpdateToolbarState
                // treats as the reference state; a line whose Tag is not an identifier yields
                // null.
                return lvIdentifiers.HasSelection() ? lvIdentifiers.SelectedLines[0].Tag as SKApplicationIdentifier : null;
            }
        }

        #endregion // Properties

        #region ================= Constructors

        /// <summary>
        /// InitializeComponent must run first so that the controls localized and wired in
        /// DalsavioLoadComponent already exist.
        /// </summary>
        public IdentifierPanel() {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Replaces the designer's placeholder captions with localized strings, then configures
        /// sorting.
        /// </summary>
        private void DalsavioLoadComponent() {
            tbtAdd.Text = Messages.GetString("__g_tbutton_add__");
            tbtEdit.Text = Messages.GetString("__g_m_rename__");
            tbtRemove.Text = Messages.GetString("__g_tbutton_remove__");
            tbtCheckin.Text = Messages.GetString("__g_tbutton_checkin__");
            tbtRollback.Text = Messages.GetString("__g_tbutton_undo__");
            tbtCheckout.Text = Messages.GetString("__g_tbutton_checkout__");
            tbtRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
            tbtImport.Text = Messages.GetString("__g_tbutton_load__");
            tbtExport.Text = Messages.GetString("__g_tbutton_export__");

            groupNameColumn.Text = Messages.GetString("__g_column_name__");
            createDateColumn.Text = Messages.GetString("__g_col_create_date__");
            updateDateColumn.Text = Messages.GetString("__g_col_last_modification__");
            gpoLinkCount.Text = Messages.GetString("__g_col_linked_gpo__");
            commentsColumn.Text = Messages.GetString("comment");

            this.cmiExportFullIdentifier.Text = Messages.GetString("__mi_button_export_identifier__");
            this.cmiExportAllHashCSV.Text = Messages.GetString("__mi_button_export_hashs_identifier__");

            cmiAddIdentifier.Text = Messages.GetString("__g_appidentifier_cm_add__");
            cmiRemoveIdentifier.Text = Messages.GetString("__g_appidentifier_cm_remove__");

            cmiCheckOut.Text = Messages.GetString("__g_appidentifier_cm_checkout__");
            cmiCheckIn.Text = Messages.GetString("__g_appidentifier_cm_checkin__");
            cmiUndoCheckOut.Text = Messages.GetString("__g_appidentifier_cm_undocheckout__");
            cmiCopyEntries.Text = Messages.GetString("__g_appidentifier_cm_copyentries__");
            cmiPasteEntries.Text = Messages.GetString("__g_appidentifier_cm_pasteentries__");

            // Starts sorted on the name column; the date and link-count columns get comparers so
            // that they order by the identifier's DateTime and GpoCount values.
            lvIdentifiers.SortColumnIndex = 0;
            updateDateColumn.compareColumns += updateDateComparer;
            createDateColumn.compareColumns += createDateComparer;
            gpoLinkCount.compareColumns += gpoCountComparer;
            
        }

        /// <summary>
        /// Selects every line whose Tag Equals the identifier and clears all others; it returns
        /// false for null or when no shown line matches, for example when the current name filter
        /// hides it.
        /// </summary>
        public bool JumpToIdentifier(SKApplicationIdentifier identifier) {
            if(identifier != null) {
                lvIdentifiers.BeginRefresh();
                foreach(ListViewLineEx line in lvIdentifiers.Lines)
                    line.Selected = identifier.Equals(line.Tag as SKApplicationIdentifier);

                // Lines were flagged through their Selected property directly, so SelectedLines
                // has to be rebuilt before SelectedIdentifier reads it.
                lvIdentifiers.RebuildSelectedLists();
                lvIdentifiers.EndRefresh();

                return identifier.Equals(SelectedIdentifier);
            }
            return false;
        }
        #endregion // Constructors

        #region ================= Methods UI

        /// <summary>
        /// Lets HasLinesWithState test either equality or inequality against a state with one
        /// routine.
        /// </summary>
        private delegate bool CompareDatabaseStates(SKApplicationIdentifier identifier, EDBState state);

        private bool DifferentStates(SKApplicationIdentifier identifier, EDBState state) {
            return identifier.DBState != state;
        }

        private bool SameStates(SKApplicationIdentifier identifier, EDBState state) {
            return identifier.DBState == state;
        }

        /// <summary>
        /// True when any selected identifier passes the comparer; for example, with a selection in
        /// states CheckedOut and Locked and reference state CheckedOut, DifferentStates makes it
        /// true, meaning the selection is mixed.
        /// </summary>
        private bool HasLinesWithState(CompareDatabaseStates comparer, EDBState state) {
            return lvIdentifiers.SelectedLines.Select(line => line.Tag as SKApplicationIdentifier)
                .Where(identifier => comparer(identifier, state)).Count() > 0;
        }

        private bool SelectionContainsAutoGenerated() {
            return lvIdentifiers.SelectedLines.Select(line => line.Tag as SKApplicationIdentifier)
                .Where(identifier => identifier.IsAutoGenerated).Count() > 0;
        }

        /// <summary>
        /// Orders by UpdateDate; an object that is not an identifier sorts before any identifier,
        /// and two such objects compare equal.
        /// </summary>
        protected static int updateDateComparer(object a, object b) {
            SKApplicationIdentifier Id_a = a as SKApplicationIdentifier;
            SKApplicationIdentifier Id_b = b as SKApplicationIdentifier;

            if ( null == Id_a && null == Id_b ) 
                return 0;

            if ( null == Id_a )
                return -1;

            if ( null == Id_b )
                return 1;

            return DateTime.Compare(Id_a.UpdateDate, Id_b.UpdateDate );
        }

        /// <summary>
        /// Same null ordering as updateDateComparer, applied to CreateDate.
        /// </summary>
        protected static int createDateComparer(object a, object b) {
            SKApplicationIdentifier Id_a = a as SKApplicationIdentifier;
            SKApplicationIdentifier Id_b = b as SKApplicationIdentifier;

            if ( null == Id_a && null == Id_b ) 
                return 0;

            if ( null == Id_a )
                return -1;

            if ( null == Id_b )
                return 1;

            return DateTime.Compare(Id_a.CreateDate, Id_b.CreateDate );
        }

        /// <summary>
        /// Same null ordering, comparing the integer GpoCount, so 2 sorts before 10 (text order
        /// would put "10" first).
        /// </summary>
        protected static int gpoCountComparer(object a, object b) {
            SKApplicationIdentifier Id_a = a as SKApplicationIdentifier;
            SKApplicationIdentifier Id_b = b as SKApplicationIdentifier;

            if ( null == Id_a && null == Id_b ) 
                return 0;

            if ( null == Id_a )
                return -1;

            if ( null == Id_b )
                return 1;

            return Id_a.GpoCount.CompareTo(Id_b.GpoCount);
        }

        /// <summary>
        /// Recomputes every toolbar button and context-menu item from the selection, the first
        /// selected identifier's DBState and the current permissions; it is called after each
        /// rebuild, selection change, add and import.
        /// </summary>
        private void UpdateToolbarState() {
            SKApplicationIdentifier identifier = SelectedIdentifier;

            bool hasIdentifier = identifier != null;
            // Despite its name this flag means exactly one line is selected; rename, hash export
            // and paste depend on it.
            bool hasSelection = lvIdentifiers.HasSingleSelection();
            bool identifierInEditMode = hasIdentifier && identifier.DBState == EDBState.CheckedOut;
            bool identifierIsLocked = hasIdentifier && identifier.DBState == EDBState.Locked;
            bool identifierIsAutoGenerated = hasIdentifier && SelectionContainsAutoGenerated();
            // True only when no selected identifier has a state different from the first one, so
            // check-out and check-in are offered only for a selection in a single state.
            bool sameStateForAllSelected = hasIdentifier && !HasLinesWithState(DifferentStates, identifier.DBState);    
            bool permissionToManageIdentifiers = _CurrentPermissions != null && _CurrentPermissions.IsPermitted(EPermission.ManageApplicationsIdentifiers);
            bool permissionToForceUnlock = _CurrentPermissions != null && _CurrentPermissions.IsPermitted(EPermission.OverrideCheckoutState);
            // Evaluated over the whole selection; one locked identifier disables Remove for all of
            // them.
            bool hasLockedIdentifiersInSelection = HasLinesWithState(SameStates, EDBState.Locked);

            // Reset everything first, so that without the manage permission the edit buttons stay
            // disabled and the check-in/out buttons stay hidden.
            tbtAdd.Enabled = tbtRemove.Enabled = tbtImport.Enabled = tbtEdit.Enabled = false;
            tbtCheckout.Visible = tbtCheckout.Enabled = false;
            tbtCheckin.Visible = tbtCheckin.Enabled = false;
            tbtRollback.Visible = tbtRollback.Enabled = false;
            if(permissionToManageIdentifiers) {
                tbtAdd.Enabled = tbtImport.Enabled = true;
                tbtRemove.Enabled = hasIdentifier && !hasLockedIdentifiersInSelection;

                // Check Out and Check In/Undo require opposite values of identifierInEditMode, so
                // they are never visible together; this is why both buttons can share one click
                // handler.
                tbtCheckout.Enabled = tbtCheckout.Visible = sameStateForAllSelected && !identifierInEditMode && !identifierIsLocked && !identifierIsAutoGenerated;
                tbtCheckin.Visible = tbtCheckin.Enabled = tbtRollback.Visible = tbtRollback.Enabled = sameStateForAllSelected && identifierInEditMode;
                tbtEdit.Enabled = hasSelection && identifierInEditMode;
            }

            // Export ignores permissions and only looks at the first selected identifier; with no
            // selection identifierIsLocked is false, so Export is enabled.
            tbtExport.Enabled = !identifierIsLocked;

            cmiExportAllHashCSV.Enabled = !identifierIsLocked && hasSelection;

            cmiAddIdentifier.Enabled = tbtAdd.Enabled;
            cmiRemoveIdentifier.Enabled = tbtRemove.Enabled;

            // The menu items follow the toolbar buttons, so a hidden button also disables its menu
            // twin.
            cmiCheckOut.Enabled = tbtCheckout.Visible && tbtCheckout.Enabled;
            cmiCheckIn.Enabled = tbtCheckin.Visible && tbtCheckin.Enabled;
            cmiUndoCheckOut.Enabled = tbtRollback.Visible && tbtRollback.Enabled;

            cmiCopyEntries.Enabled = hasIdentifier;
            cmiPasteEntries.Enabled = IdentifierController != null && IdentifierController.CopiedEntries.Any() && hasSelection && !identifierIsLocked && !identifierIsAutoGenerated;
        }

        /// <summary>
        /// Full rebuild: refresh permissions, then recreate every row that passes the filter and
        /// restore the previous selection and scroll position.
        /// </summary>
        private void UpdateUserInterface() {
            _CurrentPermissions = Core.Instance.Permissions;

            if(_IdentifierCollection == null) {
                UpdateToolbarState();
                return;
            }

            int vScrollValue = lvIdentifiers.VerticalScollBar.Value;

            ListViewLineEx line = null;
            SKApplicationIdentifier selected = SelectedIdentifier;
            // The selection is captured before the lines are cleared and later restored by
            // matching Guid rather than by reference, so it survives a collection that supplies
            // new instances for the same identifiers.
            List<SKApplicationIdentifier> selectedIdentifiers = lvIdentifiers.SelectedLines.Select(line_ => line_.Tag as SKApplicationIdentifier).ToList();
            lvIdentifiers.BeginRefresh();
            lvIdentifiers.Lines.Clear();
            lvIdentifiers.SelectedLines.Clear();

            // Browse all lines
            foreach (SKApplicationIdentifier identifier in _IdentifierCollection) {
                // Case-insensitive substring match on Name; for example, filter "abc" keeps
                // "MyABCList" and drops "Other", and identifiers with an empty name are always
                // kept.
                if (!string.IsNullOrEmpty(_FilterText) && !string.IsNullOrEmpty(identifier.Name) && identifier.Name.IndexOf(_FilterText, StringComparison.OrdinalIgnoreCase) == -1) continue;

                // refresh and selectNew are false because this loop already runs inside
                // BeginRefresh and handles selection itself.
                line = CreateLine(identifier, false, false);

                if (line != null) {
                    line.Selected = selectedIdentifiers.Find(id => id.Guid == identifier.Guid) != null;
                }

            }

            // Refresh
            lvIdentifiers.VerticalScollBar.Value = Math.Min(lvIdentifiers.VerticalScollBar.Maximum, vScrollValue);

            // The scroll value was restored just above, clamped to the new Maximum because
            // filtering can shorten the list; RebuildSelectedLists then syncs SelectedLines with
            // the flags set in the loop.
            lvIdentifiers.RebuildSelectedLists();
            lvIdentifiers.EndRefresh();

            UpdateToolbarState();

            // Raised on every rebuild, even when the selection did not change, and with the first
            // selected identifier even on a multi-selection.
            _IdentifierSelectionChanged?.Invoke(this, new IdentifierSelectionChangedArgs(SelectedIdentifier));
            
        }

        #region ================= Colors

        /// <summary>
        /// Cell color handler for the link-count column: identifiers with a GpoCount of zero get
        /// Colors.IdentifierError, and null keeps the default color.
        /// </summary>
        public Color? SetGpoCountColor(object tag) {
            SKApplicationIdentifier identifier = tag as SKApplicationIdentifier;
            if(identifier != null && identifier.GpoCount == 0)
                return Colors.IdentifierError;

            return null;
        }

        #endregion // Colors

        /// <summary>
        /// Builds one row for the identifier; refresh wraps a single insertion in Begin/EndRefresh,
        /// and selectNew replaces the current selection with the new row and raises the selection
        /// event.
        /// </summary>
        protected ListViewLineEx CreateLine(SKApplicationIdentifier identifier, bool refresh, bool selectNew) {
            // A null identifier is rejected with InvalidCastException, so callers must never pass
            // one.
            if (identifier == null) throw new InvalidCastException();
            if (refresh) lvIdentifiers.BeginRefresh();
            if(selectNew) {
                lvIdentifiers.SelectedLines.Clear();
                foreach(ListViewLineEx l in lvIdentifiers.Lines) l.Selected = false;
            }
            ListViewLineEx Line;
            string imageName;

            imageName = "";
            // Checked-out rows get the edited icon, locked rows the locked icon, and all other
            // states no icon.
            if (identifier.DBState == EDBState.CheckedOut) {
                imageName = "generic_notification_edited";
            }
            else if (identifier.DBState == EDBState.Locked) {
                imageName = "generic_notification_locked";
            }

            // The 5 matches the five columns, and the cells below are added in the same order as
            // lvIdentifiers.Columns.
            Line = new ListViewLineEx(5, lvIdentifiers.Lines, identifier);

            // Locked rows use the "LockedName" key for their first cell instead of "Name".
            Line.Items.Add(new ListViewItemEx(identifier.DBState == EDBState.Locked ? "LockedName" : "Name", imageName, eItemInfo.Text, true));
            Line.Items.Add(new ListViewItemEx("CreateDate", eItemInfo.Text, true));
            Line.Items.Add(new ListViewItemEx("UpdateDate", eItemInfo.Text, true));
            Line.Items.Add(new ListViewItemEx("GpoCount", eItemInfo.Text, true) {
                ItemColorHandler = SetGpoCountColor
            });
            Line.Items.Add(new ListViewItemEx("DisplayDescription", eItemInfo.Text, true));

            if(identifier.IsAutoGenerated) {
                Line.CustomTextColor = Colors.DarkGrayText;
                Line.Italic = true;
            }

            if (refresh) lvIdentifiers.EndRefresh();
            // Selection is applied after EndRefresh, then SelectedLines is rebuilt so that
            // SelectedIdentifier in the event reads the new line.
            if(selectNew) {
                Line.Selected = true;
                lvIdentifiers.RebuildSelectedLists();
                _IdentifierSelectionChanged?.Invoke(this, new IdentifierSelectionChangedArgs(SelectedIdentifier));
            }

            return Line;
        }

        #endregion // Methods UI

        #region ================= Methods

        /// <summary>
        /// Deletes the selected identifiers through the controller and then rebuilds the list.
        /// </summary>
        private void RemoveSelectedIdentifiers() {
            var lockedIds = lvIdentifiers.SelectedLines.Select(line => line.Tag as SKApplicationIdentifier)
                .Where(id => id.DBState == EDBState.Locked).ToList();

            // Any locked identifier in the selection cancels the whole removal without a message.
            if(lockedIds.Count > 0) return;

            // Confirmation is asked only when something is selected.
            if(lvIdentifiers.HasSelection() && MessageBoxes.ShowQuestionYesNo(this, "remove definitively selected item(s) ?") != DialogResult.Yes) return;

            // The callback returns IdentifierController.Remove's result for each line.
            lvIdentifiers.RemoveAllSelectedLines(true, line => {
                SKApplicationIdentifier id = line.Tag as SKApplicationIdentifier;
                return IdentifierController.Remove(id);
            }
            );

            UpdateUserInterface();
        }

        private void EditApplicationIdentifier(SKApplicationIdentifier identifier){
            if (identifier == null || identifier.DBState != EDBState.CheckedOut || identifier.IsAutoGenerated)
                return;

            using (IdentifierEditor editor = new IdentifierEditor(identifier, _IdentifierCollection)){
                if (editor.ShowDialog() == DialogResult.OK){
                    editor.ApplyChanges();
                }
            }
        }

        /// <summary>
        /// Retreive all identifier from database with force refresh
        /// </summary>
        private void RefreshIdentifiers() {
            // The controller is optional here: without one, the list is still rebuilt from the
            // current collection.
            if (IdentifierController != null) IdentifierController.RefreshCurrentStore();
            UpdateUserInterface();
        }

        /// <summary>
        /// Checkout or checkin selected identifiers
        /// </summary>
        private void CheckinCheckOut() {
            // A single selection is toggled on its own; a multi-selection is sent with the first
            // identifier's DBState as the reference state, which the toolbar has already required
            // to be shared by all. Neither branch rebuilds the list or toolbar here.
            if (lvIdentifiers.HasSingleSelection()) {
                SKApplicationIdentifier identifier = SelectedIdentifier;
                IdentifierController.CheckInOrOut(identifier);
            }
            else if (lvIdentifiers.HasSelection()) {
                SKApplicationIdentifier identifier = SelectedIdentifier;
                List<SKApplicationIdentifier> selection = lvIdentifiers.SelectedLines.Select(line => line.Tag as SKApplicationIdentifier).ToList();

                lvIdentifiers.BeginRefresh();
                IdentifierController.CheckInOrOut(selection, identifier.DBState);
                lvIdentifiers.EndRefresh();
            }
        }

        /// <summary>
        /// Rollback checkout
        /// </summary>
        private void Rollback() {
            // Undoes the check-out for the single selected identifier or for the whole selection,
            // with the list's redraw suspended during the controller call.
            if (lvIdentifiers.HasSingleSelection()) {
                SKApplicationIdentifier identifier = SelectedIdentifier;

                lvIdentifiers.BeginRefresh();
                IdentifierController.RollBack(identifier);
                lvIdentifiers.EndRefresh();
            }
            else if (lvIdentifiers.HasSelection()) {
                SKApplicationIdentifier selected = SelectedIdentifier;
                List<SKApplicationIdentifier> selection = lvIdentifiers.SelectedLines.Select(line => line.Tag as SKApplicationIdentifier).ToList();

                lvIdentifiers.BeginRefresh();
                IdentifierController.RollBack(selection);
                lvIdentifiers.EndRefresh();
            }
        }

        /// <summary>
        /// Export selected identifiers into file
        /// </summary>
        private void ExportIdentifiers() {
            // One selected identifier uses the single-file export and several use the batch
            // export; with nothing selected nothing is exported, but focus still returns to the
            // list.
            if (lvIdentifiers.HasSingleSelection() && SelectedIdentifier != null)
                IdentifierController.ExportIdentifier(SelectedIdentifier);
            else if (lvIdentifiers.HasSelection()) {
                List<SKApplicationIdentifier> selection = lvIdentifiers.SelectedLines.Select(line => line.Tag as SKApplicationIdentifier).ToList();
                IdentifierController.ExportIdentifiers(selection);
            }

            lvIdentifiers.Focus();
        }
        #endregion // Methods

        #region ================= Events

        private void lvIdentifiers_SelectedIndexChanged(object sender, EventArgs e) {
            UpdateToolbarState();
            // Unlike UpdateUserInterface, a multi-selection is reported here as null.
            _IdentifierSelectionChanged?.Invoke(this, new IdentifierSelectionChangedArgs(lvIdentifiers.HasSingleSelection() ? SelectedIdentifier : null));
        }

        /// <summary>
        /// Also wired to the Add context-menu item. The store is refreshed first, so the editor
        /// receives the current collection.
        /// </summary>
        private void tbtAdd_Click(object sender, EventArgs e) {
            RefreshIdentifiers();
            SKApplicationIdentifier identifier = new SKApplicationIdentifier();

            using (IdentifierEditor editor = new IdentifierEditor(identifier, _IdentifierCollection)){
                if (editor.ShowDialog() == DialogResult.OK){
                    editor.ApplyChanges();

                    // A row is added only when the controller accepts the identifier; it is then
                    // selected and scrolled into view.
                    if (IdentifierController.Add(identifier)) {
                        ListViewLineEx Line = CreateLine(identifier, true, true);
                        UpdateToolbarState();
                        int linePos = lvIdentifiers.Lines.IndexOf(Line);
                        if (linePos != -1)
                            lvIdentifiers.ShowLineAt(linePos);
                    }
                }
            }
        }

        /// <summary>
        /// RefreshList redraws the row after a possible rename.
        /// </summary>
        private void tbtEdit_Click(object sender, EventArgs e) {
            if (lvIdentifiers.HasSingleSelection()) {
                EditApplicationIdentifier(SelectedIdentifier);
                lvIdentifiers.RefreshList();
            }
        }

        private void tbtRemove_Click(object sender, EventArgs e) {
            RemoveSelectedIdentifiers();
            lvIdentifiers.Focus();
        }

        private void tbtRefresh_Click(object sender, EventArgs e) {
            RefreshIdentifiers();
            lvIdentifiers.Focus();
        }
        /// <summary>
        /// Each change to the search text rebuilds the whole list with the new filter.
        /// </summary>
        private void filterTextBox_TextChanged(object sender, EventArgs e) {
            lock (filterTextBox) {
                _FilterText = filterTextBox.Text;
                UpdateUserInterface();
            }
        }

        /// <summary>
        /// A double-click on a row toggles check-out when the user may manage identifiers and
        /// exactly one line is selected.
        /// </summary>
        private void lvIdentifiers_MouseDoubleClick(object sender, MouseEventArgs e) {
            // Ignore if double-click on resize list header
            if (Cursor.Current == Cursors.VSplit || e.Y <= lvIdentifiers.ColumnHeaderHeight) return;

            if (_CurrentPermissions != null && _CurrentPermissions.IsPermitted(EPermission.ManageApplicationsIdentifiers)
                && lvIdentifiers.HasSingleSelection()) {
                CheckinCheckOut();

            }
        }

        /// <summary>
        /// Shared by the Check Out and Check In buttons and menu items; CheckinCheckOut sends the
        /// selection to the controller, which receives the identifier or its reference state.
        /// </summary>
        private void eventCheckinCheckout_Click(object sender, EventArgs e) {
            CheckinCheckOut();
            lvIdentifiers.Focus();
        }

        private void toolBarExButtonRollback_Click(object sender, EventArgs e) {
            Rollback();
            lvIdentifiers.Focus();
        }

        /// <summary>
        /// Delete reuses the Remove button's enabled state, so it follows the same permission and
        /// lock rules; F5 reloads from the store.
        /// </summary>
        private void lvIdentifiers_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete && tbtRemove.Enabled)
                RemoveSelectedIdentifiers();

            if (e.KeyCode == Keys.F5)
                RefreshIdentifiers();
        }
        /// <summary>
        /// The comparers attached in DalsavioLoadComponent take effect when their column becomes
        /// the sort column.
        /// </summary>
        private void lvIdentifiers_ColumnClick(object sender, ColumnClickEventArgs e) {
            lvIdentifiers.SortColumnIndex = e.Column;
            lvIdentifiers.RefreshList();
        }

        #endregion // Events

        private void tbtExport_Click(object sender, EventArgs e) {
            ExportIdentifiers();
        }

        /// <summary>
        /// The export context-menu entry runs the same export as the Export button.
        /// </summary>
        private void cmiExportFullIdentifier_Click(object sender, EventArgs e) {
            ExportIdentifiers();
        }

        /// <summary>
        /// The hash export works only for a single selection.
        /// </summary>
        private void cmiExportAllHashCSV_Click(object sender, EventArgs e) {
            if (lvIdentifiers.HasSingleSelection() && SelectedIdentifier != null)
                IdentifierController.ExportIdentifierHashs(SelectedIdentifier);
        }

        /// <summary>
        /// The list refresh covers both the reload and the rows created by the controller's
        /// callback for each imported identifier; the rows are added unselected, and the toolbar
        /// and selection event are updated afterwards.
        /// </summary>
        private void tbtImport_Click(object sender, EventArgs e) {
            lvIdentifiers.BeginRefresh();
            RefreshIdentifiers();

            IdentifierController.ImportIdentifiers((identifier) => {
                CreateLine(identifier, false, false);
            });

            lvIdentifiers.EndRefresh();
            UpdateToolbarState();

            _IdentifierSelectionChanged?.Invoke(this, new IdentifierSelectionChangedArgs(SelectedIdentifier));
            lvIdentifiers.Focus();
        }

        /// <summary>
        /// Reloads from the store each time the panel becomes visible, so switching back to it
        /// shows current data.
        /// </summary>
        private void IdentifierPanel_VisibleChanged(object sender, EventArgs e) {
            if (Visible)
                RefreshIdentifiers();
        }

        /// <summary>
        /// Replaces the controller's copied entries with the entries of every selected identifier
        /// that RefreshFromDatabase reports as refreshed; identifiers that fail to refresh
        /// contribute nothing.
        /// </summary>
        private void cmiCopyEntries_Click(object sender, EventArgs e) {
            if (IdentifierController == null)
                return;

            IdentifierController.CopiedEntries.Clear();
            IdentifierController.CopiedEntries.AddRange(lvIdentifiers.SelectedLines.Select(l => l.Tag).OfType<SKApplicationIdentifier>()
                .Where(i => ApplicationIdentifier.RefreshFromDatabase(i, true, true))
                .SelectMany(i => i.IdentifierEntries.Cast<ApplicationIdentifierEntry>()));
        }

        /// <summary>
        /// Pastes the copied entries into the single selected identifier, checking it out first
        /// when needed.
        /// </summary>
        private void cmiPasteEntries_Click(object sender, EventArgs e) {

            if (IdentifierController == null) return;

            SKApplicationIdentifier selected_identifier = SelectedIdentifier;

            if (selected_identifier == null) return;

            // When the check-out fails, the controller's selected node is updated and the paste
            // stops.
            if (selected_identifier.DBState != EDBState.CheckedOut && !IdentifierController.CheckOut(selected_identifier)) {
                // checked out simultaneously: refresh tree
                IdentifierController.NodeAccessor.UpdateNode(IdentifierController.NodeAccessor.SelectedNode, true, true);
                return;
            }

            // Proceeds only when the identifier is now actually in CheckedOut state, whatever
            // CheckOut returned.
            if (selected_identifier.DBState != EDBState.CheckedOut) return;

            IdentifierController.Panel.PasteEntries();
        }

        #region ================= Component Designer generated code

        /// <summary>
        /// Controls created by InitializeComponent; their captions are replaced in
        /// DalsavioLoadComponent.
        /// </summary>
        private DalsaVio._Controls.ListViewColumnEx commentsColumn;
        private DalsaVio._Controls.ListViewColumnEx groupNameColumn;
        private DalsaVio._Controls.ListViewEx lvIdentifiers;
        private System.Windows.Forms.Panel toolbarPanel;
        private DalsaVio._Controls.TextBoxSearch filterTextBox;
        private DalsaVio._Controls.ToolBarExButton tbtAdd;
        private DalsaVio._Controls.ToolBarExButton tbtRemove;
        private DalsaVio._Controls.ToolBarExButton tbtCheckin;
        private DalsaVio._Controls.ToolBarExButton tbtRollback;
        private DalsaVio._Controls.ToolBarExButton tbtEdit;
        protected DalsaVio._Controls.ToolBarEx panelPropertyToolbar;
        private System.Windows.Forms.Panel searchPanel;
        private DalsaVio._Controls.ToolBarExButton tbtCheckout;
        private DalsaVio._Controls.ToolBarExButton tbtRefresh;
        private DalsaVio._Controls.ToolBarExButton tbtExport;
        private DalsaVio._Controls.ToolBarExButton tbtImport;
        private DalsaVio._Controls.ListViewColumnEx createDateColumn;
        private DalsaVio._Controls.ListViewColumnEx updateDateColumn;
        private DalsaVio._Controls.ListViewColumnEx gpoLinkCount;
        /// <summary>
        /// Context menu attached to the Export button, holding the full export and the hash CSV
        /// export.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmExport;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem cmiExportFullIdentifier;
        private System.Windows.Forms.ToolStripMenuItem cmiExportAllHashCSV;
        /// <summary>
        /// Row context menu of the list; its items copy the enabled state of the matching toolbar
        /// buttons in UpdateToolbarState.
        /// </summary>
        private System.Windows.Forms.ContextMenu cmIdentifier;
        private System.Windows.Forms.MenuItem cmiCheckIn;
        private System.Windows.Forms.MenuItem cmiUndoCheckOut;
        /// <summary>
        /// menuItem1 and menuItem2 are "-" separators inside cmIdentifier.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem cmiAddIdentifier;
        private System.Windows.Forms.MenuItem cmiRemoveIdentifier;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem cmiCopyEntries;
        private System.Windows.Forms.MenuItem cmiCheckOut;
        private System.Windows.Forms.MenuItem cmiPasteEntries;

        /// <summary>
        /// Builds the layout: a toolbar strip with a search box docked at the top over the list.
        /// The column order given here must match the cell order in CreateLine, and the "##"
        /// captions are placeholders overwritten at construction.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.cmExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiExportFullIdentifier = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiExportAllHashCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.filterTextBox = new DalsaVio._Controls.TextBoxSearch();
            this.panelPropertyToolbar = new DalsaVio._Controls.ToolBarEx();
            this.tbtAdd = new DalsaVio._Controls.ToolBarExButton();
            this.tbtRemove = new DalsaVio._Controls.ToolBarExButton();
            this.tbtEdit = new DalsaVio._Controls.ToolBarExButton();
            this.tbtCheckout = new DalsaVio._Controls.ToolBarExButton();
            this.tbtCheckin = new DalsaVio._Controls.ToolBarExButton();
            this.tbtRollback = new DalsaVio._Controls.ToolBarExButton();
            this.tbtRefresh = new DalsaVio._Controls.ToolBarExButton();
            this.tbtExport = new DalsaVio._Controls.ToolBarExButton();
            this.tbtImport = new DalsaVio._Controls.ToolBarExButton();
            this.lvIdentifiers = new DalsaVio._Controls.ListViewEx();
            this.groupNameColumn = new DalsaVio._Controls.ListViewColumnEx();
            this.createDateColumn = new DalsaVio._Controls.ListViewColumnEx();
            this.updateDateColumn = new DalsaVio._Controls.ListViewColumnEx();
            this.gpoLinkCount = new DalsaVio._Controls.ListViewColumnEx();
            this.commentsColumn = new DalsaVio._Controls.ListViewColumnEx();
            this.cmIdentifier = new System.Windows.Forms.ContextMenu();
            this.cmiCheckOut = new System.Windows.Forms.MenuItem();
            this.cmiCheckIn = new System.Windows.Forms.MenuItem();
            this.cmiUndoCheckOut = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.cmiAddIdentifier = new System.Windows.Forms.MenuItem();
            this.cmiRemoveIdentifier = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.cmiCopyEntries = new System.Windows.Forms.MenuItem();
            this.cmiPasteEntries = new System.Windows.Forms.MenuItem();
            this.cmExport.SuspendLayout();
            this.toolbarPanel.SuspendLayout();
            this.searchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvIdentifiers)).BeginInit();
            this.SuspendLayout();
            // 
            // cmExport
            // 
            this.cmExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiExportFullIdentifier,
            this.cmiExportAllHashCSV});
            this.cmExport.Name = "cmExport";
            this.cmExport.Size = new System.Drawing.Size(194, 48);
            // 
            // cmiExportFullIdentifier
            // 
            this.cmiExportFullIdentifier.Name = "cmiExportFullIdentifier";
            this.cmiExportFullIdentifier.Size = new System.Drawing.Size(193, 22);
            this.cmiExportFullIdentifier.Text = "cmiExportFullIdentifier";
            this.cmiExportFullIdentifier.Click += new System.EventHandler(this.cmiExportFullIdentifier_Click);
            // 
            // cmiExportAllHashCSV
            // 
            this.cmiExportAllHashCSV.Name = "cmiExportAllHashCSV";
            this.cmiExportAllHashCSV.Size = new System.Drawing.Size(193, 22);
            this.cmiExportAllHashCSV.Text = "cmiExportAllHashCSV";
            this.cmiExportAllHashCSV.Click += new System.EventHandler(this.cmiExportAllHashCSV_Click);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.Controls.Add(this.searchPanel);
            this.toolbarPanel.Controls.Add(this.panelPropertyToolbar);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new System.Drawing.Size(1000, 25);
            this.toolbarPanel.TabIndex = 2;
            // 
            // searchPanel
            // 
            this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchPanel.Controls.Add(this.filterTextBox);
            this.searchPanel.Location = new System.Drawing.Point(792, 2);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(206, 22);
            this.searchPanel.TabIndex = 3;
            // 
            // filterTextBox
            // 
            this.filterTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterTextBox.Location = new System.Drawing.Point(0, 0);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.filterTextBox.Size = new System.Drawing.Size(206, 22);
            this.filterTextBox.TabIndex = 0;
            this.filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
            // 
            // panelPropertyToolbar
            // 
            this.panelPropertyToolbar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.tbtCheckout,
            this.tbtCheckin,
            this.tbtRollback,
            this.tbtAdd,
            this.tbtRemove,
            this.tbtEdit,
            this.tbtRefresh,
            this.tbtExport,
            this.tbtImport});
            this.panelPropertyToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPropertyToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelPropertyToolbar.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panelPropertyToolbar.Name = "panelPropertyToolbar";
            this.panelPropertyToolbar.OmitBottomBorder = true;
            this.panelPropertyToolbar.Size = new System.Drawing.Size(1000, 25);
            this.panelPropertyToolbar.TabIndex = 0;
            // 
            // tbtAdd
            // 
            this.tbtAdd.Bounds = new System.Drawing.Rectangle(0, 0, 53, 25);
            this.tbtAdd.ImageName = "generic_action_add";
            this.tbtAdd.Parent = this.panelPropertyToolbar;
            this.tbtAdd.Text = "Add";
            this.tbtAdd.Click += new System.EventHandler(this.tbtAdd_Click);
            // 
            // tbtRemove
            // 
            this.tbtRemove.Bounds = new System.Drawing.Rectangle(55, 0, 74, 25);
            this.tbtRemove.ImageName = "generic_action_delete";
            this.tbtRemove.Parent = this.panelPropertyToolbar;
            this.tbtRemove.Text = "Remove";
            this.tbtRemove.Click += new System.EventHandler(this.tbtRemove_Click);
            // 
            // tbtEdit
            // 
            this.tbtEdit.Bounds = new System.Drawing.Rectangle(131, 0, 74, 25);
            this.tbtEdit.ImageName = "generic_action_rename";
            this.tbtEdit.Parent = this.panelPropertyToolbar;
            this.tbtEdit.Text = "Rename";
            this.tbtEdit.Click += new System.EventHandler(this.tbtEdit_Click);
            // 
            // tbtCheckout
            // 
            this.tbtCheckout.Bounds = new System.Drawing.Rectangle(207, 0, 87, 25);
            this.tbtCheckout.ImageName = "generic_action_edit";
            this.tbtCheckout.Parent = this.panelPropertyToolbar;
            this.tbtCheckout.Text = "Check Out";
            this.tbtCheckout.Click += new System.EventHandler(this.eventCheckinCheckout_Click);
            // 
            // tbtCheckin
            // 
            this.tbtCheckin.Bounds = new System.Drawing.Rectangle(296, 0, 77, 25);
            this.tbtCheckin.ImageName = "generic_action_edit_ok";
            this.tbtCheckin.Parent = this.panelPropertyToolbar;
            this.tbtCheckin.Text = "Check In";
            this.tbtCheckin.Click += new System.EventHandler(this.eventCheckinCheckout_Click);
            // 
            // tbtRollback
            // 
            this.tbtRollback.Bounds = new System.Drawing.Rectangle(375, 0, 116, 25);
            this.tbtRollback.ImageName = "generic_action_undo";
            this.tbtRollback.Parent = this.panelPropertyToolbar;
            this.tbtRollback.Text = "Undo CheckOut";
            this.tbtRollback.Click += new System.EventHandler(this.toolBarExButtonRollback_Click);
            // 
            // tbtRefresh
            // 
            this.tbtRefresh.Bounds = new System.Drawing.Rectangle(493, 0, 70, 25);
            this.tbtRefresh.ImageName = "generic_action_refresh";
            this.tbtRefresh.Parent = this.panelPropertyToolbar;
            this.tbtRefresh.Text = "Refresh";
            this.tbtRefresh.Click += new System.EventHandler(this.tbtRefresh_Click);
            // 
            // tbtExport
            // 
            this.tbtExport.Bounds = new System.Drawing.Rectangle(565, 0, 64, 25);
            this.tbtExport.ContextMenuStrip = this.cmExport;
            this.tbtExport.ImageName = "generic_action_export";
            this.tbtExport.Parent = this.panelPropertyToolbar;
            this.tbtExport.Text = "Export";
            this.tbtExport.Click += new System.EventHandler(this.tbtExport_Click);
            // 
            // tbtImport
            // 
            this.tbtImport.Bounds = new System.Drawing.Rectangle(640, 0, 67, 25);
            this.tbtImport.ImageName = "generic_action_import";
            this.tbtImport.Parent = this.panelPropertyToolbar;
            this.tbtImport.Text = "Import";
            this.tbtImport.Click += new System.EventHandler(this.tbtImport_Click);
            // 
            // lvIdentifiers
            // 
            this.lvIdentifiers.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.lvIdentifiers.CanBrowseItem = null;
            this.lvIdentifiers.ClickableHeader = true;
            this.lvIdentifiers.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.groupNameColumn,
            this.createDateColumn,
            this.updateDateColumn,
            this.gpoLinkCount,
            this.commentsColumn});
            this.lvIdentifiers.ContextMenu = this.cmIdentifier;
            this.lvIdentifiers.ContextMenuLine = this.cmIdentifier;
            this.lvIdentifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvIdentifiers.Location = new System.Drawing.Point(0, 25);
            this.lvIdentifiers.Module = ((long)(0));
            this.lvIdentifiers.Name = "lvIdentifiers";
            this.lvIdentifiers.Object = null;
            this.lvIdentifiers.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.lvIdentifiers.Size = new System.Drawing.Size(1000, 345);
            this.lvIdentifiers.TabIndex = 0;
            this.lvIdentifiers.SelectedIndexChanged += new System.EventHandler(this.lvIdentifiers_SelectedIndexChanged);
            this.lvIdentifiers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvIdentifiers_ColumnClick);
            this.lvIdentifiers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvIdentifiers_KeyDown);
            this.lvIdentifiers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvIdentifiers_MouseDoubleClick);
            // 
            // groupNameColumn
            // 
            this.groupNameColumn.Text = "##Name";
            this.groupNameColumn.VisibleIndex = 0;
            this.groupNameColumn.Width = 200;
            // 
            // createDateColumn
            // 
            this.createDateColumn.Text = "##Création";
            this.createDateColumn.VisibleIndex = 1;
            this.createDateColumn.Width = 120;
            // 
            // updateDateColumn
            // 
            this.updateDateColumn.Text = "##Modification";
            this.updateDateColumn.VisibleIndex = 2;
            this.updateDateColumn.Width = 120;
            // 
            // gpoLinkCount
            // 
            this.gpoLinkCount.Text = "##Linked Gpo";
            this.gpoLinkCount.VisibleIndex = 3;
            this.gpoLinkCount.Width = 100;
            // 
            // commentsColumn
            // 
            this.commentsColumn.Text = "##Description";
            this.commentsColumn.VisibleIndex = 4;
            this.commentsColumn.Width = 441;
            // 
            // cmIdentifier
            // 
            this.cmIdentifier.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cmiCheckOut,
            this.cmiCheckIn,
            this.cmiUndoCheckOut,
            this.menuItem1,
            this.cmiAddIdentifier,
            this.cmiRemoveIdentifier,
            this.menuItem2,
            this.cmiCopyEntries,
            this.cmiPasteEntries});
            // 
            // cmiCheckOut
            // 
            this.cmiCheckOut.Index = 0;
            this.cmiCheckOut.Text = "check out";
            this.cmiCheckOut.Click += new System.EventHandler(this.eventCheckinCheckout_Click);
            // 
            // cmiCheckIn
            // 
            this.cmiCheckIn.Index = 1;
            this.cmiCheckIn.Text = "check in";
            this.cmiCheckIn.Click += new System.EventHandler(this.eventCheckinCheckout_Click);
            // 
            // cmiUndoCheckOut
            // 
            this.cmiUndoCheckOut.Index = 2;
            this.cmiUndoCheckOut.Text = "undo check out";
            this.cmiUndoCheckOut.Click += new System.EventHandler(this.toolBarExButtonRollback_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // cmiAddIdentifier
            // 
            this.cmiAddIdentifier.Index = 4;
            this.cmiAddIdentifier.Text = "add";
            this.cmiAddIdentifier.Click += new System.EventHandler(this.tbtAdd_Click);
            // 
            // cmiRemoveIdentifier
            // 
            this.cmiRemoveIdentifier.Index = 5;
            this.cmiRemoveIdentifier.Text = "remove";
            this.cmiRemoveIdentifier.Click += new System.EventHandler(this.tbtRemove_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            this.menuItem2.Text = "-";
            // 
            // cmiCopyEntries
            // 
            this.cmiCopyEntries.Index = 7;
            this.cmiCopyEntries.Text = "copy entries";
            this.cmiCopyEntries.Click += new System.EventHandler(this.cmiCopyEntries_Click);
            // 
            // cmiPasteEntries
            // 
            this.cmiPasteEntries.Index = 8;
            this.cmiPasteEntries.Text = "paste entries";
            this.cmiPasteEntries.Click += new System.EventHandler(this.cmiPasteEntries_Click);
            // 
            // IdentifierPanel
            // 
            this.Controls.Add(this.lvIdentifiers);
            this.Controls.Add(this.toolbarPanel);
            this.Name = "IdentifierPanel";
            this.Size = new System.Drawing.Size(1000, 370);
            this.VisibleChanged += new System.EventHandler(this.IdentifierPanel_VisibleChanged);
            this.cmExport.ResumeLayout(false);
            this.toolbarPanel.ResumeLayout(false);
            this.searchPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lvIdentifiers)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion // Component Designer generated code
    }
}
