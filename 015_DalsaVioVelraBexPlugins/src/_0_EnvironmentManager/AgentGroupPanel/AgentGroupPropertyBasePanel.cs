/*
 * Lists one kind of agent group entry in Type, Value and Description columns, imports them from
 * CSV, and moves selected entries to another checked-out agent group. Subclasses decide which
 * collection of the group is shown by overriding UpdateEntriesCollection and
 * GetAgentGroupEntryCollection. Setting AgentGroup swaps the collection and redraws the list. A
 * move runs in three steps: opening the move button's menu lists the other groups, a click
 * resolves the target collection, and MoveEntriesToCollection adds to the target, removes from the
 * source and redraws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils.Csv;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins.BasePanels;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel
{
  public class AgentGroupPropertyBasePanel : BaseCsvListingPanel<AgentGroupEntry>
  {
    private IContainer components;
    private ListViewColumnEx propertyTypeColumn;
    private ListViewColumnEx propertyValueColumn;
    private ListViewColumnEx descriptionColumn;
    private ContextMenuStrip ContextMenuEntries;
    private ToolStripMenuItem MenuItemCantMove;
    private ToolBarExButton moveToButton;

    // --------------------- Attribut --------------------//

    protected SKAgentGroup _AgentGroup;


    /// <summary>
    /// ContextMenuEntries is attached to moveToButton, and its Opening handler rebuilds the items
    /// each time. MenuItemCantMove starts disabled and is shown only as a placeholder when no other
    /// group is offered.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.propertyTypeColumn = new DalsaVio._Controls.ListViewColumnEx();
      this.propertyValueColumn = new DalsaVio._Controls.ListViewColumnEx();
      this.descriptionColumn = new DalsaVio._Controls.ListViewColumnEx();
      this.ContextMenuEntries = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.MenuItemCantMove = new System.Windows.Forms.ToolStripMenuItem();
      this.moveToButton = new DalsaVio._Controls.ToolBarExButton();
      ((System.ComponentModel.ISupportInitialize)(this.entriesListView)).BeginInit();
      this.listViewPanel.SuspendLayout();
      this.ContextMenuEntries.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelPropertyToolbar
      // 
      this.panelPropertyToolbar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.moveToButton});
      this.panelPropertyToolbar.Size = new System.Drawing.Size(1077, 25);
      // 
      // entriesListView
      // 
      this.entriesListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.propertyTypeColumn,
            this.propertyValueColumn,
            this.descriptionColumn});
      this.entriesListView.Size = new System.Drawing.Size(1077, 440);
      // 
      // listViewPanel
      // 
      this.listViewPanel.Location = new System.Drawing.Point(0, 25);
      this.listViewPanel.Size = new System.Drawing.Size(1077, 440);
      // 
      // propertyTypeColumn
      // 
      this.propertyTypeColumn.Text = "##Type";
      this.propertyTypeColumn.VisibleIndex = 0;
      this.propertyTypeColumn.Width = 80;
      // 
      // propertyValueColumn
      // 
      this.propertyValueColumn.Text = "##Value";
      this.propertyValueColumn.VisibleIndex = 1;
      this.propertyValueColumn.Width = 300;
      // 
      // descriptionColumn
      // 
      this.descriptionColumn.Text = "##Description";
      this.descriptionColumn.VisibleIndex = 2;
      this.descriptionColumn.Width = 678;
      // 
      // ContextMenuEntries
      // 
      this.ContextMenuEntries.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemCantMove});
      this.ContextMenuEntries.Name = "ContextMenuEntries";
      this.ContextMenuEntries.Size = new System.Drawing.Size(185, 26);
      this.ContextMenuEntries.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuEntries_Opening);
      // 
      // MenuItemCantMove
      // 
      this.MenuItemCantMove.Enabled = false;
      this.MenuItemCantMove.Name = "MenuItemCantMove";
      this.MenuItemCantMove.Size = new System.Drawing.Size(184, 22);
      this.MenuItemCantMove.Text = "MenuItemCantMove";
      // 
      // moveToButton
      // 
      this.moveToButton.Bounds = new System.Drawing.Rectangle(545, 0, 27, 24);
      this.moveToButton.ContextMenuStrip = this.ContextMenuEntries;
      this.moveToButton.ImageName = "generic_navigation_arrow_right";
      this.moveToButton.Parent = this.panelPropertyToolbar;
      // 
      // AgentGroupPropertyBasePanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.Name = "AgentGroupPropertyBasePanel";
      this.Size = new System.Drawing.Size(1077, 465);
      this.Controls.SetChildIndex(this.listViewPanel, 0);
      ((System.ComponentModel.ISupportInitialize)(this.entriesListView)).EndInit();
      this.listViewPanel.ResumeLayout(false);
      this.ContextMenuEntries.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #region Properties
    /// <summary>
    /// Gets or sets the related Agent Group
    /// </summary>
    [Browsable(false)]
    public virtual SKAgentGroup AgentGroup
    {
      get
      {
        return _AgentGroup;
      }
      set
      {
        // The collection must be swapped before DisplayEntries, or the list would redraw the
        // previous group's entries.
        _AgentGroup = value;

        UpdateEntriesCollection();
        DisplayEntries();

      }
    }

    #endregion

    protected override void UpdateButtonState()
    {
      base.UpdateButtonState();

      // Moving is allowed only when the panel is unlocked and at least one line is selected.
      if( Locked || entriesListView.SelectedLines.Count == 0 )
      {
        moveToButton.Enabled = false;
      }
      else
      {
        moveToButton.Enabled = true;
      }

    }

    /// <summary>
    /// The override only forwards to the base getter and adds Browsable(false), which hides the
    /// property from the designer's property grid.
    /// </summary>
    [Browsable(false)] 
    public override CsvEntryCollection<AgentGroupEntry> EntriesCollection
    {
       get
       {
         return base.EntriesCollection;
       }
    }


    public AgentGroupPropertyBasePanel()
    {
      InitializeComponent();

      DalsavioLoadComponent();
    }

    private void DalsavioLoadComponent()
    {
      MenuItemCantMove.Text = Messages.GetString( "__g_cant_move_need_checkout__", true );
      moveToButton.Text = Messages.GetString( "__ctx_menu_move_to_agent_group__", true );
      propertyTypeColumn.Text = Messages.GetString( "__g_column_type__", true );
      propertyValueColumn.Text = Messages.GetString( "value", true);
      descriptionColumn.Text = Messages.GetString( "__g_column_description__", true );
    }

    /// <summary>
    /// The base is disposed first; components holds the context menu created in
    /// InitializeComponent.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose( disposing );

      if(disposing && components != null)
      {
        components.Dispose();
      }
    }

    protected override CsvImporter<AgentGroupEntry> CreateCsvImporter(int errorLimit)
    {
      // Only the separator comes from the core configuration; delimiter and comment characters
      // keep the importer's defaults. Each record read is reported to OnCsvRecordRead.
      AgentGroupCsvImporter importer = new AgentGroupCsvImporter(errorLimit, Instance.Configuration.CsvSeparator);
      importer.CsvLineReadEvent += OnCsvRecordRead;
      return importer;
    }

    protected override ListViewLineEx CreateLine(AgentGroupEntry entry, bool refresh, bool selectNew)
    {
      // A null entry throws before any change is made to the list.
      if (entry == null)
      {
        throw new ArgumentNullException("entry");
      }
      
      // With refresh set, the new line is added inside a BeginRefresh/EndRefresh pair, and the
      // count and button state are updated afterwards. With refresh false, none of that happens,
      // and the caller must refresh.
      if (refresh)
      {
        entriesListView.BeginRefresh();
      }
      ListViewLineEx line = new ListViewLineEx(2, entriesListView.Lines, entry);
      // These three items line up with the Type, Value and Description columns, in that order.
      line.Items.Add(new ListViewItemEx("DisplayEntryType", eItemInfo.TextItem));
      line.Items.Add(new ListViewItemEx("Value", eItemInfo.TextItem));
      line.Items.Add(new ListViewItemEx("Description", eItemInfo.TextItem));

      if (selectNew)
      {
        line.Selected = true;
      }

      if (refresh)
      {
        entriesListView.RefreshList();
        entriesListView.EndRefresh();
        OnPropertiesCountChanged();
        UpdateButtonState();
      }

      return line;
    }

    /// <summary>
    /// Does nothing here, so a plain base panel keeps whatever collection it already had.
    /// </summary>
    protected virtual void UpdateEntriesCollection()
    {
    }

    /// <summary>
    /// Returns null here, so a subclass must override it before moves can have a target collection.
    /// </summary>
    protected virtual AgentGroupEntryCollection GetAgentGroupEntryCollection(SKAgentGroup targetAgentGroup)
    {
      return null;
    }

    void ContextMenuEntries_Opening(object sender, CancelEventArgs e)
    {
      // Cancelling keeps the menu closed when nothing is selected or the panel is locked.
      if (entriesListView.SelectedLines.Count == 0 || Locked)
      {
        e.Cancel = true;
      }

      // Only checked-out groups in the same internal directory as the current group are offered as
      // targets.
      IEnumerable<SKAgentGroup> allAgentGroups =  InternalDirectory.GetCheckedOutAgentGroups(InternalDirectory.GetInternalDirectory(_AgentGroup));

      // The items are cleared on every opening, so the menu reflects the current checkouts and
      // drops a placeholder left from last time.
      this.ContextMenuEntries.Items.Clear();

      // Stays true until at least one other group gets a menu item.
      bool bFoundGroup = true;
      // The current group is skipped by reference comparison. Each "&" in a name is doubled, so
      // WinForms shows a literal ampersand rather than a mnemonic underline.
      foreach (SKAgentGroup agentGroup in allAgentGroups)
      {
        // Add only different group agent
        if (agentGroup != AgentGroup)
        {
          // Create the menu item
          ToolStripItem Item = ContextMenuEntries.Items.Add(agentGroup.Name.Replace("&", "&&")); //Menu Item
          // The group is stored in Tag so that the click handler can recover the move target.
          Item.Click += AgentGroupItem_Click;
          // Link it with the agent group on corresponding event
          Item.Tag = agentGroup;

          bFoundGroup = false;
        }
      }

      if (bFoundGroup)
      {
        this.ContextMenuEntries.Items.Add( MenuItemCantMove );
      }
    }

    /// <summary>
    ///  Handle click on one item in the list of the available Agent groups which are checked out.
    ///  Guess the Agent Group concerned by the click event and request the move to the panel, 
    ///  which selects the really concerned values before doing the job.
    /// </summary>
    /// <param name="sender">the menu item clicked</param>
    /// <param name="e">Event parameter</param>
    void AgentGroupItem_Click(object sender, EventArgs e)
    {
      ToolStripItem item = sender as ToolStripItem;
      // A sender that is not a ToolStripItem, or an item with no Tag, is ignored silently; a Tag
      // of the wrong type throws instead.
      if (item == null || item.Tag == null)
      {
        return;
      }

      SKAgentGroup targetAgentGroup = item.Tag as SKAgentGroup;
      if (targetAgentGroup == null)
      {
        throw new ArgumentException("Invalid menu item Tag : it should be an agent Group", "sender");
      }

      //Select entry concerned by the move
      AgentGroupEntryCollection targetCollection = GetAgentGroupEntryCollection(targetAgentGroup);
      // Select is deferred, so the selection is read again each time MoveEntriesToCollection
      // enumerates the entries. It must not change between the adding loop and the removing loop.
      IEnumerable<AgentGroupEntry> selectedEntries = entriesListView.SelectedLines.Select(line => line.Tag as AgentGroupEntry);
      MoveEntriesToCollection(selectedEntries, _EntriesCollection as AgentGroupEntryCollection, targetCollection);
      

    }

    /// <summary>
    /// Move selected entries to another agent group. 
    /// Duplicate entries are not added to the target agentGroup, but are removed from origin
    /// </summary>
    /// <param name="entries">List of entries to move</param>
    /// <param name="sourceCollection">origin of entries</param>
    /// <param name="targetCollection">collection to add entries to</param>
    void MoveEntriesToCollection(IEnumerable<AgentGroupEntry> entries, AgentGroupEntryCollection sourceCollection, AgentGroupEntryCollection targetCollection)
    {
      //Add entries without conflicts
      foreach (AgentGroupEntry entryToAdd in entries)
      {
        // Entries the target already contains are not added. For example, moving A and B to a
        // target holding B adds only A, yet both are removed from the source.
        if (!targetCollection.Contains(entryToAdd))
        {
          targetCollection.Add(entryToAdd);
        }
      }

      //remove entries from previous agent group (remove again entries that are already existing, 
      //in order to make sure all not-moved entries are removed)
      foreach (AgentGroupEntry entryToRemove in entries)
      {
        // Removal runs after every add, so each selected entry leaves the source whether or not it
        // was copied.
        sourceCollection.Remove(entryToRemove);
      }

      // Redraws this panel from its source collection, which no longer holds the moved entries.
      DisplayEntries();
    }

  }
}
