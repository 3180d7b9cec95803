/*
 * Editor form that shows an ApplicationConfBaseCollection as lines of a PropertyListView and lets
 * the user add, remove, reorder, fill, sort, import, export and change the state of its items.
 * DisplayData is the main refresh path: it renumbers each item's Rank in collection order and asks
 * each item to add its own line, passing the search box text. Most toolbar actions change
 * _ConfCollection first and then call DisplayData. TempCollection is a scratch collection shared
 * by file import and export; each of those operations fills it, uses it and clears it. Derived
 * editors supply the item type through RType, which AddRule instantiates, and can intercept keys
 * through OnListKeyDownEvent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using System.Globalization;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

#pragma warning disable 0067
namespace DalsaVio.VelraBex.Types
{
	/// <summary>
	/// Description résumée de FormEditor2.
	/// </summary>
	public class PanelEditor : SkyForm, IPanelEditor
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ButtonEx buttonExCancel;
		/// <summary>
		/// Search box. Its text is passed to every item's AddLine by DisplayData, and while
		/// EnabledToolBarEvent is true a non-empty text disables the whole toolbar.
		/// </summary>
		private TextBoxSearch textBox1;
		private GroupBoxContainer groupBoxContainer4;
		private DalsaVio._Controls.GroupBox _groupBox4;
		/// <summary>
		/// Holds the list, the toolbar row (panel4) and, when ShowCustomPanel is true,
		/// _CustomPanel. Dispose disposes it explicitly in addition to the designer container.
		/// </summary>
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private ToolBarEx toolBarEx1;
		private ButtonEx buttonExOk;
		private ToolBarExButton toolBarExButtonAdd;
		private ToolBarExButton toolBarExButtonRemove;
		private ToolBarExButton toolBarExButtonSave;
		private System.Windows.Forms.ContextMenu contextMenuAdd;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.ContextMenu contextMenuRemove;
		private System.Windows.Forms.ContextMenu contextMenuSave;
		/// <summary>
		/// Save-selected entry of the save menu. It shares toolBarExButtonSave_Click and is enabled
		/// only while at least one line is selected.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemRemove;
		private System.Windows.Forms.MenuItem menuItemRemoveAll;
		private System.Windows.Forms.MenuItem menuItemAddFile;
		private System.Windows.Forms.MenuItem menuItemSaveAll;
		/// <summary>
		/// The list that shows one line per item of _ConfCollection. Each line's Tag holds the
		/// ApplicationConfBase it shows, and removal, export and state changes read the items back
		/// from there.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		protected PropertyListView _propertyListViewPanelEditor;
		private ToolBarExButton toolBarExButtonUp;
		private ToolBarExButton toolBarExButtonDown;
		private ToolBarExButton toolBarExButtonFillUp;
		private ToolBarExButton toolBarExButtonFillDown;
		private ToolBarExButton toolBarExButtonAutoOrder;
		private ContextMenu customContextMenu;
		private System.Windows.Forms.Panel _CustomPanel;
		private System.Windows.Forms.MenuItem menuItemCopy;
		/// <summary>
		/// Hidden by default. Its drop-down offers state changes either for the selected lines or
		/// for all lines.
		/// </summary>
		private ToolBarExButton ToolBarExButtonEnable;
		private ContextMenuStrip ContextMenuEnable;
		private ToolStripMenuItem ChangeSelectedStatesToolStripMenuItem;
		private ToolStripMenuItem SelectedEnabledToolStripMenuItem;
		private ToolStripMenuItem SelectedDisabledToolStripMenuItem;
		private ToolStripMenuItem SelectedWarningToolStripMenuItem;
		private ToolStripMenuItem ChangeAllStatesToolStripMenuItem;
		private ToolStripMenuItem AllEnabledToolStripMenuItem;
		private ToolStripMenuItem AllDisabledToolStripMenuItem;
		private ToolStripMenuItem AllWarningToolStripMenuItem;
		private System.Windows.Forms.Panel panel1;

		protected IContainer Components
		{
			get { return this.components; }
		}

		protected DalsaVio._Controls.GroupBox GroupBox4
		{
			get { return this._groupBox4; }
		}

		protected PropertyListView PropertyListViewPanelEditor
		{
			get { return this._propertyListViewPanelEditor; }
		}

		/// <summary>
		/// Wraps the internal TempCollection field so derived classes can assign the scratch
		/// collection that import and export need.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		protected ApplicationConfBaseCollection TempCollection1
		{
			get { return this.TempCollection; }
			set { this.TempCollection = value; }
		}

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		protected ApplicationConfBaseCollection ConfCollection
		{
			get { return this._ConfCollection; }
			set { this._ConfCollection = value; }
		}

		/// <summary>
		/// Reads and writes the same backing field as the public EnabledToolBarEvent.
		/// </summary>
		protected bool EnabledToolBarEvent1
		{
			get { return this._EnabledToolBarEvent; }
			set { this._EnabledToolBarEvent = value; }
		}

		protected System.Windows.Forms.Panel CustomPanel
		{
			get { return this._CustomPanel; }
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Besides the designer container, panel3 is disposed directly, and the scratch
			// collection is emptied and released. _ConfCollection is not touched here.
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				if (this.panel3 != null)
				{
					this.panel3.Dispose();
				}

				if (this.TempCollection != null)
					this.TempCollection.Clear();

				this.TempCollection = null;
			}

			base.Dispose(disposing);
		}

		//-------------------------------------------------------------------------

		#region Accesseurs

		protected ListKeyDownEvent OnListKeyDownEvent { get; set; }

        #endregion

        /// <summary>
        /// Replaces designer texts with localized strings after the base load. The menu items and
        /// tooltips use fixed keys. The ToolStrip items pass their own current Text, which
        /// InitializeComponent set to the lookup key, so their result depends on that Text not
        /// having been changed before this runs.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            this.buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
            this.buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
            this.menuItemAdd.Text = Messages.GetString("__g_m_add__", true);
            this.menuItemAddFile.Text = Messages.GetString("__g_m_import__", true);
            this.menuItemRemove.Text = Messages.GetString("__g_m_removesselected__", true);
            this.menuItemRemoveAll.Text = Messages.GetString("__g_m_removeall__", true);
            this.menuItem4.Text = Messages.GetString("__g_m_saveselected__", true);
            this.menuItemSaveAll.Text = Messages.GetString("__g_m_saveall__", true);
            this.menuItemCopy.Text = Messages.GetString("__g_m_copy__", true);
            this.toolBarExButtonFillUp.ToolTipText = Messages.GetString("__g_tbutton_fill_up__", true);
            this.toolBarExButtonUp.ToolTipText = Messages.GetString("__g_tbutton_up__", true);
            this.toolBarExButtonDown.ToolTipText = Messages.GetString("__g_tbutton_down__", true);
            this.toolBarExButtonFillDown.ToolTipText = Messages.GetString("__g_tbutton_fill_down__", true);
            this.ChangeSelectedStatesToolStripMenuItem.Text = Messages.GetString(this.ChangeSelectedStatesToolStripMenuItem.Text, true);
            this.SelectedEnabledToolStripMenuItem.Text = Messages.GetString(this.SelectedEnabledToolStripMenuItem.Text, true);
            this.SelectedDisabledToolStripMenuItem.Text = Messages.GetString(this.SelectedDisabledToolStripMenuItem.Text, true);
            this.SelectedWarningToolStripMenuItem.Text = Messages.GetString(this.SelectedWarningToolStripMenuItem.Text, true);
            this.ChangeAllStatesToolStripMenuItem.Text = Messages.GetString(this.ChangeAllStatesToolStripMenuItem.Text, true);
            this.AllEnabledToolStripMenuItem.Text = Messages.GetString(this.AllEnabledToolStripMenuItem.Text, true);
            this.AllDisabledToolStripMenuItem.Text = Messages.GetString(this.AllDisabledToolStripMenuItem.Text, true);
            this.AllWarningToolStripMenuItem.Text = Messages.GetString(this.AllWarningToolStripMenuItem.Text, true);
        }

        //------------------------------------------------------------------------- Traitements Internes

        #region Traitements Internes

        #region Métiers

        #region Constructeurs

        public PanelEditor()
        {
            // ShowCustomPanel = false removes _CustomPanel from panel3 right after the designer
            // added it, so the custom area starts hidden until a derived class turns it on. The
            // Copy menu item follows the list's clipboard flag.
            this.InitializeComponent();
            this.ShowCustomPanel = false;
            this.menuItemCopy.Visible = this.ActiveClipboardCopy;
        }

        /// <summary>
        /// Constructor by copy
        /// </summary>
        /// <param name="from">objet à copier</param>
        public PanelEditor(ApplicationConfBaseCollection from) : this()
        {
            // Stores the collection this editor works on. The parameterless constructor alone
            // leaves _ConfCollection null until it is assigned through ConfCollection.
            this._ConfCollection = from;
        }

        #endregion

        #region Evenements
        /// <summary>
        /// Backs both EnabledToolBarEvent and EnabledToolBarEvent1. While it is true, typing in the
        /// search box disables the toolbar.
        /// </summary>
        private bool _EnabledToolBarEvent = true;
        #endregion

        #region Propriétés

        /// <summary>
        /// Forwards handlers straight to buttonExOk.Click, so subscribers run alongside
        /// buttonExOk_Click, which sets DialogResult to OK.
        /// </summary>
        [System.ComponentModel.Category("_DalsaVio")]
        public event EventHandler ButtonExOkClick
        {
            add { this.buttonExOk.Click += value; }
            remove { this.buttonExOk.Click -= value; }
        }

        /// <summary>
        /// When false, TextBox1TextChanged leaves the toolbar's Enabled state alone while
        /// filtering, so the toolbar and the key shortcuts stay usable with a search text.
        /// </summary>
        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Permet de ne pas griser la toolbar si on filtre")]
        public bool EnabledToolBarEvent
        {
            get { return this._EnabledToolBarEvent; }
            set { this._EnabledToolBarEvent = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Masque le bouton Ok")]
        public bool ButtonOkVisible
        {
            get { return this.buttonExOk.Visible; }
            set { this.buttonExOk.Visible = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Masque le bouton Cancel")]
        public bool ButtonCancelVisible
        {
            get { return this.buttonExCancel.Visible; }
            set { this.buttonExCancel.Visible = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Désactive le bouton Ok")]
        public bool ButtonOkEnabled
        {
            get { return this.buttonExOk.Enabled; }
            set { this.buttonExOk.Enabled = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.Description("Label du bouton Ok")]
        [System.ComponentModel.DefaultValue("OK")]
        public string ButtonOkText
        {
            get { return this.buttonExOk.Text; }
            set { this.buttonExOk.Text = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.Description("Label du bouton Cancel")]
        [System.ComponentModel.DefaultValue("Cancel")]
        public string ButtonCancelText
        {
            get { return this.buttonExCancel.Text; }
            set { this.buttonExCancel.Text = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.Description("Désactive la toolbar")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ToolBarExEnabled
        {
            get { return this.toolBarEx1.Enabled; }
            set { this.toolBarEx1.Enabled = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.Description("Masque la toolbar")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ToolBarExVisible
        {
            get { return this.toolBarEx1.Visible; }
            set { this.toolBarEx1.Visible = value; }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue("")]
        public string SearchString
        {
            get { return this.textBox1.Text; }
            set { this.textBox1.Text = value; }
        }

        /// <summary>
        /// The flag is stored on the list control itself. The setter also shows or hides the Copy
        /// item of the line context menu.
        /// </summary>
        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ActiveClipboardCopy
        {
            get { return this._propertyListViewPanelEditor.activeClipboardCopy; }
            set { this.menuItemCopy.Visible = value;
                this._propertyListViewPanelEditor.activeClipboardCopy = value; }
        }

        /// <summary>
        /// Replaces the list's per-line context menu. InitializeComponent sets it to
        /// customContextMenu, which holds the Copy item, so replacing it drops that item.
        /// </summary>
        [System.ComponentModel.Category("_DalsaVio")]
        public ContextMenu ContextMenuCustom
        {
            get { return this._propertyListViewPanelEditor.ContextMenuLine; }
            set { this._propertyListViewPanelEditor.ContextMenuLine = value; }
        }

        /// <summary>
        /// Visibility is expressed by membership in panel3.Controls, not by the Visible property.
        /// Hiding removes the panel, showing adds it back, and the getter reports whether the panel
        /// is currently a child of panel3.
        /// </summary>
        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowCustomPanel
        {
            get { return this.panel3.Controls.IndexOf(this._CustomPanel) >= 0; }
            set
            {
                if (!value)
                {
                    this.panel3.Controls.Remove(this._CustomPanel);
                }
                else
                {
                    if (this.panel3.Controls.IndexOf(this._CustomPanel) <= 0)
                    {
                        this.panel3.Controls.Add(this._CustomPanel);
                    }
                }
            }
        }

        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Affiche le bouton de modification multiple d'états")]
        public bool ToolBarExButtonChangeStateVisible
        {
            get { return this.ToolBarExButtonEnable.Visible; }
            set { this.ToolBarExButtonEnable.Visible = value; }
        }

        private bool _toolBarExButtonChangeStateToWarningVisible = false;

        /// <summary>
        /// Shows and enables both Warning entries together. propertyListViewPanelEditor_Refreshed
        /// also checks this flag, so it does not re-show those entries while toggling the other
        /// state entries.
        /// </summary>
        [System.ComponentModel.Category("_DalsaVio")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Ajoute l'entrée 'Warning' dans la modification multiple d'états")]
        public bool ToolBarExButtonChangeStateToWarningVisible
        {
            get { return this._toolBarExButtonChangeStateToWarningVisible; }
            set {
                this._toolBarExButtonChangeStateToWarningVisible = value;
                SelectedWarningToolStripMenuItem.Visible = AllWarningToolStripMenuItem.Visible = value;
                SelectedWarningToolStripMenuItem.Enabled = AllWarningToolStripMenuItem.Enabled = value;
            }
        }

        /// <summary>
        /// Exposes the toolbar's button collection so callers can add buttons. The setter replaces
        /// the whole collection, including the built-in buttons the handlers below rely on.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.ComponentModel.Browsable(false)]
        public ToolBarExButtonCollection Buttons
        {
            get { return this.toolBarEx1.Buttons; }
            set { this.toolBarEx1.Buttons = value; }
        }
        #endregion

        #region Méthodes

        #region AFFICHAGE
        /// <summary>
        /// Rebuilds the list from _ConfCollection. Rank is assigned to every item in collection
        /// order before its AddLine call, so items A, B, C get 0, 1, 2 whatever the search text is.
        /// Each item adds its own line, given the current search text.
        /// </summary>
        protected virtual void DisplayData()
        {
            // Both the lines and the selection are cleared, so the selection is lost. Callers that
            // need it back, such as AddRule, re-apply it by index afterwards.
            this._propertyListViewPanelEditor.Lines.Clear();
            this._propertyListViewPanelEditor.SelectedLines.Clear();

            // BeginInit is paired with EndRefresh below. Lines are added in between and the list
            // is refreshed once at the end.
            this._propertyListViewPanelEditor.BeginInit();
            int rank = 0;
            TextBoxSearchArgs args = new TextBoxSearchArgs(this.textBox1.Text, TextBoxSearchArgs.eSearchOptions.None, null);
            foreach (ApplicationConfBase ai in this._ConfCollection)
            {
                ai.Rank = rank++;
                ai.AddLine(this._propertyListViewPanelEditor, args);
            }
            this._propertyListViewPanelEditor.EndRefresh();
        }
        #endregion

        /// <summary>
        /// Scratch collection for import and export. Nothing in this class creates it, so it must
        /// be assigned before those actions are used. Each of them clears it when done.
        /// </summary>
        internal ApplicationConfBaseCollection TempCollection;

        /// <summary>
        /// The edited collection. Its order is the display order, and DisplayData derives the Rank
        /// values from it.
        /// </summary>
        internal ApplicationConfBaseCollection _ConfCollection;

        /// <summary>
        /// Add a new object
        /// </summary>
        private void AddRule()
        {
            // Gets an unused name from the collection, then builds an item of RType by reflection,
            // using a constructor that takes the name, the owning collection and the collection's
            // ParentRule. The base RType returns null, so Activator.CreateInstance throws unless a
            // derived class overrides it. The callers catch and log that exception.
            string newName = this._ConfCollection.NewValidName();
            ApplicationConfBase ac = (ApplicationConfBase)Activator.CreateInstance(this.RType, new object[] { newName, this._ConfCollection, this._ConfCollection.ParentRule });

            // With no selection, the item is appended and only its own line is added, without
            // rebuilding the list. AddLine gets an empty search text here, whatever the search box
            // holds.
            if (this._propertyListViewPanelEditor.SelectedLines.Count <= 0)
            {
                this._ConfCollection.Add(ac);
                this._propertyListViewPanelEditor.BeginInit();
                ac.AddLine(this._propertyListViewPanelEditor, new TextBoxSearchArgs(string.Empty, TextBoxSearchArgs.eSearchOptions.None, null));
                this._propertyListViewPanelEditor.EndRefresh();
                this._propertyListViewPanelEditor.SelectLineFromItem(ac);
            }
            else
            {
                // With a selection, the new item is inserted before the first selected item, ranks
                // are resequenced, the list is rebuilt and the old selection index is re-applied.
                // Example with no filter: items A, B, C with B selected at index 1 become A, new,
                // B, C, and index 1 then selects the new item.
                ApplicationConfBase ai = this._propertyListViewPanelEditor.SelectedLines[0].Tag as ApplicationConfBase;

                int ind = this._ConfCollection.IndexOf(ai);
                int selectedIndex = this._propertyListViewPanelEditor.SelectedIndex;
                this._ConfCollection.Insert(ind, ac);
                this._ConfCollection.SortRank();
                this.DisplayData();
                this._propertyListViewPanelEditor.SetSelection(selectedIndex);
            }
        }

        /// <summary>
        /// Removes from _ConfCollection the items behind either all lines or only the selected
        /// lines, asking for confirmation unless silent is set. Every caller in this class passes
        /// silent false. An empty set or an answer other than Yes returns without changes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void removeRules(PropertyListView list, bool All, bool silent)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            try
            {
                ListViewLineCollectionEx items;
                if (All)
                    items = list.Lines;
                else
                    items = list.SelectedLines;
                
                if (items.Count <= 0)
                    return;

                if (!silent)
                {
                    if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?", true)) != DialogResult.Yes)
                        return;
                }

                // Items are removed from the collection through each line's Tag while the list
                // lines themselves stay in place. SortRank then resequences the ranks, and
                // DisplayData rebuilds the lines from what remains.
                foreach (ListViewLineEx item in items)
                {
                    ApplicationConfBase ac = item.Tag as ApplicationConfBase;

                    if (this._ConfCollection != null)
                        this._ConfCollection.Remove(ac);
                }
                this._ConfCollection.SortRank();
                this.DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Re-enters itself through Invoke when called from a thread other than the one that owns
        /// the form, because WinForms controls must be changed on their owning thread. DoThreaded
        /// calls this once per imported item.
        /// </summary>
        private void AddLine(ApplicationConfBase r)
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new Action<ApplicationConfBase>(this.AddLine), r);
                return;
            }
            r.AddLine(this._propertyListViewPanelEditor, new TextBoxSearchArgs(string.Empty, TextBoxSearchArgs.eSearchOptions.None, null));
        }

        /// <summary>
        /// Import callback handed to WaitDialogV2 with the chosen file names. For each file,
        /// TempCollection is cleared and loaded from XML. Items not already present according to
        /// Exists(ac, false) are appended to _ConfCollection and shown one by one. A file that
        /// fails to load logs an error and ends the whole import, so later files are skipped and no
        /// success message is logged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DoThreaded(IWin32Window sender, string[] filenames)
        {
            try
            {
                // Without file names or a scratch collection, the import does nothing and logs
                // nothing.
                if ((filenames == null) || (this.TempCollection == null))
                    return;

                foreach (string fileName in filenames)
                {
                    this.TempCollection.Clear();
                    if (!XmlUtils.LoadConfiguration(this.TempCollection, fileName, new Version("7.2")))
                    {
                        Logger.Instance.LogUserMessage(Messages.FormatString("Rule import failed : {0}", Messages.GetString("invalid file!", true)), eMessageSeverity.MSG_ERROR);
                        return;
                    }

                    foreach (ApplicationConfBase ac in this.TempCollection)
                    {
                        // An exception on a single item is swallowed, so the remaining items of
                        // the same file are still processed.
                        try
                        {
                            if ((ac != null) && (!this._ConfCollection.Exists(ac, false)))
                            {
                                this._ConfCollection.Add(ac);
                                this.AddLine(ac);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // The scratch collection is emptied only after every file has loaded. The early
                // return on a failed file leaves that file's items in it until the next use clears
                // it.
                this.TempCollection.Clear();

                Logger.Instance.LogUserMessage(Messages.FormatString(Messages.GetString("Data Import completed", true)), eMessageSeverity.MSG_SUCCESS);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Target states for the state menus. The base ChangeItemState maps only Enabled and
        /// Disabled.
        /// </summary>
        protected enum ItemState
        {
            Enabled,
            Disabled,
            Warning
        }

        /// <summary>
        /// Sets the State of an SKObject from the requested value. Items that are not SKObject are
        /// skipped, and the Warning value changes nothing in this base version. A derived class can
        /// override this method to handle more states.
        /// </summary>
        protected virtual void ChangeItemState(object item, ItemState newState)
        {
            SKObject obj = item as SKObject;

            if (obj == null)
                return;

            switch (newState)
            {
                case ItemState.Enabled:
                    obj.State = EEnableState.Enabled;
                    break;
                case ItemState.Disabled:
                    obj.State = EEnableState.Disabled;
                    break;
            }
        }

        /// <summary>
        /// Calls ChangeItemState with the Tag of each line in the given collection, then EndRefresh
        /// redraws the list. The Selected menu entries pass SelectedLines and the All entries pass
        /// Lines.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChangeSelectedItemsState(ListViewLineCollectionEx collection, ItemState newState)
        {
            try
            {
                foreach (ListViewLineEx item in collection)
                {
                    this.ChangeItemState(item.Tag, newState);
                }

                this._propertyListViewPanelEditor.EndRefresh();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Hook that the list's KeyDown handler runs before the built-in keys. Returning true tells
        /// propertyListView1_KeyDown that the key was handled, which skips Delete and F4.
        /// </summary>
        protected delegate bool ListKeyDownEvent(KeyEventArgs keyEventArgs);

        /// <summary>
        /// Keys are ignored while the toolbar is disabled or hidden, which includes filtering while
        /// EnabledToolBarEvent is true. The inner catch shows the exception; the outer one logs a
        /// message only if showing it throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void propertyListView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                try
                {
                    PropertyListView pl = sender as PropertyListView;

                    if (!this.toolBarEx1.Enabled || !this.toolBarEx1.Visible || pl == null)
                        return;

                    if (this.OnListKeyDownEvent == null || !this.OnListKeyDownEvent.Invoke(e))
                    {
                        if (e.KeyData == Keys.Delete)
                        {
                            this.removeRules(pl, false, false);
                        }

                        // F4 adds an item only when the search box is empty, matching the empty
                        // search text AddRule passes to the new line.
                        if (e.KeyData == Keys.F4 && this.textBox1.Text.Length == 0)
                        {
                            this.AddRule();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.MSG_ERROR);
            }
        }

        /// <summary>
        /// Every change in the search box rebuilds the list through DisplayData with the new text.
        /// Example with EnabledToolBarEvent true: typing "a" disables the toolbar, and clearing the
        /// box enables it again.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void TextBox1TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_EnabledToolBarEvent)
                {
                    if (this.textBox1.Text.Length > 0)
                    {
                        this.toolBarEx1.Enabled = false;
                    }
                    else
                    {
                        this.toolBarEx1.Enabled = true;
                    }
                }

                this.DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.MSG_ERROR);
            }
        }

        /// <summary>
        /// Setting DialogResult on a form shown modally closes it. buttonExCancel gets Cancel from
        /// its own DialogResult property instead.
        /// </summary>
        private void buttonExOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Fills the list when the form loads. sender is this form, so the auto-order button is
        /// hidden only when this editor is an ApplicationNetworkConfCollectionEditor.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PanelEditor_Load(object sender, EventArgs e)
        {
            try
            {
                this.DisplayData();
                this.toolBarExButtonAutoOrder.Visible = !(sender is ApplicationNetworkConfCollectionEditor);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.MSG_ERROR);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddRule();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.MSG_ERROR);
            }
        }

        /// <summary>
        /// Lets the user pick several files, then runs DoThreaded on them behind a WaitDialogV2.
        /// DisplayData runs afterwards, also when the file dialog is cancelled, so the ranks and
        /// lines match the collection after the import.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.WaitDialogV2<System.String[]>.#ctor(System.String,DalsaVio._Controls.WaitDialogCallback<T>,T)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void menuItemAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (System.Windows.Forms.OpenFileDialog ofd = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateOpenFileDialog())
                {
                    ofd.Multiselect = true;
                    // The filter template comes from the localized strings, with "scer"
                    // substituted into it by string.Format.
                    ofd.Filter = string.Format(CultureInfo.InvariantCulture, Messages.GetString("__all_files|(*.*)__", true), "scer");
                    if (ofd.ShowDialog(this) != DialogResult.Cancel)
                    {
                        using (WaitDialogV2<String[]> wd = new WaitDialogV2<String[]>("Sending Action", this.DoThreaded, ofd.FileNames))
                        {
                            wd.ShowWaitDialog(this);
                        }
                    }
                }

                this.DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                this.removeRules(this._propertyListViewPanelEditor, false, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.MSG_ERROR);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void menuItemRemoveAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.removeRules(this._propertyListViewPanelEditor, true, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message, true), eMessageSeverity.MSG_ERROR);
            }
        }

        /// <summary>
        /// Exports the items of the selected lines. Their Tags are copied into TempCollection,
        /// written with XmlUtils.SaveConfiguration, and the scratch collection is cleared again.
        /// With no selection it returns before opening any dialog, and null lines are skipped.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._propertyListViewPanelEditor.SelectedLines.Count <= 0)
                    return;

                using (System.Windows.Forms.SaveFileDialog sfd = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateSaveFileDialog())
                {
                    sfd.Filter = string.Format(CultureInfo.InvariantCulture, Messages.GetString("__all_files|(*.*)__", true), "scer");
                    if (sfd.ShowDialog(this) != DialogResult.Cancel)
                    {
                        this.TempCollection.Clear();
                        foreach (ListViewLineEx item in this._propertyListViewPanelEditor.SelectedLines)
                        {
                            if (item != null)
                                this.TempCollection.Add(item.Tag);
                        }
                        XmlUtils.SaveConfiguration(this.TempCollection, sfd.FileName);
                        this.TempCollection.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Works like toolBarExButtonSave_Click, but over Lines, which means what is currently
        /// displayed rather than _ConfCollection itself.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void menuItemSaveAll_Click(object sender, EventArgs e)
        {
            try
            {
                using (System.Windows.Forms.SaveFileDialog sfd = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateSaveFileDialog())
                {
                    sfd.Filter = string.Format(CultureInfo.InvariantCulture, Messages.GetString("__all_files|(*.*)__", true), "scer");
                    if (sfd.ShowDialog(this) != DialogResult.Cancel)
                    {
                        this.TempCollection.Clear();
                        foreach (ListViewLineEx item in this._propertyListViewPanelEditor.Lines)
                        {
                            if (item != null)
                                this.TempCollection.Add(item.Tag);
                        }
                        XmlUtils.SaveConfiguration(this.TempCollection, sfd.FileName);
                        this.TempCollection.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// The list control performs the move and receives _ConfCollection to work on. Refreshed
        /// enables this button only with a selection and at least two lines.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonDown_Click(object sender, EventArgs e)
        {
            try
            {
                this._propertyListViewPanelEditor.MoveDown(this._ConfCollection);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Counterpart of toolBarExButtonDown_Click with the same enabling rule.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonUp_Click(object sender, EventArgs e)
        {
            try
            {
                this._propertyListViewPanelEditor.MoveUp(this._ConfCollection);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Turns on alternating line colors once the list control has loaded.
        /// </summary>
        private void propertyListViewPanelEditor_Load(object sender, EventArgs e)
        {
            this._propertyListViewPanelEditor.LineColoration = ListViewColoration.Alternation;
            this._propertyListViewPanelEditor.SetupColors();
        }

        /// <summary>
        /// The list control performs the fill on _ConfCollection. The button is enabled only with a
        /// selection and at least three lines.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonFillUp_Click(object sender, EventArgs e)
        {
            try
            {
                this._propertyListViewPanelEditor.FillUp(this._ConfCollection);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonFillDown_Click(object sender, EventArgs e)
        {
            try
            {
                this._propertyListViewPanelEditor.FillDown(this._ConfCollection);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Reverses the collection order through SortInverse and swaps the button icon between the
        /// ascending and descending images, so the icon follows each click. DisplayData then
        /// renumbers the ranks in the new order.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void toolBarExButtonAutoOrder_Click(object sender, EventArgs e)
        {
            try
            {
                this._ConfCollection.SortInverse();
                if (this.toolBarExButtonAutoOrder.ImageName == "generic_navigation_sort_ascend")
                {
                    this.toolBarExButtonAutoOrder.ImageName = "generic_navigation_sort_descend";
                }
                else
                {
                    this.toolBarExButtonAutoOrder.ImageName = "generic_navigation_sort_ascend";
                }

                this.DisplayData();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// Recomputes which commands are available from the line count and the selection, and does
        /// nothing while the toolbar is disabled. Example: 3 lines with 1 selected enable
        /// everything. 2 lines with 1 selected leave Fill Up and Fill Down disabled. 1 line with
        /// none selected enables only Remove, Save and the state button, with the remove-selected
        /// and save-selected entries disabled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void propertyListViewPanelEditor_Refreshed(object sender, EventArgs e)
        {
            try
            {
                if (!this.toolBarEx1.Enabled)
                    return;

                bool enabled = this._propertyListViewPanelEditor.SelectedLines.Count > 0;

                this.menuItemRemove.Enabled = enabled;
                this.menuItem4.Enabled = enabled;
                if (this.ToolBarExButtonEnable.Visible)
                {
                    this.ChangeSelectedStatesToolStripMenuItem.Enabled = enabled;
                    foreach (ToolStripItem item in ChangeSelectedStatesToolStripMenuItem.DropDownItems)
                    {
                        // Warning entries are left alone unless
                        // ToolBarExButtonChangeStateToWarningVisible is set, so they stay hidden.
                        // Only the Selected sub-items are toggled here; the All sub-items keep
                        // their state.
                        if ((SelectedWarningToolStripMenuItem != item && AllWarningToolStripMenuItem != item) || ToolBarExButtonChangeStateToWarningVisible)
                        {
                            item.Visible = enabled;
                            item.Enabled = enabled;
                        }
                    }
                }

                // The & operator on bools evaluates both sides. Up and Down need a selection and
                // at least 2 lines.
                enabled = (this._propertyListViewPanelEditor.Lines.Count > 1) & enabled;
                this.toolBarExButtonUp.Enabled = enabled;
                this.toolBarExButtonDown.Enabled = enabled;

                // enabled already carries the selection and the 2-line test, so Fill Up and Fill
                // Down need a selection and at least 3 lines.
                enabled = (this._propertyListViewPanelEditor.Lines.Count > 2) & enabled;
                this.toolBarExButtonFillDown.Enabled = enabled;
                this.toolBarExButtonFillUp.Enabled = enabled;

                // Auto order ignores the selection and needs only 2 lines.
                enabled = (this._propertyListViewPanelEditor.Lines.Count > 1);
                this.toolBarExButtonAutoOrder.Enabled = enabled;

                // Remove, Save and the state button need only one line. The selected-only entries
                // in their menus are gated separately above.
                enabled = (this._propertyListViewPanelEditor.Lines.Count > 0);
                this.toolBarExButtonRemove.Enabled = enabled;
                this.toolBarExButtonSave.Enabled = enabled;
                this.ToolBarExButtonEnable.Enabled = enabled;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// A selection change reuses the refresh logic, so command availability follows the
        /// selection.
        /// </summary>
        private void propertyListViewPanelEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.propertyListViewPanelEditor_Refreshed(sender, e);
        }

        /// <summary>
        /// Sends Ctrl+C as a keystroke to the control that has focus instead of copying anything
        /// itself.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            try
            {
                SendKeys.Send("^c");
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WRN_POPUP_DETAIL, false);
            }
        }

        /// <summary>
        /// The Selected entries act on SelectedLines, while the All entries further down act on
        /// Lines.
        /// </summary>
        private void SelectedEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ChangeSelectedItemsState(this._propertyListViewPanelEditor.SelectedLines, ItemState.Enabled);
        }

        private void SelectedDisabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ChangeSelectedItemsState(this._propertyListViewPanelEditor.SelectedLines, ItemState.Disabled);
        }

        private void SelectedWarningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ChangeSelectedItemsState(this._propertyListViewPanelEditor.SelectedLines, ItemState.Warning);
        }

        private void AllEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ChangeSelectedItemsState(this._propertyListViewPanelEditor.Lines, ItemState.Enabled);
        }

        private void AllDisabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ChangeSelectedItemsState(this._propertyListViewPanelEditor.Lines, ItemState.Disabled);
        }

        private void AllWarningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ChangeSelectedItemsState(this._propertyListViewPanelEditor.Lines, ItemState.Warning);
        }
        #endregion

        #endregion

        #endregion

        #region implémentation IPanelEditor

        /// <summary>
        /// Type of item that AddRule creates. The base returns null, so editors that allow adding
        /// override it with a type that has a constructor taking a name, the owning collection and
        /// the parent rule.
        /// </summary>
        public virtual System.Type RType
        {
            get { return null; }
        }

        #region Generated Code

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="gwarning")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="genabled")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="gdisabled")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="gchangeselectedstates")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="gchangeallstates")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.ToolStripItem.set_Text(System.String)")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer4 = new DalsaVio._Controls.GroupBoxContainer();
            this._groupBox4 = new DalsaVio._Controls.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this._propertyListViewPanelEditor = new DalsaVio._Controls.PropertyListView();
            this.customContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new DalsaVio._Controls.TextBoxSearch();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemAddFile = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuRemove = new System.Windows.Forms.ContextMenu();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveAll = new System.Windows.Forms.MenuItem();
            this.ToolBarExButtonEnable = new DalsaVio._Controls.ToolBarExButton();
            this.ContextMenuEnable = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ChangeSelectedStatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectedEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectedDisabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectedWarningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeAllStatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AllEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AllDisabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AllWarningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuSave = new System.Windows.Forms.ContextMenu();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonAutoOrder = new DalsaVio._Controls.ToolBarExButton();
            this._CustomPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonExOk = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer4.SuspendLayout();
            this._groupBox4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ContextMenuEnable.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(499, 3);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(90, 28);
            this.buttonExCancel.TabIndex = 1;
            this.buttonExCancel.Text = "Cancel";
            // 
            // groupBoxContainer4
            // 
            this.groupBoxContainer4.Controls.Add(this._groupBox4);
            this.groupBoxContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer4.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer4.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this._groupBox4});
            this.groupBoxContainer4.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer4.Name = "groupBoxContainer4";
            this.groupBoxContainer4.Size = new System.Drawing.Size(601, 331);
            this.groupBoxContainer4.TabIndex = 0;
            // 
            // _groupBox4
            // 
            this._groupBox4.Control = this.panel3;
            this._groupBox4.Controls.Add(this.panel3);
            this._groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBox4.Location = new System.Drawing.Point(0, 0);
            this._groupBox4.Name = "_groupBox4";
            this._groupBox4.Size = new System.Drawing.Size(601, 331);
            this._groupBox4.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this._propertyListViewPanelEditor);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this._CustomPanel);
            this.panel3.Location = new System.Drawing.Point(4, 31);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(10, 0, 10, 3);
            this.panel3.Size = new System.Drawing.Size(594, 297);
            this.panel3.TabIndex = 1;
            // 
            // _propertyListViewPanelEditor
            // 
            this._propertyListViewPanelEditor.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this._propertyListViewPanelEditor.CanBrowseItem = null;
            this._propertyListViewPanelEditor.ContextMenuLine = this.customContextMenu;
            this._propertyListViewPanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propertyListViewPanelEditor.Location = new System.Drawing.Point(10, 67);
            this._propertyListViewPanelEditor.Module = ((long)(0));
            this._propertyListViewPanelEditor.Name = "_propertyListViewPanelEditor";
            this._propertyListViewPanelEditor.Object = null;
            this._propertyListViewPanelEditor.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this._propertyListViewPanelEditor.Size = new System.Drawing.Size(574, 227);
            this._propertyListViewPanelEditor.TabIndex = 5;
            this._propertyListViewPanelEditor.TextBoxLimit = 1024;
            this._propertyListViewPanelEditor.Load += new System.EventHandler(this.propertyListViewPanelEditor_Load);
            this._propertyListViewPanelEditor.Refreshed += new System.EventHandler(this.propertyListViewPanelEditor_Refreshed);
            this._propertyListViewPanelEditor.SelectedIndexChanged += new System.EventHandler(this.propertyListViewPanelEditor_SelectedIndexChanged);
            this._propertyListViewPanelEditor.KeyDown += new KeyEventHandler(this.propertyListView1_KeyDown);
            this.customContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopy});
            this.menuItemCopy.Index = 0;
            this.menuItemCopy.Text = "";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Controls.Add(this.toolBarEx1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(10, 39);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.panel4.Size = new System.Drawing.Size(574, 28);
            this.panel4.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Location = new System.Drawing.Point(366, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(206, 22);
            this.panel1.TabIndex = 3;
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.textBox1.Size = new System.Drawing.Size(206, 22);
            this.textBox1.TabIndex = 2;
            this.textBox1.TextChanged += new System.EventHandler(this.TextBox1TextChanged);
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.ToolBarExButtonEnable,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUp,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown,
            this.toolBarExButtonSave,
            this.toolBarExButtonAutoOrder});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 3);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.OmitBottomBorder = true;
            this.toolBarEx1.Size = new System.Drawing.Size(574, 25);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.toolBarExButtonAdd.ContextMenu = this.contextMenuAdd;
            this.toolBarExButtonAdd.ImageName = "generic_action_add";
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // contextMenuAdd
            // 
            this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAdd,
            this.menuItemAddFile});
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 0;
            this.menuItemAdd.Text = "";
            this.menuItemAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // menuItemAddFile
            // 
            this.menuItemAddFile.Index = 1;
            this.menuItemAddFile.Text = "";
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(41, 1, 27, 24);
            this.toolBarExButtonRemove.ContextMenu = this.contextMenuRemove;
            this.toolBarExButtonRemove.ImageName = "generic_action_delete";
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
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
            this.menuItemRemove.Text = "";
            this.menuItemRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // menuItemRemoveAll
            // 
            this.menuItemRemoveAll.Index = 1;
            this.menuItemRemoveAll.Text = "";
            this.menuItemRemoveAll.Click += new System.EventHandler(this.menuItemRemoveAll_Click);
            // 
            // ToolBarExButtonEnable
            // 
            this.ToolBarExButtonEnable.Bounds = new System.Drawing.Rectangle(56, 0, 17, 19);
            this.ToolBarExButtonEnable.ContextMenuStrip = this.ContextMenuEnable;
            this.ToolBarExButtonEnable.ImageName = "generic_notification_enabled";
            this.ToolBarExButtonEnable.Parent = this.toolBarEx1;
            this.ToolBarExButtonEnable.Visible = false;
            // 
            // ContextMenuEnable
            // 
            this.ContextMenuEnable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ChangeSelectedStatesToolStripMenuItem,
            this.ChangeAllStatesToolStripMenuItem});
            this.ContextMenuEnable.Name = "ContextMenuEnable";
            this.ContextMenuEnable.Size = new System.Drawing.Size(229, 48);
            // 
            // ChangeSelectedStatesToolStripMenuItem
            // 
            this.ChangeSelectedStatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectedEnabledToolStripMenuItem,
            this.SelectedDisabledToolStripMenuItem,
            this.SelectedWarningToolStripMenuItem});
            this.ChangeSelectedStatesToolStripMenuItem.Name = "ChangeSelectedStatesToolStripMenuItem";
            this.ChangeSelectedStatesToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.ChangeSelectedStatesToolStripMenuItem.Text = "__g_change_selected_states__";
            // 
            // SelectedEnabledToolStripMenuItem
            // 
            this.SelectedEnabledToolStripMenuItem.Image = DalsaVio._Resources.Shared.generic_notification_enabled;
            this.SelectedEnabledToolStripMenuItem.Name = "SelectedEnabledToolStripMenuItem";
            this.SelectedEnabledToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.SelectedEnabledToolStripMenuItem.Text = "__g_enabled__";
            this.SelectedEnabledToolStripMenuItem.Click += new System.EventHandler(SelectedEnabledToolStripMenuItem_Click);
            // 
            // SelectedDisabledToolStripMenuItem
            // 
            this.SelectedDisabledToolStripMenuItem.Image = DalsaVio._Resources.Shared.generic_notification_disabled;
            this.SelectedDisabledToolStripMenuItem.Name = "SelectedDisabledToolStripMenuItem";
            this.SelectedDisabledToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.SelectedDisabledToolStripMenuItem.Text = "__g_disabled__";
            this.SelectedDisabledToolStripMenuItem.Click += new System.EventHandler(SelectedDisabledToolStripMenuItem_Click);
            // 
            // SelectedWarningToolStripMenuItem
            // 
            this.SelectedWarningToolStripMenuItem.Image = DalsaVio._Resources.Shared.policy_control_test;
            this.SelectedWarningToolStripMenuItem.Name = "SelectedWarningToolStripMenuItem";
            this.SelectedWarningToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.SelectedWarningToolStripMenuItem.Text = "__g_warning__";
            this.SelectedWarningToolStripMenuItem.Visible = false;
            this.SelectedWarningToolStripMenuItem.Click += new System.EventHandler(this.SelectedWarningToolStripMenuItem_Click);
            // 
            // ChangeAllStatesToolStripMenuItem
            // 
            this.ChangeAllStatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AllEnabledToolStripMenuItem,
            this.AllDisabledToolStripMenuItem,
            this.AllWarningToolStripMenuItem});
            this.ChangeAllStatesToolStripMenuItem.Name = "ChangeAllStatesToolStripMenuItem";
            this.ChangeAllStatesToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.ChangeAllStatesToolStripMenuItem.Text = "__g_change_all_states__";
            // 
            // AllEnabledToolStripMenuItem
            // 
            this.AllEnabledToolStripMenuItem.Image = DalsaVio._Resources.Shared.generic_notification_enabled;
            this.AllEnabledToolStripMenuItem.Name = "AllEnabledToolStripMenuItem";
            this.AllEnabledToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.AllEnabledToolStripMenuItem.Text = "__g_enabled__";
            this.AllEnabledToolStripMenuItem.Click += new System.EventHandler(this.AllEnabledToolStripMenuItem_Click);
            // 
            // AllDisabledToolStripMenuItem
            // 
            this.AllDisabledToolStripMenuItem.Image = DalsaVio._Resources.Shared.generic_notification_disabled;
            this.AllDisabledToolStripMenuItem.Name = "AllDisabledToolStripMenuItem";
            this.AllDisabledToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.AllDisabledToolStripMenuItem.Text = "__g_disabled__";
            this.AllDisabledToolStripMenuItem.Click += new System.EventHandler(this.AllDisabledToolStripMenuItem_Click);
            // 
            // AllWarningToolStripMenuItem
            // 
            this.AllWarningToolStripMenuItem.Image = DalsaVio._Resources.Shared.policy_control_test;
            this.AllWarningToolStripMenuItem.Name = "AllWarningToolStripMenuItem";
            this.AllWarningToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.AllWarningToolStripMenuItem.Text = "__g_warning__";
            this.AllWarningToolStripMenuItem.Visible = false;
            this.AllWarningToolStripMenuItem.Click += new System.EventHandler(this.AllWarningToolStripMenuItem_Click);
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(82, 1, 27, 24);
            this.toolBarExButtonFillUp.ImageName = "generic_navigation_arrow_beginning";
            this.toolBarExButtonFillUp.Parent = this.toolBarEx1;
            this.toolBarExButtonFillUp.Click += new System.EventHandler(this.toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Bounds = new System.Drawing.Rectangle(111, 1, 27, 24);
            this.toolBarExButtonUp.ImageName = "generic_navigation_arrow_up";
            this.toolBarExButtonUp.Parent = this.toolBarEx1;
            this.toolBarExButtonUp.Click += new System.EventHandler(this.toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(140, 1, 27, 24);
            this.toolBarExButtonDown.ImageName = "generic_navigation_arrow_down";
            this.toolBarExButtonDown.Parent = this.toolBarEx1;
            this.toolBarExButtonDown.Click += new System.EventHandler(this.toolBarExButtonDown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(169, 1, 27, 24);
            this.toolBarExButtonFillDown.ImageName = "generic_navigation_arrow_end";
            this.toolBarExButtonFillDown.Parent = this.toolBarEx1;
            this.toolBarExButtonFillDown.Click += new System.EventHandler(this.toolBarExButtonFillDown_Click);
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(198, 1, 27, 24);
            this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
            this.toolBarExButtonSave.ImageName = "generic_action_export";
            this.toolBarExButtonSave.Parent = this.toolBarEx1;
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
            this.menuItem4.Text = "";
            this.menuItem4.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // menuItemSaveAll
            // 
            this.menuItemSaveAll.Index = 1;
            this.menuItemSaveAll.Text = "";
            this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
            // 
            // toolBarExButtonAutoOrder
            // 
            this.toolBarExButtonAutoOrder.Bounds = new System.Drawing.Rectangle(239, 1, 27, 24);
            this.toolBarExButtonAutoOrder.ImageName = "generic_navigation_sort_ascend";
            this.toolBarExButtonAutoOrder.Parent = this.toolBarEx1;
            this.toolBarExButtonAutoOrder.Click += new System.EventHandler(this.toolBarExButtonAutoOrder_Click);
            // 
            // _CustomPanel
            // 
            this._CustomPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._CustomPanel.Location = new System.Drawing.Point(10, 0);
            this._CustomPanel.Name = "_CustomPanel";
            this._CustomPanel.Size = new System.Drawing.Size(574, 39);
            this._CustomPanel.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonExOk);
            this.panel2.Controls.Add(this.buttonExCancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 331);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(601, 36);
            this.panel2.TabIndex = 2;
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExOk.Location = new System.Drawing.Point(404, 3);
            this.buttonExOk.Name = "buttonExOk";
            this.buttonExOk.Size = new System.Drawing.Size(90, 28);
            this.buttonExOk.TabIndex = 0;
            this.buttonExOk.Text = "OK";
            this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
            // 
            // PanelEditor
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(601, 367);
            this.Controls.Add(this.groupBoxContainer4);
            this.Controls.Add(this.panel2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PanelEditor";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PanelEditor_Load);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxContainer4.ResumeLayout(false);
            this._groupBox4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ContextMenuEnable.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
    #pragma warning restore 0067
}
