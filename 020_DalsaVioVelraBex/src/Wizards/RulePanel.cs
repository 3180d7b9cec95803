/*
 * Hosts an editable, searchable list of rules with a toolbar, context menus and keyboard shortcuts
 * for adding, removing, reordering, copying, pasting, importing and exporting rules. Every edit
 * goes through the panel's Rules collection. DisplayRules then rebuilds the list view from Rules,
 * filtered by the search box and, when RuleGroup is set, by that group. Reordering keeps list
 * lines and rule ranks in step through SwitchRules. Copy and paste use the shared TypeCore
 * clipboard, the system clipboard as XML text, or serialized byte arrays, with TempRules as
 * scratch storage. Lock, driven by the policy state, disables the toolbar and the list.
 */
using System;
using DalsaVio;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;
using Rule = DalsaVio.VelraBex._Types.Rule;

namespace DalsaVio.VelraBex.Wizards
{
	/// <summary>
	/// Relies on Rules, Groups, RType, _Policy, _Lock, Policy and _wParent, which it uses
	/// throughout without declaring them.
	/// </summary>
	public class RulePanel : AdvancedPanel
	{
		/// <summary>
		/// Attached to the search box. The first item that is both RadioCheck and Checked supplies
		/// the search field through its Tag.
		/// </summary>
		protected ContextMenu	searchMenu;
		protected MenuItem		menuItemSearchAll;
		protected MenuItem		menuItem1;
		/// <summary>
		/// When checked, search arguments use the RegularExpression option instead of NormalText.
		/// </summary>
		protected MenuItem		menuItemSearchRegExp;

		protected Panel				fillPanel;
		protected Panel				topPanel;
        protected PropertyListView  propertyListView1;

		protected ToolBarEx			toolBarEx1;
		protected ToolBarExButton	toolBarExButtonAdd;
		protected ToolBarExButton	toolBarExButtonRemove;
		protected ToolBarExButton	toolBarExButtonSave;
		protected ToolBarExButton	toolBarExButtonUp;
		protected ToolBarExButton	toolBarExButtonDown;

		/// <summary>
		/// Drop-down menus of the Add, Remove and Save toolbar buttons.
		/// </summary>
		protected ContextMenu		contextMenuAdd;
		protected ContextMenu		contextMenuRemove;
		protected ContextMenu		contextMenuSave;

		protected MenuItem			menuItemAddRule;
		protected MenuItem			menuItemAddRuleFromFile;
		protected MenuItem			menuItemRemoveAll;

		protected MenuItem menuItemSaveSelected;
		protected MenuItem menuItemSaveAll;

		private MenuItem menuItemSep1;
		private MenuItem menuItemSep2;
		private MenuItem menuItemAdd;
        private MenuItem menuItemDelete;

		private ToolBarExButton toolBarExButtonFillUp;
		private ToolBarExButton toolBarExButtonFillDown;
		#region searchPanelControls
		/// <summary>
		/// Hidden from the property grid. It holds the search box docked at the right of the top
		/// panel.
		/// </summary>
		[Browsable(false)]
		protected Panel				_searchPanel;
		private TextBoxSearch		_searchBox;
		#endregion searchPanelControls
		protected StaticImageList	staticImageList1;
		/// <summary>
		/// Group whose rules are shown. Null shows every rule in Rules.
		/// </summary>
		protected RuleGroup			_RuleGroup = null;
		protected MenuItem menuItemRemoveSelected;

		/// <summary>
		/// Used both as the list's context menu and as the menu of its lines.
		/// </summary>
		private ContextMenu contextMenuCopyPaste;
		private MenuItem menuItemCut;
		private MenuItem menuItemCopy;
		private MenuItem menuItemPaste;
		#region copypaste
        /// <summary>
        /// Read by DoThreaded. True files imported rules into groups named by each rule's
        /// _GroupName; false puts them all into one group.
        /// </summary>
        private bool _importGroup;
		private MenuItem menuItemAddGroupFromFile;
		protected ToolBarExButton toolBarExButtonAutoSort;
		/// <summary>
		/// Scratch collection shared by copy, paste, save and import. Those paths call Clear on it
		/// without a null check, so it must be set before they run.
		/// </summary>
		private RuleCollection _TempRules;
		/// <summary>
		/// When true, DisplayRules sorts Rules before every rebuild.
		/// </summary>
		protected bool _forceAutoSort = false;
		/// <summary>
		/// Returns null here, so the RuleGroup setter's column handling only applies when an
		/// override supplies a column.
		/// </summary>
		protected virtual ListViewColumnEx GroupColumn
		{
			get { return null; }
		}

		#endregion copypaste
		#region properties
        /// <summary>
        /// True only for a non-null policy whose DBState is Outted. A null policy counts as not
        /// Outted.
        /// </summary>
        public static bool IsOutted(skPolicy policy)
        {
            if (policy != null && policy.DBState == skEntity.eDBState.Outted)
                return true;
            return false;
        }
		/// <summary>
		/// Exposes the inner PropertyListView under its ListViewEx base type.
		/// </summary>
		public ListViewEx ListView { 
			get { return this.propertyListView1; }
		}
		public virtual RuleGroup RuleGroup { 
			get { 
				return this._RuleGroup;
			}
			set {
				_RuleGroup = value;
				// With a group set, every displayed rule belongs to that group, so the group
				// column is hidden. Without one the column is shown. Both branches set the same
				// default width of 90.
				if(this.GroupColumn != null)
				{
					if(this._RuleGroup != null)
					{
						this.GroupColumn.Invisible = true;
						this.GroupColumn.Visible = false;
						this.GroupColumn.DefaultWidth = 90;
					}
					else 
					{
						this.GroupColumn.Invisible = false;
						this.GroupColumn.Visible = true;
						this.GroupColumn.DefaultWidth = 90;
					}
				}
				// Rebuilds the list for the new group, then locks the panel unless the policy is
				// Outted. A null policy therefore also locks it.
				this.DisplayRules(); 
                if (!IsOutted(this._Policy))
					this.Lock = true;
				else
					this.Lock = false;
			}
		}

		/// <summary>
		/// RuleCollection for temporary Rule.
		/// </summary>
		public RuleCollection TempRules {
			get { 
				return this._TempRules;
			}
			set { 
				this._TempRules = value;
			}
		}
		#endregion properties
		#region lock
		/// <summary>
		/// Setting Lock enables or disables every toolbar button at once and passes the same state
		/// to the list view. The list's Locked flag is what the key handler and the Refreshed
		/// handler check.
		/// </summary>
		public override bool Lock
		{
			get { return base.Lock; }
			set { 
				base.Lock = value;
				foreach (ToolBarExButton toolBarButton in toolBarEx1.Buttons) 
					toolBarButton.Enabled = !value;
				propertyListView1.Locked = value;
			}
		}
		#endregion lock
		#region selectedItems
		/// <summary>
		/// Reads straight from the list view. Writing goes through SetSelectedIndices.
		/// </summary>
		public override int[] SelectedIndices {
			get { 
				return this.propertyListView1.SelectedIndices;
			}
			set { 
				RulePanel.SetSelectedIndices(value, this.propertyListView1);
			}
		}
		#region Utility method
		public static void SetSelectedIndices(int[] indices, ListViewEx listview) {
			if (listview == null)
				return;
			listview.UnselectAll();
			if(indices != null)
				foreach(int index in indices)
					if(listview.Lines.Count > 0 && index < listview.Lines.Count)
						listview.Lines[index].Selected = true;
			
			listview.RebuildSelectedLists();
			listview.Invalidate();
		}
		#endregion Utility method
		#endregion selectedItems
		#region copypaste
		/// <summary>
		/// Static, so subscribers hear it from every RulePanel. CopyGroup raises it with the panel
		/// as sender and null arguments.
		/// </summary>
		protected static event EventHandler BeforeCopyGroup;
		/// <summary>
		/// Shows or hides the Add Group From File item of the Add menu.
		/// </summary>
		protected bool AddGroupVisible { 
			set { 
				this.menuItemAddGroupFromFile.Visible = value;
			}
		}

		#region EventHandler
		private void _searchBox_TextChanged(object sender, EventArgs e)
		{
			lock(_searchBox)
			{
				// Regex mode comes from the check item, and the search field from the Tag of the
				// first checked radio item. DisplayRules() builds the same arguments.
				TextBoxSearchArgs.eSearchOptions searchOption = this.menuItemSearchRegExp.Checked ? TextBoxSearchArgs.eSearchOptions.RegularExpression : TextBoxSearchArgs.eSearchOptions.NormalText;
				object searchfield = null;
				foreach (MenuItem m in this.searchMenu.MenuItems) 
				{
					if (m.RadioCheck && m.Checked) 
					{ 
						searchfield = m.Tag;
						break;
					}
				}
                DisplayRules(new TextBoxSearchArgs(this._searchBox.Text, searchOption, searchfield));
                // Filtering rebuilds the lines, so the lock is reapplied afterwards unless the
                // policy is Outted.
                if (!IsOutted(this._Policy))
					this.Lock = true;
			}
		}
        protected void propertyListView1_KeyDown(object sender, KeyEventArgs e)
		{
			bool doDisplay = false;
			try 
			{
				// Both copy shortcuts run before the Locked check, so copying still works on a
				// locked list. Every shortcut after the check edits the rules and is ignored while
				// the list is locked.
				if(e.KeyCode == Keys.C && e.Alt)
				{
					this.AltC_Copy();
				}
				if(e.KeyCode == Keys.C && e.Control)
				{
					this.CtrlC_Copy();
				}
				if(this.propertyListView1.Locked)
					return;
				
				// Delete asks for confirmation; the list is rebuilt at the end of the handler.
				if(e.KeyCode == Keys.Delete)
				{
					this.removeRules(sender as PropertyListView, false, false);
					doDisplay = true;
				}
				// E and D move the selection up and down only when the search box is empty, that
				// is, when the list is unfiltered.
				if(e.KeyCode == Keys.E && String.IsNullOrEmpty(this._searchBox.Text))
					this.MoveUp();
				if(e.KeyCode == Keys.D && String.IsNullOrEmpty(this._searchBox.Text))
					this.MoveDown();
				// F4 adds a rule and AddRule updates the list itself, so no rebuild follows. F5
				// only requests the rebuild.
				if(e.KeyCode == Keys.F4) 
				{
					this.AddRule();
					doDisplay = false;
				}
				if(e.KeyCode == Keys.F5)
					doDisplay = true;
				if(e.KeyCode == Keys.V && e.Alt)
					this.AltV_Paste();
				if(e.KeyCode == Keys.X && e.Control)
					this.CtrlX_Copy();
				if(e.KeyCode == Keys.V && e.Control)
					this.CtrlV_Paste();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
			// Runs after the try, so the rebuild happens even when a shortcut threw and the error
			// was reported.
			if(doDisplay)
			{
				this.DisplayRules();
			}
		}
		private void menuItemCut_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlX_Copy();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlC_Copy();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlV_Paste();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}
		/// <summary>
		/// Right click in listview.
		/// </summary>
		private void contextMenuCopyPaste_Popup(object sender, System.EventArgs e) 
		{
			try
			{
				bool isViewEmpty = String.IsNullOrEmpty(this._searchBox.Text);
				this.menuItemPaste.Enabled = false;
				this.menuItemDelete.Enabled = false;
				this.menuItemCut.Enabled = false;
				this.menuItemCopy.Enabled = false;
				this.menuItemAdd.Enabled = false;
				if(isViewEmpty)
				{
					if(TypeCore.Instance.ClipBoardRule.Count>0 && !this._Lock)
						this.menuItemPaste.Enabled = _EnabledCopyPaste;
					this.menuItemAdd.Enabled = !this._Lock;
				}
				if(this.propertyListView1.SelectedLines.Count>0)
				{
					this.menuItemCopy.Enabled = _EnabledCopyPaste;
					if(!this._Lock)
					{
						this.menuItemDelete.Enabled = true;
						this.menuItemCut.Enabled = _EnabledCopyPaste;
					}
				}
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}
		#endregion EventHandler

		//copy rules and group
		public virtual void CopyGroup(bool all)
		{
			try
			{
				// Raises the static BeforeCopyGroup event before taking the snapshot.
				if(RulePanel.BeforeCopyGroup != null)
					RulePanel.BeforeCopyGroup(this, null);
				// With all set, serializes the whole Rules collection. Otherwise it serializes the
				// rules behind every displayed line, which under a group or search filter is only
				// the visible subset. Either way the bytes replace
				// TypeCore.Instance.ClipBoardGroup, and any failure is swallowed.
				if(all)
				{	
					TypeCore.Instance.ClipBoardGroup = XmlUtils.SaveConfigurationToByteArray(this.Rules);
				}
				else
				{
					this.TempRules.Clear();
					foreach(PropertyListViewElement element in this.propertyListView1.Lines)
						if(element != null)
							this.TempRules.Add(element.Tag);
					TypeCore.Instance.ClipBoardGroup = XmlUtils.SaveConfigurationToByteArray(this.TempRules);
					this.TempRules.Clear();
				}
			}
			catch(Exception) {}
		}

		public virtual void PasteGroup()
		{
			// Does nothing on a locked panel.
			if(this._Lock)
				return;

			bool defaultGroup = true;
            RuleGroup currentgroup = null;
			try
			{
				// Deserializes ClipBoardGroup into TempRules. With no clipboard bytes, TempRules
				// stays empty and only the rank sort and Policy reassignment below run.
				this.TempRules.Clear();
				if(TypeCore.Instance.ClipBoardGroup != null)
					XmlUtils.LoadConfiguration(this.TempRules, TypeCore.Instance.ClipBoardGroup);
				foreach(Rule rule in this.TempRules)
				{
					if(rule == null)
						break;
					if (rule != null) 
					{
						// Rid is reset to zero on each pasted rule before it joins Rules.
						rule.Rid =0 ;
			
						if(defaultGroup)
						{
							// Each rule goes into the group named by its _GroupName. If none
							// exists, AddGroup creates one under a generated name, which is then
							// renamed to that group name.
							currentgroup = this.Groups[rule._GroupName] as RuleGroup;
							if(currentgroup == null) 
							{
								currentgroup = this.AddGroup();
								currentgroup.Name = rule._GroupName;
							}
						}
		
						rule.ParentRuleGroup = currentgroup;
						try 
						{
							this.Rules.Add(rule);
						} 
						catch (Exception) 
						{
							// A throwing Rules.Add is answered with a Yes/No/Cancel prompt. Yes
							// removes the existing rule of that name and adds the pasted one. No
							// renames the pasted rule through NewValidName and adds it. Cancel
							// drops it. A failure while resolving is shown as an import error and
							// the loop continues.
							try 
							{
								DialogResult result = MessageBoxes.ShowQuestionYesNoCancel(this, String.Format(Messages.GetString("Rule {0} already exists.\r\n\r\nYes: Replace rule\r\nNo : Duplicate rule\r\nElse Cancel"), rule.rulename));
								if(result == DialogResult.Yes) {
									this.Rules.Remove(this.Rules.getRule(rule.rulename));
									this.Rules.Add(rule);
								}
								if(result == DialogResult.No) {
									rule.rulename = this.Rules.NewValidName(rule.rulename);
									this.Rules.Add(rule);
								}
							}
							catch(Exception)
							{
								MessageBoxes.ShowErrorOK(this, String.Format(Messages.GetString("Rule import failed : {0}"), rule.rulename));
							}
						}
					}
				}
				// Ranks are renumbered once, after all rules are in.
				this.Rules.SortRank();
			}
			catch(Exception){}
			// Assigning Policy its current value runs its setter again. This happens even when the
			// paste failed, since failures above are swallowed.
			this.Policy = this._Policy;
		}

		private void AltC_Copy()
		{
			try
			{
				if(this.propertyListView1.SelectedLines.Count <= 0)
					return;
				this.TempRules.Clear();
				foreach(PropertyListViewElement element in this.propertyListView1.SelectedLines)
				{
					Rule copiedrule = element.Tag as Rule;
					// Each rule is rebuilt with Activator.CreateInstance of its own runtime type,
					// passing the rule as the single constructor argument, so the clipboard holds
					// new instances rather than the listed ones.
					this.TempRules.Add(Activator.CreateInstance(copiedrule.GetType(), new object[]{ copiedrule }));
				}
				byte[] bytes = XmlUtils.SaveConfigurationToByteArray(this.TempRules);
				// The XML bytes become a UTF-8 string for the system clipboard. AltV_Paste
				// reverses this with UTF8.GetBytes.
				Clipboard.SetDataObject(System.Text.Encoding.UTF8.GetString(bytes));
			}
			catch(Exception) {}
			// Outside the try, so TempRules is emptied even when serialization fails.
			this.TempRules.Clear();
		}
		/// <summary>
		/// Action ctrl-c.
		/// </summary>
		protected virtual void CtrlC_Copy()
		{
			// Copies to the in-process clipboard TypeCore.Instance.ClipBoardRule, replacing its
			// contents. An empty selection returns first and leaves the previous clipboard intact.
			// Copies are built with this panel's RType, which CtrlV_Paste checks before pasting.
			if(this.propertyListView1.SelectedLines.Count <= 0)
				return;
			TypeCore.Instance.ClipBoardRule.Clear();

			foreach(PropertyListViewElement element in this.propertyListView1.SelectedLines)
			{
				Rule copiedrule = element.Tag as Rule;
				TypeCore.Instance.ClipBoardRule.Add(Activator.CreateInstance(this.RType, new object[]{ copiedrule }));
			}
		}

		protected virtual void CtrlX_Copy()
		{
			// Copies first, then removes the selected rules silently, without a prompt, and
			// rebuilds. On a locked panel it acts as a plain copy.
			this.CtrlC_Copy();
			if(!this._Lock) {
				this.removeRules(this.propertyListView1, false, true);
				this.DisplayRules();
			}
		}

		private void AddingRules(ICollection rules)
		{
			if(!_EnabledCopyPaste)
				return;
			// Both stay -1 without a selection, which makes every rule append. With a selection
			// they take the rank and list index of the first selected line.
			int rank = -1;
			int index = -1;
			if(this.propertyListView1.SelectedLines.Count>0)
			{
				rank = ((Rule)this.propertyListView1.SelectedLines[0].Tag).Rank;
				index = this.propertyListView1.SelectedIndex;
			}
			foreach(Rule rule in rules)
			{
				// Rid is reset on the source rule before the new rule is constructed from it.
				rule.Rid = 0;
				// The target is the panel's group, else the first group. With neither, the rule is
				// skipped.
				RuleGroup ruleGroup = this._RuleGroup;
				if (ruleGroup == null && this.Groups.Count > 0) 
					ruleGroup = this.Groups[0];
				if (ruleGroup != null) 
				{
					Rule newrule = (Rule)Activator.CreateInstance(this.RType, new object[]{ rule }); 
					// The copy is renamed through Rules.NewValidName before insertion, the same
					// call the import paths use to resolve a duplicate name.
					string temp = this.Rules.NewValidName(newrule.rulename);
					newrule.rulename = temp;
					newrule.ParentRuleGroup = ruleGroup;
					// rank++ keeps pasted rules in clipboard order. With the first selected rule
					// at rank 4, two pasted rules are inserted at 4 and 5.
					if(rank >= 0)
						this.Rules.Insert(rank++, newrule);
					else
						this.Rules.Add(newrule);
				}
			}
			// After renumbering and rebuilding, the selection is restored to the list index the
			// first selected line had.
			this.Rules.SortRank();
			this.DisplayRules();
			if(index>=0)
				this.propertyListView1.SetSelection(index);
		}

		protected void AltV_Paste() 
		{
			if(this._Lock)
				return;
			this.TempRules.Clear();
			string cliparea = string.Empty;
			
			// Only text data is accepted; anything else returns without change. The text is turned
			// back into UTF-8 bytes and parsed as XML rule configuration, the reverse of
			// AltC_Copy.
			IDataObject iData = Clipboard.GetDataObject();
			if (iData.GetDataPresent(DataFormats.Text)) {
				cliparea = (string)iData.GetData(DataFormats.Text);
			} else {
				return;
			}
			XmlUtils.LoadConfiguration(this.TempRules, System.Text.Encoding.UTF8.GetBytes(cliparea));
			
			if(this.TempRules.Count>0)
				this.AddingRules(this.TempRules);
		}
		/// <summary>
		/// Action ctrl-v.
		/// </summary>
		protected virtual void CtrlV_Paste()
		{
			if(this._Lock)
				return;
			// Pastes only when the shared clipboard holds rules whose first entry has exactly this
			// panel's RType. Rules copied from a panel with another rule type are ignored.
			if(TypeCore.Instance.ClipBoardRule != null && 
				TypeCore.Instance.ClipBoardRule.Count > 0
				&&TypeCore.Instance.ClipBoardRule[0].GetType()==this.RType)
			{
				this.AddingRules(TypeCore.Instance.ClipBoardRule);
			}
		}
		#endregion copypaste
		//others
		protected String GetOrphenName(String pattern, RuleGroupCollection groups)
		{
			// Returns the pattern followed by the smallest non-negative number that no group uses
			// as its name. With groups "group 0" and "group 1", the pattern "group " yields "group
			// 2". Names are compared with ==, so matching is exact and case-sensitive.
			int i = 0;
			bool found = false;
			while(!found)
			{
				found = true;
				String name = pattern + i;
				foreach(RuleGroup element in groups)
				{
					if(name == element.Name)
					{
						found = false;
						break;
					}
				}
				if(found)
					return name;
				found = false;
				i++;
			}
			return null;
		}
		#region abstract functions
		/// <summary>
		/// Creates a group with the next free generated name and a localized description, adds it
		/// to Groups and returns it. Returns null when there is no group collection. PasteGroup and
		/// DoThreaded rename the result afterwards.
		/// </summary>
		public RuleGroup AddGroup() {
			const String ORPHAN_GROUP_NAME = "group ";
			RuleGroupCollection groups = this.Groups;
			if(groups == null)
				return null;
			string groupname = GetOrphenName(ORPHAN_GROUP_NAME, groups);
			if(groupname == null)
				return null;
			RuleGroup group = new RuleGroup(groupname, Messages.GetString("Description"));
			groups.Add(group);
			return group;
		}
        /// <summary>
        /// Returns false for a null group or a null collection. Otherwise it removes the group from
        /// Groups, also passes it to Rules.Remove, and returns true.
        /// </summary>
        public virtual bool RemoveGroup(RuleGroup group)
        {
            if (group == null)
                return false;
            RuleGroupCollection groups = this.Groups;
            if (groups == null)
                return false;
            this.Groups.Remove(group);
            this.Rules.Remove(group);
            return true;
        }
		#endregion abstract functions
		#region Designer stuff
		/// <summary>
		/// Builds the controls, menus and toolbar and wires their events. The English texts set
		/// here are overwritten by DalsavioLoadComponent.
		/// </summary>
		private void InitializeComponent()
		{
            this.searchMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemSearchAll = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemSearchRegExp = new System.Windows.Forms.MenuItem();
            this.fillPanel = new System.Windows.Forms.Panel();
            this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
            this.contextMenuCopyPaste = new System.Windows.Forms.ContextMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItemSep2 = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.topPanel = new System.Windows.Forms.Panel();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
            this.menuItemAddRule = new System.Windows.Forms.MenuItem();
            this.menuItemAddRuleFromFile = new System.Windows.Forms.MenuItem();
            this.menuItemAddGroupFromFile = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuRemove = new System.Windows.Forms.ContextMenu();
            this.menuItemRemoveSelected = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveAll = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuSave = new System.Windows.Forms.ContextMenu();
            this.menuItemSaveSelected = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonAutoSort = new DalsaVio._Controls.ToolBarExButton();
            this._searchPanel = new System.Windows.Forms.Panel();
            this._searchBox = new DalsaVio._Controls.TextBoxSearch();
            this.fillPanel.SuspendLayout();
            this.propertyListView1.BeginInit();
            this.topPanel.SuspendLayout();
            this._searchPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchMenu
            // 
            this.searchMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemSearchAll,
			this.menuItem1,
			this.menuItemSearchRegExp});
            // 
            // menuItemSearchAll
            // 
            this.menuItemSearchAll.Index = 0;
            this.menuItemSearchAll.RadioCheck = true;
            this.menuItemSearchAll.Checked = true;
            this.menuItemSearchAll.Text = "All";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // menuItemSearchRegExp
            // 
            this.menuItemSearchRegExp.Index = 2;
            this.menuItemSearchRegExp.Text = "Use regular expression";
            // 
            // fillPanel
            // 
            this.fillPanel.Controls.Add(this.propertyListView1);
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.Location = new System.Drawing.Point(3, 23);
            this.fillPanel.Name = "fillPanel";
            this.fillPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.fillPanel.Size = new System.Drawing.Size(762, 366);
            this.fillPanel.TabIndex = 0;
            // 
            // propertyListView1
            // 
            this.propertyListView1.AutoScroll = true;
			this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.propertyListView1.ClickableHeader = true;
            this.propertyListView1.ContextMenu = this.contextMenuCopyPaste;
            this.propertyListView1.ContextMenuLine = this.contextMenuCopyPaste;
            this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView1.ImageList = this.staticImageList1;
            this.propertyListView1.Location = new System.Drawing.Point(0, 3);
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(762, 363);
            this.propertyListView1.TabIndex = 0;
            this.propertyListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListView1_KeyDown);
            this.propertyListView1.SelectedIndexChanged += new System.EventHandler(this.propertyListView1_SelectedIndexChanged);
            this.propertyListView1.Refreshed += new System.EventHandler(this.propertyListView1_Refreshed);
            // 
            // contextMenuCopyPaste
            // 
            this.contextMenuCopyPaste.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemAdd,
			this.menuItemSep1,
			this.menuItemCut,
			this.menuItemCopy,
			this.menuItemPaste,
			this.menuItemSep2,
			this.menuItemDelete});
			this.contextMenuCopyPaste.Popup += new System.EventHandler(this.contextMenuCopyPaste_Popup);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 0;
            this.menuItemAdd.Text = "&Add";
            this.menuItemAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // menuItemSep1
            // 
            this.menuItemSep1.Index = 1;
            this.menuItemSep1.Text = "-";
            // 
            // menuItemCut
            // 
            this.menuItemCut.Index = 2;
            this.menuItemCut.Text = "&Cut";
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 3;
            this.menuItemCopy.Text = "C&opy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Index = 4;
            this.menuItemPaste.Text = "&Paste";
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuItemSep2
            // 
            this.menuItemSep2.Index = 5;
            this.menuItemSep2.Text = "-";
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 6;
            this.menuItemDelete.Text = "&Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.Transparent;
            this.topPanel.Controls.Add(this.toolBarEx1);
            this.topPanel.Controls.Add(this._searchPanel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(3, 3);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(762, 20);
            this.topPanel.TabIndex = 2;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
			this.toolBarExButtonAdd,
			this.toolBarExButtonRemove,
			this.toolBarExButtonSave,
            this.toolBarExButtonFillUp,
			this.toolBarExButtonUp,
			this.toolBarExButtonDown,
			this.toolBarExButtonFillDown,
			this.toolBarExButtonAutoSort});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(507, 20);
            this.toolBarEx1.TabIndex = 1;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.toolBarExButtonAdd.ContextMenu = this.contextMenuAdd;
            this.toolBarExButtonAdd.ImageIndex = 21;
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            this.toolBarExButtonAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // contextMenuAdd
            // 
            this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemAddRule,
			this.menuItemAddRuleFromFile,
			this.menuItemAddGroupFromFile});
            // 
            // menuItemAddRule
            // 
            this.menuItemAddRule.Index = 0;
            this.menuItemAddRule.Text = "&Add Rule";
            this.menuItemAddRule.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // menuItemAddRuleFromFile
            // 
            this.menuItemAddRuleFromFile.Index = 1;
            this.menuItemAddRuleFromFile.Text = "Add &Rule From File ...";
            this.menuItemAddRuleFromFile.Click += new System.EventHandler(this.toolBarExButtonAddRuleFromFile_Click);
            // 
            // menuItemAddGroupFromFile
            // 
            this.menuItemAddGroupFromFile.Index = 2;
            this.menuItemAddGroupFromFile.Text = "Add &Group From File ...";
            this.menuItemAddGroupFromFile.Click += new System.EventHandler(this.menuItemAddGroupFromFile_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(28, 0, 17, 19);
            this.toolBarExButtonRemove.ContextMenu = this.contextMenuRemove;
            this.toolBarExButtonRemove.ImageIndex = 22;
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // contextMenuRemove
            // 
            this.contextMenuRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemRemoveSelected,
			this.menuItemRemoveAll});
            // 
            // menuItemRemoveSelected
            // 
            this.menuItemRemoveSelected.Index = 0;
            this.menuItemRemoveSelected.Text = "Remove &Selected";
            this.menuItemRemoveSelected.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // menuItemRemoveAll
            // 
            this.menuItemRemoveAll.Index = 1;
            this.menuItemRemoveAll.Text = "Remove &All";
            this.menuItemRemoveAll.Click += new System.EventHandler(this.toolBarExButtonRemoveAll_Click);
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(56, 0, 17, 19);
            this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
            this.toolBarExButtonSave.ImageIndex = 24;
            this.toolBarExButtonSave.Parent = this.toolBarEx1;
            this.toolBarExButtonSave.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // contextMenuSave
            // 
            this.contextMenuSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemSaveSelected,
			this.menuItemSaveAll});
            // 
            // menuItemSaveSelected
            // 
            this.menuItemSaveSelected.Index = 0;
            this.menuItemSaveSelected.Text = "Save &Selected ...";
            this.menuItemSaveSelected.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // menuItemSaveAll
            // 
            this.menuItemSaveAll.Index = 1;
            this.menuItemSaveAll.Text = "Save &All ...";
            this.menuItemSaveAll.Click += new System.EventHandler(this.toolBarExButtonSaveAll_Click);
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(84, 0, 17, 19);
            this.toolBarExButtonFillUp.ImageIndex = 220;
            this.toolBarExButtonFillUp.Parent = this.toolBarEx1;
            this.toolBarExButtonFillUp.Click += new System.EventHandler(this.toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Bounds = new System.Drawing.Rectangle(103, 0, 17, 19);
            this.toolBarExButtonUp.ImageIndex = 25;
            this.toolBarExButtonUp.Parent = this.toolBarEx1;
            this.toolBarExButtonUp.Click += new System.EventHandler(this.toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(122, 0, 17, 19);
            this.toolBarExButtonDown.ImageIndex = 26;
            this.toolBarExButtonDown.Parent = this.toolBarEx1;
            this.toolBarExButtonDown.Click += new System.EventHandler(this.toolBarExButtonDown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(141, 0, 17, 19);
            this.toolBarExButtonFillDown.ImageIndex = 221;
            this.toolBarExButtonFillDown.Parent = this.toolBarEx1;
            this.toolBarExButtonFillDown.Click += new System.EventHandler(this.toolBarExButtonFillDown_Click);
            // 
            // toolBarExButtonAutoSort
            // 
            this.toolBarExButtonAutoSort.Bounds = new System.Drawing.Rectangle(124, 1, 17, 17);
            this.toolBarExButtonAutoSort.ImageIndex = 208;
            this.toolBarExButtonAutoSort.Parent = this.toolBarEx1;
            this.toolBarExButtonAutoSort.Visible = false;
            this.toolBarExButtonAutoSort.Click += new System.EventHandler(this.toolBarExButtonAutoSort_Click);
            // 
            // _searchPanel
            // 
            this._searchPanel.BackColor = System.Drawing.Color.Transparent;
            this._searchPanel.Controls.Add(this._searchBox);
            this._searchPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._searchPanel.Location = new System.Drawing.Point(507, 0);
            this._searchPanel.Name = "_searchPanel";
            this._searchPanel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._searchPanel.Size = new System.Drawing.Size(255, 20);
            this._searchPanel.TabIndex = 3;
            // 
            // _searchBox
            // 
            this._searchBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._searchBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._searchBox.Location = new System.Drawing.Point(3, 0);
            this._searchBox.MenuSearch = this.searchMenu;
            this._searchBox.Name = "_searchBox";
            this._searchBox.Size = new System.Drawing.Size(252, 20);
            this._searchBox.TabIndex = 3;
            this._searchBox.TextChanged += new System.EventHandler(this._searchBox_TextChanged);
            // 
            // RulePanel
            // 
            this.Controls.Add(this.fillPanel);
            this.Controls.Add(this.topPanel);
            this.Name = "RulePanel";
            this.Size = new System.Drawing.Size(768, 392);
            this.Load += new System.EventHandler(this.RulePanel_Load);
            this.fillPanel.ResumeLayout(false);
            this.propertyListView1.EndInit();
            this.topPanel.ResumeLayout(false);
            this._searchPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#region dalsavioLoadComponent
		/// <summary>
		/// Sets the top panel font and replaces menu and search texts with localized strings from
		/// Messages.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this.topPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.menuItemAddRule.Text = Messages.GetString("__g_m_addrule__");
			this.menuItemAddRuleFromFile.Text = Messages.GetString("__g_m_addrulefrom__");
			this.menuItemAddGroupFromFile.Text = Messages.GetString("__g_m_addgrouprulefrom__");
			this.menuItemRemoveSelected.Text = Messages.GetString("__g_m_removesselected__");
			this.menuItemRemoveAll.Text = Messages.GetString("__g_m_removeall__");
			this.menuItemSaveSelected.Text = Messages.GetString("__g_m_saveselected__");
			this.menuItemSaveAll.Text = Messages.GetString("__g_m_saveall__");

			this.menuItemAdd.Text = Messages.GetString("__g_m_add__");
			this.menuItemCut.Text = Messages.GetString("__g_m_cut__");
			this.menuItemCopy.Text = Messages.GetString("__g_m_copy__");
			this.menuItemPaste.Text = Messages.GetString("__g_m_paste__");
			this.menuItemDelete.Text = Messages.GetString("__g_m_delete__");
			this._searchBox.DefaultMessage = Messages.GetString("__g_label_all__");
			this.menuItemSearchAll.Text = Messages.GetString("__g_label_all__");
			this.menuItemSearchRegExp.Text = Messages.GetString("__g_m_useregexp__");
		}
		#endregion dalsavioLoadComponent
		#endregion
        /// <summary>
        /// When false, AddingRules does nothing and the Copy, Cut and Paste context items stay
        /// disabled.
        /// </summary>
        protected bool _EnabledCopyPaste = true;
		public RulePanel()
		{
			// InitializeComponent must come first, because the localization step writes to the
			// controls it creates.
			this.InitializeComponent();
			this.DalsavioLoadComponent();	
		}

		#region Utility
		/// <summary>
		/// Each node gets its own bitmap appended to images, so its image index is the list count
		/// before the append: with 3 images, the node uses index 3, where the new bitmap lands.
		/// Nodes tagged with a RuleGroup take that group's state color. Returns null on null
		/// arguments or on any exception, which is also shown through the logger.
		/// </summary>
		public static TreeNode AddNode(IList collection, IList images, String label, int imageindex, object tag, ContextMenu menu)
		{
			try {
				if(collection == null || label == null || images == null)
					return null;
				TreeNodeEx node = new TreeNodeEx(label, images.Count, images.Count, menu);
				Bitmap bitmap = Drawing._Images[imageindex].Bitmap;
				images.Add(bitmap);
				node.Tag = tag;
                collection.Add(node);
				if(tag is RuleGroup)
					node.ForeColor = ((RuleGroup)tag).GetStateColor();
				return node;
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
			return null;
		}

		/// <summary>
		/// Looks the label up through Messages before creating the node, and tags the node with the
		/// panel object.
		/// </summary>
		public static TreeNode LoadPanel(String label, int imageindex, object panel, ContextMenu menu, IList nodes, IList images)
		{
			if(label == null || nodes == null || panel == null || images == null)
				return null;
			return RulePanel.AddNode(nodes, images, Messages.GetString(label), imageindex, panel, menu);
		}

		/// <summary>
		/// Sorts the given collection in place before adding one node per group, so the tree lists
		/// groups in sorted order and the caller's collection stays sorted.
		/// </summary>
		public static void LoadRuleGroups(TreeNodeCollection nodes, IList images, RuleGroupCollection rulegroups, ContextMenu menu)
		{
			if(nodes == null || rulegroups == null || images == null)
				return; 
			rulegroups.Sort();
			foreach(RuleGroup rulegroup in rulegroups) 
				RulePanel.AddNode(nodes, images, rulegroup.Name, 194, rulegroup, menu);
		}

		/// <summary>
		/// Adds the groups under the children of an existing node.
		/// </summary>
		public static void LoadRuleGroups(TreeNode node, IList images, RuleGroupCollection rulegroups, ContextMenu menu)
		{
			if(node == null || node.Nodes == null || rulegroups == null || images == null)
				return;
			RulePanel.LoadRuleGroups(node.Nodes, images, rulegroups, menu);
		}
		#endregion Utility
		#region Events
		/// <summary>
		/// Selection changes reuse the Refreshed handler to update button states.
		/// </summary>
		private void propertyListView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.propertyListView1_Refreshed(sender, e);
		}

		/// <summary>
		/// Button states follow the line and selection counts. Remove and Save need one line, the
		/// Selected menu items need a selection, and Up and Down need a selection among two or more
		/// lines. Fill Up and Fill Down need a selection among three or more, and Auto Sort needs
		/// two lines. With 2 lines and one selected, Up and Down are on and the fill buttons off.
		/// Nothing changes while the list is locked.
		/// </summary>
		private void propertyListView1_Refreshed(object sender, System.EventArgs e) 
		{
			if(this.propertyListView1.Locked)
				return;
			bool flag = this.propertyListView1.SelectedLines.Count > 0 ? true : false;
			this.menuItemRemoveSelected.Enabled = flag;
			this.menuItemSaveSelected.Enabled = flag;
			flag = this.propertyListView1.Lines.Count > 1 && flag ? true : false;
			this.toolBarExButtonUp.Enabled = flag;
			this.toolBarExButtonDown.Enabled = flag;
			flag = this.propertyListView1.Lines.Count > 2 && flag ? true : false;
			this.toolBarExButtonFillUp.Enabled = flag;
			this.toolBarExButtonFillDown.Enabled = flag;
			flag = this.propertyListView1.Lines.Count > 1 ? true : false;
			this.toolBarExButtonAutoSort.Enabled = flag;
			flag = this.propertyListView1.Lines.Count > 0 ? true : false;
			this.toolBarExButtonRemove.Enabled = flag;
			this.toolBarExButtonSave.Enabled = flag;
		}
		#endregion Events

		private void RulePanel_Load(object sender, System.EventArgs e)
		{
			// Turns off line coloration before the list sets up its colors.
			this.propertyListView1.LineColoration = ListViewColoration.None;
			this.propertyListView1.SetupColors();
		}
		/// <summary>
		/// Static timing helper that writes nested start and stop markers to Trace. A name can run
		/// only once at a time: a second Start for a running name and a Stop for an unknown name
		/// are ignored.
		/// </summary>
		public sealed class Profiler 
		{
			/// <summary>
			/// Maps a running name to its start time. Stop sets the entry back to null so the name
			/// can start again.
			/// </summary>
			private static Hashtable _records = new Hashtable();
			/// <summary>
			/// Grows by two dashes per Start and shrinks by two per Stop, so nested timings print
			/// indented.
			/// </summary>
			private static string	 _indent = String.Empty;
			private Profiler(){}
			public static void Start(string name)
			{
				if(_records[name] != null)
					return;
				_indent += "--";
				_records[name] = DateTime.Now;
				Trace.WriteLine( String.Format("{0} {1} : ", _indent, name), "[:::CONSOLE:::]" );
			}
			public static void Stop(string name)
			{
				if(_records[name] == null)
					return;
				// Elapsed time is written in TimeSpan ticks of 100 nanoseconds each.
				Trace.WriteLine( String.Format("{0} {1} : {2}", _indent, name, (DateTime.Now-(DateTime)_records[name]).Ticks), "[:::CONSOLE:::]" );
				_records[name] = null;
			
				_indent = _indent.Substring(2);
			}
		}

		#region UI_Action
		#region ToolBarButtonHandlers
        protected void toolBarExButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The list is rebuilt here only if AddRule throws; on success AddRule updates the
                // list itself.
                this.AddRule();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
                this.DisplayRules();
            }
        }

		/// <summary>
		/// Add a new rule from xml file(s).
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event.</param>
        protected void toolBarExButtonAddRuleFromFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the group flag before the import so DoThreaded puts every rule into a
                // single group.
                this._importGroup = false;
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Multiselect = true;
                    dialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "sr*");
                    if (dialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        // WaitDialogV2 is given DoThreaded and the chosen file names. The list is
                        // rebuilt once the dialog block ends.
                        using (WaitDialogV2<string[]> waitDialog = new WaitDialogV2<string[]>("Sending Action", this.DoThreaded, dialog.FileNames, StaticImageList.eAnimations.LOAD))
                        {
                            waitDialog.ShowWaitDialog(this);
                        }
                    }
                }
                this.DisplayRules();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }
        private void menuItemAddGroupFromFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Sets the group flag so DoThreaded files imported rules into groups by name.
                this._importGroup = true;
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Multiselect = true;
                    dialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "sr*");
                    if (dialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        using (WaitDialogV2<string[]> waitDialog = new WaitDialogV2<string[]>("Sending Action", this.DoThreaded, dialog.FileNames, StaticImageList.eAnimations.LOAD))
                        {
                            waitDialog.ShowWaitDialog(this);
                        }
                    }
                }
                // Reassigns the parent's Policy to itself so its setter runs again now that groups
                // may have been added.
                if(this._wParent != null)
                    this._wParent.Policy = this._wParent.Policy;
                this.DisplayRules();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }
        /// <summary>
        /// Remove selected elements.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event.</param>
        protected void toolBarExButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes the selected rules after confirmation. The list is rebuilt even when
                // removal throws.
                this.removeRules(this.propertyListView1, false, false);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
            this.DisplayRules();
        }
        protected void toolBarExButtonRemoveAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as removing the selection, but applied to every displayed line.
                this.removeRules(this.propertyListView1, true, false);
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
            this.DisplayRules();
        }
        /// <summary>
        /// Export selected rules.
        /// </summary>
        protected void toolBarExButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a selection nothing is saved and no dialog opens.
                if (this.propertyListView1.SelectedLines.Count <= 0)
                    return;
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "srxml");
                    if (dialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        this.TempRules.Clear();
                        foreach (PropertyListViewElement element in this.propertyListView1.SelectedLines)
                            if (element != null)
                                this.TempRules.Add(element.Tag);
                        // Writes the selected rules as XML, then points each saved rule's
                        // ParentCollection at the panel's Rules, empties TempRules and renumbers
                        // ranks.
                        XmlUtils.SaveConfiguration(this.TempRules, dialog.FileName);
                        foreach (Rule rule in this.TempRules)
                            rule.ParentCollection = this.Rules;
                        this.TempRules.Clear();
                        this.Rules.SortRank();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }

        protected void toolBarExButtonSaveAll_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "srxml");
                    if (dialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        this.TempRules.Clear();
                        // Saves the rules behind every displayed line, so a group or search filter
                        // limits what is written.
                        foreach (PropertyListViewElement element in this.propertyListView1.Lines)
                            if (element != null)
                                this.TempRules.Add(element.Tag);
                        XmlUtils.SaveConfiguration(this.TempRules, dialog.FileName);
                        foreach (Rule rule in this.TempRules)
                            rule.ParentCollection = this.Rules;
                        this.TempRules.Clear();
                        this.Rules.SortRank();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }
        /// <summary>
        /// Action Move Up.
        /// </summary>
        protected void toolBarExButtonUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.MoveUp();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }

        protected void toolBarExButtonDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.MoveDown();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }
        private void toolBarExButtonAutoSort_Click(object sender, EventArgs e)
        {
            try
            {
                // Sorts within the current group, which is null when all rules are shown, then
                // renumbers ranks and rebuilds.
                this.Rules.Sort(this._RuleGroup);
                this.Rules.SortRank();
                this.DisplayRules();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }
        private void toolBarExButtonFillUp_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.FillUp();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }

        private void toolBarExButtonFillDown_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.FillDown();
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
            }
        }
		#endregion ToolBarButtonHandlers
        #region MinimalToolBarmode
        /// <summary>
        /// With disabled true, hides the five reordering buttons and leaves Add, Remove and Save
        /// visible.
        /// </summary>
        protected void disabledSwitchRuleToolBarButton(bool disabled) {
            this.toolBarExButtonAutoSort.Visible = !disabled;
            this.toolBarExButtonFillDown.Visible = !disabled;
            this.toolBarExButtonFillUp.Visible = !disabled;
            this.toolBarExButtonDown.Visible = !disabled;
            this.toolBarExButtonUp.Visible = !disabled;
        }
        #endregion MinimalToolBarmode
		#region UI_Action_Show
		/// <summary>
		/// Remove rules.
		/// </summary>
		/// <param name="pl">List view of rules.</param>
		/// <param name="All">All elements or selected only.</param>
		/// <param name="silent">Silent mode.</param>
		protected void removeRules(PropertyListView pl, bool All, bool silent) 
		{
			try 
			{
                ListViewLineCollectionEx lines;

				// All takes every displayed line, otherwise only the selection. An empty choice
				// returns before any prompt. Unless silent, the user must answer Yes.
				if(All) 
					lines = pl.Lines;
				else 
					lines = pl.SelectedLines;
                if (lines.Count <= 0)
                        return;
				if (!silent) 
					if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
                        return;
				foreach(PropertyListViewElement element in lines) 
				{
					try 
					{
						// Each rule is removed from its own ParentCollection and from Rules. A
						// failure on one rule is reported and the rest are still removed.
						Rule rule = element.Tag as Rule;
						if(rule.ParentCollection != null)
							rule.ParentCollection.Remove(rule);
						if(Rules != null)
                            Rules.Remove(rule);
					}
					catch(Exception exception) { 
						Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
					}
				}
				// Ranks are renumbered once after all removals.
				Rules.SortRank();
			}
			catch(Exception exception) {
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		private void FillUp()
		{
			try
			{
				int max = 0;
				foreach(PropertyListViewElement selected in this.propertyListView1.SelectedLines) 
				{
					for(int i=0;i<this.propertyListView1.Lines.Count;i++)
						if(selected.Tag.Equals(this.propertyListView1.Lines[i].Tag))
						{
							for(int j=i;j>max;j--)
								this.SwitchRules(j,j-1, true);
							max++;
							break;
						}
				}
				this.propertyListView1.RefreshList();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		private void FillDown()
		{
			try
			{
				int min = this.propertyListView1.Lines.Count-1;
				for(int s = this.propertyListView1.SelectedLines.Count-1; s >= 0; s--) 
				{
					PropertyListViewElement selected = this.propertyListView1.SelectedLines[s];
						for(int i=0;i<this.propertyListView1.Lines.Count;i++)
							if(selected.Tag.Equals(this.propertyListView1.Lines[i].Tag))
							{ 
								//switch
								for(int j=i;j<min;j++)
									this.SwitchRules(j+1, j, false);
								min--;
								break;
							}
				}
				this.propertyListView1.RefreshList();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		private void MoveUp()
		{
			try
			{
				// A selected rule swaps with the line above only when that line is unselected. A
				// selected block at the top therefore stays put, while a block lower down moves up
				// by one as a unit. Lines are found by comparing Tags, not by position.
				foreach(PropertyListViewElement selected in this.propertyListView1.SelectedLines) 
				{
					for(int i=0;i<this.propertyListView1.Lines.Count;i++)
						//switch if i-1 is not selected
						if(selected.Tag.Equals(this.propertyListView1.Lines[i].Tag)
							&& i>0 && !this.propertyListView1.Lines[i-1].Selected)
						{ 
							this.SwitchRules(i,i-1, true);
							break;
						}
				}
				this.propertyListView1.RefreshList();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		private void MoveDown()
		{
			try
			{
				// Walks the selection from last to first so the lowest selected rule makes room
				// first. A rule swaps with the line below only if that line is unselected.
				for(int s = this.propertyListView1.SelectedLines.Count-1; s >= 0; s--) 
				{
					PropertyListViewElement selected = this.propertyListView1.SelectedLines[s];
						for(int i=0;i<this.propertyListView1.Lines.Count;i++)
							//switch if i+1 is not selected
							if(selected.Tag.Equals(this.propertyListView1.Lines[i].Tag)
								&& i+1<this.propertyListView1.Lines.Count
								&& !this.propertyListView1.Lines[i+1].Selected)
							{ 
								this.SwitchRules(i+1, i, false);
								break;
							}
				}
				this.propertyListView1.RefreshList();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		/// <summary>
		/// Inner function of MoveUp and MoveDown.
		/// </summary>
		/// <param name="i1">Index 1.</param>
		/// <param name="i2">Index 2.</param>
		/// <param name="up">Action = up or down.</param>
		private void SwitchRules(int i1, int i2, bool up)
		{
			try
			{
				// Out-of-range indices make the swap a no-op.
				if(i1 < 0 || i1 >= this.propertyListView1.Lines.Count ||
                    i2 < 0 || i2 >= this.propertyListView1.Lines.Count)
					return;
				Rule ruleSrc= this.propertyListView1.Lines[i1].Tag as Rule;
				Rule ruleDest = this.propertyListView1.Lines[i2].Tag as Rule;
				
				// ruleSrc takes ruleDest's rank, and one is added to the rank of ruleDest and of
				// every rule ranked strictly between them. With src at 5, dest at 3 and a rule at
				// 4 that is not in this list, src becomes 3, dest 4 and that rule 5. For adjacent
				// ranks 4 and 3 the two simply trade.
				int srcRank = ruleSrc.Rank;
				int destRank = ruleDest.Rank;
				ruleSrc.Rank = ruleDest.Rank;
				foreach(Rule rule in this.Rules)
				{
					if(rule.Rank < srcRank && rule.Rank > destRank)
						rule.Rank = rule.Rank + 1;
				}
				ruleDest.Rank = ruleDest.Rank+1;
				// After the rank change, Rules is reordered by rank and the two list lines are
				// swapped in place, so the view matches without a full rebuild. The first item of
				// both lines then regenerates its text.
				this.Rules.SortByRank();
				ListViewLineEx temp = this.propertyListView1.Lines[i1];
				this.propertyListView1.Lines[i1] = this.propertyListView1.Lines[i2];
				this.propertyListView1.Lines[i2] = temp;
				
				this.propertyListView1.Lines[i1].Items[0].GenerateString();
				this.propertyListView1.Lines[i2].Items[0].GenerateString();
			}
			catch(Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}
		#endregion UI_Action_Show
		#endregion UI_Action

		#region UI_Threaded
		private void UpdateToolBarStatus()
		{
			// The whole toolbar is disabled while search text is present and enabled again when
			// the box is empty.
			if(String.IsNullOrEmpty(this._searchBox.Text))
				this.toolBarEx1.Enabled = true;
			else
				this.toolBarEx1.Enabled = false;
		}

		protected void DisplayRules()
		{
			// Builds the current search arguments from the box and menu, then rebuilds with them.
			TextBoxSearchArgs.eSearchOptions searchOption = this.menuItemSearchRegExp.Checked ? TextBoxSearchArgs.eSearchOptions.RegularExpression : TextBoxSearchArgs.eSearchOptions.NormalText;
			object searchfield = null;
			foreach (MenuItem m in this.searchMenu.MenuItems) 
			{
				if (m.RadioCheck && m.Checked) 
				{ 
					searchfield = m.Tag;
					break;
				}
			}
			this.DisplayRules(new TextBoxSearchArgs(this._searchBox.Text, searchOption, searchfield));
		}

		protected void DisplayRules(TextBoxSearchArgs filter)
		{
			try
			{
				UpdateToolBarStatus();
				// With _forceAutoSort set, Rules is sorted before each rebuild.
				if(this._forceAutoSort)
					this.Rules.Sort();
				// Lines and selection are cleared before rebuilding, so any selection is lost.
				// AddRule and AddingRules restore one by index afterwards.
				this.propertyListView1.Lines.Clear();
                this.propertyListView1.SelectedLines.Clear();
                this.propertyListView1.BeginInit();
				// With no Rules the method returns early, but the finally block still calls
				// DisplaySettings.
				if(this.Rules == null)
					return;
				foreach (Rule rule in this.Rules)
				{
                    if (rule != null)
                    {
                        // Each rule is handed the list view and the filter. With a group set, only
                        // rules whose ParentRuleGroup is that same group object are passed.
                        if (this._RuleGroup == null)
                            rule.DisplayRule(this.propertyListView1, filter);
                        else if (rule.ParentRuleGroup == this._RuleGroup)
                            rule.DisplayRule(this.propertyListView1, filter);
                    }
				}
                this.propertyListView1.RefreshList();
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
			finally 
			{
				// DisplaySettings runs after every rebuild, including failed ones.
				this.DisplaySettings();
			}
		}

		/// <summary>
		/// Empty hook called at the end of each DisplayRules.
		/// </summary>
		protected virtual void DisplaySettings() 
		{
		}

		/// <summary>
		/// Empty hook called by AddRule on each new rule before the rule is added to Rules.
		/// </summary>
		protected virtual void BeforeAddingRule(Rule rule) 
		{
		}

		protected virtual void AddRule()
		{
			try 
			{
				// The new rule goes into the panel's group, else the first group. With neither, it
				// gets a null group.
				RuleGroup group = this._RuleGroup;
				if(_RuleGroup == null && this.Groups != null && this.Groups.Count > 0)
					group = this.Groups[0];
                string temp = this.Rules.NewValidName();
                // RType must have a constructor taking a name, a group and a string.
                Rule rule = (Rule)Activator.CreateInstance(this.RType, new object[]{ temp, group, "..."}); 
				this.BeforeAddingRule(rule);
				// Without a selection, the rule is appended, drawn on its own with an empty
				// filter, and selected as the last line. With a selection, it is inserted at the
				// rank of the first selected rule, ranks are renumbered, the list is rebuilt and
				// the selection goes back to that line's former index.
				if(this.propertyListView1.SelectedLines.Count <= 0)
				{
					this.Rules.Add(rule);
                    rule.DisplayRule(this.propertyListView1, new TextBoxSearchArgs(String.Empty, TextBoxSearchArgs.eSearchOptions.NormalText, null));
                    this.propertyListView1.RefreshList();
					this.propertyListView1.SetSelection(this.propertyListView1.Lines.Count-1);
				}
				else
				{
					int rank = ((Rule)this.propertyListView1.SelectedLines[0].Tag).Rank;
					int index = this.propertyListView1.SelectedIndex;
					this.Rules.Insert(rank, rule);
					this.Rules.SortRank();
					this.DisplayRules();
					this.propertyListView1.SetSelection(index);
				}
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}

		protected void DoThreaded(IWin32Window sender, string[] filenames)
		{
			try
			{
				// Reads the _importGroup flag set by the caller. The starting group is the panel's
				// group, else the first group. Without automatic grouping, every imported rule
				// goes into that one group.
				Boolean automaticGroup = this._importGroup;
				this.TempRules.Clear();
				RuleGroup currentgroup = this._RuleGroup;
				if(currentgroup == null)
				{
					currentgroup = this.Groups[0];
				}
				DialogResult result;
				foreach (string filename in filenames)
				{
					// TempRules is cleared for each file, so only the rules of the current file
					// are processed.
					this.TempRules.Clear();
					// Each file is parsed as XML rule configuration. Its rules keep their names,
					// and each gets Rid zero below.
					XmlUtils.LoadConfiguration(this.TempRules, filename);
					foreach(Rule rule in this.TempRules)
					{
						if (rule != null) 
						{
							rule.Rid =0 ;
							if(automaticGroup) 
							{
								// In group mode the group is looked up by each rule's _GroupName.
								// A missing group is created through AddGroup and renamed to that
								// name.
								currentgroup = this.Groups[rule._GroupName];
								if(currentgroup == null) 
								{
									currentgroup = this.AddGroup();
									currentgroup.Name = rule._GroupName;
								}
							}
							rule.ParentRuleGroup = currentgroup;
							// Name clashes are handled as in PasteGroup: Yes replaces, No renames
							// and adds, Cancel skips. A failure while resolving reports the rule
							// as not imported.
							try 
							{
								this.Rules.Add(rule);
							} 
							catch (Exception) 
							{
								try 
								{
									result = MessageBoxes.ShowQuestionYesNoCancel(this, String.Format(Messages.GetString("Rule {0} already exists.\r\n\r\nYes: Replace rule\r\nNo : Duplicate rule\r\nElse Cancel"), rule.rulename));
									if(result == DialogResult.Yes) {
										this.Rules.Remove(this.Rules.getRule(rule.rulename));
										this.Rules.Add(rule);
									}
									if(result == DialogResult.No) {
										rule.rulename = this.Rules.NewValidName(rule.rulename);
										this.Rules.Add(rule);
									}
								}
								catch(Exception){
									MessageBoxes.ShowErrorOK(this, String.Format(Messages.GetString("Rule import failed : {0}"), rule.rulename));
								}
							}
						}
					}
				}
				// Logged once after all files. A failure above stops the remaining files and is
				// shown instead.
				Logger.Instance.LogUserMessage(Messages.FormatString(Messages.GetString("Data Import completed")), eMessageSeverity.INFO);
			}
			catch(Exception exception) { 
				Logger.Instance.ShowException(exception, Logger.eLogMode.NOTIFY);
			}
		}
		#endregion UI_Threaded
	}
}
