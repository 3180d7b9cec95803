/*
 * A Windows Forms control that shows the entries of one application identifier in a list view and
 * lets the user add, edit, remove, cut, copy and paste them. Assigning Object sets the parent
 * identifier and its entry collection. DisplayEntries then rebuilds the lines from that
 * collection, filtered by the search box, and UpdateButtonState enables the toolbar to match.
 * Editing opens a modal dialog chosen by the entry's runtime type and changes the entry in place.
 * Adding and pasting append to both the collection and the list. Cut, copy and paste go through
 * the CopiedEntries list of IdentifierController, so they do nothing while that property is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Controls.Collections;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
	public class IdentifierEntriesPanel : SkyUserControl, IBrowsableListView
	{
		/// <summary>
		/// Entry collection of the current parent identifier. Deleting, adding and pasting change
		/// it and the list view lines together, and a null collection turns every editing action
		/// off.
		/// </summary>
		ApplicationIdentifierEntryCollection _EntriesCollection;
		SKApplicationIdentifier _ParentIdentifier;

		private System.ComponentModel.IContainer components;
		private ListViewEx lvEntries;
		private Panel plToolbar;
		private ToolBarEx tbProperties;
		private TextBoxSearch tbSearch;
		private ListViewColumnEx lvcValue;
		private ListViewColumnEx lvcType;
		private ListViewColumnEx lvcDescription;
		private ToolBarExButton tbtAdd;
		private ToolBarExButton tbtEdit;
		private ToolBarExButton tbtRemove;
		private Panel searchPanel;
		private ContextMenuStrip cmAddEntry;
		private ToolStripMenuItem miAddPathCert;
		private ToolStripMenuItem miAddHash;
		private ContextMenu contextMenuEntry;
		private MenuItem cmiAddPathCertificate;
		private MenuItem cmiAddHash;
		private MenuItem cmiCut;
		private MenuItem cmiCopy;
		private MenuItem cmiPaste;
		private MenuItem cmiDelete;
		private MenuItem menuItem1;
		private MenuItem menuItem2;

		/// <summary>
		/// Provides the CopiedEntries list that copy fills and paste reads.
		/// </summary>
		[Browsable(false)]
		public ApplicationIdentifierController IdentifierController { get; set; }

		[Browsable(false)]
		public object Object
		{
			get
			{
				return _ParentIdentifier;
			}
			// A value that is not an SKApplicationIdentifier counts as null: the collection is
			// cleared and the list is emptied. An identifier with a null entry collection only
			// refreshes the button state, so the list is not rebuilt in that case.
			set
			{
				_ParentIdentifier = value as SKApplicationIdentifier;
				if (_ParentIdentifier != null)
				{
					_EntriesCollection = _ParentIdentifier.IdentifierEntries;
					if (_EntriesCollection != null)
					{
						DisplayEntries();
					}
					else
					{
						UpdateButtonState();
					}
				}
				else
				{
					_EntriesCollection = null;
					DisplayEntries();
				}
			}
		}

		[Browsable(false)]
		public long Module { get; set; }

		[Browsable(false)]
		public bool Locked
		{
			get
			{
				return lvEntries.Locked;
			}
			// Every editing action depends on Locked, so setting it also refreshes the buttons.
			set
			{
				lvEntries.Locked = value;
				UpdateButtonState();
			}
		}

		[Browsable(false)]
		public BrowsableAttributeHandler CanBrowseItem { get; set; }

		/// <summary>
		/// Each read makes the CertificateController reload certificates and then returns its
		/// Current store. The result is null when no controller is returned or Current is not an
		/// SKCertificateStore.
		/// </summary>
		static SKCertificateStore CertificateStore
		{
			get
			{
				CertificateController cc = ControllerFactory.GetInstance<CertificateController>();
				cc?.GetCertificateFromBdd();
				return cc?.Current as SKCertificateStore;
			}
		}

		/// <summary>
		/// Yields an entry only when exactly one line is selected. With zero or two selected lines
		/// it is null, which keeps Edit disabled and turns Enter and double-click into no-ops.
		/// </summary>
		private ApplicationIdentifierEntry SelectedEntry
		{
			get
			{
				if (lvEntries.SelectedLines.Count != 1)
				{
					return null;
				}

				return lvEntries.SelectedLines[0].Tag as ApplicationIdentifierEntry;
			}
		}

		public IdentifierEntriesPanel()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it overwrites the designer's placeholder
			// texts with localized ones.
			DalsavioLoadComponent();
		}

		void DalsavioLoadComponent()
		{
			tbtAdd.Text			= Messages.GetString("__g_tbutton_add__");
			tbtEdit.Text		= Messages.GetString("__g_tbutton_modify__");
			tbtRemove.Text		= Messages.GetString("__g_tbutton_remove__");

			lvcType.Text		= Messages.GetString("__g_column_type__");
			lvcValue.Text		= Messages.GetString("__g_column_value__");
			lvcDescription.Text	= Messages.GetString("__g_column_description__");

			miAddPathCert.Text	= Messages.GetString("__type_path_certificate__");
			miAddHash.Text		= Messages.GetString("__g_column_hash_identifier__");

			cmiAddPathCertificate.Text	= Messages.GetString("__g_appidententry_cm_add_path_certificate__");
			cmiAddHash.Text				= Messages.GetString("__g_appidententry_cm_add_hash__");
			cmiCut.Text					= Messages.GetString("__g_appidententry_cm_cut__");
			cmiCopy.Text				= Messages.GetString("__g_appidententry_cm_copy__");
			cmiPaste.Text				= Messages.GetString("__g_appidententry_cm_paste__");
			cmiDelete.Text				= Messages.GetString("__g_appidententry_cm_delete__");
		}

		/// <summary>
		/// Builds a line for the entry in lvEntries.Lines. With refresh, the change is wrapped in
		/// BeginRefresh and EndRefresh and the buttons are updated afterwards. With selectNew, the
		/// new line becomes the only selection. DisplayEntries passes false for both because it
		/// already wraps the whole rebuild.
		/// </summary>
		private ListViewLineEx CreateLine(ApplicationIdentifierEntry identifier, bool refresh, bool selectNew)
		{
			if (identifier == null)
			{
				throw new InvalidCastException();
			}

			if(refresh)
			{
				lvEntries.BeginRefresh();
			}

			if(selectNew)
			{
				lvEntries.UnselectAll();
			}
			
			ListViewLineEx line = new ListViewLineEx(4, lvEntries.Lines, identifier);

			// Locked panels draw every cell of a new line with the Inherited style instead of
			// Normal.
			eItemInfo	details	= (Locked ? eItemInfo.Inherited : eItemInfo.Normal);
			line.Items.Add(new ListViewItemEx("EntryType",      details,    true));
			line.Items.Add(new ListViewItemEx("Value",			details,	true));
			line.Items.Add(new ListViewItemEx("Description",	details,	true));

			if(selectNew)
			{
				line.Selected = true;
				// Rebuilding the selection lists makes SelectedLines include the new line before
				// UpdateButtonState reads it.
				lvEntries.RebuildSelectedLists();
			}

			if(refresh)
			{
				lvEntries.EndRefresh();
				UpdateButtonState();
			}
			
			return line;
		}

		void UpdateButtonState()
		{
			if (_EntriesCollection != null && _ParentIdentifier != null && !_ParentIdentifier.IsAutoGenerated)
			{
				tbtAdd.Enabled		= !Locked;
				tbtEdit.Enabled		= !Locked && SelectedEntry != null;
				tbtRemove.Enabled	= !Locked && lvEntries.SelectedLines.Count > 0;
				tbSearch.Enabled	= true;
			}
			else
			{
				tbtAdd.Enabled		= false;
				tbtEdit.Enabled		= false;
				tbtRemove.Enabled	= false;
				tbSearch.Enabled	= (_EntriesCollection != null);
			}
		}

		/// <summary>
		/// Rebuilds every line from scratch whenever the search text changes or the identifier is
		/// set. SelectedLines is cleared as well, so no selection points at a discarded line.
		/// </summary>
		public void DisplayEntries()
		{
			lvEntries.BeginRefresh();

			lvEntries.Lines.Clear();
			lvEntries.SelectedLines.Clear();

			if (_EntriesCollection != null)
			{
				foreach (ApplicationIdentifierEntry entry in _EntriesCollection)
				{
					ApplicationIdentifierHashEntry hashEntry = entry as ApplicationIdentifierHashEntry;
					if (hashEntry != null && !hashEntry.HashLoaded)
					{
						// Any hash entry whose hash is not loaded yet gets it loaded before the
						// search filter runs on it.
						ApplicationIdentifier.GetHashForSingleEntry(hashEntry);
					}
					
					// An entry that fails the filter gets no line but stays in the collection.
					if (!entry.Matches(false, tbSearch.Text))
					{
						continue;
					}

					CreateLine(entry, false, false);
				}
			}

			lvEntries.EndRefresh();
			UpdateButtonState();
		}

		/// <summary>
		/// With confirmation, nothing happens if the panel is locked, nothing is selected or the
		/// user answers No, and the list is disabled while the question is shown. Cut passes false
		/// and relies on its own checks.
		/// </summary>
		private void DeleteSelectedEntries(bool askConfirmation)
		{
			if (askConfirmation)
			{
				lvEntries.Enabled = false;
				bool cancel = Locked || lvEntries.SelectedLines.Count == 0 || MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("remove definitively selected item(s) ?"), Messages.GetString("remove selected item(s) ?")) == DialogResult.No;
				lvEntries.Enabled = true;

				if (cancel)
				{
					return;
				}
			}

			lvEntries.BeginRefresh();

			// Each pass takes the first selected line. The loop ends only once SelectedLines is
			// empty, so it relies on removing a line also dropping it from the selection.
			while (lvEntries.SelectedLines != null && lvEntries.SelectedLines.Count > 0)
			{
				ListViewLineEx line = lvEntries.SelectedLines[0];
				ApplicationIdentifierEntry entry = (ApplicationIdentifierEntry)line.Tag;

				lvEntries.Lines.Remove(line);
				_EntriesCollection.Remove(entry);
			}

			lvEntries.EndRefresh();
		}

		/// <summary>
		/// Edit the given entry with either ApplicationIdentifierEntryPathCertDialog or ApplicationIdentifierEntryHashDialog.
		/// </summary>
		/// <param name="applicationEntry">Entry to edit.</param>
		/// <returns>Returns true if user clicked ok button with valid inputs</returns>
		private bool EditEntries(ApplicationIdentifierEntry applicationEntry)
		{
			if (applicationEntry == null || Locked || _ParentIdentifier == null || _ParentIdentifier.IsAutoGenerated)
			{
				return false;
			}

			bool result = false;

			// The list stays disabled while the modal dialog is open and is re-enabled on every
			// path below.
			lvEntries.Enabled = false;
			ApplicationIdentifierPathCertEntry pathEntry = applicationEntry as ApplicationIdentifierPathCertEntry;
			if (pathEntry != null)
			{
				using (ApplicationIdentifierEntryPathCertDialog edit = new ApplicationIdentifierEntryPathCertDialog(pathEntry, CertificateStore))
				{
					if (edit.ShowDialog() == DialogResult.OK)
					{
						// ApplyChanges writes into the same entry object the line already shows,
						// so repainting with Invalidate is enough.
						edit.ApplyChanges(pathEntry);
						lvEntries.Invalidate();
						result = true;
					}
				}
			}
			else
			{
				ApplicationIdentifierHashEntry hashEntry = applicationEntry as ApplicationIdentifierHashEntry;
				if (hashEntry != null)
				{
					using (ApplicationIdentifierEntryHashDialog editDialog = new ApplicationIdentifierEntryHashDialog(hashEntry))
					{
						if (editDialog.ShowDialog() == DialogResult.OK)
						{
							editDialog.ApplyChanges(hashEntry);
							lvEntries.Invalidate();
							result = true;
						}
					}
				}
			}
			lvEntries.Enabled = true;

			return result;
		}

		private void tbtEdit_Click(object sender, EventArgs e)
		{
			EditEntries(SelectedEntry);
		}

		private void lvEntries_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			EditEntries(SelectedEntry);
		}

		private void tbtRemove_Click(object sender, EventArgs e)
		{
			DeleteSelectedEntries(true);
		}

		private void lvEntries_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtonState();
		}

		private void tbSearch_TextChanged(object sender, EventArgs e)
		{
			DisplayEntries();
		}

		/// <summary>
		/// Delete and Enter act directly, while C, X and V act only with Ctrl held.
		/// </summary>
		private void lvEntries_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Delete:
					DeleteSelectedEntries(true);
					break;
				case Keys.Enter:
					EditEntries(SelectedEntry);
					break;
				case Keys.C:
					if (e.Control)
					{
						CopySelectedEntries();
					}
					break;
				case Keys.X:
                    if (e.Control)
                    {
						CutSelectedEntries();
                    }
					break;
				case Keys.V:
					if (e.Control)
					{
						PasteEntries();
					}	
					break;
			}
		}

		private void lvEntries_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Clicking a header makes that column the sort column and re-sorts the existing lines.
			lvEntries.SortColumnIndex = e.Column;
			lvEntries.RefreshList();
		}

		private void miAddPathCert_Click(object sender, EventArgs e)
		{
			if (Locked)
			{
				return;
			}

			CertificateController cc = ControllerFactory.GetInstance<CertificateController>();
			// Certificates are loaded before the dialog opens, and the CertificateStore getter
			// reloads them again inside EditEntries.
			cc.GetCertificateFromBdd();

			ApplicationIdentifierPathCertEntry entry = new ApplicationIdentifierPathCertEntry();

			// The new entry reaches the collection and the list only if the dialog returns OK; on
			// cancel it is dropped.
			if (EditEntries(entry))
			{
				_EntriesCollection.Add(entry);
				CreateLine(entry, true, true);
			}
		}

		private void miAddHash_Click(object sender, EventArgs e)
		{
			if (Locked)
			{
				return;
			}

			ApplicationIdentifierHashEntry entry = new ApplicationIdentifierHashEntry();

			if (EditEntries(entry))
			{
				_EntriesCollection.Add(entry);
				CreateLine(entry, true, true);
			}
		}

		/// <summary>
		/// Same condition that enables the Add button in UpdateButtonState.
		/// </summary>
		bool IsEditable()
		{
			return _EntriesCollection != null && _ParentIdentifier != null && !_ParentIdentifier.IsAutoGenerated && !Locked;
		}

		/// <summary>
		/// Item states are recomputed each time the menu opens. Delete needs at least one selected
		/// line, unlike Edit, which needs exactly one.
		/// </summary>
		private void entryContextMenu_Popup(object sender, EventArgs e)
		{
			bool editable = IsEditable();

			cmiAddPathCertificate.Enabled = editable;
			cmiAddHash.Enabled = editable;

			cmiCut.Enabled	   = CanCutSelectedEntries();
			cmiCopy.Enabled	   = CanCopySelectedEntries();
			cmiPaste.Enabled	= CanPasteEntries();
			cmiDelete.Enabled	= editable && lvEntries.SelectedLines.Count > 0;
		}

        void cmiCut_Click(object sender, EventArgs e)
        {
            CutSelectedEntries();
        }

        void cmiCopy_Click(object sender, EventArgs e)
        {
            CopySelectedEntries();
        }

        void cmiPaste_Click(object sender, EventArgs e)
        {
            PasteEntries();
        }

		bool CanCopySelectedEntries()
		{			
			return _EntriesCollection != null
				&& _ParentIdentifier != null
                && lvEntries.SelectedLines.Count > 0;
		}

		void CopySelectedEntries()
		{
			if (!CanCopySelectedEntries())
			{
				return;
			}

			if (IdentifierController == null)
			{
				return;
			}

			// Replaces the previous contents with references to the selected entries themselves,
			// and OfType drops any line whose Tag is not an entry. Paste copies them later, so an
			// edit made to an original after copying shows up in later pastes.
			IdentifierController.CopiedEntries.Clear();
			IdentifierController.CopiedEntries.AddRange(lvEntries.SelectedLines.Cast<ListViewLineEx>().Select(line => line.Tag).OfType<ApplicationIdentifierEntry>());
		}

		bool CanCutSelectedEntries()
		{
			return IsEditable() && lvEntries.SelectedLines.Count > 0;
		}

		void CutSelectedEntries()
		{
			if (!CanCutSelectedEntries())
			{
				return;
			}

			// Copy must run first because the delete below removes the lines from the selection
			// that copy reads.
			CopySelectedEntries();
			DeleteSelectedEntries(false);
		}

		bool CanPasteEntries()
		{
			return IsEditable() && IdentifierController != null && IdentifierController.CopiedEntries.Any();
		}

		public void PasteEntries()
		{
			if (!CanPasteEntries())
			{
				return;
			}

			if (IdentifierController == null)
			{
				return;
			}

			// Each paste adds a DeepCopy, so one copied list can be pasted again and again without
			// entries sharing objects. Because CreateLine unselects all lines for every entry,
			// pasting three entries adds three lines and leaves only the third selected.
			foreach (ApplicationIdentifierEntry copiedEntry in IdentifierController.CopiedEntries)
			{
				ApplicationIdentifierEntry pastedEntry = copiedEntry.DeepCopy();
				_EntriesCollection.Add(pastedEntry);
				CreateLine(pastedEntry, true, true);
			}
		}

		void IBrowsableListView.Show()
		{
			// Explicit interface member that forwards to the control's own Show.
			base.Show();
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
		/// Designer layout and event wiring. The Add toolbar button has no Click handler and offers
		/// its choices through the cmAddEntry strip. The context-menu add items reuse the same
		/// handlers as that strip, and the menu's delete item reuses tbtRemove_Click, so it also
		/// asks for confirmation.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lvEntries = new ListViewEx();
			this.lvcType = new ListViewColumnEx();
			this.lvcValue = new ListViewColumnEx();
			this.lvcDescription = new ListViewColumnEx();
			this.contextMenuEntry = new ContextMenu();
			this.cmiAddPathCertificate = new MenuItem();
			this.cmiAddHash = new MenuItem();
			this.menuItem1 = new MenuItem();
			this.cmiCut = new MenuItem();
			this.cmiCopy = new MenuItem();
			this.cmiPaste = new MenuItem();
			this.menuItem2 = new MenuItem();
			this.cmiDelete = new MenuItem();
			this.plToolbar = new Panel();
			this.searchPanel = new Panel();
			this.tbSearch = new TextBoxSearch();
			this.tbProperties = new ToolBarEx();
			this.tbtAdd = new ToolBarExButton();
			this.cmAddEntry = new ContextMenuStrip(this.components);
			this.miAddPathCert = new ToolStripMenuItem();
			this.miAddHash = new ToolStripMenuItem();
			this.tbtEdit = new ToolBarExButton();
			this.tbtRemove = new ToolBarExButton();
			((ISupportInitialize)(this.lvEntries)).BeginInit();
			this.plToolbar.SuspendLayout();
			this.searchPanel.SuspendLayout();
			this.cmAddEntry.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvEntries
			// 
			this.lvEntries.BackColor = Colors.Window;
			this.lvEntries.CanBrowseItem = null;
			this.lvEntries.ClickableHeader = true;
			this.lvEntries.Columns.AddRange(new ListViewColumnEx[] {
				this.lvcType,
				this.lvcValue,
				this.lvcDescription});
			this.lvEntries.ContextMenu = this.contextMenuEntry;
			this.lvEntries.ContextMenuLine = this.contextMenuEntry;
			this.lvEntries.Dock = DockStyle.Fill;
			this.lvEntries.Location = new Point(0, 25);
			this.lvEntries.Module = 0L;
			this.lvEntries.Name = "lvEntries";
			this.lvEntries.Object = null;
			this.lvEntries.Padding = new Padding(1, 24, 1, 1);
			this.lvEntries.Size = new Size(915, 402);
			this.lvEntries.TabIndex = 0;
			this.lvEntries.SelectedIndexChanged += new EventHandler(this.lvEntries_SelectedIndexChanged);
			this.lvEntries.ColumnClick += new ColumnClickEventHandler(this.lvEntries_ColumnClick);
			this.lvEntries.KeyDown += new KeyEventHandler(this.lvEntries_KeyDown);
			this.lvEntries.MouseDoubleClick += new MouseEventHandler(this.lvEntries_MouseDoubleClick);
			// 
			// lvcType
			// 
			this.lvcType.Text = "__type__";
			this.lvcType.VisibleIndex = 0;
			this.lvcType.Width = 150;
			// 
			// lvcValue
			// 
			this.lvcValue.Text = "__Path_certificate__";
			this.lvcValue.VisibleIndex = 1;
			this.lvcValue.Width = 400;
			// 
			// lvcDescription
			// 
			this.lvcDescription.Text = "__Description__";
			this.lvcDescription.VisibleIndex = 2;
			this.lvcDescription.Width = 346;
			// 
			// contextMenuEntry
			// 
			this.contextMenuEntry.MenuItems.AddRange(new MenuItem[] {
				this.cmiAddPathCertificate,
				this.cmiAddHash,
				this.menuItem1,
				this.cmiCut,
				this.cmiCopy,
				this.cmiPaste,
				this.menuItem2,
				this.cmiDelete});
			this.contextMenuEntry.Popup += new EventHandler(this.entryContextMenu_Popup);
			// 
			// cmiAddPathCertificate
			// 
			this.cmiAddPathCertificate.Index = 0;
			this.cmiAddPathCertificate.Text = "add path/certificate";
			this.cmiAddPathCertificate.Click += new EventHandler(this.miAddPathCert_Click);
			// 
			// cmiAddHash
			// 
			this.cmiAddHash.Index = 1;
			this.cmiAddHash.Text = "add hash";
			this.cmiAddHash.Click += new EventHandler(this.miAddHash_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// cmiCut
			// 
			this.cmiCut.Index = 3;
			this.cmiCut.Text = "cut";
			this.cmiCut.Click += new EventHandler(this.cmiCut_Click);
			// 
			// cmiCopy
			// 
			this.cmiCopy.Index = 4;
			this.cmiCopy.Text = "copy";
			this.cmiCopy.Click += new EventHandler(this.cmiCopy_Click);
			// 
			// cmiPaste
			// 
			this.cmiPaste.Index = 5;
			this.cmiPaste.Text = "paste";
			this.cmiPaste.Click += new EventHandler(this.cmiPaste_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 6;
			this.menuItem2.Text = "-";
			// 
			// cmiDelete
			// 
			this.cmiDelete.Index = 7;
			this.cmiDelete.Text = "paste";
			this.cmiDelete.Click += new EventHandler(this.tbtRemove_Click);
			// 
			// plToolbar
			// 
			this.plToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.plToolbar.Controls.Add(this.searchPanel);
			this.plToolbar.Controls.Add(this.tbProperties);
			this.plToolbar.Dock = DockStyle.Top;
			this.plToolbar.Location = new Point(0, 0);
			this.plToolbar.Name = "plToolbar";
			this.plToolbar.Size = new Size(915, 25);
			this.plToolbar.TabIndex = 1;
			// 
			// searchPanel
			// 
			this.searchPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.searchPanel.Controls.Add(this.tbSearch);
			this.searchPanel.Location = new Point(707, 2);
			this.searchPanel.Margin = new Padding(0);
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Size = new Size(206, 22);
			this.searchPanel.TabIndex = 2;
			// 
			// tbSearch
			// 
			this.tbSearch.Dock = DockStyle.Fill;
			this.tbSearch.Enabled = false;
			this.tbSearch.Location = new Point(0, 0);
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Padding = new Padding(1, 0, 1, 0);
			this.tbSearch.Size = new Size(206, 22);
			this.tbSearch.TabIndex = 0;
			this.tbSearch.TextChanged += new EventHandler(this.tbSearch_TextChanged);
			// 
			// tbProperties
			// 
			this.tbProperties.Buttons.AddRange(new ToolBarExButton[] {
				this.tbtAdd,
				this.tbtEdit,
				this.tbtRemove});
			this.tbProperties.Dock = DockStyle.Fill;
			this.tbProperties.Location = new Point(0, 0);
			this.tbProperties.Margin = new Padding(3, 3, 0, 3);
			this.tbProperties.Name = "tbProperties";
			this.tbProperties.OmitBottomBorder = true;
			this.tbProperties.Size = new Size(915, 25);
			this.tbProperties.TabIndex = 0;
			// 
			// tbtAdd
			// 
			this.tbtAdd.Bounds = new Rectangle(0, 0, 53, 24);
			this.tbtAdd.ContextMenuStrip = this.cmAddEntry;
			this.tbtAdd.Enabled = false;
			this.tbtAdd.ImageName = "generic_action_add";
			this.tbtAdd.Parent = this.tbProperties;
			this.tbtAdd.Text = "Add";
			// 
			// cmAddEntry
			// 
			this.cmAddEntry.Items.AddRange(new ToolStripItem[] {
				this.miAddPathCert,
				this.miAddHash});
			this.cmAddEntry.Name = "cmAddEntry";
			this.cmAddEntry.Size = new Size(143, 48);
			// 
			// miAddPathCert
			// 
			this.miAddPathCert.Name = "miAddPathCert";
			this.miAddPathCert.Size = new Size(142, 22);
			this.miAddPathCert.Text = "AddPathCert";
			this.miAddPathCert.Click += new EventHandler(this.miAddPathCert_Click);
			// 
			// miAddHash
			// 
			this.miAddHash.Name = "miAddHash";
			this.miAddHash.Size = new Size(142, 22);
			this.miAddHash.Text = "AddHash";
			this.miAddHash.Click += new EventHandler(this.miAddHash_Click);
			// 
			// tbtEdit
			// 
			this.tbtEdit.Bounds = new Rectangle(64, 0, 69, 24);
			this.tbtEdit.Enabled = false;
			this.tbtEdit.ImageName = "generic_action_edit";
			this.tbtEdit.Parent = this.tbProperties;
			this.tbtEdit.Text = "Modify";
			this.tbtEdit.Click += new EventHandler(this.tbtEdit_Click);
			// 
			// tbtRemove
			// 
			this.tbtRemove.Bounds = new Rectangle(135, 0, 74, 24);
			this.tbtRemove.Enabled = false;
			this.tbtRemove.ImageName = "generic_action_delete";
			this.tbtRemove.Parent = this.tbProperties;
			this.tbtRemove.Text = "Remove";
			this.tbtRemove.Click += new EventHandler(this.tbtRemove_Click);
			// 
			// IdentifierEntriesPanel
			// 
			this.Controls.Add(this.lvEntries);
			this.Controls.Add(this.plToolbar);
			this.Name = "IdentifierEntriesPanel";
			this.Size = new Size(915, 427);
			((ISupportInitialize)(this.lvEntries)).EndInit();
			this.plToolbar.ResumeLayout(false);
			this.searchPanel.ResumeLayout(false);
			this.cmAddEntry.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
