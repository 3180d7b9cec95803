/*
 * Shows the database users and their roles in a property list, and lets the operator add users,
 * delete them, reset a password or change a role. DisplayUsers rebuilds the whole list from the
 * user service. Loading, becoming visible, refresh, delete, password reset and add all call it
 * afterwards, and a refused role change calls it too, so the lines follow the store rather than
 * local edits. Deletion and role changes count the lines whose role is named "Administrator" so
 * that at least one administrator stays. Adding a user runs through a WPF window whose view-model
 * commands call the user service and then save a configuration under the new login.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Types = DalsaVio.VelraBex.Types;
using Services = DalsaVio.VelraBex.Services;
using DalsaVio._Resources;
using System.Data;
using WpfUi = DalsaVio.VelraBex.WpfUI;
using DalsaVio.VelraBex.WpfUI.Infrastructure;
using DalsaVio.VelraBex.Directory.Forms;
using DI = DalsaVio.VelraBex.DirectoryInterface;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Keeps the panel out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class UserManagerMainPanel : SkyUserControl
    {
        private IContainer components;
        private PropertyListView listViewExUsers;
        private ToolBarEx toolBarExUsers;
        private ListViewColumnEx listViewColumnEx1;
        private ToolBarExButton toolBarExButtonAddUser;
        private ToolBarExButton toolBarExButtonRemoveUser;
        private Panel panelUsers;
        private Panel panel1;
        /// <summary>
        /// Per-line menu for ordinary users; the selection handler swaps it for the Windows menu
        /// when a user name contains a backslash.
        /// </summary>
        private ContextMenu _userContextMenu;
        /// <summary>
        /// Per-line menu for domain accounts, offering only Delete, so no password reset is shown
        /// for them.
        /// </summary>
        private ContextMenu _windowsUserContextMenu;
        private MenuItem menuItem2;
        /// <summary>
        /// Menu for the list itself, with New User and Refresh.
        /// </summary>
        private ContextMenu _userlistContextMenu;
        private MenuItem menuItem6;
        private MenuItem _addUsermenuItem;
        private MenuItem _refreshMenuItem;
        private MenuItem _setPasswordMenuItem;
        private MenuItem _deleteMenuItem;
        private MenuItem _deleteWindowsMenuItem;
        private ListViewColumnEx listViewColumnEx2;
        private ToolBarExButton toolBarExButtonRefresh;

        /// <summary>
        /// The singleton service is read here by DisplayUsers and also handed to the creation view
        /// model, so both work against the same service.
        /// </summary>
        private readonly Services.UserService userService = Services.UserService.Instance;
        /// <summary>
        /// Starts empty; IsInList compares entries with it by Guid.
        /// </summary>
        private List<Types.Environment.SKEnvironment> _environments = new List<Types.Environment.SKEnvironment>();

        public UserManagerMainPanel()
        {
            // Must run first, because DalsavioLoadComponent overwrites the texts set here and
            // reads the list's selection state.
            InitializeComponent();
            DalsavioLoadComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with placeholder English texts that are later localized. Both Delete
        /// menu items and the remove button share one click handler, and the Add menu item shares
        /// the add button's handler.
        /// </summary>
        private void InitializeComponent()
        {
            listViewColumnEx1 = new ListViewColumnEx();
            listViewColumnEx2 = new ListViewColumnEx();
            _userlistContextMenu = new ContextMenu();
            _addUsermenuItem = new MenuItem();
            menuItem6 = new MenuItem();
            _refreshMenuItem = new MenuItem();
            _userContextMenu = new ContextMenu();
            _setPasswordMenuItem = new MenuItem();
            menuItem2 = new MenuItem();
            _deleteMenuItem = new MenuItem();
            _windowsUserContextMenu = new ContextMenu();
            _deleteWindowsMenuItem = new MenuItem();
            toolBarExButtonAddUser = new ToolBarExButton();
            toolBarExUsers = new ToolBarEx();
            toolBarExButtonRemoveUser = new ToolBarExButton();
            toolBarExButtonRefresh = new ToolBarExButton();
            panel1 = new Panel();
            panelUsers = new Panel();
            listViewExUsers = new PropertyListView();
            panel1.SuspendLayout();
            panelUsers.SuspendLayout();
            ((ISupportInitialize)listViewExUsers).BeginInit();
            SuspendLayout();
            //
            // listViewColumnEx1
            //
            listViewColumnEx1.ImageName = "rights_administrators";
            listViewColumnEx1.Text = "User";
            listViewColumnEx1.VisibleIndex = 0;
            listViewColumnEx1.Width = 120;
            //
            // listViewColumnEx2
            //
            listViewColumnEx2.ImageName = "rights_rights";
            listViewColumnEx2.Text = "Role";
            listViewColumnEx2.VisibleIndex = 1;
            listViewColumnEx2.Width = 120;
            //
            // _userlistContextMenu
            //
            _userlistContextMenu.MenuItems.AddRange(new MenuItem[] { _addUsermenuItem, menuItem6, _refreshMenuItem });
            //
            // _addUsermenuItem
            //
            _addUsermenuItem.Index = 0;
            _addUsermenuItem.Text = "New User...";
            _addUsermenuItem.Click += new EventHandler(ToolBarExButtonAddUser_Click);
            //
            // menuItem6
            //
            menuItem6.Index = 1;
            menuItem6.Text = "-";
            //
            // _refreshMenuItem
            //
            _refreshMenuItem.Index = 2;
            _refreshMenuItem.Text = "Refresh";
            _refreshMenuItem.Click += new EventHandler(ToolBarExButtonRefresh_Click);
            //
            // _userContextMenu
            //
            _userContextMenu.MenuItems.AddRange(new MenuItem[] { _setPasswordMenuItem, menuItem2, _deleteMenuItem });
            //
            // _setPasswordMenuItem
            //
            _setPasswordMenuItem.Index = 0;
            _setPasswordMenuItem.Text = "Set Password...";
            _setPasswordMenuItem.Click += new EventHandler(SetPasswordMenuItem_Click);
            //
            // menuItem2
            //
            menuItem2.Index = 1;
            menuItem2.Text = "-";
            //
            // _deleteMenuItem
            //
            _deleteMenuItem.Index = 2;
            _deleteMenuItem.Text = "Delete";
            _deleteMenuItem.Click += new EventHandler(ToolBarExButtonRemoveUser_Click);
            //
            // _windowsUserContextMenu
            //
            _windowsUserContextMenu.MenuItems.AddRange(new MenuItem[] { _deleteWindowsMenuItem });
            //
            // _deleteWindowsMenuItem
            //
            _deleteWindowsMenuItem.Index = 0;
            _deleteWindowsMenuItem.Text = "Delete";
            _deleteWindowsMenuItem.Click += new EventHandler(ToolBarExButtonRemoveUser_Click);
            //
            // toolBarExButtonAddUser
            //
            toolBarExButtonAddUser.Bounds = new System.Drawing.Rectangle(0, 1, 27, 23);
            toolBarExButtonAddUser.ImageName = "generic_action_add";
            toolBarExButtonAddUser.Parent = toolBarExUsers;
            toolBarExButtonAddUser.Click += new EventHandler(ToolBarExButtonAddUser_Click);
            //
            // toolBarExUsers
            //
            toolBarExUsers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            toolBarExUsers.Buttons.AddRange(new ToolBarExButton[] { toolBarExButtonAddUser, toolBarExButtonRemoveUser, toolBarExButtonRefresh });
            toolBarExUsers.Location = new System.Drawing.Point(0, 0);
            toolBarExUsers.Name = "toolBarExUsers";
            toolBarExUsers.Size = new System.Drawing.Size(843, 25);
            toolBarExUsers.TabIndex = 1;
            //
            // toolBarExButtonRemoveUser
            //
            toolBarExButtonRemoveUser.Bounds = new System.Drawing.Rectangle(29, 1, 27, 23);
            toolBarExButtonRemoveUser.ImageName = "generic_action_delete";
            toolBarExButtonRemoveUser.Parent = toolBarExUsers;
            toolBarExButtonRemoveUser.Click += new EventHandler(ToolBarExButtonRemoveUser_Click);
            //
            // toolBarExButtonRefresh
            //
            toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(58, 1, 27, 23);
            toolBarExButtonRefresh.ImageName = "generic_action_refresh";
            toolBarExButtonRefresh.Parent = toolBarExUsers;
            toolBarExButtonRefresh.Click += new EventHandler(ToolBarExButtonRefresh_Click);
            //
            // panel1
            //
            panel1.Controls.Add(toolBarExUsers);
            panel1.Controls.Add(panelUsers);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(843, 571);
            panel1.TabIndex = 2;
            //
            // panelUsers
            //
            panelUsers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelUsers.Controls.Add(listViewExUsers);
            panelUsers.Location = new System.Drawing.Point(0, 24);
            panelUsers.Name = "panelUsers";
            panelUsers.Size = new System.Drawing.Size(843, 547);
            panelUsers.TabIndex = 4;
            //
            // listViewExUsers
            //
            listViewExUsers.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            listViewExUsers.CanBrowseItem = null;
            listViewExUsers.ClickableHeader = true;
            listViewExUsers.Columns.AddRange(new ListViewColumnEx[] { listViewColumnEx1, listViewColumnEx2 });
            listViewExUsers.ContextMenu = _userlistContextMenu;
            listViewExUsers.ContextMenuLine = _userContextMenu;
            listViewExUsers.Dock = DockStyle.Fill;
            listViewExUsers.Location = new System.Drawing.Point(0, 0);
            listViewExUsers.Module = 0;
            listViewExUsers.MultipleSelection = false;
            listViewExUsers.Name = "listViewExUsers";
            listViewExUsers.Object = null;
            listViewExUsers.Padding = new Padding(1, 24, 1, 1);
            listViewExUsers.Size = new System.Drawing.Size(843, 547);
            listViewExUsers.TabIndex = 0;
            listViewExUsers.TextBoxLimit = 1024;
            listViewExUsers.ValueChanged += new PropertyListViewChangedDelegate(ListViewExUsers_ValueChanged);
            listViewExUsers.SelectedIndexChanged += new EventHandler(ListViewExUsers_SelectedIndexChanged);
            listViewExUsers.KeyDown += new KeyEventHandler(ListViewExUsers_KeyDown);
            //
            // UserManagerMainPanel
            //
            Controls.Add(panel1);
            Name = "UserManagerMainPanel";
            Size = new System.Drawing.Size(843, 571);
            Load += new EventHandler(UserManagerMainPanel_Load);
            VisibleChanged += new EventHandler(UserManagerMainPanel_VisibleChanged);
            panel1.ResumeLayout(false);
            panelUsers.ResumeLayout(false);
            ((ISupportInitialize)listViewExUsers).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the designer texts with localized strings, sets the initial sort and disables
        /// the remove button, since nothing is selected yet.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            listViewColumnEx1.Text = Messages.GetString("__g_column_user__", true);
            listViewColumnEx2.Text = Messages.GetString("__g_column_role__", true);
            listViewExUsers.SetSortColumn(0, ListSortDirection.Ascending); // Sort by name first

            _addUsermenuItem.Text = Messages.GetString("__g_m_adduser__", true);
            _setPasswordMenuItem.Text = Messages.GetString("__g_m_updatepassword__", true);
            _deleteMenuItem.Text = Messages.GetString("__g_m_delete__", true);
            _deleteWindowsMenuItem.Text = Messages.GetString("__g_m_delete__", true);
            _refreshMenuItem.Text = Messages.GetString("__g_m_refresh__", true);

            toolBarExButtonAddUser.ToolTipText = Messages.GetString("__g_tbutton_add__", true);
            toolBarExButtonRemoveUser.ToolTipText = Messages.GetString("__g_tbutton_remove__", true);
            toolBarExButtonRefresh.ToolTipText = Messages.GetString("__g_tbutton_refresh__", true);

            UpdateToolbarButtonState();
        }

        /// <summary>
        /// On first load the list is filled and the first line selected, so the line context menu
        /// and remove button have a target.
        /// </summary>
        private void UserManagerMainPanel_Load(object sender, EventArgs e)
        {
            DisplayUsers();
            if (listViewExUsers.Lines.Count > 0) listViewExUsers.SetSelection(0);
        }

        /// <summary>
        /// Rebuilds every line from the service. Each line carries its User as Tag, which the other
        /// handlers read back, and has a read-only Name cell and a Role cell. The Role cell gets
        /// eReadOnly instead of eUnEditable for the SA user and for the current SQL login.
        /// </summary>
        private void DisplayUsers()
        {
            // Roles are fetched before the list is cleared, so if this call throws the old lines
            // stay on screen.
            ICollection<Types.UserManagement.SKUserRole> availableRoles = Services.UserRole.GetRolesFromBdd(false);
            listViewExUsers.Lines.Clear();
            listViewExUsers.SelectedLines.Clear();
            var users = userService.GetUsers();
            // A null result leaves the list empty and skips RefreshList.
            if (users == null) return;
            foreach (Types.UserManagement.User user in users)
            {
                ListViewLineEx item = new ListViewLineEx(2, listViewExUsers.Lines, user);
                item.Items.Add(new ListViewItemEx("Name", eItemInfo.eReadOnly, false));
                eItemInfo itemInfo = eItemInfo.eUnEditable;
                if (user.IsSA || user.Name == Core.Instance.CurrentSqlLogin)
                    itemInfo = eItemInfo.eReadOnly;
                ListViewItemEx item2 = new ListViewItemEx("Role", itemInfo, false);
                item.Bold = user.IsSA;
                item.Items.Add(item2);
                // Supplies the dropdown values of the Role cell; every line's lambda captures the
                // same role collection fetched for this rebuild.
                item2.PropertyHandler.CustomStandardValues += () => { return availableRoles as System.Collections.ICollection; };
            }
            listViewExUsers.RefreshList();
        }

        /// <summary>
        /// Deletes the selected users. Administrators are first counted over all lines, then each
        /// selected administrator decrements the count and is dropped only while the count stays
        /// above zero. Example: two administrators, both selected, means the first is dropped
        /// (count 1) and the second is kept (count 0).
        /// </summary>
        private void ToolBarExButtonRemoveUser_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty list returns before the confirmation prompt.
                if (listViewExUsers.Lines.Count < 1) return;

                if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?", true)) != DialogResult.Yes)
                    return;

                int nbAdmin = 0;
                // Snapshot of the line count; if the count is unchanged after reloading, nothing
                // was dropped and an error is logged. A partial deletion logs nothing.
                int nbUsers = listViewExUsers.Lines.Count;
                foreach (ListViewLineEx lineEx in listViewExUsers.Lines)
                {
                    Types.UserManagement.User user = lineEx.Tag as Types.UserManagement.User;
                    if (user != null)
                    {
                        if (user.Role.Name == "Administrator")
                            nbAdmin++;
                    }
                }

                foreach (ListViewLineEx lineEx in listViewExUsers.SelectedLines)
                {
                    Types.UserManagement.User user = lineEx.Tag as Types.UserManagement.User;
                    if (user != null)
                    {
                        // The login currently connected is never dropped.
                        if (user.Name != Core.Instance.CurrentSqlLogin)
                        {
                            if (user.Role.Name == "Administrator")
                            {
                                nbAdmin--;
                                if (nbAdmin > 0)
                                {
                                    StoredProcedures.DropUser(Core.Instance.DatabaseConnection, user);
                                }
                            }
                            else
                            {
                                StoredProcedures.DropUser(Core.Instance.DatabaseConnection, user);
                            }
                        }
                    }
                }
                DisplayUsers();
                if (nbUsers == listViewExUsers.Lines.Count)
                    Logger.Instance.LogUserMessage(Messages.GetString("__g_Cannot_Delete_User__", true), DalsaVio._Utils.eMessageSeverity.eError);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Resets the password of the first selected user only, allowing up to 128 characters. The
        /// list is reloaded even when the dialog is cancelled or nothing is selected.
        /// </summary>
        private void SetPasswordMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewExUsers.SelectedLines.Count > 0)
                {
                    Types.UserManagement.User user = listViewExUsers.SelectedLines[0].Tag as Types.UserManagement.User;
                    if (user != null)
                    {
                        using (ChangePasswordDialog dialog = new ChangePasswordDialog(Shared.generic_network_ad_group, Messages.GetString("__userdialog_reset_password", true)))
                        {
                            dialog.MaxPasswordLength = 128;
                            if (dialog.ShowDialog(this) == DialogResult.OK)
                            {
                                StoredProcedures.NewPassword(Core.Instance.DatabaseConnection, user.Name, dialog.Password);
                            }
                        }
                    }
                }

                DisplayUsers();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// The Delete key reuses the remove handler; passing null args is harmless because that
        /// handler ignores them. The key is then forwarded to the panel's own KeyDown.
        /// </summary>
        private void ListViewExUsers_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                ToolBarExButtonRemoveUser_Click(sender, null);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Matches by Guid, not by reference; a null environment or list gives false.
        /// </summary>
        private bool IsInList(Types.Environment.SKEnvironment environment)
        {
            if (environment == null || _environments == null) return false;
            foreach (Types.Environment.SKEnvironment env in _environments)
            {
                if (env.Guid == environment.Guid) return true;
            }
            return false;
        }

        /// <summary>
        /// The remove button is enabled only while a line is selected.
        /// </summary>
        private void UpdateToolbarButtonState()
        {
            toolBarExButtonRemoveUser.Enabled = listViewExUsers.HasSelection();
        }

        /// <summary>
        /// Picks the line menu from the selected user. Names like DOMAIN\account get the
        /// delete-only Windows menu, and everything else, including no selection, gets the full
        /// user menu.
        /// </summary>
        private void ListViewExUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ContextMenu contextMenu = _userContextMenu;
                if (listViewExUsers.SelectedIndex >= 0)
                {
                    if (listViewExUsers.Lines[listViewExUsers.SelectedIndex] != null)
                     {
                        var user = listViewExUsers.Lines[listViewExUsers.SelectedIndex].Tag as Types.UserManagement.User;
                        if (user != null && user.Name.Contains("\\"))
                        {
                            contextMenu = _windowsUserContextMenu;
                        }
                     }
                }
                listViewExUsers.ContextMenuLine = contextMenu;
                UpdateToolbarButtonState();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Handles a Role edit. The count reads each User's Role, the same value later sent to
        /// SetGroup, so it already includes the edit. If no administrator would remain, the edit is
        /// discarded by reloading from the store.
        /// </summary>
        private void ListViewExUsers_ValueChanged(object Sender, PropertyListViewChangedEventArgs e)
        {
            try
            {
                int nbAdmin = 0;
                foreach (ListViewLineEx lineEx in listViewExUsers.Lines)
                {
                    Types.UserManagement.User user = lineEx.Tag as Types.UserManagement.User;
                    if (user != null)
                    {
                        if (user.Role.Name == "Administrator")
                            nbAdmin++;
                    }
                }
                if (nbAdmin <= 0)
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__g_Cannot_Change_User_group__", true), DalsaVio._Utils.eMessageSeverity.eError);
                    DisplayUsers();
                    return;
                }

                Types.UserManagement.User selectedUser = e.Item.ParentLine.Tag as Types.UserManagement.User;
                // A nonzero SetGroup result means failure. The reload creates new lines, so the
                // edited user is found again by name and reselected.
                if (StoredProcedures.SetGroup(Core.Instance.DatabaseConnection, selectedUser, selectedUser.Role) != 0)
                {
                    Logger.Instance.LogUserMessage(Messages.GetString("__g_Cannot_Change_User_group__", true), DalsaVio._Utils.eMessageSeverity.eError);
                    DisplayUsers();
                    foreach (ListViewLineEx lineEx in listViewExUsers.Lines)
                    {
                        Types.UserManagement.User user = lineEx.Tag as Types.UserManagement.User;
                        if (user != null && selectedUser.Name == user.Name)
                        {
                            listViewExUsers.SelectedIndex = lineEx.Index;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Opens the WPF creation window modally. The interop helper makes this panel's window
        /// handle its owner, and the view model gets two user types, all environments, roles sorted
        /// by name and the configuration returned by CloneXmlGenerable rather than
        /// Core.Instance.Configuration itself.
        /// </summary>
        private void ToolBarExButtonAddUser_Click(object sender, EventArgs e)
        {
            UserCreationWindow userCreationWindow = new UserCreationWindow
            {
                ShowInTaskbar = false
            };

            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(userCreationWindow)
            {
                Owner = Handle
            };

            var viewModel = new UserCreationViewModel(userService)
            {
                UserTypes = new ObservableCollection<CheckableItem<UserCreationViewModel.EUserType>>(new[]
                {
                    new CheckableItem<UserCreationViewModel.EUserType>(UserCreationViewModel.EUserType.SqlUser, Messages.GetString("__addUserForm_sqlUserLabel", true)),
                    new CheckableItem<UserCreationViewModel.EUserType>(UserCreationViewModel.EUserType.ActiveDirectoryUser, Messages.GetString("__addUserForm_adUser", true))
                }),
                Environments = new ObservableCollection<CheckableItem<Types.Environment.SKEnvironment>>(Services.VelrabexEnvironment.GetEnvironments().Select(env => new CheckableItem<Types.Environment.SKEnvironment>(env, env.Name))),
                RolesAvailable = new ObservableCollection<Types.UserManagement.SKUserRole>(Services.UserRole.GetRolesFromBdd(false).OrderBy(r => r.Name)),
                Configuration = XmlUtils.CloneXmlGenerable(Core.Instance.Configuration)
            };

            // With exactly one environment, it is pre-checked so the user need not tick it.
            if (viewModel.Environments.Count == 1)
            {
                viewModel.Environments.First().IsChecked = true;
            }

            viewModel.CancelCommand = new RelayCommand(() => userCreationWindow.Close());
            // Fills Login as DOMAIN\account, the form the selection handler tests for a backslash.
            viewModel.SearchInActiveDirectoryCommand = new RelayCommand(() =>
            {
                using (var searchDialog = new AdSearchForm(DI.EDirectoryKindFilters.User))
                {
                    if (searchDialog.ShowDialog() == DialogResult.OK)
                    {
                        var result = searchDialog.SearchResult;
                        viewModel.Login = $"{result.DomainShortName}\\{result.SAmAccountName}";
                    }
                }
            });

            // The second lambda enables the command only while viewModel.IsValid holds.
            viewModel.CreateUserCommand = new RelayCommand(() =>
            {
                var result = userService.AddUser(
                    viewModel.Login,
                    viewModel.Password,
                    viewModel.Environments.Where(env => env.IsChecked).Select(env => env.Value),
                    viewModel.SelectedRole
                    );

                if (result.Failure)
                {
                    //Add error message
                    string errorMessageKey = null;
                    // Maps the failure to a message key. Reasons without their own case fall back
                    // to the user type, and an unknown type throws.
                    switch (result.ErrorReason)
                    {
                        case Services.UserService.AddUserFailReason.UserAlreadyExists:
                            errorMessageKey = "__user_already_exists__";
                            break;
                        case Services.UserService.AddUserFailReason.AdministratorCanNotBeRemove:
                            errorMessageKey = "__g_Cannot_Change_User_group__";
                            break;
                        default:
                            switch (viewModel.SelectedUserType)
                            {
                                case UserCreationViewModel.EUserType.SqlUser:
                                    errorMessageKey = "__fail_to_add_sql_user__";
                                    break;
                                case UserCreationViewModel.EUserType.ActiveDirectoryUser:
                                    errorMessageKey = "__fail_to_add_windows_user__";
                                    break;
                                default:
                                    throw new NotImplementedException();
                            }
                            break;
                    }
                    //Show message failure
                    MessageBoxes.ShowErrorOK_NoTranslate(null, Messages.FormatString(errorMessageKey, viewModel.Login));
                }
                // Also runs for the AdministratorCanNotBeRemove failure, using result.Value. A SQL
                // user is saved with an "sk-" prefix (for example "bob" becomes "sk-bob"), while
                // domain names are kept as they are. Only this branch closes the window, so other
                // failures leave it open for another try.
                if (result.Success || (result.Failure && result.ErrorReason == Services.UserService.AddUserFailReason.AdministratorCanNotBeRemove))
                {
                    //set configuration
                    Types.UserManagement.User user = result.Value;
                    byte[] binarydata = XmlUtils.SaveConfigurationToByteArray(new Core(viewModel.Configuration));
                    string userName = (viewModel.SelectedUserType == UserCreationViewModel.EUserType.SqlUser ? "sk-" + user.Name : user.Name);

                    if (!StoredProcedures.SaveConfiguration(Core.Instance.DatabaseConnection, userName, binarydata))
                    {
                        MessageBoxes.ShowErrorOK_NoTranslate(null, Messages.FormatString("__user_configuration_save_failed__", user.Name));
                    }

                    userCreationWindow.Close();
                }
            }, () => viewModel.IsValid);

            userCreationWindow.DataContext = viewModel;
            // Blocks until the window closes, then reloads the list whether or not a user was
            // created.
            userCreationWindow.ShowDialog();
            DisplayUsers();
        }


        private void ToolBarExButtonRefresh_Click(object sender, EventArgs e)
        {
            DisplayUsers();
        }

        /// <summary>
        /// Each time the panel becomes visible it reloads and selects the first line, repeating
        /// what Load does, so it shows changes made while hidden.
        /// </summary>
        private void UserManagerMainPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                DisplayUsers();
                if (listViewExUsers.Lines.Count > 0) listViewExUsers.SetSelection(0);
            }
         }
        }
    }
