/*
 * Lists user roles from the database on the left and shows the selected role's permissions in a
 * hosted WPF panel on the right, with actions to add, delete, check out, check in or undo a
 * checkout. Changing the selection reloads read-only roles from the database, fills their
 * permissions and recomputes toolbar and menu state. A checkout stores a copy of the role's
 * permissions in _backupCopy under the role name. A committed check-in compares that copy with the
 * edited role to build a change trace, then drops the entry. DisplayRoles rebuilds the list but
 * keeps the in-memory objects of roles still checked out, so their edits survive a refresh.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.UserManagement;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

#endregion

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Hidden from the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class RoleManagerMainPanel : SkyUserControl
    {
        private readonly IContainer components;
        private Panel groupPanel;
        private ListViewColumnEx groupListViewColumnEx;
        private ListViewColumnEx listViewColumnEx1;
        private ListViewColumnEx listViewColumnEx2;
        /// <summary>
        /// Each line's Tag holds the SKUserRole it shows. MultipleSelection is off, so handlers
        /// read SelectedLines[0] as the one active role.
        /// </summary>
        private PropertyListView rolesListViewEx;
        private ToolBarEx groupToolBarEx;
        private Panel groupsListPanel;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private Panel panel1;
        private ContextMenu groupContextMenu;
        private ContextMenu groupsContextMenu;
        private ToolBarExButton addToolBarExButton;
        private ToolBarExButton removeToolBarExButton;
        private MenuItem addMenuItem;
        private MenuItem refreshMenuItem;
        private MenuItem roleDeleteMenuItem;
        private DalsaVio._Controls.SplitterPanel splitterPanel1;
        private ListViewColumnEx listViewColumnExDescription;
        private ToolBarExButton checkInToolBarExButton;
        private ToolBarExButton checkOutToolBarExButton;
        private ToolBarExButton undoCheckoutToolBarExButton;
        private ListViewColumnEx dbStateColumnEx;
        private MenuItem roleCheckoutMenuItem;
        private MenuItem roleCheckinMenuItem;
        private MenuItem roleUndoCheckoutMenuItem;
        private ElementHost elementHost1;
        /// <summary>
        /// The WPF editor for the selected role's permissions, placed inside elementHost1. Lock and
        /// Unlock switch it between view-only and editable.
        /// </summary>
        private _5_RoleManager.PermissionsManagerPanel permissionsManagerPanel1;

        /// <summary>
        /// Holds a copy of each role's permissions as they were at checkout, keyed by role name.
        /// CheckinUserRole uses the copy to diff a committed check-in and then removes it.
        /// </summary>
        private readonly Dictionary<string, SKUserRole> _backupCopy = new Dictionary<string, SKUserRole>();

        /// <summary>
        /// InitializeComponent has to run first, because DalsavioLoadComponent writes texts into
        /// the controls it creates.
        /// </summary>
        public RoleManagerMainPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Replaces the designer's default English texts with localized strings for columns, menu
        /// items, the group box label and toolbar tooltips.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            groupBox1.HeaderFont = Fonts.GroupBoxTitle;

            listViewColumnEx1.Text = DalsaVio._Localization.Messages.GetString("__g_column_name__", true);
            listViewColumnEx2.Text = DalsaVio._Localization.Messages.GetString("__g_column_authorization__", true);
            groupListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_role__", true);
            listViewColumnExDescription.Text = DalsaVio._Localization.Messages.GetString("__g_column_description__", true);

            roleCheckinMenuItem.Text = DalsaVio._Localization.Messages.GetString("__g_m_checkin__", true);
            roleCheckoutMenuItem.Text = DalsaVio._Localization.Messages.GetString("__g_m_checkout__", true);
            roleUndoCheckoutMenuItem.Text = DalsaVio._Localization.Messages.GetString("__g_m_undo__", true);
            addMenuItem.Text = DalsaVio._Localization.Messages.GetString("__g_m_add__", true);
            refreshMenuItem.Text = DalsaVio._Localization.Messages.GetString("__g_m_refresh__", true);
            roleDeleteMenuItem.Text = DalsaVio._Localization.Messages.GetString("__g_m_delete__", true);

            groupBox1.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_permissions__", true);

            // Check-in and check-out stay hidden until a selection lets UpdateToolbarButtonState
            // decide their state.
            checkInToolBarExButton.Visible = false;
            checkOutToolBarExButton.Visible = false;
            addToolBarExButton.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_add__", true);
            removeToolBarExButton.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_remove__", true);
            undoCheckoutToolBarExButton.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_undo__", true);
            checkInToolBarExButton.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_checkin__", true);
            checkOutToolBarExButton.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_checkout__", true);
        }

        /// <summary>
        /// Sets toolbar visibility and enablement from the selected role's IsReadOnly, its DBState
        /// and whether it is a system role. For example, a non-system role that is checked in
        /// (read-only, Checkin) shows an enabled check-out button, hides check-in and undo, and
        /// enables remove.
        /// </summary>
        private void UpdateToolbarButtonState()
        {
            SKUserRole userRole = null;

            // Zero selected lines or several count as no role.
            if (rolesListViewEx.SelectedLines.Count == 1)
                userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;

            removeToolBarExButton.Visible = true;
            // With no role, every action is disabled. The check-out button stays visible but
            // greyed.
            if (userRole == null)
            {
                undoCheckoutToolBarExButton.Visible = false;
                undoCheckoutToolBarExButton.Enabled = false;
                checkInToolBarExButton.Visible = false;
                checkInToolBarExButton.Enabled = false;
                checkOutToolBarExButton.Visible = true;
                checkOutToolBarExButton.Enabled = false;
                removeToolBarExButton.Enabled = false;
            }
            else
            {
                // Only a role that is Locked, viewed by a user holding UnlockLockedElement, gets
                // this extra right. It makes undo visible on a read-only role so the lock can be
                // broken.
                var hasPermissionToUnlockLockedRoles = userRole.DBState == EDBState.Locked &&
                                                       Core.Instance.Permissions.IsPermitted(EPermission.UnlockLockedElement);

                // Check-in and undo need the role to be editable here. Check-out needs it
                // read-only and in the Checkin state. System roles get the buttons but with them
                // disabled.
                checkInToolBarExButton.Visible = !userRole.IsReadOnly;
                checkInToolBarExButton.Enabled = !RoleManagerCommandPanel.IsSystemRole(userRole.Name);
                undoCheckoutToolBarExButton.Visible = !userRole.IsReadOnly || hasPermissionToUnlockLockedRoles;
                undoCheckoutToolBarExButton.Enabled = !RoleManagerCommandPanel.IsSystemRole(userRole.Name);
                checkOutToolBarExButton.Visible = userRole.IsReadOnly;
                checkOutToolBarExButton.Enabled = userRole.DBState == EDBState.Checkin &&
                                                  !RoleManagerCommandPanel.IsSystemRole(userRole.Name);
                // A locked role cannot be removed, even though the button stays visible.
                removeToolBarExButton.Enabled = !RoleManagerCommandPanel.IsSystemRole(userRole.Name) &&
                                                userRole.DBState != EDBState.Locked;
            }
        }

        /// <summary>
        /// Called before closing. It returns false only when the user cancels. Yes commits every
        /// checked-out role, and No releases each checkout without saving a trace. After either
        /// answer it returns true, because CheckinUserRole only logs failures.
        /// </summary>
        public bool CanClose()
        {
            bool expression = false;

            // verify if any item is checked out
            foreach (ListViewLineEx line in rolesListViewEx.Lines)
            {
                // The role lines are scanned only to find whether at least one checkout is open.
                // The loop stops at the first one.
                var role = line.Tag as SKUserRole;
                if (role != null && role.DBState == EDBState.CheckedOut)
                {
                    expression = true;
                    break;
                }
            }

            if (expression)
            {
                var result = MessageBoxes.ShowQuestionYesNoCancel(this, "some elements are still in checked out. do you want to check them in and proceed ?");

                if (result == DialogResult.Cancel)
                    return false;

                if (result == DialogResult.Yes)
                {
                    foreach (ListViewLineEx line in rolesListViewEx.Lines)
                    {
                        var role = line.Tag as SKUserRole;
                        if (role?.DBState == EDBState.CheckedOut)
                        {
                            // Each commit goes through the same lock-owner check as a manual
                            // check-in, so a role updated remotely stays checked out.
                            CheckinUserRole(role, true);
                        }
                    }
                }

                if (result == DialogResult.No)
                {
                    foreach (ListViewLineEx line in rolesListViewEx.Lines)
                    {
                        var role = line.Tag as SKUserRole;
                        if (role?.DBState == EDBState.CheckedOut)
                        {
                            // With commitChanges false, the role is checked in through the
                            // untraced branch, or reloaded if its lock owner changed.
                            CheckinUserRole(role, false);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// components is disposed only when it was created. base.Dispose still runs in every case,
        /// so the child controls are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the whole list from the database. The selection is restored by index, not by
        /// name: if row 3 was selected and a role is inserted above it, row 3 now shows a different
        /// role.
        /// </summary>
        private void DisplayRoles()
        {
            var selectedLine = -1;
            if (rolesListViewEx.SelectedLine != null)
                selectedLine = rolesListViewEx.SelectedLine.Index;

            // Checked-out roles are collected before the list is cleared, because their unsaved
            // permission edits exist only in these objects.
            var checkedOutRolesList = new List<SKUserRole>();

            // Retrieve list of checked out roles
            foreach (ListViewLineEx line in rolesListViewEx.Lines)
            {
                var role = line.Tag as SKUserRole;
                if (role != null && role.DBState == EDBState.CheckedOut)
                {
                    checkedOutRolesList.Add(role);
                }
            }

            rolesListViewEx.Lines.Clear();
            rolesListViewEx.SelectedLines.Clear();

            // The list is rebuilt from this database result, so any role missing from it
            // disappears, even if it was checked out locally.
            var roleList = UserRole.GetRolesFromBdd(false);

            foreach (var role in roleList)
            {
                // Roles are matched by Name. The local checked-out object replaces the freshly
                // loaded copy, so the panel keeps editing the same instance that _backupCopy was
                // taken from.
                var inEditRole = checkedOutRolesList.Find(checkedOutrole => checkedOutrole.Name == role.Name) ?? role;

                // The role becomes the line's tag. The two items fill the state icon column and
                // the role name column, in the same order as the columns added in
                // InitializeComponent.
                var line = new ListViewLineEx(1, rolesListViewEx.Lines, inEditRole);
                line.Items.Add(new ListViewItemEx("DBState", eItemInfo.Text, false));
                line.Items.Add(new ListViewItemEx("DisplayName", eItemInfo.Text, true));
            }

            // The display is refreshed only once, after all lines are built, and then the earlier
            // row index is selected again.
            rolesListViewEx.RefreshList();
            rolesListViewEx.SetSelection(selectedLine);
        }

        /// <summary>
        /// Sorts the selected role's permission collection in place and hands that same collection
        /// to the WPF panel, so edits there change the role object. If the role or its permissions
        /// are null, it returns and the panel keeps whatever it showed before.
        /// </summary>
        private void DisplayPermissions()
        {
            if (rolesListViewEx.SelectedLines.Count > 0)
            {
                var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;
                if (userRole == null)
                    return;
                if (userRole.Permissions == null)
                    return;

                userRole.Permissions.Sort();
                permissionsManagerPanel1.Permissions = userRole.Permissions;

                // A read-only role is shown locked. An editable role, meaning one checked out
                // here, is unlocked for editing.
                if (userRole.IsReadOnly)
                {
                    permissionsManagerPanel1.Lock();
                }
                else
                {
                    permissionsManagerPanel1.Unlock();
                }

                UpdateToolbarButtonState();
            }
            else
            {
                // With no selection only these buttons are hidden and the permission panel is left
                // as it was. UpdateToolbarButtonState makes remove visible again on the next
                // selection.
                checkInToolBarExButton.Visible = false;
                checkOutToolBarExButton.Visible = false;
                removeToolBarExButton.Visible = false;
            }
        }

        /// <summary>
        /// Refuses system roles and the current user's own role with an info message. It goes on
        /// only for a role in the Checkin state; any other state does nothing.
        /// </summary>
        private void CheckoutUserRole(SKUserRole userRole)
        {
            if (RoleManagerCommandPanel.IsSystemRole(userRole.Name) || RoleManagerCommandPanel.IsCurrentUsersRole(userRole.Name))
            {
                Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__g_cant_update_system_current_role__", true), eMessageSeverity.info);
                return;
            }

            if (userRole != null && userRole.DBState == EDBState.Checkin)
            {
                // If the database checkout fails, the error recorded by UserRole is shown and no
                // backup is taken.
                if (!UserRole.Checkout(userRole))
                {
                    Logger.Instance.LogUserMessage(UserRole.LastErrorMessage, UserRole.LastErrorSeverity);
                    return;
                }

                // The backup is taken right after a successful checkout, so it captures the
                // permissions the later check-in will be compared against.
                CreateBackUpCopy(userRole);

                // The panel lock follows the role's IsReadOnly as it is after the checkout,
                // instead of assuming it is now editable.
                if (userRole.IsReadOnly)
                {
                    permissionsManagerPanel1.Lock();
                }
                else
                {
                    permissionsManagerPanel1.Unlock();
                }

                rolesListViewEx.RefreshList();
                DisplayPermissions();
            }
        }

        /// <summary>
        /// commitChanges true saves edits with a change trace; false releases the checkout, as undo
        /// does. A read-only role is skipped unless it is Locked and the user may unlock it. That
        /// case goes to the lock-breaking prompt below.
        /// </summary>
        private void CheckinUserRole(SKUserRole userRole, bool commitChanges)
        {
            if (userRole == null)
            {
                return;
            }

            var hasPermissionToUnlockLockedRoles =
                userRole.DBState == EDBState.Locked &&
                Core.Instance.Permissions.IsPermitted(EPermission.UnlockLockedElement);

            if (userRole.IsReadOnly && !hasPermissionToUnlockLockedRoles)
            {
                return;
            }

            // For a role checked out here, the lock owner recorded locally is compared,
            // case-sensitively, with the owner now stored in the database.
            if (!userRole.IsReadOnly)
            {
                var lockOwner = string.Empty;

                // A failed owner lookup is reported as a remote deletion. Execution still falls
                // through to the check-in steps below.
                if (!UserRole.GetUserRoleLockOwner(userRole, ref lockOwner))
                {
                    Logger.Instance.LogUserMessage(
                        DalsaVio._Localization.Messages.FormatString("__g_user_role_remotely_deleted__", userRole.Name),
                        eMessageSeverity.info);
                }
                else if (!string.Equals(userRole.LockOwner, lockOwner, StringComparison.Ordinal))
                {
                    // Cannot check in the group because it's been updated by another computer
                    if (commitChanges)
                    {
                        // A commit is refused when another machine has taken over the lock. The
                        // local edits and the backup stay as they were.
                        Logger.Instance.LogUserMessage(
                            String.Format(DalsaVio._Localization.Messages.GetString("__g_role_validated_remotely__", true),
                                userRole.Name), eMessageSeverity.info);

                        return;
                    }
                    else
                    {
                        // Release local checkout
                        UserRole.UpdateUserRoleFromDb(userRole, true);

                        // In this branch the role has been reloaded from the database and no
                        // Checkin call is made. The row and the panel are simply resynced with the
                        // reloaded object.
                        rolesListViewEx.RefreshList();

                        if (userRole.IsReadOnly)
                        {
                            permissionsManagerPanel1.Lock();
                        }
                        else
                        {
                            permissionsManagerPanel1.Unlock();
                        }

                        DisplayPermissions();
                        return;
                    }
                }
            }

            // A commit needs a backup entry for the role's name. Without one, even a commit takes
            // the else branch and checks in with no trace.
            SKUserRole oldCopy = null;
            if (commitChanges && _backupCopy.TryGetValue(userRole.Name, out oldCopy))
            {
                userRole.Permissions.SetCheckStates();

                byte[] modifTrace = null;
                // Diffs the checkout copy against the edited role. traceIsUploaded is true
                // whenever a diff item comes back, even when it holds no differences and
                // modifTrace stays null.
                var diffItem = Core.Instance.DiffFactory.LaunchDifferentialComparison(oldCopy, userRole) as SkyDiffPlugin.SkyDiffItem;
                bool traceIsUploaded = diffItem != null;

                if (diffItem != null)
                {
                    // A diff item with no name takes the role's name from the backup.
                    if (string.IsNullOrEmpty(diffItem.Name))
                        diffItem.Name = oldCopy.Name;

                    if (diffItem.ContainsDifferences())
                    {
                        modifTrace = diffItem.Serialize();
                    }
                }

                // Failures are only logged. The backup is removed on the next line whether or not
                // Checkin succeeded.
                if (!UserRole.Checkin(userRole, modifTrace, traceIsUploaded))
                {
                    Logger.Instance.LogUserMessage(UserRole.LastErrorMessage, UserRole.LastErrorSeverity);
                }

                _backupCopy.Remove(userRole.Name);
            }
            else
            {
                // A locked role reached through the unlock permission belongs to someone else.
                // Breaking that lock needs explicit confirmation, and any answer other than Yes
                // leaves it untouched.
                if (userRole.DBState == EDBState.Locked && // lock indebt : break 
                    MessageBoxes.ShowWarningYesNo(this, DalsaVio._Localization.Messages.FormatString("__g_role_confirm_break_lock__", userRole.Name, userRole.LockOwner)) != DialogResult.Yes)
                    return;

                // Both undo and lock breaking check in with no trace and no upload flag.
                UserRole.Checkin(userRole, null, false);
            }

            // Every completed path ends by refreshing the row, syncing the panel lock with the new
            // IsReadOnly and redisplaying the permissions.
            rolesListViewEx.RefreshList();

            if (userRole.IsReadOnly)
            {
                permissionsManagerPanel1.Lock();
            }
            else
            {
                permissionsManagerPanel1.Unlock();
            }

            DisplayPermissions();
        }

        /// <summary>
        /// Loading the roles on Load is wrapped so that a database error is shown through the
        /// logger instead of escaping the event handler.
        /// </summary>
        private void RoleManagerMainPanel_Load(object sender, EventArgs e)
        {
            try
            {
                DisplayRoles();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
            }
        }

        /// <summary>
        /// Manual refresh through the list's background context menu.
        /// </summary>
        private void RefreshMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DisplayRoles();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
            }
        }

        /// <summary>
        /// On a single selection, a read-only role is reloaded from the database first, so it shows
        /// the last checked-in permissions. If the reload fails, the role is taken as deleted and
        /// its line is removed.
        /// </summary>
        private void RolesListViewEx_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (rolesListViewEx.SelectedLines.Count == 1 && rolesListViewEx.SelectedLines[0] != null)
                {
                    var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;

                    if (userRole.IsReadOnly)
                    {
                        // if role is not in edition from this screen (possibly from another computer)
                        // then reload the last checked-in permissions
                        if (!UserRole.UpdateUserRoleFromDb(userRole, true))
                        {
                            // if role is deleted (from another computer, typically)
                            // then remove it from list
                            rolesListViewEx.Lines.Remove(rolesListViewEx.SelectedLines[0]);
                            Logger.Instance.LogUserMessage(
                                DalsaVio._Localization.Messages.FormatString("__g_user_role_remotely_deleted__", userRole.Name),
                                eMessageSeverity.info);

                            return;
                        }
                    }

                    UpdateToolbarButtonState();

                    if (userRole != null)
                    {
                        // Permissions are refetched unless the role is checked out with
                        // permissions already loaded. For example, a checked-out role keeps its
                        // unsaved edits, while a checked-in role always gets fresh data.
                        if ((userRole.Permissions == null) || (userRole.DBState != EDBState.CheckedOut))
                        {
                            UserRole.FillPermissions(userRole);
                        }
                    }
                }
                // This runs for any selection count, so clearing the selection hides the buttons.
                DisplayPermissions();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
            }
        }

        /// <summary>
        /// Shared by the toolbar add button and the Add menu item. It reopens the same name dialog
        /// until AddRole succeeds or the user cancels. It then selects the new role by name and
        /// checks it out at once so it can be edited.
        /// </summary>
        private void AddToolBarExButton_Click(object sender, EventArgs e)
        {
            try
            {
                var roleAdded = false;

                using (var nameEditForm = new RoleNameEditForm())
                {
                    while (!roleAdded)
                    {
                        if (nameEditForm.ShowDialog(this) != DialogResult.OK)
                            return;

                        if (UserRole.AddRole(nameEditForm.RoleName))
                        {
                            roleAdded = true;
                            DisplayRoles();
                        }
                        else
                        {
                            Logger.Instance.LogUserMessage(UserRole.LastErrorMessage, UserRole.LastErrorSeverity);
                        }
                    }

                    // After DisplayRoles rebuilds the list, the new role's row index is unknown,
                    // so it is found by name.
                    foreach (ListViewLineEx line in rolesListViewEx.Lines)
                    {
                        var role = line.Tag as SKUserRole;
                        if (role != null && role.Name == nameEditForm.RoleName)
                        {
                            rolesListViewEx.SetSelection(line.Index);
                            break;
                        }
                    }

                    CheckOutToolBarExButton_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
            }
        }

        /// <summary>
        /// Shared by the remove button, the Delete menu item and the Delete key. It needs one
        /// selected, non-system role and a confirmation. The list is rebuilt even if the drop
        /// fails, so it matches the database.
        /// </summary>
        private void DropToolBarExButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (rolesListViewEx.SelectedLines.Count != 1 || rolesListViewEx.SelectedLines[0] == null)
                {
                    return;
                }

                var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;
                // This handler does not check DBState. Locked roles and roles not checked in are
                // kept out only by the button and menu enable rules.
                if (userRole == null || RoleManagerCommandPanel.IsSystemRole(userRole.Name))
                {
                    return;
                }

                if (MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Remove selected item(s) ?", true)) != DialogResult.Yes)
                {
                    return;
                }

                if (!UserRole.DropRole(userRole))
                {
                    Logger.Instance.LogUserMessage(UserRole.LastErrorMessage, UserRole.LastErrorSeverity);
                }

                DisplayRoles();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
            }
        }

        private void RolesListViewEx_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    // The drop handler ignores its event arguments, so null is passed.
                    DropToolBarExButton_Click(sender, null);
                }
                base.OnKeyDown(e);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
            }
        }

        #region Roles specific

        /// <summary>
        /// Reached from the toolbar, the context menu, a double-click and the add handler after it
        /// creates a role.
        /// </summary>
        private void CheckOutToolBarExButton_Click(object sender, EventArgs e)
        {
            if (rolesListViewEx.SelectedLines.Count != 1 || rolesListViewEx.SelectedLines == null)
            {
                return;
            }

            var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;
            CheckoutUserRole(userRole);
        }

        /// <summary>
        /// Creates a backup copy of the user role
        /// </summary>
        private void CreateBackUpCopy(SKUserRole userRole)
        {
            //backup previous contents
            PermissionCollection collection = new PermissionCollection();
            // Each permission is rebuilt with new Permission objects, so the backup does not hold
            // the same instances the WPF panel edits.
            foreach (Permission item in userRole.Permissions.GetAllPermissions())
            {
                collection.Add(new Permission(item));
            }
            SKUserRole selUserRole = new SKUserRole(userRole.Name);
            selUserRole.LockOwner = userRole.LockOwner;
            selUserRole.FillPermissions(collection);
            // Checking out the same name again replaces the older backup.
            if (_backupCopy.ContainsKey(userRole.Name))
            {
                _backupCopy[userRole.Name] = selUserRole;
            }
            else
            {
                _backupCopy.Add(userRole.Name, selUserRole);
            }
        }

        /// <summary>
        /// Check-in and undo differ only in commitChanges: true saves edits with a trace, false
        /// releases the checkout.
        /// </summary>
        private void CheckInToolBarExButton_Click(object sender, EventArgs e)
        {
            if (rolesListViewEx.SelectedLines.Count != 1 || rolesListViewEx.SelectedLines[0] == null)
            {
                return;
            }

            var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;
            CheckinUserRole(userRole, true);
        }

        private void UndoCheckoutToolBarExButton_Click(object sender, EventArgs e)
        {
            if (rolesListViewEx.SelectedLines.Count != 1 || rolesListViewEx.SelectedLines[0] == null)
            {
                return;
            }

            var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;
            CheckinUserRole(userRole, false);
        }

        /// <summary>
        /// The three checkout items start hidden, so they stay hidden if the line has no role.
        /// Delete is enabled only for a non-system role that is checked in. Checkout is always
        /// shown, but enabled only under the same rule.
        /// </summary>
        private void RoleContextMenu_Popup(object sender, EventArgs e)
        {
            roleCheckoutMenuItem.Visible = false;
            roleCheckinMenuItem.Visible = false;
            roleUndoCheckoutMenuItem.Visible = false;

            ListViewLineEx selectedLine = rolesListViewEx.SelectedLines[0];
            if (selectedLine == null) return;

            SKUserRole selectedRole = selectedLine.Tag as SKUserRole;
            if (selectedRole == null) return;

            roleDeleteMenuItem.Enabled = (selectedRole.DBState == EDBState.Checkin)
                                         && !RoleManagerCommandPanel.IsSystemRole(selectedRole.Name);

            roleCheckinMenuItem.Visible = !selectedRole.IsReadOnly;

            roleCheckoutMenuItem.Visible = true;
            roleCheckoutMenuItem.Enabled = (selectedRole.DBState == EDBState.Checkin)
                                           && !RoleManagerCommandPanel.IsSystemRole(selectedRole.Name);

            var hasPermissionToUnlockLockedRoles =
                selectedRole.DBState == EDBState.Locked &&
                Core.Instance.Permissions.IsPermitted(EPermission.UnlockLockedElement);

            // Undo follows the toolbar rule: visible for a role being edited here, or for a locked
            // role the user may unlock.
            roleUndoCheckoutMenuItem.Visible = !selectedRole.IsReadOnly || hasPermissionToUnlockLockedRoles;
        }

        /// <summary>
        /// A double-click checks out a role that is checked in. Any other state triggers a
        /// committed check-in, which does nothing for read-only roles unless they can be unlocked.
        /// </summary>
        private void rolesListViewEx_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (rolesListViewEx.SelectedLines.Count == 0)
                return;

            var userRole = rolesListViewEx.SelectedLines[0].Tag as SKUserRole;

            if (userRole == null)
                return;

            if (userRole.DBState == EDBState.Checkin)
            {
                CheckOutToolBarExButton_Click(sender, e);
            }
            else
            {
                CheckinUserRole(userRole, true);
            }
        }

        #endregion Roles specific

        /// <summary>
        /// A click on a line selects it. Negative line values are ignored.
        /// </summary>
        private void rolesListViewEx_ItemClick(object sender, ListClickEventArgs e)
        {
            if (e.Line >= 0)
            {
                rolesListViewEx.SetSelection(e.Line);
            }
        }

        /// <summary>
        /// Showing the panel again reloads the roles, picking up changes made while it was hidden.
        /// Hiding it does nothing.
        /// </summary>
        private void RoleManagerMainPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                try
                {
                    DisplayRoles();
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
                }
            }
        }

        /// <summary>
        /// Builds the layout: a splitter with the role toolbar and list on the left and the group
        /// box hosting the WPF permission editor on the right. groupsContextMenu serves the list
        /// background and groupContextMenu serves lines. The three extra columns are created with
        /// no parent and are never added to a list here. The designer texts set here are
        /// overwritten by DalsavioLoadComponent.
        /// </summary>
        private void InitializeComponent()
        {
            groupsContextMenu = new ContextMenu();
            addMenuItem = new MenuItem();
            refreshMenuItem = new MenuItem();
            groupContextMenu = new ContextMenu();
            roleCheckoutMenuItem = new MenuItem();
            roleCheckinMenuItem = new MenuItem();
            roleUndoCheckoutMenuItem = new MenuItem();
            roleDeleteMenuItem = new MenuItem();
            splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
            groupPanel = new Panel();
            groupsListPanel = new Panel();
            rolesListViewEx = new PropertyListView();
            dbStateColumnEx = new ListViewColumnEx();
            groupListViewColumnEx = new ListViewColumnEx();
            groupToolBarEx = new ToolBarEx();
            addToolBarExButton = new ToolBarExButton();
            removeToolBarExButton = new ToolBarExButton();
            undoCheckoutToolBarExButton = new ToolBarExButton();
            checkInToolBarExButton = new ToolBarExButton();
            checkOutToolBarExButton = new ToolBarExButton();
            panel1 = new Panel();
            groupBoxContainer1 = new GroupBoxContainer();
            groupBox1 = new DalsaVio._Controls.GroupBox();
            elementHost1 = new ElementHost();
            permissionsManagerPanel1 = new _5_RoleManager.PermissionsManagerPanel();
            listViewColumnEx1 = new ListViewColumnEx();
            listViewColumnEx2 = new ListViewColumnEx();
            listViewColumnExDescription = new ListViewColumnEx();
            splitterPanel1.SuspendLayout();
            groupPanel.SuspendLayout();
            groupsListPanel.SuspendLayout();
            ((ISupportInitialize)rolesListViewEx).BeginInit();
            panel1.SuspendLayout();
            groupBoxContainer1.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            //
            // groupsContextMenu
            //
            groupsContextMenu.MenuItems.AddRange(new[] { addMenuItem, refreshMenuItem });
            //
            // addMenuItem
            //
            addMenuItem.Index = 0;
            addMenuItem.Text = "&Add Group...";
            addMenuItem.Click += AddToolBarExButton_Click;
            //
            // refreshMenuItem
            //
            refreshMenuItem.Index = 1;
            refreshMenuItem.Text = "&Refresh";
            refreshMenuItem.Click += RefreshMenuItem_Click;
            //
            // groupContextMenu
            //
            groupContextMenu.MenuItems.AddRange(new[] { roleCheckoutMenuItem, roleCheckinMenuItem, roleUndoCheckoutMenuItem, roleDeleteMenuItem });
            groupContextMenu.Popup += RoleContextMenu_Popup;
            //
            // roleCheckoutMenuItem
            //
            roleCheckoutMenuItem.Index = 0;
            roleCheckoutMenuItem.Text = "Checkout";
            roleCheckoutMenuItem.Click += CheckOutToolBarExButton_Click;
            //
            // roleCheckinMenuItem
            //
            roleCheckinMenuItem.Index = 1;
            roleCheckinMenuItem.Text = "Checkin";
            roleCheckinMenuItem.Click += CheckInToolBarExButton_Click;
            //
            // roleUndoCheckoutMenuItem
            //
            roleUndoCheckoutMenuItem.Index = 2;
            roleUndoCheckoutMenuItem.Text = "UndoCheckout";
            roleUndoCheckoutMenuItem.Click += UndoCheckoutToolBarExButton_Click;
            //
            // roleDeleteMenuItem
            //
            roleDeleteMenuItem.Index = 3;
            roleDeleteMenuItem.Text = "&Delete";
            roleDeleteMenuItem.Click += DropToolBarExButton_Click;
            //
            // splitterPanel1
            //
            splitterPanel1.CommandControl = groupPanel;
            splitterPanel1.Controls.Add(panel1);
            splitterPanel1.Controls.Add(groupPanel);
            splitterPanel1.Dock = DockStyle.Fill;
            splitterPanel1.Location = new Point(0, 0);
            splitterPanel1.MainControl = panel1;
            splitterPanel1.Name = "splitterPanel1";
            splitterPanel1.Size = new Size(641, 462);
            splitterPanel1.SplitterSize = 5;
            splitterPanel1.TabIndex = 5;
            //
            // groupPanel
            //
            groupPanel.Controls.Add(groupToolBarEx);
            groupPanel.Controls.Add(groupsListPanel);
            groupPanel.Dock = DockStyle.Left;
            groupPanel.Location = new Point(0, 0);
            groupPanel.Name = "groupPanel";
            groupPanel.Size = new Size(282, 462);
            groupPanel.TabIndex = 2;
            //
            // groupsListPanel
            //
            groupsListPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupsListPanel.Controls.Add(rolesListViewEx);
            groupsListPanel.Location = new Point(0, 24);
            groupsListPanel.Name = "groupsListPanel";
            groupsListPanel.Size = new Size(282, 438);
            groupsListPanel.TabIndex = 4;
            //
            // rolesListViewEx
            //
            rolesListViewEx.AutoResizeLastColumn = false;
            rolesListViewEx.BackColor = Colors.Window;
            rolesListViewEx.CanBrowseItem = null;
            rolesListViewEx.Columns.AddRange(new[] { dbStateColumnEx, groupListViewColumnEx });
            rolesListViewEx.ContextMenu = groupsContextMenu;
            rolesListViewEx.ContextMenuLine = groupContextMenu;
            rolesListViewEx.Dock = DockStyle.Fill;
            rolesListViewEx.Location = new Point(0, 0);
            rolesListViewEx.Module = 0L;
            rolesListViewEx.MultipleSelection = false;
            rolesListViewEx.Name = "RolesListViewEx";
            rolesListViewEx.Object = null;
            rolesListViewEx.Padding = new Padding(1, 24, 1, 1);
            rolesListViewEx.Size = new Size(282, 438);
            rolesListViewEx.TabIndex = 0;
            rolesListViewEx.TextBoxLimit = 1024;
            rolesListViewEx.SelectedIndexChanged += RolesListViewEx_SelectedIndexChanged;
            rolesListViewEx.ItemClick += rolesListViewEx_ItemClick;
            rolesListViewEx.KeyDown += RolesListViewEx_KeyDown;
            rolesListViewEx.MouseDoubleClick += rolesListViewEx_MouseDoubleClick;
            //
            // dbStateColumnEx
            //
            dbStateColumnEx.VisibleIndex = 0;
            dbStateColumnEx.Width = 22;
            dbStateColumnEx.ImageName = "rights_rights";
            //
            // groupListViewColumnEx
            //
            groupListViewColumnEx.Text = "Role";
            groupListViewColumnEx.VisibleIndex = 1;
            groupListViewColumnEx.Width = 235;
            //
            // groupToolBarEx
            //
            groupToolBarEx.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupToolBarEx.Buttons.AddRange(new[] { addToolBarExButton, removeToolBarExButton, checkInToolBarExButton, checkOutToolBarExButton, undoCheckoutToolBarExButton });
            groupToolBarEx.Location = new Point(0, 0);
            groupToolBarEx.Name = "groupToolBarEx";
            groupToolBarEx.Size = new Size(282, 25);
            groupToolBarEx.TabIndex = 3;
            //
            // addToolBarExButton
            //
            addToolBarExButton.Bounds = new Rectangle(0, 0, 29, 24);
            addToolBarExButton.ImageName = "generic_action_add";
            addToolBarExButton.Parent = groupToolBarEx;
            addToolBarExButton.Click += AddToolBarExButton_Click;
            //
            // removeToolBarExButton
            //
            removeToolBarExButton.Bounds = new Rectangle(31, 0, 29, 24);
            removeToolBarExButton.Enabled = false;
            removeToolBarExButton.ImageName = "generic_action_delete";
            removeToolBarExButton.Parent = groupToolBarEx;
            removeToolBarExButton.Click += DropToolBarExButton_Click;
            //
            // undoCheckoutToolBarExButton
            //
            undoCheckoutToolBarExButton.Bounds = new Rectangle(62, 0, 29, 24);
            undoCheckoutToolBarExButton.Enabled = false;
            undoCheckoutToolBarExButton.ImageName = "generic_action_undo";
            undoCheckoutToolBarExButton.Parent = groupToolBarEx;
            undoCheckoutToolBarExButton.Click += UndoCheckoutToolBarExButton_Click;
            //
            // checkInToolBarExButton
            //
            checkInToolBarExButton.Bounds = new Rectangle(93, 0, 29, 24);
            checkInToolBarExButton.Enabled = false;
            checkInToolBarExButton.ImageName = "generic_action_edit_ok";
            checkInToolBarExButton.Parent = groupToolBarEx;
            checkInToolBarExButton.Click += CheckInToolBarExButton_Click;
            //
            // checkOutToolBarExButton
            //
            checkOutToolBarExButton.Bounds = new Rectangle(124, 0, 29, 24);
            checkOutToolBarExButton.Enabled = false;
            checkOutToolBarExButton.ImageName = "generic_action_edit";
            checkOutToolBarExButton.Parent = groupToolBarEx;
            checkOutToolBarExButton.Click += CheckOutToolBarExButton_Click;
            //
            // panel1
            //
            panel1.Controls.Add(groupBoxContainer1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(287, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(354, 462);
            panel1.TabIndex = 4;
            //
            // groupBoxContainer1
            //
            groupBoxContainer1.Controls.Add(groupBox1);
            groupBoxContainer1.Dock = DockStyle.Fill;
            groupBoxContainer1.GradientMode = LinearGradientMode.Vertical;
            groupBoxContainer1.GroupBoxes.AddRange(new[] { groupBox1 });
            groupBoxContainer1.Location = new Point(0, 0);
            groupBoxContainer1.Name = "groupBoxContainer1";
            groupBoxContainer1.Size = new Size(354, 462);
            groupBoxContainer1.TabIndex = 1;
            //
            // groupBox1
            //
            groupBox1.Controls.Add(elementHost1);
            groupBox1.Image = DalsaVio._Resources.Shared.rights_rights;
            groupBox1.Label = "Permissions";
            groupBox1.Location = new Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(0, 28, 0, 0);
            groupBox1.Size = new Size(354, 462);
            groupBox1.TabIndex = 1;
            //
            // elementHost1
            //
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Location = new Point(0, 28);
            elementHost1.Margin = new Padding(0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new Size(354, 434);
            elementHost1.TabIndex = 3;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = permissionsManagerPanel1;
            //
            // listViewColumnEx1
            //
            listViewColumnEx1.Parent = null;
            listViewColumnEx1.Text = "Name";
            listViewColumnEx1.VisibleIndex = 0;
            listViewColumnEx1.Width = 200;
            //
            // listViewColumnEx2
            //
            listViewColumnEx2.Parent = null;
            listViewColumnEx2.Text = "Value";
            listViewColumnEx2.VisibleIndex = 0;
            listViewColumnEx2.Width = 50;
            //
            // listViewColumnExDescription
            //
            listViewColumnExDescription.Parent = null;
            listViewColumnExDescription.Text = "Description";
            listViewColumnExDescription.VisibleIndex = 0;
            listViewColumnExDescription.Width = 81;
            //
            // RoleManagerMainPanel
            //
            Controls.Add(splitterPanel1);
            Name = "RoleManagerMainPanel";
            Size = new Size(641, 462);
            Load += RoleManagerMainPanel_Load;
            VisibleChanged += RoleManagerMainPanel_VisibleChanged;
            splitterPanel1.ResumeLayout(false);
            groupPanel.ResumeLayout(false);
            groupsListPanel.ResumeLayout(false);
            ((ISupportInitialize)rolesListViewEx).EndInit();
            panel1.ResumeLayout(false);
            groupBoxContainer1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
