/*
 * A WinForms panel that shows a collection of device group ACL rules as lines in a property list
 * view, and lets the user add, remove, copy, cut, paste, import and export those rules. Setting
 * Rules stores the collection and rebuilds the view through DisplayRules. Edits change the stored
 * collection and then either rebuild the whole view or append one line. Copy and paste go through
 * the shared TypeCore.Instance.ClipBoardRule list, and import and export go through XmlUtils.
 * ParentGroup must be set before any line is built, because AddLine reads its State.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using DalsaVio.Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.Utils.FileDialog;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
	public class DeviceAclPanel : DalsaVio._Controls.SkyUserControl
	{
		private System.Windows.Forms.Panel panel1;
		private DalsaVio.VelraBex._Controls.ContextMenuCCPD contextMenuList;
		private DalsaVio._Controls.ToolBarEx toolBarEx1;
		private DalsaVio._Controls.PropertyListView propertyListView1;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExtension;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRights;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdd;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonSave;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
		private System.Windows.Forms.ContextMenu contextMenuSave;
		private System.Windows.Forms.ContextMenu contextMenuAdd;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemLoad;
		private System.Windows.Forms.MenuItem menuItemSelected;
		private System.Windows.Forms.MenuItem menuItemAll;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The collection being edited, assigned only through Rules and null until then.
		/// RemoveRules, DisplayRules and MenuItemAll_Click test it for null, but AddRule,
		/// AddingRules and DoThreaded add to it directly.
		/// </summary>
		private DeviceGroupAclCollection _Rules;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Several events share handlers here. The Add button, the Add menu item and the list
		/// menu's Add all run toolBarExButtonAdd_Click. The Save button and the Selected item both
		/// run ToolBarExButtonSave_Click. The list menu's Delete reuses the Remove button handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
			this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemLoad = new System.Windows.Forms.MenuItem();
			this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
			this.contextMenuSave = new System.Windows.Forms.ContextMenu();
			this.menuItemSelected = new System.Windows.Forms.MenuItem();
			this.menuItemAll = new System.Windows.Forms.MenuItem();
			this.contextMenuList = new DalsaVio.VelraBex._Controls.ContextMenuCCPD();
			this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExtension = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRights = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBarEx1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(344, 25);
			this.panel1.TabIndex = 0;
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
				this.toolBarExButtonAdd,
				this.toolBarExButtonRemove,
				this.toolBarExButtonSave});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.OmitBottomBorder = true;
			this.toolBarEx1.Size = new System.Drawing.Size(344, 25);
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
				this.menuItemLoad});
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			this.menuItemAdd.Text = "Add";
			this.menuItemAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
			// 
			// menuItemLoad
			// 
			this.menuItemLoad.Index = 1;
			this.menuItemLoad.Text = "Load";
			this.menuItemLoad.Click += new System.EventHandler(this.MenuItemLoad_Click);
			// 
			// toolBarExButtonRemove
			// 
			this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(41, 1, 27, 24);
			this.toolBarExButtonRemove.ImageName = "generic_action_delete";
			this.toolBarExButtonRemove.Parent = this.toolBarEx1;
			this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
			// 
			// toolBarExButtonSave
			// 
			this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(70, 1, 27, 24);
			this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
			this.toolBarExButtonSave.ImageName = "generic_action_export";
			this.toolBarExButtonSave.Parent = this.toolBarEx1;
			this.toolBarExButtonSave.Click += new System.EventHandler(this.ToolBarExButtonSave_Click);
			// 
			// contextMenuSave
			// 
			this.contextMenuSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemSelected,
				this.menuItemAll});
			// 
			// menuItemSelected
			// 
			this.menuItemSelected.Index = 0;
			this.menuItemSelected.Text = "Selected";
			this.menuItemSelected.Click += new System.EventHandler(this.ToolBarExButtonSave_Click);
			// 
			// menuItemAll
			// 
			this.menuItemAll.Index = 1;
			this.menuItemAll.Text = "All";
			this.menuItemAll.Click += new System.EventHandler(this.MenuItemAll_Click);
			// 
			// contextMenuList
			// 
			this.contextMenuList.MenuAdd += new System.EventHandler(this.toolBarExButtonAdd_Click);
			this.contextMenuList.MenuCopy += new System.EventHandler(this.ContextMenuList_MenuCopy);
			this.contextMenuList.MenuCut += new System.EventHandler(this.ContextMenuList_MenuCut);
			this.contextMenuList.MenuPaste += new System.EventHandler(this.ContextMenuList_MenuPaste);
			this.contextMenuList.MenuDelete += new System.EventHandler(this.toolBarExButtonRemove_Click);
			// 
			// propertyListView1
			// 
			this.propertyListView1.BackColor = Colors.Window;
			this.propertyListView1.CanBrowseItem = null;
			this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
				this.listViewColumnExState,
				this.listViewColumnExtension,
				this.listViewColumnExRights,
				this.listViewColumnExDescription});
			this.propertyListView1.ContextMenu = this.contextMenuList;
			this.propertyListView1.ContextMenuLine = this.contextMenuList;
			this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListView1.Location = new System.Drawing.Point(0, 25);
			this.propertyListView1.Module = 0;
			this.propertyListView1.Name = "propertyListView1";
			this.propertyListView1.Object = null;
			this.propertyListView1.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.propertyListView1.Size = new System.Drawing.Size(344, 179);
			this.propertyListView1.TabIndex = 1;
			this.propertyListView1.TextBoxLimit = 1024;
			this.propertyListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PropertyListView1_KeyDown);
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.ImageName = "generic_notification_enabled";
			this.listViewColumnExState.Text = "State";
			this.listViewColumnExState.VisibleIndex = 0;
			this.listViewColumnExState.Width = 22;
			// 
			// listViewColumnExtension
			// 
			this.listViewColumnExtension.Text = "Extension";
			this.listViewColumnExtension.VisibleIndex = 1;
			this.listViewColumnExtension.Width = 100;
			// 
			// listViewColumnExRights
			// 
			this.listViewColumnExRights.Text = "Rights";
			this.listViewColumnExRights.VisibleIndex = 2;
			this.listViewColumnExRights.Width = 100;
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.ImageName = "generic_notification_comment";
			this.listViewColumnExDescription.Text = "Description";
			this.listViewColumnExDescription.VisibleIndex = 3;
			this.listViewColumnExDescription.Width = 103;
			// 
			// DeviceAclPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.propertyListView1);
			this.Controls.Add(this.panel1);
			this.Name = "DeviceAclPanel";
			this.Size = new System.Drawing.Size(344, 204);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
		
		/// <summary>
		/// Decides which proxy property the third column binds to in AddLine: CDDvd binds
		/// "CDDvdRights", and any other family binds "Rights". It is read only when a line is
		/// built, so a change shows only after the next DisplayRules.
		/// </summary>
		public EDeviceFamily CurrentDeviceFamily { get; set; }

		#region Constructors

        public DeviceAclPanel ()
        {
			InitializeComponent() ;

			// Runs after InitializeComponent because it overwrites the designer's fixed texts on
			// controls created there with localized strings.
			DalsavioLoadComponent();
		}

		private void DalsavioLoadComponent()
		{
			this.listViewColumnExtension.Text = Messages.GetString("__g_column_extension__");
			this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
			this.listViewColumnExRights.Text = Messages.GetString("__g_column_rights__");
			this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
			this.menuItemAdd.Text = Messages.GetString("__g_m_addrule__");
			this.menuItemLoad.Text = Messages.GetString("__g_m_addrulefrom__");
			this.menuItemSelected.Text = Messages.GetString("__g_m_saveselected__");
			this.menuItemAll.Text = Messages.GetString("__g_m_saveall__");
			this.toolBarExButtonAdd.ToolTipText = Messages.GetString("__g_m_addrule__");
			this.toolBarExButtonRemove.ToolTipText = Messages.GetString("__g_tbutton_remove__");
			this.toolBarExButtonSave.ToolTipText = Messages.GetString("__g_tbutton_export__");
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Write-only. Each assignment rebuilds the list at once, and assigning null leaves the
        /// list empty.
        /// </summary>
        public DeviceGroupAclCollection Rules
        {
            set
            {
                this._Rules = value;
                this.DisplayRules();
            }
        }

        /// <summary>
        /// Disables the toolbar and locks the list. The keyboard, cut and paste paths read
        /// propertyListView1.Locked to decide whether they may change anything.
        /// </summary>
        public bool Locked
        {
            set
            {
                this.toolBarEx1.Enabled = !value;
                this.propertyListView1.Locked = value;
            }
        }

        /// <summary>
        /// When all is true it removes the whole list, otherwise only the selection. When silent is
        /// true the confirmation question is skipped, which is how cut removes rules without
        /// asking. Each rule is taken from its line's proxy Tag and removed from _Rules, and the
        /// view is rebuilt once at the end.
        /// </summary>
        private void RemoveRules(PropertyListView pl, bool all, bool silent)
        {
            try
            {
                ListViewLineCollectionEx lines = all == true ? pl.Lines : pl.SelectedLines;

                // An empty selection returns before the question is shown, so the user is never
                // asked to confirm nothing.
                if (lines.Count <= 0)
                    return;

                if (!silent)
                {
                    if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) !=
                        DialogResult.Yes)
                        return;
                }

                // The loop removes from _Rules only. The list lines are replaced afterwards by
                // DisplayRules, and lines whose Tag is not a proxy are skipped.
                foreach (ListViewLineEx lv in lines)
                {
                    DeviceGroupAclItemProxy propAcl = lv.Tag as DeviceGroupAclItemProxy;
                    if (propAcl != null && this._Rules != null)
                    {
                        this._Rules.Remove(propAcl.InnerDeviceGroupAcl);
                    }
                }

                this.DisplayRules();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Rebuilds every line from _Rules, skipping null entries, and clears the selection. A
        /// caller that wants to keep the selection must save it first, as AddingRules does with the
        /// selected index. Exceptions are shown instead of being thrown.
        /// </summary>
        private void DisplayRules()
        {
            try
            {
                this.propertyListView1.Lines.Clear();
                this.propertyListView1.SelectedLines.Clear();

                this.propertyListView1.BeginInit();

                if (this._Rules != null)
                {
                    foreach (DeviceGroupAcl gr in this._Rules)
                    {
                        if (gr != null)
                            AddLine(gr);
                    }
                }

                this.propertyListView1.RefreshList();

                this.propertyListView1.LockUnlock();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }

        /// <summary>
        /// Passed into every proxy, and its State sets the State icon. AddLine dereferences it
        /// without a check.
        /// </summary>
        public IGroup ParentGroup { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Wraps the rule in a proxy together with ParentGroup and builds a four-item line on
        /// propertyListView1.Lines. Each item names the proxy property it shows. RemoveRules,
        /// CtrlC_Copy and the save handler later read the proxy back from each line's Tag.
        /// </summary>
        private DeviceGroupAclItemProxy AddLine(DeviceGroupAcl rule)
        {
            if (rule == null)
                throw new System.ArgumentNullException("rule");

            DeviceGroupAclItemProxy proxy =
                new DeviceGroupAclItemProxy(rule, this.ParentGroup );

            // Item order matches the columns: State, Extension (bound to RuleName), Rights,
            // Description. State is Positive when ParentGroup is Enabled and Normal otherwise, so
            // every line shows the same state.
            ListViewLineEx line = 
                new ListViewLineEx(4
                    , this.propertyListView1.Lines, proxy)
            {
                Items =
                {
                    new ListViewItemEx("State",
                        this.ParentGroup.State == EEnableState.Enabled ? eItemInfo.Positive : eItemInfo.Normal ,false),
                    new ListViewItemEx("RuleName" ,eItemInfo.Normal,false),
                }
            };
            // For example, with CurrentDeviceFamily set to CDDvd the third item binds
            // "CDDvdRights"; for any other family it binds "Rights".
            String nameValue = this.CurrentDeviceFamily == EDeviceFamily.CDDvd ? "CDDvdRights" : "Rights";
            line.Items.Add(new ListViewItemEx(nameValue, eItemInfo.Normal, false));
            line.Items.Add(new ListViewItemEx("Description",eItemInfo.Normal,false));

            return proxy;
        }

        /// <summary>
        /// Adds an unnamed rule and appends just its line inside BeginInit/EndRefresh instead of
        /// rebuilding the list. It then selects the new line so the user can type the name next.
        /// </summary>
        private void AddRule()
        {
            DeviceGroupAcl rule = new DeviceGroupAcl();
            rule.RuleName = "";
            this._Rules.Add(rule);

            this.propertyListView1.BeginInit();
            DeviceGroupAclItemProxy k = this.AddLine(rule);
            this.propertyListView1.EndRefresh();

            this.propertyListView1.SelectLineFromItem(k);
        }

        #endregion

        #region EventsFunctions
        private void toolBarExButtonAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.AddRule();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        private void toolBarExButtonRemove_Click(object sender, System.EventArgs e)
        {
            this.RemoveRules(this.propertyListView1, false, false);
        }

        /// <summary>
        /// Nothing happens while the list is locked. Delete is compared against KeyData, so
        /// Ctrl+Delete does not remove. The letter shortcuts compare KeyCode plus Control, so
        /// Ctrl+Shift+C still copies.
        /// </summary>
        private void PropertyListView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (this.propertyListView1.Locked)
                    return;

                if (e.KeyData == Keys.Delete)
                {
                    this.RemoveRules(sender as PropertyListView, false, false);
                }
                if (e.KeyData == Keys.F4)
                {
                    this.AddRule();
                }
                if (e.KeyCode == Keys.C && e.Control)
                {
                    CtrlC_Copy();
                }
                if (e.KeyCode == Keys.X && e.Control)
                {
                    CtrlX_Copy();
                }
                if (e.KeyCode == Keys.V && e.Control)
                {
                    CtrlV_Paste();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        private void AddingRules(ICollection rules)
        {
            int selectedIndex = this.propertyListView1.SelectedLines.Count > 0 ? this.propertyListView1.SelectedIndex : -1;

            foreach (DeviceGroupAcl rule in rules)
            {
                // Each rule is added as a new DeviceGroupAcl built from the clipboard entry, with
                // null as the second argument, rather than the clipboard instance itself.
                this._Rules.Add(new DeviceGroupAcl(rule, null));                
            }
            this.DisplayRules();

            if (selectedIndex >= 0)
                this.propertyListView1.SetSelection(selectedIndex);
        }

        /// <summary>
        /// With no selection it returns before clearing, so the shared clipboard keeps whatever it
        /// held before. Otherwise the clipboard is replaced with entries built from each selected
        /// rule.
        /// </summary>
        private void CtrlC_Copy()
        {
            if (this.propertyListView1.SelectedLines.Count <= 0)
                return;

            
            TypeCore.Instance.ClipBoardRule.Clear();
            foreach (ListViewLineEx lv in propertyListView1.SelectedLines)
            {
                DeviceGroupAclItemProxy proxy = lv.Tag as DeviceGroupAclItemProxy;
                if (proxy != null && proxy.InnerDeviceGroupAcl != null)
                {
                    TypeCore.Instance.ClipBoardRule.Add(new DeviceGroupAcl(proxy.InnerDeviceGroupAcl, null));
                }
            }
            
        }

        /// <summary>
        /// Copies first and removes only when the list is unlocked. A cut on a locked list
        /// therefore acts as a plain copy. The removal runs silently, with no confirmation
        /// question.
        /// </summary>
        private void CtrlX_Copy()
        {
            this.CtrlC_Copy();
            if (!this.propertyListView1.Locked)
            {
                this.RemoveRules(this.propertyListView1, false, true);
                this.DisplayRules();              
            }
        }

        private void CtrlV_Paste()
        {
            if (this.propertyListView1.Locked)
                return;

            // The shared clipboard can hold other rule types. Only its first entry is checked, and
            // that check is an exact GetType match, so a subclass of DeviceGroupAcl is rejected.
            if (TypeCore.Instance.ClipBoardRule != null && TypeCore.Instance.ClipBoardRule.Count > 0 &&
                TypeCore.Instance.ClipBoardRule[0].GetType() == typeof(DeviceGroupAcl))
            {
                this.AddingRules(TypeCore.Instance.ClipBoardRule);
            }
        }

        private void ContextMenuList_MenuCopy(object sender, EventArgs e)
        {
            try
            {
                this.CtrlC_Copy();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        private void ContextMenuList_MenuCut(object sender, EventArgs e)
        {
            try
            {
                this.CtrlX_Copy();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        private void ContextMenuList_MenuPaste(object sender, EventArgs e)
        {
            try
            {
                this.CtrlV_Paste();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Exports only the selected rules. An empty selection returns before the dialog opens. The
        /// "scer" argument is formatted into the localized filter string.
        /// </summary>
        private void ToolBarExButtonSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.propertyListView1.SelectedLines.Count <= 0)
                    return;

                using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    saveFileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scer");
                    // Only Cancel aborts the save; any other dialog result goes on to write the
                    // file.
                    if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        DeviceGroupAclCollection rules = new DeviceGroupAclCollection();
                        foreach (ListViewLineEx lv in this.propertyListView1.SelectedLines)
                        {
                            // The cast expects every line Tag to be a proxy; any other Tag throws,
                            // and the catch below shows the exception.
                            if (lv != null)
                                rules.Add(((DeviceGroupAclItemProxy) lv.Tag).InnerDeviceGroupAcl);
                        }

                        XmlUtils.SaveConfiguration(rules, saveFileDialog.FileName );
                        rules.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Writes the whole _Rules collection, not just the lines shown. It returns when the list
        /// is empty or no collection has been set.
        /// </summary>
        private void MenuItemAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.propertyListView1.Lines.Count <= 0 || this._Rules == null)
                    return;

                using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    saveFileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scer");
                    if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        XmlUtils.SaveConfiguration(this._Rules, saveFileDialog.FileName );
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        /// <summary>
        /// Receives the chosen file names from the wait dialog. Each file is loaded into a
        /// temporary collection, its non-null rules are added to _Rules, and the temporary
        /// collection is cleared before the next file. The first file that fails stops the loop:
        /// rules from earlier files stay in _Rules and no completion message is logged. For
        /// example, if the second of three files fails, the first file's rules stay and the third
        /// is never read. The view is not touched here.
        /// </summary>
        protected void DoThreaded(IWin32Window sender, string[] filenames)
        {
            try
            {
                DeviceGroupAclCollection rules = new DeviceGroupAclCollection();

                foreach (string filename in filenames)
                {
                    if (!XmlUtils.LoadConfiguration(rules,
                        filename, (XmlGenerableEvent)null))
                    {
                        Logger.Instance.LogUserMessage(
                            Messages.FormatString("Rule import failed : {0}",
                            Messages.GetString("invalid file!"))
                            , eMessageSeverity.Misconfiguration);
                        return;
                    }

                    foreach (DeviceGroupAcl rule in rules)
                    {
                        if (rule != null)
                            this._Rules.Add(rule);
                    }
                    rules.Clear();
                }

                Logger.Instance.LogUserMessage(
                    Messages.FormatString(Messages.GetString("Data Import completed"))
                    , eMessageSeverity.Information);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }

        }
        /// <summary>
        /// Allows several files to be chosen and passes them to DoThreaded through WaitDialogV2.
        /// DisplayRules is called after the using blocks, so the view is rebuilt whether or not
        /// files were chosen, and this is where imported rules first appear.
        /// </summary>
        private void MenuItemLoad_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (OpenFileDialog fileDialog = FileDialogFactory.CreateOpenFileDialog())
                {
                    fileDialog.Multiselect = true;
                    fileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scer");
                    if (fileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {                        
                        using (WaitDialogV2<string[]> waitDialog = new WaitDialogV2<string[]>("Sending Action", this.DoThreaded, fileDialog.FileNames))
                        {
                            waitDialog.ShowWaitDialog(this);
                        }
                    }
                }
                this.DisplayRules();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
    }
}
