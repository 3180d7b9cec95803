/*
 * Edits a working list of network interface entries inside an OK/Cancel panel and shows it in a
 * searchable list view. The constructor builds a new collection from the one passed in, and
 * InterfaceCollection returns that instance. Each change handler updates this collection and then
 * calls DisplayData, which rebuilds the list view from it using the search box as a filter.
 * Entries can be added blank, imported from files, picked from a database dialog, removed, or
 * saved to a file, either all of them or only the selected ones. Handlers catch exceptions and
 * pass them to the logger.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.Utils.FileDialog;
using DalsaVio._Resources;
using DalsaVio.VelraBex._Types;
using NetInterfaceInfo = DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network.NetInterfaceInfo;
using NetInterfaceCollection = DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network.NetInterfaceCollection;

namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors
{
	/// <summary>
	/// Editor for a list of network interfaces.
	/// </summary>
	public class NetInterfaceDownListEditor : BasePanelOkCancel
	{
        /// <summary>
        /// Working collection that every handler edits; the list view only mirrors it, holding each
        /// entry in a line's Tag.
        /// </summary>
        private NetInterfaceCollection _collection;

        private Container components = null;
        private Panel panelFill;
        private Panel panelToolBar;
        private ToolBarEx toolBarExControl;
        private Panel panelSearch;
        private TextBox textBoxSearch;
        private Label labelSearch;
        private PropertyListView propertyListViewEditor;
        private ListViewColumnEx listViewColumnExInterface;
        private ToolBarExButton toolBarExButtonAdd;
        private ToolBarExButton toolBarExButtonDrop;
        private ToolBarExButton toolBarExButtonSave;
        private ContextMenu contextMenuAdd;
        private MenuItem menuItemAdd;
        private MenuItem menuItemAddFile;
        private ContextMenu contextMenuSave;
        private MenuItem menuItem4;
        private MenuItem menuItemSaveAll;
        private ContextMenu contextMenuRemove;
        private MenuItem menuItemRemove;
        private MenuItem menuItemRemoveAll;
        private MenuItem menuItemAddFromDB;
        private Panel panel1;


        /// <summary>
        /// Returns the collection built in the constructor, including all edits made in this panel.
        /// </summary>
        public NetInterfaceCollection InterfaceCollection
        {
            get { return _collection; }
        }

        public NetInterfaceDownListEditor(NetInterfaceCollection collection)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Works on a new collection built from the argument, so Clear and Remove here act on
            // this instance.
            _collection = new NetInterfaceCollection(collection);

            // Must run after InitializeComponent, because it sets text on the controls created
            // there and fills the list.
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            Image = _Resources.Shared.generic_network_network_large;

            GroupBoxLabel = Messages.GetString("__g_group_networkinterface__", true);
            listViewColumnExInterface.Text = Messages.GetString("__g_column_name__", true);

            labelSearch.Text = Messages.GetString("__g_label_search__", true);

            menuItemAdd.Text = Messages.GetString("__g_m_add__", true);
            menuItemAddFile.Text = Messages.GetString("__g_m_import__", true);
            menuItemAddFromDB.Text = Messages.GetString("__g_m_addfromdb__", true);
            menuItemRemove.Text = Messages.GetString("__g_m_removesselected__", true);
            menuItemRemoveAll.Text = Messages.GetString("__g_m_removeall__", true);
            menuItem4.Text = Messages.GetString("__g_m_saveselected__", true);
            menuItemSaveAll.Text = Messages.GetString("__g_m_saveall__", true);
            // The search box starts empty, and IndexOf with an empty string returns 0, so the
            // first display shows every entry.
            DisplayData();
        }

        #region Xml
        /// <summary>
        /// With selected false this returns the working collection itself, not a copy. With true it
        /// collects the Tag of each non-null selected line.
        /// </summary>
        private NetInterfaceCollection GetCollection(bool selected)
        {
            if (!selected)
                return _collection;

            NetInterfaceCollection collection = new NetInterfaceCollection();
            foreach (ListViewLineEx item in propertyListViewEditor.SelectedLines)
            {
                if (item != null)
                    collection.Add(item.Tag);
            }

            return collection;
        }

        /// <summary>
        /// Returns without a dialog if the list or its selection is null, or when saving only the
        /// selection and nothing is selected. Saving all still proceeds with an empty selection.
        /// </summary>
        private void DumpLines(bool selected)
        {
            try
            {
                if (propertyListViewEditor == null)
                    return;

                if (propertyListViewEditor.SelectedLines == null)
                    return;

                if (selected && propertyListViewEditor.SelectedLines.Count <= 0)
                    return;

                using (System.Windows.Forms.SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    // The extension argument is inserted into the localized filter format string.
                    saveFileDialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__", true), "scer");
                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        XmlUtils.SaveConfiguration(GetCollection(selected), saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region
        /// <summary>
        /// The line receives the list's Lines and the entry in its constructor and is not added
        /// here. GetCollection and the drop handler read the entry back from its Tag.
        /// </summary>
        private void DisplayLine(NetInterfaceInfo info)
        {
            ListViewLineEx lineEx = new ListViewLineEx(1, propertyListViewEditor.Lines, info);
            lineEx.Items.Add(new ListViewItemEx("Name", eItemInfo.None, false));
        }

        /// <summary>
        /// Uses a case-insensitive substring match on Name. For example, the search "eth" keeps
        /// "Eth0" and "vEth1" but drops "lo".
        /// </summary>
        private void DisplayData()
        {
            try
            {
                propertyListViewEditor.Lines.Clear();
                // The selection is cleared along with the lines because the old line objects are
                // discarded and rebuilt.
                propertyListViewEditor.SelectedLines.Clear();

                propertyListViewEditor.BeginInit();
                foreach (NetInterfaceInfo info in _collection)
                {
                    if (info.Name.IndexOf(textBoxSearch.Text, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        DisplayLine(info);
                    }
                }
                propertyListViewEditor.EndRefresh();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Work callback passed to the wait dialog in menuItemAddFile_Click. It loads each file
        /// into a temporary collection and appends its non-null entries to the working collection.
        /// It does not refresh the view; the caller calls DisplayData after the dialog closes.
        /// </summary>
        private void DoThreaded(IWin32Window sender, string[] filenames)
        {
            try
            {
                if (filenames == null)
                    return;

                NetInterfaceCollection thread_collection = new NetInterfaceCollection();

                foreach (string filename in filenames)
                {
                    // Cleared before each file so entries from the previous file are not appended
                    // a second time.
                    thread_collection.Clear();
                    // Load Configuration in Threaded Config.
                    XmlUtils.LoadConfiguration(thread_collection, filename, (XmlGenerableEvent)null);

                    foreach (NetInterfaceInfo info in thread_collection)
                    {
                        // A failing Add is swallowed, so one bad entry does not stop the rest of
                        // the import.
                        try
                        {
                            if (info != null)
                                _collection.Add(info);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                thread_collection.Clear();

                Logger.Instance.LogUserMessage(Messages.FormatString(Messages.GetString("Data Import completed", true)), eMessageSeverity.information);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region toolbar
        /// <summary>
        /// Shared by the toolbar button and the Add menu item. The new entry has an empty name, so
        /// it stays hidden while the search box holds any text: "" contains no non-empty search
        /// string.
        /// </summary>
        private void toolBarExButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                _collection.Add(new NetInterfaceInfo(String.Empty));
                DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Also wired to the list's DeletePressed event and to Remove Selected. Removal goes by
        /// each selected line's Tag, and lines whose Tag is not a NetInterfaceInfo are skipped.
        /// </summary>
        private void toolBarExButtonDrop_Click(object sender, EventArgs e)
        {
            if (propertyListViewEditor != null && propertyListViewEditor.SelectedLines != null)
            {
                foreach (ListViewLineEx item in propertyListViewEditor.SelectedLines)
                {
                    NetInterfaceInfo info = item.Tag as NetInterfaceInfo;
                    if (info != null)
                        _collection.Remove(info);
                }
                DisplayData();
            }
        }

        private void menuItemRemoveAll_Click(object sender, EventArgs e)
        {
            _collection.Clear();
            DisplayData();
        }

        /// <summary>
        /// Also wired to the Save Selected menu item.
        /// </summary>
        private void toolBarExButtonSave_Click(object sender, EventArgs e)
        {
            DumpLines(true);
        }

        private void menuItemSaveAll_Click(object sender, EventArgs e)
        {
            DumpLines(false);
        }

        private void menuItemAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog openFileDialog = FileDialogFactory.CreateOpenFileDialog())
                {
                    openFileDialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__", true), "scer");
                    // The import runs for any dialog result other than Cancel. DisplayData below
                    // runs even when the dialog is cancelled.
                    if (openFileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        // The wait dialog receives DoThreaded and the chosen file names and calls
                        // one with the other.
                        using (WaitDialogV2<string[]> dlg = new WaitDialogV2<string[]>("Sending Action", DoThreaded, openFileDialog.FileNames))
                        {
                            dlg.ShowWaitDialog(this);
                        }
                    }
                }
                DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        private void menuItemAddFromDB_Click(object sender, EventArgs e)
        {
            try
            {
                // Multi-selection lets several entries be added at once. No duplicate check is
                // made here, so picking an entry already in the list adds it again.
                using (NetWorkInterfaceEditor dialog = new NetWorkInterfaceEditor())
                {
                    dialog.MultiSelection = true;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        foreach (NetInterfaceInfo info in dialog._selected)
                        {
                            _collection.Add(info);
                        }
                    }
                }
                DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Every keystroke rebuilds the whole list with the new filter.
        /// </summary>
        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

        /// <summary>
        /// Builds the toolbar, search box and list view and wires their events. Several controls
        /// share handlers: Add and its menu item, Drop, the Delete key and Remove Selected, and
        /// Save with Save Selected. The list panel is set as the group box's control.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelFill = new System.Windows.Forms.Panel();
            this.propertyListViewEditor = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnExInterface = new DalsaVio._Controls.ListViewColumnEx();
            this.panelToolBar = new System.Windows.Forms.Panel();
            this.panelSearch = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.labelSearch = new System.Windows.Forms.Label();
            this.toolBarExControl = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemAddFile = new System.Windows.Forms.MenuItem();
            this.menuItemAddFromDB = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonDrop = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuRemove = new System.Windows.Forms.ContextMenu();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveAll = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuSave = new System.Windows.Forms.ContextMenu();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
            this.panelFill.SuspendLayout();
            this.propertyListViewEditor.BeginInit();
            this.panelToolBar.SuspendLayout();
            this.panelSearch.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFill
            // 
            this.panelFill.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFill.Controls.Add(this.propertyListViewEditor);
            this.panelFill.Controls.Add(this.panelToolBar);
            this.panelFill.Location = new System.Drawing.Point(0, 28);
            this.panelFill.Name = "panelFill";
            this.panelFill.Size = new System.Drawing.Size(757, 324);
            this.panelFill.TabIndex = 2;
            // 
            // propertyListViewEditor
            // 
            this.propertyListViewEditor.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyListViewEditor.CanBrowseItem = null;
            this.propertyListViewEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
                        this.listViewColumnExInterface});
            this.propertyListViewEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListViewEditor.Location = new System.Drawing.Point(0, 25);
            this.propertyListViewEditor.Module = ((long)(0));
            this.propertyListViewEditor.Name = "propertyListViewEditor";
            this.propertyListViewEditor.Object = null;
            this.propertyListViewEditor.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.propertyListViewEditor.Size = new System.Drawing.Size(757, 299);
            this.propertyListViewEditor.TabIndex = 1;
            this.propertyListViewEditor.TextBoxLimit = 1024;
            this.propertyListViewEditor.DeletePressed += new System.EventHandler(this.toolBarExButtonDrop_Click);
            // 
            // listViewColumnExInterface
            // 
            this.listViewColumnExInterface.VisibleIndex = 0;
            this.listViewColumnExInterface.Width = 738;
            // 
            // panelToolBar
            // 
            this.panelToolBar.Controls.Add(this.panelSearch);
            this.panelToolBar.Controls.Add(this.toolBarExControl);
            this.panelToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolBar.Location = new System.Drawing.Point(0, 0);
            this.panelToolBar.Name = "panelToolBar";
            this.panelToolBar.Size = new System.Drawing.Size(757, 25);
            this.panelToolBar.TabIndex = 0;
            // 
            // panelSearch
            // 
            this.panelSearch.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSearch.Controls.Add(this.panel1);
            this.panelSearch.Controls.Add(this.labelSearch);
            this.panelSearch.Location = new System.Drawing.Point(460, 1);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new System.Drawing.Size(297, 25);
            this.panelSearch.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.textBoxSearch);
            this.panel1.Location = new System.Drawing.Point(97, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 25);
            this.panel1.TabIndex = 4;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxSearch.Location = new System.Drawing.Point(0, 0);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(200, 23);
            this.textBoxSearch.TabIndex = 2;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            // 
            // labelSearch
            // 
            this.labelSearch.AutoSize = true;
            this.labelSearch.Location = new System.Drawing.Point(8, 4);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(42, 15);
            this.labelSearch.TabIndex = 3;
            this.labelSearch.Text = "Search";
            // 
            // toolBarExControl
            // 
            this.toolBarExControl.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarExControl.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
                        this.toolBarExButtonAdd,
                        this.toolBarExButtonDrop,
                        this.toolBarExButtonSave});
            this.toolBarExControl.Location = new System.Drawing.Point(0, 0);
            this.toolBarExControl.Name = "toolBarExControl";
            this.toolBarExControl.Size = new System.Drawing.Size(456, 25);
            this.toolBarExControl.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 1, 27, 23);
            this.toolBarExButtonAdd.ContextMenu = this.contextMenuAdd;
            this.toolBarExButtonAdd.ImageName = "generic_action_add";
            this.toolBarExButtonAdd.Parent = this.toolBarExControl;
            this.toolBarExButtonAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // contextMenuAdd
            // 
            this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItemAdd,
                        this.menuItemAddFile,
                        this.menuItemAddFromDB});
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 0;
            this.menuItemAdd.Text = "&Add";
            this.menuItemAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // menuItemAddFile
            // 
            this.menuItemAddFile.Index = 1;
            this.menuItemAddFile.Text = "Add &From File...";
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // menuItemAddFromDB
            // 
            this.menuItemAddFromDB.Index = 2;
            this.menuItemAddFromDB.Text = "Add From DB...";
            this.menuItemAddFromDB.Click += new System.EventHandler(this.menuItemAddFromDB_Click);
            // 
            // toolBarExButtonDrop
            // 
            this.toolBarExButtonDrop.Bounds = new System.Drawing.Rectangle(41, 1, 27, 23);
            this.toolBarExButtonDrop.ContextMenu = this.contextMenuRemove;
            this.toolBarExButtonDrop.ImageName = "generic_action_delete";
            this.toolBarExButtonDrop.Parent = this.toolBarExControl;
            this.toolBarExButtonDrop.Click += new System.EventHandler(this.toolBarExButtonDrop_Click);
            // 
            // contextMenuRemove
            // 
            this.contextMenuRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItemRemove,
                        this.menuItemRemoveAll});
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Index = 0;
            this.menuItemRemove.Text = "Remove &Selected";
            this.menuItemRemove.Click += new System.EventHandler(this.toolBarExButtonDrop_Click);
            // 
            // menuItemRemoveAll
            // 
            this.menuItemRemoveAll.Index = 1;
            this.menuItemRemoveAll.Text = "Remove &All";
            this.menuItemRemoveAll.Click += new System.EventHandler(this.menuItemRemoveAll_Click);
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(82, 1, 27, 23);
            this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
            this.toolBarExButtonSave.ImageName = "generic_action_export";
            this.toolBarExButtonSave.Parent = this.toolBarExControl;
            this.toolBarExButtonSave.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // contextMenuSave
            // 
            this.contextMenuSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItem4,
                        this.menuItemSaveAll});
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "Save &Selected";
            this.menuItem4.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // menuItemSaveAll
            // 
            this.menuItemSaveAll.Index = 1;
            this.menuItemSaveAll.Text = "Save &All";
            this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
            // 
            // NetInterfaceDownListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(757, 393);
            this.GroupBoxControl = this.panelFill;
            this.Name = "NetInterfaceDownListEditor";
            this.panelFill.ResumeLayout(false);
            this.propertyListViewEditor.EndInit();
            this.panelToolBar.ResumeLayout(false);
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
