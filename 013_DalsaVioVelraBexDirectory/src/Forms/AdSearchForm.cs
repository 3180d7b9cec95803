/*
 * Dialog for choosing one directory object by searching below a chosen search base. On
 * construction, the form loads the roots of the current directory connection into a combo box.
 * When there is no connection, it opens a browse dialog instead, and if no base results, it
 * cancels itself as soon as it is shown. Each text change or search click runs a query, capped at
 * a fixed count, against the connection of the selected base. Selecting a result enables OK and
 * stores it in SearchResult. Connections that the browse dialog hands over are kept and disposed
 * with the form.
 */
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Directory.Forms
{
    public class AdSearchForm : SkyForm
    {
        #region Variable declaration

        /// <summary>
        /// Serves as the query limit and is also shown in the search label and the size-limit
        /// message.
        /// </summary>
        private int c_MaxObjectsSearched = 50;

        /// <summary>
        /// Connections whose ownership SearchDN took from the selector dialog; Dispose releases
        /// them.
        /// </summary>
        private List<IDirectoryDao> DaoDirectoriesToDispose = new List<IDirectoryDao>();

        /// <summary>
        /// Updated on each valid list selection and left unchanged when the selection becomes
        /// invalid, so callers should read it only after an OK result.
        /// </summary>
        private DirectoryObject _SearchResult;
        public DirectoryObject SearchResult
        {
            get { return _SearchResult; }
        }

        public EDirectoryKindFilters DirectoryKindFilters
        {
            get;
            private set;
        }
        #endregion

        #region Contructor 

        public AdSearchForm()
        {
            // The parameterless constructor searches for groups.
            DirectoryKindFilters = EDirectoryKindFilters.GROUPS;
            Init();
        }

        public AdSearchForm(EDirectoryKindFilters directoryKindFilter)
        {
            DirectoryKindFilters = directoryKindFilter;
            Init();
        }

        #endregion

        #region Localization and graphics initialization

        private void DalsavioLoadComponent()
        {
            deletedGroupsLabel.ForeColor = Drawing.Colors.GenericError;
            labelNoResults.BackColor = Drawing.Colors.Window;
            labelNoResults.ForeColor = Drawing.Colors.GrayText;

            //Buttons
            buttonExOK.Text = Messages.GetString("__g_button_ok__", true);
            // OK stays disabled until adObjectListbox_SelectedValueChanged sees a valid selection.
            buttonExOK.Enabled = false;
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);

            //Groups
            GrouSearchLabel.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("__g_groups_search__", true), c_MaxObjectsSearched);
            browseSearchDNButtonEx.Text = Messages.GetString("__g_browse__", true);
            labelSearchIn.Text = Messages.GetString("__g_search_in__", true);
            labelNoResults.Text = Messages.GetString("__g_no_result_found__", true);
            labelNoResults.Visible = false;

            //GroupBox
            groupBox.Label = Messages.GetString("__g_active_directory_search__", true);

            //label
            deletedGroupsLabel.Text = Messages.GetString("__g_deleted_group_from_ad_warning__", true);
            deletedGroupsLabel.Visible = false;

            if (Core.Instance.DirectoryConnection != null)
            {
                Collection<DirectoryObject> BaseDirectoryObjectList = Core.Instance.DirectoryConnection.GetBaseDirectoryObjectList();
                //If there is more than one Root displayed, add the item that defaults the whole collection of DN in a huge search
                if (BaseDirectoryObjectList.Count > 1)
                {
                    // This entry is a plain string, not a PairDaoAndDirectoryObject. When it is
                    // selected, searches fall back to the core connection with an empty search DN.
                    comboBoxSearchBase.Items.Add(Messages.GetString("__g_all_active_directory__", true));
                }
                //Show the choice of roots defined in Active Directory settings
                foreach (DirectoryObject baseDirectoryObject in BaseDirectoryObjectList)
                {
                    comboBoxSearchBase.Items.Add(new PairDaoAndDirectoryObject(Core.Instance.DirectoryConnection, baseDirectoryObject));
                }
            }
            else
            {
                //Display a search by Object to be chosen
                SearchDN(null);
            }

            if (comboBoxSearchBase.Items.Count > 0)
            {
                //If there is only one choice, we should present it
                comboBoxSearchBase.SelectedIndex = 0;
                return;
            }

            // A form cannot close itself while it is being constructed, so it hides and returns
            // Cancel once Shown fires.
            Visible = false;
            Shown += delegate (object o, EventArgs a) {
                DialogResult = DialogResult.Cancel;
                Close();
            };
        }
        #endregion
        #region AD search box event

        /// <summary>
        /// Combo box item that keeps each base together with the connection it came from. ToString
        /// makes the box show the object.
        /// </summary>
        private class PairDaoAndDirectoryObject
        {
            public PairDaoAndDirectoryObject(IDirectoryDao DirectoryDao, DirectoryObject DirectoryObject)
            {
                this.DirectoryDao = DirectoryDao;
                this.DirectoryObject = DirectoryObject;
            }
            public IDirectoryDao DirectoryDao;
            public DirectoryObject DirectoryObject;

            public override string ToString()
            {
                return DirectoryObject.ToString();
            }
        }

        private void Init()
        {
            InitializeComponent();
            this.DalsavioLoadComponent();
        }

        private void FillAdSearchListBox(string filter)
        {
            // BeginUpdate must be matched by EndUpdate, which is why every early return below
            // calls EndUpdate itself.
            listboxAdObject.BeginUpdate();

            listboxAdObject.Items.Clear();
            ICollection<DirectoryObject> dirObjects = null;

            // An empty filter clears the list and shows the no-results label without querying.
            if (string.IsNullOrEmpty(filter))
            {
                listboxAdObject.EndUpdate();
                labelNoResults.Visible = true;
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                string searchDN = string.Empty;
                IDirectoryDao directoryDao = Core.Instance.DirectoryConnection;

                // The "all" string entry, or no selection, fails this cast and keeps the core
                // connection and empty DN.
                PairDaoAndDirectoryObject searchBase = comboBoxSearchBase.SelectedItem as PairDaoAndDirectoryObject;
                if (searchBase != null)
                {
                    directoryDao = searchBase.DirectoryDao;
                    DirectoryObject directoryObject = searchBase.DirectoryObject;
                    if (directoryObject != null)
                    {
                        searchDN = directoryObject.DN;
                    }
                }
                dirObjects = directoryDao.SearchEntries(searchDN, filter, true, c_MaxObjectsSearched, this.DirectoryKindFilters);
                // Reaching the limit is reported even when exactly that many objects exist,
                // because more may have been cut off.
                if (dirObjects.Count >= c_MaxObjectsSearched)
                {
                    Logger.Instance.LogUserMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, Messages.GetString("__g_group_size_limit_exeeded__", true), c_MaxObjectsSearched), eMessageSeverity.GenericInfo);
                }
            }
            catch (DirectoryException error)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", error.Message), eMessageSeverity.GenericError);
                listboxAdObject.EndUpdate();
                return;
            }
            catch (ArgumentException error)
            {
                Logger.Instance.LogUserMessage(error.Message, eMessageSeverity.GenericError);
                listboxAdObject.EndUpdate();
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (dirObjects.Count > 0)
            {
                foreach (DirectoryObject dirObject in dirObjects)
                {
                    labelNoResults.Visible = false;
                    listboxAdObject.Items.Add(dirObject);
                }
            }
            else
            {
                labelNoResults.Visible = true;
            }
            listboxAdObject.EndUpdate();
            // Moves focus to the results so they can be chosen with the keyboard.
            listboxAdObject.Select();
        }

        /// <summary>
        /// Also wired to TextChanged, so every edit of the search text runs a new query.
        /// </summary>
        private void textBoxSearchGroups_ButtonSearchClick(object sender, EventArgs e)
        {
            FillAdSearchListBox(textBoxSearchGroups.Text);
        }
        #endregion

        #region Up/Down Groups
        private void browseSearchDNButtonEx_Click(object sender, EventArgs e)
        {
            // The core connection is used when the "all" entry or nothing is selected.
            IDirectoryDao directoryDao = null;
            PairDaoAndDirectoryObject searchBase = comboBoxSearchBase.SelectedItem as PairDaoAndDirectoryObject;
            if (searchBase != null)
            {
                directoryDao = searchBase.DirectoryDao;
            }
            else
            {
                directoryDao = Core.Instance.DirectoryConnection;
            }

            this.SearchDN(directoryDao);
        }

        /// <summary>
        /// Returns false when the dialog is cancelled. Both callers ignore the result.
        /// </summary>
        private bool SearchDN(IDirectoryDao DirectoryDao)
        {
            using (AdObjectSelectorForm DlgSelectADObject = new AdObjectSelectorForm(DirectoryDao,
                                               EDirectoryKindFilters.OUS | EDirectoryKindFilters.ENTRIES_WITH_DN,
                                               EDirectoryKindFilters.OUS, Messages.GetString("__g_search_base_", true)))
            {
                if (DlgSelectADObject.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }

                for (int index = 0; index < comboBoxSearchBase.Items.Count; index++)
                {
                    PairDaoAndDirectoryObject item = comboBoxSearchBase.Items[index] as PairDaoAndDirectoryObject;
                    // Connections are compared by reference and objects by Guid, so re-picking an
                    // existing base selects it instead of adding a duplicate.
                    if (item != null &&
                        item.DirectoryDao == DlgSelectADObject.DirectoryDao &&
                        item.DirectoryObject.Guid == DlgSelectADObject.SelectedObject.Guid
                        )
                    {
                        comboBoxSearchBase.SelectedIndex = index;
                        return true;
                    }
                }
                int itemIndex = comboBoxSearchBase.Items.Add(new PairDaoAndDirectoryObject(DlgSelectADObject.DirectoryDao, DlgSelectADObject.SelectedObject));
                comboBoxSearchBase.SelectedIndex = itemIndex;
                // Taking ownership here resets the dialog's flag and queues the connection for
                // this form's Dispose.
                if (DlgSelectADObject.DirectoryDaoNeedsDispose)
                {
                    DlgSelectADObject.ResetDirectoryDaoNeedsDispose();
                    DaoDirectoriesToDispose.Add(DlgSelectADObject.DirectoryDao);
                }
            }
            return true;
        }
        #endregion
        #region ListBox Change Selected Object

        private void adObjectListbox_SelectedValueChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected.
            if (listboxAdObject.SelectedIndex < 0 || listboxAdObject.SelectedIndex >= listboxAdObject.Items.Count)
            {
                buttonExOK.Enabled = false;
                return;
            }
            this._SearchResult = listboxAdObject.Items[listboxAdObject.SelectedIndex] as DirectoryObject;
            buttonExOK.Enabled = true;
        }

        private void listboxAdObject_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 on empty space, so only a double-click on an item closes
            // the form with OK. The first click has already set SearchResult.
            if (listboxAdObject.IndexFromPoint(e.Location) >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        #endregion

        #region Form Closing
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
                // The list is cleared after disposal, so a second call does not dispose the same
                // connections again.
                foreach (IDirectoryDao dirDao in this.DaoDirectoriesToDispose)
                {
                    dirDao.Dispose();
                }
                this.DaoDirectoriesToDispose.Clear();
            }

            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Method required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdSearchForm));
            groupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
            groupBox = new DalsaVio._Controls.GroupBox();
            groupboxTopPanel = new DalsaVio._Controls.GroupBox();
            labelNoResults = new System.Windows.Forms.Label();
            listboxAdObject = new System.Windows.Forms.ListBox();
            searchPanel = new System.Windows.Forms.Panel();
            comboBoxSearchBase = new System.Windows.Forms.ComboBox();
            labelSearchIn = new System.Windows.Forms.Label();
            browseSearchDNButtonEx = new DalsaVio._Controls.ButtonEx();
            textBoxSearchGroups = new DalsaVio._Controls.TextBoxSearch();
            GrouSearchLabel = new System.Windows.Forms.Label();
            panel = new System.Windows.Forms.Panel();
            deletedGroupsLabel = new System.Windows.Forms.Label();
            buttonExOK = new DalsaVio._Controls.ButtonEx();
            buttonExCancel = new DalsaVio._Controls.ButtonEx();
            groupBoxContainer.SuspendLayout();
            groupBox.SuspendLayout();
            groupboxTopPanel.SuspendLayout();
            searchPanel.SuspendLayout();
            panel.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxContainer
            // 
            groupBoxContainer.Controls.Add(groupBox);
            resources.ApplyResources(groupBoxContainer, "groupBoxContainer");
            groupBoxContainer.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            groupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { groupBox });
            groupBoxContainer.Name = "groupBoxContainer";
            groupBoxContainer.TabStop = false;
            // 
            // groupBox
            // 
            groupBox.Controls.Add(groupboxTopPanel);
            resources.ApplyResources(groupBox, "groupBox");
            groupBox.Image = _Resources.Shared.generic_network_ad;
            groupBox.Name = "groupBox";
            // 
            // groupboxTopPanel
            // 
            groupboxTopPanel.Controls.Add(labelNoResults);
            groupboxTopPanel.Controls.Add(listboxAdObject);
            groupboxTopPanel.Controls.Add(searchPanel);
            resources.ApplyResources(groupboxTopPanel, "groupboxTopPanel");
            groupboxTopPanel.Name = "groupboxTopPanel";
            // 
            // labelNoResults
            // 
            resources.ApplyResources(labelNoResults, "labelNoResults");
            labelNoResults.BackColor = Drawing.Colors.Window;
            labelNoResults.ForeColor = Drawing.Colors.GrayText;
            labelNoResults.Name = "labelNoResults";
            // 
            // listboxAdObject
            // 
            resources.ApplyResources(listboxAdObject, "listboxAdObject");
            listboxAdObject.FormattingEnabled = true;
            listboxAdObject.Name = "listboxAdObject";
            listboxAdObject.SelectedValueChanged += new System.EventHandler(adObjectListbox_SelectedValueChanged);
            listboxAdObject.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(listboxAdObject_MouseDoubleClick);
            // 
            // searchPanel
            // 
            searchPanel.Controls.Add(comboBoxSearchBase);
            searchPanel.Controls.Add(labelSearchIn);
            searchPanel.Controls.Add(browseSearchDNButtonEx);
            searchPanel.Controls.Add(textBoxSearchGroups);
            searchPanel.Controls.Add(GrouSearchLabel);
            resources.ApplyResources(searchPanel, "searchPanel");
            searchPanel.Name = "searchPanel";
            // 
            // comboBoxSearchBase
            // 
            resources.ApplyResources(comboBoxSearchBase, "comboBoxSearchBase");
            comboBoxSearchBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSearchBase.FormattingEnabled = true;
            comboBoxSearchBase.Name = "comboBoxSearchBase";
            // 
            // labelSearchIn
            // 
            resources.ApplyResources(labelSearchIn, "labelSearchIn");
            labelSearchIn.Name = "labelSearchIn";
            // 
            // browseSearchDNButtonEx
            // 
            resources.ApplyResources(browseSearchDNButtonEx, "browseSearchDNButtonEx");
            browseSearchDNButtonEx.Name = "browseSearchDNButtonEx";
            browseSearchDNButtonEx.UseVisualStyleBackColor = true;
            browseSearchDNButtonEx.Click += new System.EventHandler(browseSearchDNButtonEx_Click);
            // 
            // textBoxSearchGroups
            // 
            resources.ApplyResources(textBoxSearchGroups, "textBoxSearchGroups");
            textBoxSearchGroups.AutomaticMode = false;
            textBoxSearchGroups.EnableClearBox = false;
            textBoxSearchGroups.MenuSearchVisible = false;
            textBoxSearchGroups.Name = "textBoxSearchGroups";
            textBoxSearchGroups.ButtonSearchClick += new System.EventHandler(textBoxSearchGroups_ButtonSearchClick);
            textBoxSearchGroups.TextChanged += new System.EventHandler(textBoxSearchGroups_ButtonSearchClick);
            // 
            // GrouSearchLabel
            // 
            resources.ApplyResources(GrouSearchLabel, "GrouSearchLabel");
            GrouSearchLabel.Name = "GrouSearchLabel";
            // 
            // panel
            // 
            panel.Controls.Add(deletedGroupsLabel);
            panel.Controls.Add(buttonExOK);
            panel.Controls.Add(buttonExCancel);
            resources.ApplyResources(panel, "panel");
            panel.Name = "panel";
            // 
            // deletedGroupsLabel
            // 
            resources.ApplyResources(deletedGroupsLabel, "deletedGroupsLabel");
            deletedGroupsLabel.ForeColor = Drawing.Colors.GenericError;
            deletedGroupsLabel.Name = "deletedGroupsLabel";
            // 
            // buttonExOK
            // 
            resources.ApplyResources(buttonExOK, "buttonExOK");
            buttonExOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonExOK.Name = "buttonExOK";
            // 
            // buttonExCancel
            // 
            resources.ApplyResources(buttonExCancel, "buttonExCancel");
            buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonExCancel.Name = "buttonExCancel";
            // 
            // AdSearchForm
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = buttonExCancel;
            Controls.Add(groupBoxContainer);
            Controls.Add(panel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AdSearchForm";
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            groupBoxContainer.ResumeLayout(false);
            groupBox.ResumeLayout(false);
            groupboxTopPanel.ResumeLayout(false);
            groupboxTopPanel.PerformLayout();
            searchPanel.ResumeLayout(false);
            searchPanel.PerformLayout();
            panel.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer;
        private System.Windows.Forms.Panel panel;
        private DalsaVio._Controls.GroupBox groupBox;
        /// <summary>
        /// The designer gives this button DialogResult.OK, so clicking it closes the form with OK.
        /// Cancel is also the form's CancelButton.
        /// </summary>
        private DalsaVio._Controls.ButtonEx buttonExOK;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.GroupBox groupboxTopPanel;
        private System.Windows.Forms.Panel searchPanel;
        private DalsaVio._Controls.TextBoxSearch textBoxSearchGroups;
        private System.Windows.Forms.Label GrouSearchLabel;
        private DalsaVio._Controls.ButtonEx browseSearchDNButtonEx;
        private System.Windows.Forms.Label labelSearchIn;
        /// <summary>
        /// Holds both the plain "all" string and PairDaoAndDirectoryObject items, so code reading
        /// it uses "as" casts.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxSearchBase;
        private System.Windows.Forms.Label deletedGroupsLabel;
        private System.Windows.Forms.Label labelNoResults;
        /// <summary>
        /// Holds the DirectoryObject instances returned by the last search.
        /// </summary>
        private System.Windows.Forms.ListBox listboxAdObject;

        #endregion
    }
}
