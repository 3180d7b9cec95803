/*
 * Keeps an editable list of network interface entries, starting from the collection passed to the
 * constructor, and shows it as a one-column list filtered by the search box. The user can add
 * blank entries, import entries from files, pick entries from a database editor, remove entries
 * and save entries to a file. Each handler that changes entries edits _collection first and then
 * calls DisplayData, which rebuilds every visible line from it. Removing and saving selected
 * entries map list lines back to entries through each line's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Wizards;

namespace DalsaVio.VelraBex._Controls
{
	public class NetInterfaceDownListEditor : BasePanelOkCancel
	{
		/// <summary>
		/// Working set of entries for this editor, built in the constructor from the caller's
		/// collection. Every add, remove, save and display step reads or changes this instance, and
		/// InterfaceCollection returns it.
		/// </summary>
		NetInterfaceCollection _collection = null;

		private IContainer components = null;
		private Panel panelFill;
		private Panel panelToolBar;
		private ToolBarEx toolBarExControl;
		private StaticImageList staticImageList1;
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

		public NetInterfaceCollection InterfaceCollection
		{
			get { return _collection; }
		}

		public NetInterfaceDownListEditor(NetInterfaceCollection collection)
		{
			InitializeComponent();
			// This must come after InitializeComponent and before DalsavioLoadComponent, because
			// DisplayData needs both the controls and this collection.
			_collection = new NetInterfaceCollection(collection);

			DalsavioLoadComponent();
		}

		private void DalsavioLoadComponent()
		{
			// Base
			this.ImageIndex = 19;
			this.GroupBoxLabel = Messages.GetString("__g_group_networkinterface__");

			this.listViewColumnExInterface.Text = Messages.GetString("__g_column_name__");

			// Search
			this.labelSearch.Text = Messages.GetString("__g_label_search__");

			// Menus
			this.menuItemAdd.Text = Messages.GetString("__g_m_add__");
			this.menuItemAddFile.Text = Messages.GetString("__g_m_import__");
			this.menuItemAddFromDB.Text = Messages.GetString("__g_m_addfromdb__");

			this.menuItemRemove.Text = Messages.GetString("__g_m_removesselected__");
			this.menuItemRemoveAll.Text = Messages.GetString("__g_m_removeall__");

			this.menuItem4.Text = Messages.GetString("__g_m_saveselected__");
			this.menuItemSaveAll.Text = Messages.GetString("__g_m_saveall__");

			// Fin
			DisplayData();
		}

		/// <summary>
		/// With selected false this returns the live _collection itself, not a new set. With
		/// selected true it gathers the Tag of each selected line, so only entries still visible
		/// under the current search can be included.
		/// </summary>
		private NetInterfaceCollection GetCollection(bool selected)
		{
			// Si non selected, c'est très simple
			if (!selected)
				return _collection;

			NetInterfaceCollection result = new NetInterfaceCollection();

			// Enregistrement des selectionnés
			foreach (ListViewLineEx item in this.propertyListViewEditor.SelectedLines)
			{
				if (item != null)
					result.Add(item.Tag);
			}

			return result;
		}

		private void DumpLines(bool selected)
		{
			try
			{

				// Saving only the selection with nothing selected returns before any dialog opens.
				// Saving everything goes ahead even when no line is selected.
				if (this.propertyListViewEditor == null ||
					 this.propertyListViewEditor.SelectedLines == null ||
					 (selected && this.propertyListViewEditor.SelectedLines.Count <= 0))
					 return;

				using (SaveFileDialog sfd = new SaveFileDialog())
				{
					// The localized filter pattern is filled in with the nixml extension as its
					// format argument.
					sfd.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "nixml");
					if (sfd.ShowDialog(this) == DialogResult.OK)
					{
						XmlUtils.SaveConfiguration(GetCollection(selected), sfd.FileName);
					}
				}

			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void DisplayLine(NetInterfaceInfo info)
		{
			ListViewLineEx line = new ListViewLineEx(1, propertyListViewEditor.Lines, info);
			line.Items.Add(new ListViewItemEx("Name"));
		}
		private void DisplayData()
		{
			try
			{
				// Vidage
				this.propertyListViewEditor.Lines.Clear();
				// The selection is cleared along with the lines, since the old lines it pointed to
				// are discarded.
				this.propertyListViewEditor.SelectedLines.Clear();

				// BeginInit here is paired with EndRefresh after the loop, so the list is refilled
				// in one batch.
				propertyListViewEditor.BeginInit();

				// Display
				foreach (NetInterfaceInfo item in _collection)
				{
					// This is a case-insensitive substring match. An empty search box matches
					// every entry, because IndexOf of an empty string returns 0, and a search for
					// "eth" matches "ETH0".
					if (item.Name.IndexOf(textBoxSearch.Text, StringComparison.InvariantCultureIgnoreCase) >= 0)
						DisplayLine(item);
				}

				propertyListViewEditor.EndRefresh();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		private void DoThreaded(IWin32Window sender, string[] filenames)
		{
			try
			{
				// Nothing
				if (filenames == null)
					return;

				NetInterfaceCollection temp = new NetInterfaceCollection();

				// Loading
				foreach (string file in filenames)
				{
					// temp is cleared before each file so that entries already appended from
					// earlier files are not added again.
					temp.Clear();
					XmlUtils.LoadConfiguration(temp, file);

					// Ajout en fin
					foreach (NetInterfaceInfo info in temp)
					{
						// A failure to add one entry is ignored so the remaining entries and files
						// still load.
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

				// Tout annuler
				temp.Clear();

				Logger.Instance.LogUserMessage(Messages.FormatString(Messages.GetString("Data Import completed")), eMessageSeverity.Notice);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonAdd_Click(object sender, EventArgs e)
		{
			try
			{
				// The new entry has an empty name. It shows up only while the search box is empty,
				// because "".IndexOf("x") is -1.
				this._collection.Add(new NetInterfaceInfo(string.Empty));
				DisplayData();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonDrop_Click(object sender, EventArgs e)
		{
			if (this.propertyListViewEditor != null && this.propertyListViewEditor.SelectedLines != null)
			{
				// Only _collection is changed inside the loop. The lines and the selection stay
				// intact until DisplayData rebuilds them afterwards.
				foreach (ListViewLineEx item in this.propertyListViewEditor.SelectedLines)
				{
					NetInterfaceInfo info = item.Tag as NetInterfaceInfo;
					if (info != null)
						this._collection.Remove(info);
				}

				DisplayData();
			}
		}

		private void menuItemRemoveAll_Click(object sender, EventArgs e)
		{
			this._collection.Clear();

			DisplayData();
		}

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
				using (OpenFileDialog ofd = new OpenFileDialog())
				{
					ofd.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "nixml");

					if (ofd.ShowDialog(this) != DialogResult.Cancel)
					{

						// The wait dialog is given DoThreaded and the chosen file names, and it
						// runs the import while the dialog is shown.
						using (WaitDialogV2<string[]> wd = new WaitDialogV2<string[]>("Sending Action", DoThreaded, ofd.FileNames, StaticImageList.eAnimations.Rotate))
						{
							wd.ShowWaitDialog(this);
						}

					}
				}

				// This sits outside the dialog branch, so the list is refreshed even when the user
				// cancels.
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
				using (NetWorkInterfaceEditor nie = new NetWorkInterfaceEditor())
				{
					// With multiple selection on, every entry picked in the database editor is
					// appended to _collection.
					nie.MultiSelection = true;
					if (nie.ShowDialog(this) == DialogResult.OK)
					{
						// Recopie dans sa liste
						foreach (NetInterfaceInfo item in nie._selected)
							_collection.Add(item);
					}
				}
				
				// Refresh
				DisplayData();

			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Each change to the search text rebuilds the whole list.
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

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires events. Delete in the list, the drop button and "Remove
		/// Selected" share one handler, and several other menu items reuse the button handlers. The
		/// English menu texts set here are replaced by localized strings in DalsavioLoadComponent.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelFill = new Panel();
			this.propertyListViewEditor = new PropertyListView();
			this.listViewColumnExInterface = new ListViewColumnEx();
			this.staticImageList1 = new StaticImageList();
			this.panelToolBar = new Panel();
			this.panelSearch = new Panel();
			this.labelSearch = new Label();
			this.textBoxSearch = new TextBox();
			this.toolBarExControl = new ToolBarEx();
			this.toolBarExButtonAdd = new ToolBarExButton();
			this.contextMenuAdd = new ContextMenu();
			this.menuItemAdd = new MenuItem();
			this.menuItemAddFile = new MenuItem();
			this.menuItemAddFromDB = new MenuItem();
			this.toolBarExButtonDrop = new ToolBarExButton();
			this.contextMenuRemove = new ContextMenu();
			this.menuItemRemove = new MenuItem();
			this.menuItemRemoveAll = new MenuItem();
			this.toolBarExButtonSave = new ToolBarExButton();
			this.contextMenuSave = new ContextMenu();
			this.menuItem4 = new MenuItem();
			this.menuItemSaveAll = new MenuItem();
			this.panelFill.SuspendLayout();
			((ISupportInitialize)(this.propertyListViewEditor)).BeginInit();
			this.panelToolBar.SuspendLayout();
			this.panelSearch.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelFill
			// 
			this.panelFill.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.panelFill.Controls.Add(this.propertyListViewEditor);
			this.panelFill.Controls.Add(this.panelToolBar);
			this.panelFill.Location = new Point(3, 23);
			this.panelFill.Name = "panelFill";
			this.panelFill.Size = new Size(500, 253);
			this.panelFill.TabIndex = 2;
			// 
			// propertyListViewEditor
			// 
			this.propertyListViewEditor.AutoScroll = true;
			this.propertyListViewEditor.BackColor = Color.FromArgb(255, 255, 255);
			this.propertyListViewEditor.Columns.AddRange(new ListViewColumnEx[] {
				this.listViewColumnExInterface});
			this.propertyListViewEditor.Dock = DockStyle.Fill;
			this.propertyListViewEditor.ImageList = this.staticImageList1;
			this.propertyListViewEditor.Location = new Point(0, 26);
			this.propertyListViewEditor.Name = "propertyListViewEditor";
			this.propertyListViewEditor.Size = new Size(500, 227);
			this.propertyListViewEditor.TabIndex = 1;
			this.propertyListViewEditor.DeletePressed += new EventHandler(this.toolBarExButtonDrop_Click);
			// 
			// listViewColumnExInterface
			// 
			this.listViewColumnExInterface.Bounds = new Rectangle(0, 0, 482, 227);
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new Size(16, 16);
			// 
			// panelToolBar
			// 
			this.panelToolBar.Controls.Add(this.panelSearch);
			this.panelToolBar.Controls.Add(this.toolBarExControl);
			this.panelToolBar.Dock = DockStyle.Top;
			this.panelToolBar.Location = new Point(0, 0);
			this.panelToolBar.Name = "panelToolBar";
			this.panelToolBar.Padding = new Padding(3);
			this.panelToolBar.Size = new Size(500, 26);
			this.panelToolBar.TabIndex = 0;
			// 
			// panelSearch
			// 
			this.panelSearch.Controls.Add(this.labelSearch);
			this.panelSearch.Controls.Add(this.textBoxSearch);
			this.panelSearch.Dock = DockStyle.Fill;
			this.panelSearch.Location = new Point(177, 3);
			this.panelSearch.Name = "panelSearch";
			this.panelSearch.Size = new Size(320, 20);
			this.panelSearch.TabIndex = 1;
			// 
			// labelSearch
			// 
			this.labelSearch.AutoSize = true;
			this.labelSearch.Location = new Point(7, 4);
			this.labelSearch.Name = "labelSearch";
			this.labelSearch.Size = new Size(0, 13);
			this.labelSearch.TabIndex = 3;
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
			this.textBoxSearch.BorderStyle = BorderStyle.FixedSingle;
			this.textBoxSearch.Location = new Point(86, 0);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new Size(231, 20);
			this.textBoxSearch.TabIndex = 2;
			this.textBoxSearch.TextChanged += new EventHandler(this.textBoxSearch_TextChanged);
			// 
			// toolBarExControl
			// 
			this.toolBarExControl.Buttons.AddRange(new ToolBarExButton[] {
				this.toolBarExButtonAdd,
				this.toolBarExButtonDrop,
				this.toolBarExButtonSave});
			this.toolBarExControl.Dock = DockStyle.Left;
			this.toolBarExControl.ImageList = this.staticImageList1;
			this.toolBarExControl.Location = new Point(3, 3);
			this.toolBarExControl.Name = "toolBarExControl";
			this.toolBarExControl.Size = new Size(174, 20);
			this.toolBarExControl.TabIndex = 0;
			// 
			// toolBarExButtonAdd
			// 
			this.toolBarExButtonAdd.Bounds = new Rectangle(0, 0, 17, 19);
			this.toolBarExButtonAdd.ContextMenu = this.contextMenuAdd;
			this.toolBarExButtonAdd.ImageIndex = 21;
			this.toolBarExButtonAdd.Parent = this.toolBarExControl;
			this.toolBarExButtonAdd.Click += new EventHandler(this.toolBarExButtonAdd_Click);
			// 
			// contextMenuAdd
			// 
			this.contextMenuAdd.MenuItems.AddRange(new MenuItem[] {
				this.menuItemAdd,
				this.menuItemAddFile,
				this.menuItemAddFromDB});
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			this.menuItemAdd.Text = "&Add";
			this.menuItemAdd.Click += new EventHandler(this.toolBarExButtonAdd_Click);
			// 
			// menuItemAddFile
			// 
			this.menuItemAddFile.Index = 1;
			this.menuItemAddFile.Text = "Add &From File...";
			this.menuItemAddFile.Click += new EventHandler(this.menuItemAddFile_Click);
			// 
			// menuItemAddFromDB
			// 
			this.menuItemAddFromDB.Index = 2;
			this.menuItemAddFromDB.Text = "Add From DB...";
			this.menuItemAddFromDB.Click += new EventHandler(this.menuItemAddFromDB_Click);
			// 
			// toolBarExButtonDrop
			// 
			this.toolBarExButtonDrop.Bounds = new Rectangle(28, 0, 17, 19);
			this.toolBarExButtonDrop.ContextMenu = this.contextMenuRemove;
			this.toolBarExButtonDrop.ImageIndex = 22;
			this.toolBarExButtonDrop.Parent = this.toolBarExControl;
			this.toolBarExButtonDrop.Click += new EventHandler(this.toolBarExButtonDrop_Click);
			// 
			// contextMenuRemove
			// 
			this.contextMenuRemove.MenuItems.AddRange(new MenuItem[] {
				this.menuItemRemove,
				this.menuItemRemoveAll});
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Index = 0;
			this.menuItemRemove.Text = "Remove &Selected";
			this.menuItemRemove.Click += new EventHandler(this.toolBarExButtonDrop_Click);
			// 
			// menuItemRemoveAll
			// 
			this.menuItemRemoveAll.Index = 1;
			this.menuItemRemoveAll.Text = "Remove &All";
			this.menuItemRemoveAll.Click += new EventHandler(this.menuItemRemoveAll_Click);
			// 
			// toolBarExButtonSave
			// 
			this.toolBarExButtonSave.Bounds = new Rectangle(56, 0, 17, 19);
			this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
			this.toolBarExButtonSave.ImageIndex = 24;
			this.toolBarExButtonSave.Parent = this.toolBarExControl;
			this.toolBarExButtonSave.Click += new EventHandler(this.toolBarExButtonSave_Click);
			// 
			// contextMenuSave
			// 
			this.contextMenuSave.MenuItems.AddRange(new MenuItem[] {
				this.menuItem4,
				this.menuItemSaveAll});
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "Save &Selected";
			this.menuItem4.Click += new EventHandler(this.toolBarExButtonSave_Click);
			// 
			// menuItemSaveAll
			// 
			this.menuItemSaveAll.Index = 1;
			this.menuItemSaveAll.Text = "Save &All";
			this.menuItemSaveAll.Click += new EventHandler(this.menuItemSaveAll_Click);
			// 
			// NetInterfaceDownListEditor
			// 
			this.ClientSize = new Size(506, 303);
			this.GroupBoxControl = this.panelFill;
			this.Name = "NetInterfaceDownListEditor";
			this.panelFill.ResumeLayout(false);
			((ISupportInitialize)(this.propertyListViewEditor)).EndInit();
			this.panelToolBar.ResumeLayout(false);
			this.panelSearch.ResumeLayout(false);
			this.panelSearch.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
