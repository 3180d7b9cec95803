/*
 * Shows the parent groups and the members of one directory group in two list views, giving an icon
 * to entries that match the environment's known group list and letting a double-click on such an
 * entry jump to it. Setting DirectoryEntry drives everything: it builds a group record, fills its
 * hierarchy from the directory connection, loads the environment's groups, then refills both
 * lists. If the hierarchy has no parent or member collection, that list is cleared and a grey
 * "unavailable" label is shown instead. Double-click navigation uses the loaded group list and the
 * host-assigned DirectoryController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.DirectoryInterface;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.Models;
using DalsaVio.VelraBexLib;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.Groups {
    public partial class GroupsPanel : SkyUserControl {
        #region vars
        /// <summary>
        /// Stays -1 until SetupImages runs; -1 tells ListViewItem to show no image.
        /// </summary>
        private int _VelraBexGroupImageIndex = -1;

        private IDirectoryDao directoryDao = Core.Instance.DirectoryConnection;

        /// <summary>
        /// Loaded from GroupService for the entry's environment; used both to choose icons and to
        /// decide whether a double-click may jump.
        /// </summary>
        private List<AdGroup> _velraBexGroupsList;
        private AdGroup _AdGroup;

        private SKActiveDirectoryEntry _directoryEntry;
        #endregion

        public ActiveDirectoryController DirectoryController { private get; set; }

        public SKActiveDirectoryEntry DirectoryEntry {
            get { return _directoryEntry; }
            // A null value is ignored, so the previous entry and lists stay shown.
            set {
                if (value != null) {
                    _directoryEntry = value;
                    _AdGroup = new AdGroup { Guid = _directoryEntry.Guid, DN = _directoryEntry.FullPath };

                    try {
                        // Passed by ref so the call can fill ParentGroups and GroupMembers on the
                        // record, or replace it.
                        directoryDao.GetGroupHierarchy(ref _AdGroup);
                        _velraBexGroupsList = GroupService.GetAllGroups(_directoryEntry.Environment);
                        DisplayGroupMembers();
                    } catch (System.DirectoryServices.Protocols.DirectoryException ex) {
                        Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message),
                               eMessageSeverity.eSevMinor | eMessageSeverity.eSevFailure);
                    }
                }
            }
        }

        public GroupsPanel() {
            InitializeComponent();

            // Runs after InitializeComponent so the localized labels replace the designer
            // placeholders.
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent() {
            _labelChildUnavailable.Font = Fonts.MediumItalic;
            _labelParentsUnavailable.Font = Fonts.MediumItalic;

            ParentGroupsGroupBox.Label = Messages.GetString("__g_parent_groups__", true);
            ChildGroupGroupbox.Label = Messages.GetString("__g_group_members__", true);
            _labelParentsUnavailable.Text = Messages.GetString("__g_ldap_attributes_unavailable__", true);
            _labelChildUnavailable.Text = Messages.GetString("__g_ldap_attributes_unavailable__", true);

            SetupImages();
        }

        private void SetupImages() {
            // One index serves both list views, since both use ParentsImageList as SmallImageList.
            _VelraBexGroupImageIndex = CommandPanel.Utils.AddResourceImage(ParentsImageList, "generic_network_ad_computer_group");
        }

        private void DisplayGroupMembers() {
            if (_AdGroup.ParentGroups != null) {
                _labelParentsUnavailable.Visible = false;
                AddGroups(_AdGroup.ParentGroups, ParentsListView);
            } else {
                ParentsListView.Items.Clear();
                _labelParentsUnavailable.Visible = true;
            }

            if (_AdGroup.GroupMembers != null) {
                _labelChildUnavailable.Visible = false;
                AddGroups(_AdGroup.GroupMembers, ChildListView);
            } else {
                ChildListView.Items.Clear();
                _labelChildUnavailable.Visible = true;
            }
        }

        /// <summary>
        /// Clears first, so a null collection leaves the view empty. Entries are matched to loaded
        /// groups by DN: a member whose DN matches gets the icon and the loaded group as Tag, while
        /// one with no match gets image -1 and its own hierarchy object as Tag.
        /// </summary>
        private void AddGroups(ICollection<AdGroup> groupList, ListView listview) {
            listview.BeginUpdate();
            listview.Items.Clear();

            if (groupList != null) {
                foreach (var @group in groupList) {
                    ListViewItem item;
                    var matchingGroup = _velraBexGroupsList.Find(stmGroup => stmGroup.DN == group.DN);

                    if (matchingGroup != null) {
                        item = new ListViewItem(group.ToString(), _VelraBexGroupImageIndex) {
                            Tag = matchingGroup
                        };
                    } else {
                        item = new ListViewItem(group.ToString(), -1) {
                            Tag = @group
                        };
                    }

                    listview.Items.Add(item);
                }
                // Sizes the single column to its widest text, only when items were added.
                listview.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            }

            listview.EndUpdate();
        }

        private void ParentsListView_MouseDoubleClick(object sender, MouseEventArgs e) {
            JumpOnSelectedGroup(ParentsListView);
        }

        private void ChildListView_MouseDoubleClick(object sender, MouseEventArgs e) {
            JumpOnSelectedGroup(ChildListView);
        }

        /// <summary>
        /// Acts only when exactly one item is selected and its Tag is an AdGroup.
        /// </summary>
        private void JumpOnSelectedGroup(ListView listview) {
            if (listview.SelectedItems.Count != 1) {
                return;
            }

            var group = listview.SelectedItems[0].Tag as AdGroup;
            if (group == null) {
                return;
            }

            // check if this is a stm group
            if (_velraBexGroupsList.Contains(group)) {
                // Tags of matched entries are the objects held in _velraBexGroupsList, so Contains
                // finds them and the jump goes ahead.
                DirectoryController.JumpOnElement(group.DN, group.Guid);
            }
        }
    }
}
