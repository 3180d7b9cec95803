/*
 * Lets the user build a list of directory groups: a search box queries the directory and shows
 * hits in a checked list, and the checked groups make up the tracked set shown in the list view
 * below. The constructor copies the caller's groups and then draws both lists. Typing or clicking
 * search reruns the query against the base picked in the combo. Each check change edits
 * _VelraBexGroups and redraws the list view, which looks up every tracked group again and records
 * the ones that no longer resolve in _removedFromADGroups, so VelraBexGroups leaves them out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.DirectoryServices.Protocols;
using System.Globalization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Directory;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Directory.Forms
{
    public partial class AdGroupListSelectorForm : SkyForm
    {
        /// <summary>
        /// Used as the result limit passed to GetGroups and shown in the search label. Getting back
        /// as many results as the limit (50 of 50) logs a size-limit message, since more matches
        /// may exist.
        /// </summary>
        private int c_MaxGroupSearched = 50;

        /// <summary>
        /// Holds tracked groups whose lookup by DN failed to find the same GUID. Only
        /// addVelraBexGroup adds to it, and each list-view redraw empties it first.
        /// </summary>
        private List<AdGroup> _removedFromADGroups = new List<AdGroup>();
        public ICollection<AdGroup> VelraBexGroups
        {
            get
            {
                // Builds a new list on every read, leaving out groups marked missing. For example,
                // tracked {A, B, C} with B missing gives {A, C}. Contains uses the default
                // equality of AdGroup.
                return _VelraBexGroups.FindAll(delegate(AdGroup group)
                    {
                        return !_removedFromADGroups.Contains(group);
                    });
            }
        }

        /// <summary>
        /// The working set of tracked groups. It is also used to pre-check matching search results.
        /// </summary>
        private List<AdGroup> _VelraBexGroups;

        #region Init

        public AdGroupListSelectorForm(ICollection<AdGroup> velraBexGroups)
        {
            Init(velraBexGroups);
        }

        #endregion

        #region Messages

        /// <summary>
        /// Index 0 of the combo is a plain string for the whole directory, not a DirectoryObject.
        /// FillAdSearchListBox turns that entry into an empty search base DN. The entries after it
        /// are the base objects returned by the connection.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            buttonExOK.Text = Messages.GetString("__g_button_ok__");
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
            VelraBexGroupsLabel.Text = Messages.GetString("__g_velrabex_groups__");
            GrouSearchLabel.Text = string.Format(CultureInfo.InvariantCulture, Messages.GetString("__g_groups_search__"), c_MaxGroupSearched);
            browseSearchDNButtonEx.Text = Messages.GetString("__g_browse__");
            labelSearchIn.Text = Messages.GetString("__g_search_in__");
            comboBoxSearchBase.Items.Add(Messages.GetString("__g_all_active_directory__"));
            labelNoResults.Text = Messages.GetString("__g_no_result_found__");
            labelNoResults.Visible = false;
            groupBox.Label = Messages.GetString("__g_active_directory_groups__");
            deletedGroupsLabel.Text = Messages.GetString("__g_deleted_group_from_ad_warning__");
            deletedGroupsLabel.Visible = false;
           foreach (DirectoryObject obj in Core.Instance.DirectoryConnection.GetBaseDirectoryObjectList())
            {
                comboBoxSearchBase.Items.Add(obj);
            }
            comboBoxSearchBase.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts the caret in the search box each time the form is activated.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            textBoxSearchGroups.Focus();
            base.OnActivated(e);
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run before DalsavioLoadComponent, which sets texts on the
        /// controls it creates. The combo must be filled before FillListBox reads its selection.
        /// </summary>
        private void Init(ICollection<AdGroup> checkedObjects)
        {
            InitializeComponent();
            DalsavioLoadComponent();

            _VelraBexGroups = new List<AdGroup>();

            // A null collection is treated as no tracked groups. Items are copied so that edits
            // here do not touch the caller's collection until it reads VelraBexGroups.
            if (checkedObjects != null)
            {
                foreach (AdGroup obj in checkedObjects)
                {
                    _VelraBexGroups.Add(obj);
                }
            }

            // With an empty filter no query runs, so only the tracked-groups list is filled at
            // startup.
            FillListBox(string.Empty);
        }

        private void FillListBox(string filter)
        {
            FillAdSearchListBox(filter);
            FillStormGroupsListBox();
        }

        private void FillStormGroupsListBox()
        {
            VelraBexGroupsListView.BeginUpdate();
            VelraBexGroupsListView.Items.Clear();
            // The removed list is rebuilt from scratch on every refresh, because addVelraBexGroup
            // re-checks each group against the directory.
            _removedFromADGroups.Clear();
            deletedGroupsLabel.Visible = false;
            foreach (AdGroup group in _VelraBexGroups)
            {
                addVelraBexGroup(group);
            }
            ColumnDN.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            VelraBexGroupsListView.EndUpdate();
        }

        /// <summary>
        /// The item is added to the list view before the lookup. If the lookup throws, the error is
        /// logged and the early return leaves the group listed without strikeout, and it is not
        /// counted as missing.
        /// </summary>
        private void addVelraBexGroup(AdGroup group)
        {
            ListViewItem item = new ListViewItem(group.ToString());
            item.Tag = group;
            item = VelraBexGroupsListView.Items.Add(item);
            bool exist = false;

            try
            {
                DirectoryObject tmp = Core.Instance.DirectoryConnection.SearchSingleElementByDN(group.DN);
                // When the lookup succeeds, a group counts as present only when its DN still
                // resolves and the GUID matches.
                // A group deleted and recreated under the same DN is therefore treated as missing.
                if (tmp != null && tmp.Guid == group.Guid)
                {
                    exist = true;
                }
            }
            catch (DirectoryException ex)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message), eMessageSeverity.SevErrorUser);
                return;
            }

            if (!exist)
            {
                deletedGroupsLabel.Visible = true;
                // Keeps the item's existing font style bits and adds strikeout.
                System.Drawing.FontStyle style = System.Drawing.FontStyle.Strikeout | item.Font.Style;
                item.Font = new System.Drawing.Font(item.Font, style);
                item.ToolTipText = Messages.GetString("__g_group_deleted_from_ad__");
                _removedFromADGroups.Add(group);
            }
        }

        private void FillAdSearchListBox(string filter)
        {
            adObjectListbox.BeginUpdate();
            // The handler is detached while items are cleared and added, so adding pre-checked
            // items does not fire adObjectList_ItemCheck and redraw the list view for each one.
            // Every return path below attaches it again and calls EndUpdate.
            adObjectListbox.ItemCheck -= adObjectList_ItemCheck;
            adObjectListbox.Items.Clear();

            ICollection<AdGroup> groupList = null;
            if(Core.Instance.DirectoryConnection == null)
            {
                adObjectListbox.ItemCheck += adObjectList_ItemCheck;
                adObjectListbox.EndUpdate();
                return;
            }

            // An empty filter clears the results and skips the query. labelNoResults keeps
            // whatever visibility it had before.
            if (string.IsNullOrEmpty(filter))
            {
                adObjectListbox.ItemCheck += adObjectList_ItemCheck;
                adObjectListbox.EndUpdate();
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;
                string directoryDn = string.Empty;
                // The "all directory" string entry is not a DirectoryObject, so directoryDn stays
                // empty for it.
                DirectoryObject dnObject = comboBoxSearchBase.SelectedItem as DirectoryObject;
                if (dnObject != null)
                {
                    directoryDn = dnObject.DN;
                }
                groupList = Core.Instance.DirectoryConnection.GetGroups(directoryDn, filter, c_MaxGroupSearched);
                // The check uses >= because a full result set means results may have been cut off.
                // For example, 50 groups returned with a limit of 50 logs the message.
                if (groupList.Count >= c_MaxGroupSearched)
                {
                    Logger.Instance.LogUserMessage(string.Format(CultureInfo.InvariantCulture, Messages.GetString("__g_group_size_limit_exeeded__"), c_MaxGroupSearched), eMessageSeverity.SevErrorUser);
                }
            }
            catch (DirectoryException ex)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message), eMessageSeverity.SevError);
                adObjectListbox.ItemCheck += adObjectList_ItemCheck;
                adObjectListbox.EndUpdate();
                return;
            }
            catch (ArgumentException ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.SevError);
                adObjectListbox.ItemCheck += adObjectList_ItemCheck;
                adObjectListbox.EndUpdate();
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            if (groupList.Count > 0)
            {
                foreach (AdGroup obj in groupList)
                {
                    labelNoResults.Visible = false;
                    // A search hit is shown checked when it is already among the tracked groups.
                    bool alreadyChecked = _VelraBexGroups.Contains(obj);
                    adObjectListbox.Items.Add(obj, alreadyChecked);
                }
            }
            else
            {
                labelNoResults.Visible = true;
            }

            adObjectListbox.EndUpdate();

            adObjectListbox.ItemCheck +=adObjectList_ItemCheck;
            adObjectListbox.Select();
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue is the pending state.
        /// Writing e.CurrentValue back into it cancels the change.
        /// </summary>
        private void adObjectList_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            AdGroup selectedObject = adObjectListbox.Items[e.Index] as AdGroup;
            if (selectedObject == null)
            {
                return;
            }

            if (e.NewValue == CheckState.Checked)
            {
                if (!_VelraBexGroups.Contains(selectedObject))
                {
                    _VelraBexGroups.Add(selectedObject);
                }
            }
            else if (GpoLink.GetGpoLinkListForTarget(selectedObject.Guid).Count > 0)
            {
                MessageBoxes.ShowWarningOK_NoTranslate(this, Messages.GetString("__g_group_delete_denied_has_links__"), groupBox.Label);
                e.NewValue = e.CurrentValue;
            }
            else 
            {
                _VelraBexGroups.Remove(selectedObject);
            }

            // Runs after every accepted or refused change. It looks up each tracked group in the
            // directory again.
            FillStormGroupsListBox();
        }

        private void textBoxSearchGroups_ButtonSearchClick(object sender, EventArgs e)
        {
            // Runs the same search as a text change, using the current text and search base.
            FillAdSearchListBox(textBoxSearchGroups.Text);
        }

        private void textBoxSearchGroups_TextChanged(object sender, EventArgs e)
        {
            // Searches on every edit of the text. Clearing the box empties the results.
            FillAdSearchListBox(textBoxSearchGroups.Text);
        }

        private void browseSearchDNButtonEx_Click(object sender, EventArgs e)
        {
            // Opens a picker for a new search base. The combo's selection changes, but the current
            // results are not searched again; the new base applies from the next search.
            using (AdObjectSelectorForm form = new AdObjectSelectorForm(Core.Instance.DirectoryConnection, EDirectoryKindFilters.USERS | EDirectoryKindFilters.ORGANIZATION_UNIT, EDirectoryKindFilters.ORGANIZATION_UNIT, Messages.GetString("__g_search_base_")))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    for (int i = 0; i < comboBoxSearchBase.Items.Count; i++)
                    {
                        DirectoryObject o = comboBoxSearchBase.Items[i] as DirectoryObject;
                        // Entries are matched by GUID, so picking a base that is already listed
                        // selects it instead of adding a duplicate. The string entry at index 0
                        // fails the cast and is skipped.
                        if (o != null &&
                            o.Guid == form.SelectedObject.Guid)
                        {
                            comboBoxSearchBase.SelectedIndex = i;
                            return;
                        }
                    }

                    int newIndex = comboBoxSearchBase.Items.Add(form.SelectedObject);
                    comboBoxSearchBase.SelectedIndex = newIndex;
                }
            }
        }
    }
}
