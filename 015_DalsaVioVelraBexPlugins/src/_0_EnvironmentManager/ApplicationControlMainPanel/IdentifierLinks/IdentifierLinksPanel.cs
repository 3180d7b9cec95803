/*
 * A WinForms user control lists application identifiers and lets the user link them to, or unlink
 * them from, the application control rules passed in through Object. RefreshList raises
 * RequestAvailableIdentifiersList so subscribers can fill the available list, sorts it, and hands
 * it to DisplayIdentifiers, which rebuilds the list view. Applied links whose identifier is
 * missing from the available list appear as orphan lines, and the other lines are filtered by
 * display mode and search text. Double-click, Return, Space or the context menu call
 * LinkSelectedIdentifiers, which uses MustLink to choose between adding and removing links on
 * every rule, then raises ValueChanged and refreshes. The linking and context-menu paths read
 * applicationRules directly, so Object has to be set before they run.
 */
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks
{
	public class IdentifierLinksPanel : SkyUserControl, IBrowsableListView
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu identifierContextMenu;
		private ListViewColumnEx lvcName;
		private ListViewEx lvIdentifiers;
		private System.Windows.Forms.Panel plToolbar;
		private ToolBarEx tbProperties;
		private TextBoxSearch tbSearch;
		private ListViewColumnEx lvcApplied;
		private ToolBarExButton tbtDisplay;
		private System.Windows.Forms.ContextMenuStrip cmDisplay;
		private System.Windows.Forms.ToolStripMenuItem miAll;
		private System.Windows.Forms.ToolStripMenuItem miApplied;
		private System.Windows.Forms.ToolStripMenuItem miNotApplied;
		private ToolBarExButton tbtRefresh;
		private ListViewColumnEx lvcDescription;
		private System.Windows.Forms.MenuItem menuItemSelect;
		private System.Windows.Forms.MenuItem menuItemToggle;
		private System.Windows.Forms.Panel searchPanel;

		/// <summary>
		/// Raised by RefreshList with a reference to _AvailableIdentifiers, so handlers can fill or
		/// replace the list before it is sorted and shown.
		/// </summary>
		private event RequestAvailableIdentifiersListEventHandler _requestAvailableIdentifiersList;
		public event RequestAvailableIdentifiersListEventHandler RequestAvailableIdentifiersList
		{
			add { _requestAvailableIdentifiersList += value; }
			remove { _requestAvailableIdentifiersList -= value; }
		}

		/// <summary>
		/// Raised from CanAddLink for each candidate link; a handler that sets CancelAdd keeps that
		/// link off the rule.
		/// </summary>
		private event IdentifierLinkBeforeAddEventHandler _BeforeAddLink;
		public event IdentifierLinkBeforeAddEventHandler BeforeAddLink
		{
			add { _BeforeAddLink += value; }
			remove { _BeforeAddLink -= value; }
		}

		/// <summary>
		/// Raised once after each link or unlink pass, before the list is refreshed.
		/// </summary>
		private event System.EventHandler _ValueChanged;
		public event System.EventHandler ValueChanged
		{
			add { _ValueChanged += value; }
			remove { _ValueChanged -= value; }
		}

		/// <summary>
		/// The display filter picked from the cmDisplay menu; it decides which lines
		/// DisplayIdentifiers keeps.
		/// </summary>
		private enum EDisplayedValues
		{
			All,
			Applied,
			NotApplied
		}
		private EDisplayedValues _displayedValues = EDisplayedValues.All;

		/// <summary>
		/// Returns the tag of the first selected line. Orphan lines are tagged with an
		/// ApplicationIdentifierLink, so selecting one yields null here.
		/// </summary>
		public SKApplicationIdentifier SelectedIdentifier
		{
			get
			{
				if (null != lvIdentifiers	&&
					lvIdentifiers.HasSelection()
					)
				{
					return lvIdentifiers.SelectedLines[0].Tag as SKApplicationIdentifier;
				}

				return null;
			}
		}

		/// <summary>
		/// The rules being edited, assigned only by the Object setter; while it is null
		/// DisplayIdentifiers leaves the list empty.
		/// </summary>
		List<ApplicationControlRule> applicationRules;
		/// <summary>
		/// Filled by RequestAvailableIdentifiersList handlers; if no handler is attached, the
		/// previous contents are shown again.
		/// </summary>
		List<SKApplicationIdentifier> _AvailableIdentifiers = new List<SKApplicationIdentifier>();

		#region "Plugin Misc attributs"
		//////////////////////////////////////////////////////////////////////////
		[Browsable(false)]
		public new long Module { get; set; }
		//////////////////////////////////////////////////////////////////////////
		[Browsable(false)]
		public new object Object
		{
			// The cast accepts null but throws InvalidCastException for any other type than
			// List<ApplicationControlRule>.
			set { applicationRules = (List<ApplicationControlRule>)value;}
		}
		//////////////////////////////////////////////////////////////////////////
		[Browsable(false)]
		public new bool Locked
		{
			// Stored on the list view itself; while set, the edit handlers return early and new
			// cells are built with CanNotCheck.
			get { return lvIdentifiers.Locked; }
			set { lvIdentifiers.Locked = value; }
		}

		[Browsable(false)]
		public BrowsableAttributeHandler CanBrowseItem { get; set; }
		#endregion

		#region "Constructeur"
		public IdentifierLinksPanel()
		{
			InitializeComponent();

			DalsavioLoadComponent();
		}
		#endregion

		/// <summary>
		/// Replaces the designer placeholder texts with localized strings; the display button
		/// caption joins its label with the current mode's text, "All" at start.
		/// </summary>
		protected void DalsavioLoadComponent()
		{
			this.miAll.Text = Messages.GetString("all", true);
			this.miApplied.Text = Messages.GetString("__g_applied__", true);
			this.miNotApplied.Text = Messages.GetString("__g_not_applied__", true);
			this.lvcName.Text = Messages.GetString("name", true);
			this.lvcDescription.Text = Messages.GetString("__g_column_description__", true);
			this.tbtDisplay.Text = string.Format("{0} ({1})", Messages.GetString("__g_display_identifier__", true), miAll.Text);
			this.tbtRefresh.Text = Messages.GetString("__g_tbutton_refresh__", true);
			this.menuItemToggle.Text = Messages.GetString("__g_link_identifier__", true);
			this.menuItemSelect.Text = Messages.GetString("__g_m_gotoidentifier__", true);
			//	ColumnIndex
			lvIdentifiers.SortColumnIndex = lvcName.AbsoluteIndex;
		}

		/// <summary>
		/// Loads the identifier's entries from the database when needed and refuses any identifier
		/// with no entries, logging a warning. Otherwise the BeforeAddLink subscribers decide.
		/// </summary>
		bool CanAddLink(ApplicationIdentifierLink link, SKApplicationIdentifier identifier)
		{
			//	Ensure that the identifier is loaded
			if (!identifier.EntriesLoaded)
			{
				Services.ApplicationIdentifier.RefreshFromDatabase(identifier, true, true);
			}

			//	Cannot link empty identifier
			//	Should never happen if the available identifiers list has been correctly processed
			if (identifier.IdentifierEntries.Count == 0)
			{
				Logger.Instance.LogUserMessage(Messages.FormatString("__g_identifier_has_no_entries__", link.IdentifierName), eMessageSeverity.Warning);
				return false;
			}

			//	Return event results
			if(null != _BeforeAddLink)
			{
				// Every subscriber receives the same args object, so the CancelAdd value left
				// after the last handler runs decides the result.
				IdentifierLinkBeforeAddEventArg EventArgs = new IdentifierLinkBeforeAddEventArg(link.Guid, link.IdentifierName);
				_BeforeAddLink(this, EventArgs);
				return !EventArgs.CancelAdd;
			}

			return true;
		}

		/// <summary>
		/// Yields only lines tagged with an SKApplicationIdentifier, which skips orphan lines,
		/// whose tag is a link.
		/// </summary>
		IEnumerable<SKApplicationIdentifier> EnumerateLinkTarget(ListViewLineCollectionEx lines)
		{
			foreach (ListViewLineEx lvl in lines)
			{
				if (lvl.Tag is SKApplicationIdentifier identifier)
				{
					yield return identifier;
				}
			}
		}

		/// <summary>
		/// Clears and rebuilds the lines, adding orphan links first and then the available
		/// identifiers that pass the filters, and afterwards reselects the previously selected
		/// identifier.
		/// </summary>
		void DisplayIdentifiers(ListViewEx listView, List<SKApplicationIdentifier> identifiers, string filter)
		{
			// get Guids of selection
			Guid guidSelected = Guid.Empty;
			foreach (SKApplicationIdentifier s in EnumerateLinkTarget(lvIdentifiers.SelectedLines))
			{
				guidSelected = s.Guid;
				break;
			}

			listView.BeginRefresh();

			listView.SelectedLines.Clear();
			listView.Lines.Clear();

			if (null != applicationRules)
			{
				//	Get identifier links applied on the selected rules
				ApplicationIdentifierLinkCollection identLinks = new ApplicationIdentifierLinkCollection();
				// Merges the applied links of all rules, so an identifier counts as applied when
				// at least one rule holds it.
				identLinks.AddRange(applicationRules.SelectMany(c => c.ApplicationIdentifiersApplied).Distinct());

				
				// Add the applied identifiers missing from the global list
				//	Note that we can't decypher what kind of identifier it was
				foreach (ApplicationIdentifierLink link in identLinks.Where(l => !identifiers.Any(id=>id.Guid == l.Guid)))
				{
					if (_displayedValues != EDisplayedValues.NotApplied)
					{
						ListViewLineEx lvLine = new ListViewLineEx(3, listView.Lines, link)
						{
							CustomTextColor = Colors.Link_Orphan
						};


						// The Locked check is made while building the line, so changing Locked
						// later has no effect until the next refresh.
						eItemInfo orphanappInfo = eItemInfo.Icon | (Locked ? eItemInfo.CanNotCheck : eItemInfo.None);

						ListViewItemEx orphanappItemIcon = new ListViewItemEx(orphanappInfo)
						{
							Image = Shared.generic_notification_allowed
						};

						//	Handle Unicode for name/description
						ListViewItemEx orphanappItemName = new ListViewItemEx("IdentifierName", orphanappInfo, false)
						{
							Image = Shared.policy_application_app_id
						};
						ListViewItemEx orphanappItemDescription = new ListViewItemEx("DisplayDescription", orphanappInfo, false);
						lvLine.Items.Add(orphanappItemIcon);
						lvLine.Items.Add(orphanappItemName);
						lvLine.Items.Add(orphanappItemDescription);
					}
				}

				//	Then display identifiers present in the database
				foreach (SKApplicationIdentifier identifier in identifiers)
				{
					// With two rules and an identifier linked to only one of them, isApplied is
					// true and the line gets the tick, although MustLink would still link it.
					bool isApplied = identLinks.ContainsKey(identifier.Guid);

					//	Filter on identifier applied ?
					if (_displayedValues == EDisplayedValues.Applied && !isApplied)
					{
						continue;
					}

					//	Filter on identifier NOT applied ?
					if (_displayedValues == EDisplayedValues.NotApplied && isApplied)
					{
						continue;
					}

					//	Filter on name or description?
					if ((!string.IsNullOrWhiteSpace(filter)
						&& identifier.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) == -1
						&& identifier.Description.IndexOf(filter, StringComparison.OrdinalIgnoreCase) == -1)
					)
					{
						continue;
					}

					// The line is tagged with the identifier, which is what EnumerateLinkTarget
					// and SelectedIdentifier read back.
					ListViewLineEx lvLine = new ListViewLineEx(3, listView.Lines, identifier);
					eItemInfo identInfo = eItemInfo.Icon | (Locked ? eItemInfo.CanNotCheck : eItemInfo.None);

					//---
					ListViewItemEx itemIcon = new ListViewItemEx(identInfo);

					//	Add a tick symbol for application identifier that are currently applied
					if (isApplied)
					{
						itemIcon.Image = Shared.generic_notification_allowed;
					}

					//	Handle Unicode for name/description
					ListViewItemEx itemName = new ListViewItemEx("Name", identInfo, false)
					{
						Image = Shared.policy_application_app_id
					};

					ListViewItemEx itemDescription = new ListViewItemEx("DisplayDescription", identInfo, false);


					//---
					lvLine.Items.Add(itemIcon);
					lvLine.Items.Add(itemName);
					lvLine.Items.Add(itemDescription);
					//---
				}
			}

			// Brings the list view's selection bookkeeping back in step with the cleared and
			// rebuilt lines before EndRefresh.
			listView.RebuildSelectedLists();
			listView.EndRefresh();

			// find guid in the list of displayed items
			// this is due to the fact that not all applied link are present in the list
			foreach (ListViewLineEx v in lvIdentifiers.Lines)
			{
				if (v.Tag is SKApplicationIdentifier sKApplicationIdentifier
					&& sKApplicationIdentifier.Guid == guidSelected)
				{
					listView.SelectedIndex = v.Index;
					listView.ShowLineAt(v.Index);
					break;
				}
			}
		}

		public void RefreshList()
		{
			if (null != this._requestAvailableIdentifiersList)
			{
				_requestAvailableIdentifiersList(this, new IdentifierListUpdateEventArgs(ref _AvailableIdentifiers));
			}

			// Sorting uses SKApplicationIdentifier's own comparison, and the same list is sorted
			// again on each refresh.
			_AvailableIdentifiers.Sort();
			DisplayIdentifiers(lvIdentifiers, _AvailableIdentifiers, tbSearch.Text);
		}

		private void tbtAvailableShow_Check(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		private void tbSearch_TextChanged(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		private void menuSelect_Click(object sender, System.EventArgs e)
		{
			JumpOnSelectedIdentifier(this.SelectedIdentifier);
		}

		/// <summary>
		/// Like the double-click and key handlers, does nothing while Locked.
		/// </summary>
		private void menuToggle_Click(object sender, System.EventArgs e)
		{
			if (Locked)
			{
				return;
			}
			LinkSelectedIdentifiers(lvIdentifiers.SelectedLines);
		}

		private void lvAvailable_DoubleClick(object sender, EventArgs e)
		{
			if (Locked)
				return;

			LinkSelectedIdentifiers(lvIdentifiers.SelectedLines);
		}

		private void lvAvailable_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (Locked)
				return;

			// Return or Space toggles the links of the whole selection.
			if (e.KeyCode == System.Windows.Forms.Keys.Return ||
				e.KeyCode == System.Windows.Forms.Keys.Space)
			{
				LinkSelectedIdentifiers(lvIdentifiers.SelectedLines);
			}
		}

		/// <summary>
		/// Marks the current mode as checked when the menu opens, which keeps the check marks in
		/// step with _displayedValues.
		/// </summary>
		private void cmDisplay_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (EDisplayedValues.All == this._displayedValues)
			{
				miAll.Checked = true;
			}
			else if (EDisplayedValues.Applied == this._displayedValues)
			{
				miApplied.Checked = true;
			}
			else if (EDisplayedValues.NotApplied == this._displayedValues)
			{
				miNotApplied.Checked = true;
			}
		}

		/// <summary>
		/// Unchecks all three items, records the mode that was clicked, and puts its text into the
		/// toolbar button caption before refreshing.
		/// </summary>
		private void cmDisplay_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			miAll.Checked = false;
			miApplied.Checked = false;
			miNotApplied.Checked = false;

			tbtDisplay.Text = string.Format("{0} ({1})", Messages.GetString("__g_display_identifier__", true), e.ClickedItem.Text);

			if (e.ClickedItem == miAll)
			{
				this._displayedValues = EDisplayedValues.All;
			}
			else if (e.ClickedItem == miApplied)
			{
				this._displayedValues = EDisplayedValues.Applied;
			}
			else if (e.ClickedItem == miNotApplied)
			{
				this._displayedValues = EDisplayedValues.NotApplied;
			}

			RefreshList();
		}

		private void tbtRefresh_Click(object sender, System.EventArgs e)
		{
			RefreshList();
		}

		/// <summary>
		/// Changes only the sort column and re-sorts the existing lines without rebuilding them.
		/// </summary>
		private void lvIdentifiers_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			lvIdentifiers.SortColumnIndex = e.Column;
			lvIdentifiers.RefreshList();
		}

		#region "Misc private methods"
		/// <summary>
		/// Asks the identifier controller to navigate to the identifier; nothing happens for a null
		/// identifier or when no controller is returned.
		/// </summary>
		private void JumpOnSelectedIdentifier(SKApplicationIdentifier identifier)
		{
			if (identifier != null)
			{
				ApplicationIdentifierController identifierController = ControllerFactory.GetInstance<ApplicationIdentifierController>();

				if (identifierController != null)
					identifierController.JumpToIdentifier(identifier);
			}
		}

		/// <summary>
		/// Applies one action to every pair of selected identifier and rule: either all are linked
		/// or all are unlinked, as MustLink decides.
		/// </summary>
		private void LinkSelectedIdentifiers(ListViewLineCollectionEx SelectedLines)
		{
			if ((null == SelectedLines) || (SelectedLines.Count == 0))
			{
				return;
			}

			// Built once into a list so that both branches work on the same identifiers; orphan
			// lines are not included.
			List<SKApplicationIdentifier> identifiers = EnumerateLinkTarget(SelectedLines).ToList();

			//	Link the selected identifier if at least one if it is not presently applied to all target rules
			if (MustLink(SelectedLines))
			{
				//	Set the identifier links
				foreach (SKApplicationIdentifier identifier in identifiers)
				{
					foreach (ApplicationControlRule r in applicationRules)
					{
						ApplicationIdentifierLink link = new ApplicationIdentifierLink(identifier.Guid, identifier.Name);

						//	Check the link can be added (and the identifier is not empty)
						//		Only do that in case it is not already a member of the rule
						if (!r.ApplicationIdentifiersApplied.ContainsKey(identifier.Guid)
							&& CanAddLink(link, identifier)
						)
						{
							r.ApplicationIdentifiersApplied.Add(link);
						}

					}
				}

				//	Sort the links of each rule by identifier name
				applicationRules.ForEach(r => r.ApplicationIdentifiersApplied.Sort(l => l.IdentifierName));
			}
			else
			{
				//	Unlink each application rule from each target identifier
				identifiers.ForEach(selIdent =>
					applicationRules.ForEach(r => r.ApplicationIdentifiersApplied.RemoveFromKey(selIdent.Guid))
				);
			}

			//	Notify value change
			if (null != _ValueChanged)
			{
				_ValueChanged(this, System.EventArgs.Empty);
			}

			RefreshList();
		}

		/// <summary>Checks if a link has to be created or removed.</summary>
		bool MustLink(ListViewLineCollectionEx SelectedLines)
		{
			bool MustLink = false;

			// If at least one selected identifier is not linked to all selected rule then
			// it means we that we should link every selected rules to every selected identifiers
			if (
				// Any identifier that isn't linked to at least one targeted rule?
				EnumerateLinkTarget(SelectedLines).Any(
					selIdent =>
					applicationRules.Any(r => !r.ApplicationIdentifiersApplied.ContainsKey(selIdent.Guid)
					)
				)
			)
			{
				MustLink = true;
			}

			return MustLink;
		}
		#endregion

		#region "Context Menu"
		private void identifierContextMenu_Popup(object sender, System.EventArgs e)
		{
			if (null != lvIdentifiers
				&& lvIdentifiers.HasSelection()
			)
			{
				menuItemToggle.Enabled = !Locked;
				menuItemSelect.Enabled = lvIdentifiers.HasSingleSelection();

				bool MustLink = this.MustLink(lvIdentifiers.SelectedLines);

				// The caption depends on the number of rules being edited, not on how many lines
				// are selected, choosing the singular or plural link or unlink text.
				bool isSingleRule = (applicationRules.Count == 1);

				menuItemToggle.Text
					= Messages.GetString(MustLink && isSingleRule ? "__g_link_identifier__"
						: MustLink && !isSingleRule ? "__g_link_identifiers__"
						: !MustLink && isSingleRule ? "__g_unlink_identifier__"
						: !MustLink && !isSingleRule ? "__g_unlink_identifiers__"
						: "__g_link_identifier__"
						, true
					);
			}
			else
			{
				menuItemSelect.Enabled = false;
				menuItemToggle.Enabled = false;
			}
		}
		#endregion

		/// <summary>
		/// The explicit IBrowsableListView.Show forwards to the control's own Show.
		/// </summary>
		void IBrowsableListView.Show()
		{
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

		#region Component Designer generated code
		/// <summary>
		/// The column order Applied, Name, Description matches the order in which
		/// DisplayIdentifiers adds the items to each line.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lvIdentifiers = new ListViewEx();
			this.lvcApplied = new ListViewColumnEx();
			this.lvcName = new ListViewColumnEx();
			this.lvcDescription = new ListViewColumnEx();
			this.identifierContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemToggle = new System.Windows.Forms.MenuItem();
			this.menuItemSelect = new System.Windows.Forms.MenuItem();
			this.plToolbar = new System.Windows.Forms.Panel();
			this.searchPanel = new System.Windows.Forms.Panel();
			this.tbSearch = new TextBoxSearch();
			this.tbProperties = new ToolBarEx();
			this.tbtDisplay = new ToolBarExButton();
			this.cmDisplay = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miAll = new System.Windows.Forms.ToolStripMenuItem();
			this.miApplied = new System.Windows.Forms.ToolStripMenuItem();
			this.miNotApplied = new System.Windows.Forms.ToolStripMenuItem();
			this.tbtRefresh = new ToolBarExButton();
			((System.ComponentModel.ISupportInitialize)(this.lvIdentifiers)).BeginInit();
			this.plToolbar.SuspendLayout();
			this.searchPanel.SuspendLayout();
			this.cmDisplay.SuspendLayout();
			this.SuspendLayout();
			//
			// lvIdentifiers
			//
			this.lvIdentifiers.BackColor = Colors.Window;
			this.lvIdentifiers.CanBrowseItem = null;
			this.lvIdentifiers.ClickableHeader = true;
			this.lvIdentifiers.Columns.AddRange(new ListViewColumnEx[] {
				this.lvcApplied,
				this.lvcName,
				this.lvcDescription});
			this.lvIdentifiers.ContextMenuLine = this.identifierContextMenu;
			this.lvIdentifiers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvIdentifiers.Location = new System.Drawing.Point(0, 25);
			this.lvIdentifiers.Module = 0L;
			this.lvIdentifiers.Name = "lvIdentifiers";
			this.lvIdentifiers.Object = null;
			this.lvIdentifiers.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.lvIdentifiers.Size = new System.Drawing.Size(915, 402);
			this.lvIdentifiers.TabIndex = 0;
			this.lvIdentifiers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvIdentifiers_ColumnClick);
			this.lvIdentifiers.DoubleClick += new System.EventHandler(this.lvAvailable_DoubleClick);
			this.lvIdentifiers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAvailable_KeyDown);
			//
			// lvcApplied
			//
			this.lvcApplied.ImageName = "generic_notification_enabled";
			this.lvcApplied.VisibleIndex = 0;
			this.lvcApplied.Width = 40;
			//
			// lvcName
			//
			this.lvcName.Text = "Nom";
			this.lvcName.VisibleIndex = 1;
			this.lvcName.Width = 300;
			//
			// lvcDescription
			//
			this.lvcDescription.VisibleIndex = 2;
			this.lvcDescription.Width = 556;
			//
			// identifierContextMenu
			//
			this.identifierContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemToggle,
				this.menuItemSelect});
			this.identifierContextMenu.Popup += new System.EventHandler(this.identifierContextMenu_Popup);
			//
			// menuItemToggle
			//
			this.menuItemToggle.Index = 0;
			this.menuItemToggle.Text = "##Toggle";
			this.menuItemToggle.Click += new System.EventHandler(this.menuToggle_Click);
			//
			// menuItemSelect
			//
			this.menuItemSelect.Index = 1;
			this.menuItemSelect.Text = "##Select";
			this.menuItemSelect.Click += new System.EventHandler(this.menuSelect_Click);
			//
			// plToolbar
			//
			this.plToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.plToolbar.Controls.Add(this.searchPanel);
			this.plToolbar.Controls.Add(this.tbProperties);
			this.plToolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.plToolbar.Location = new System.Drawing.Point(0, 0);
			this.plToolbar.Name = "plToolbar";
			this.plToolbar.Size = new System.Drawing.Size(915, 25);
			this.plToolbar.TabIndex = 5;
			//
			// searchPanel
			//
			this.searchPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.searchPanel.Controls.Add(this.tbSearch);
			this.searchPanel.Location = new System.Drawing.Point(707, 2);
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Size = new System.Drawing.Size(206, 22);
			this.searchPanel.TabIndex = 6;
			//
			// tbSearch
			//
			this.tbSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbSearch.Location = new System.Drawing.Point(0, 0);
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.tbSearch.Size = new System.Drawing.Size(206, 22);
			this.tbSearch.TabIndex = 5;
			this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
			//
			// tbProperties
			//
			this.tbProperties.Buttons.AddRange(new ToolBarExButton[] {
				this.tbtDisplay,
				this.tbtRefresh});
			this.tbProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbProperties.Location = new System.Drawing.Point(0, 0);
			this.tbProperties.Name = "tbProperties";
			this.tbProperties.OmitBottomBorder = true;
			this.tbProperties.Size = new System.Drawing.Size(915, 25);
			this.tbProperties.TabIndex = 4;
			//
			// tbtDisplay
			//
			this.tbtDisplay.Bounds = new System.Drawing.Rectangle(0, 0, 69, 24);
			this.tbtDisplay.ContextMenuStrip = this.cmDisplay;
			this.tbtDisplay.ImageName = "generic_action_search";
			this.tbtDisplay.Parent = this.tbProperties;
			this.tbtDisplay.Text = "Display";
			//
			// cmDisplay
			//
			this.cmDisplay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.miAll,
				this.miApplied,
				this.miNotApplied});
			this.cmDisplay.Name = "cmDisplay";
			this.cmDisplay.ShowCheckMargin = true;
			this.cmDisplay.ShowImageMargin = false;
			this.cmDisplay.Size = new System.Drawing.Size(139, 70);
			this.cmDisplay.Opening += new System.ComponentModel.CancelEventHandler(this.cmDisplay_Opening);
			this.cmDisplay.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmDisplay_ItemClicked);
			//
			// miAll
			//
			this.miAll.Checked = true;
			this.miAll.CheckOnClick = true;
			this.miAll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.miAll.Name = "miAll";
			this.miAll.Size = new System.Drawing.Size(138, 22);
			this.miAll.Text = "All";
			//
			// miApplied
			//
			this.miApplied.CheckOnClick = true;
			this.miApplied.Name = "miApplied";
			this.miApplied.Size = new System.Drawing.Size(138, 22);
			this.miApplied.Text = "Applied";
			//
			// miNotApplied
			//
			this.miNotApplied.CheckOnClick = true;
			this.miNotApplied.Name = "miNotApplied";
			this.miNotApplied.Size = new System.Drawing.Size(138, 22);
			this.miNotApplied.Text = "Not Applied";
			//
			// tbtRefresh
			//
			this.tbtRefresh.Bounds = new System.Drawing.Rectangle(80, 0, 70, 24);
			this.tbtRefresh.ImageName = "generic_action_refresh";
			this.tbtRefresh.Parent = this.tbProperties;
			this.tbtRefresh.Text = "Refresh";
			this.tbtRefresh.Click += new System.EventHandler(this.tbtRefresh_Click);
			//
			// IdentifierLinksPanel
			//
			this.Controls.Add(this.lvIdentifiers);
			this.Controls.Add(this.plToolbar);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "IdentifierLinksPanel";
			this.Size = new System.Drawing.Size(915, 427);
			((System.ComponentModel.ISupportInitialize)(this.lvIdentifiers)).EndInit();
			this.plToolbar.ResumeLayout(false);
			this.searchPanel.ResumeLayout(false);
			this.cmDisplay.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
