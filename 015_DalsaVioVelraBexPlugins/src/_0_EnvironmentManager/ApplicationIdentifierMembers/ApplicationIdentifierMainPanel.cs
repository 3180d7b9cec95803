/*
 * Shows an upper list of identifier groups taken from a store and a lower list of the selected
 * group's entries, both fed by one controller. Assigning a store through Object hands its
 * identifier collection to the upper panel. Each selection change there passes the chosen group to
 * the lower panel, reloading its entries from the database when needed. The lower panel's lock is
 * set from this control's lock and the group's database state.
 */
using System;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using Messages = DalsaVio._Localization.Messages;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers;

public class ApplicationIdentifierMainPanel : SkyUserControl, IBrowsableListView
{
	/// <summary>
	/// The same instance is handed to both child panels and is used here to reload a group's
	/// entries.
	/// </summary>
	private ApplicationIdentifierController _IdentifiersController;

	private BrowsableAttributeHandler _canBrowseItem;

	private SKApplicationIdentifierStore _identifierStore;

	/// <summary>
	/// Starts true, so entries stay read-only until a caller unlocks this control.
	/// </summary>
	private bool _locked = true;

	private System.ComponentModel.IContainer components;

	private GroupBoxContainer groupBoxContainer;

	private IdentifierPanel identifiersPanel;

	private IdentifierEntriesPanel identifierEntriesPanel;

	private GroupBox gbIdentifiers;

	private GroupBox gbIdentifierEntries;

	private System.Windows.Forms.Panel panelMargin;

	[System.ComponentModel.Browsable(false)]
	public bool Locked
	{
		get
		{
			return this._locked;
		}
		set
		{
			this._locked = value;
			// The entries panel keeps its own lock flag, so it is set on both; a later selection
			// change sets the panel's flag from this lock and the group's state.
			this.identifierEntriesPanel.Locked = value;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public BrowsableAttributeHandler CanBrowseItem
	{
		get
		{
			return this._canBrowseItem;
		}
		set
		{
			this._canBrowseItem = value;
			this.identifierEntriesPanel.CanBrowseItem = value;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public long Module { get; set; }
	[System.ComponentModel.Browsable(false)]
	public object Object
	{
		set
		{
			// The as-cast turns any non-store value into null, and UpdateUserInterface then
			// returns early, so the upper panel keeps the collection it showed before.
			this._identifierStore = (value as SKApplicationIdentifierStore);
			this.UpdateUserInterface();
		}
	}

	[Obsolete("Default constructor for designer only : use  ApplicationIdentifierMainPanel(ApplicationIdentifierController identifiersController) instead")]
	public ApplicationIdentifierMainPanel()
	{
		this.InitializeComponent();
		// Designer path: a fresh controller is made here because none is passed in.
		this.DalsavioLoadComponent(new ApplicationIdentifierController());
	}

	public ApplicationIdentifierMainPanel(ApplicationIdentifierController identifiersController)
	{
		this.InitializeComponent();
		this.DalsavioLoadComponent(identifiersController);
	}

	private void DalsavioLoadComponent(ApplicationIdentifierController identifiersController)
	{
		this.gbIdentifiers.FontColor = Colors.GroupBoxSubTitle;
		this.gbIdentifierEntries.FontColor = Colors.GroupBoxSubTitle;
		this.gbIdentifiers.HeaderFont = Fonts.GroupBoxTitleSmall;
		this.gbIdentifierEntries.HeaderFont = Fonts.GroupBoxTitleSmall;
		this._IdentifiersController = identifiersController;
		this.identifiersPanel.IdentifierController = this._IdentifiersController;
		this.identifierEntriesPanel.IdentifierController = this._IdentifiersController;
		this.gbIdentifiers.Label = Messages.GetString("__g_app_identifiers__", true);
		this.gbIdentifierEntries.Label = Messages.GetString("__g_app_identifiers_entries__", true);
	}

	public bool JumpToIdentifier(SKApplicationIdentifier identifier)
	{
		// The upper panel is reloaded only when it reports the identifier as found; otherwise
		// nothing changes and false is returned.
		if (this.identifiersPanel.JumpToIdentifier(identifier))
		{
			this.UpdateUserInterface();
			return true;
		}
		return false;
	}

	public void PasteEntries()
	{
		this.identifierEntriesPanel.PasteEntries();
	}

	private void UpdateUserInterface()
	{
		// Also reached when Object was never set or was set to something other than a store.
		if (this._identifierStore == null)
		{
			return;
		}
		this.identifiersPanel.Object = this._identifierStore.IdentifierCollection;
	}

	private void identifiersPanel_IdentifierSelectionChanged(object sender, IdentifierPanel.IdentifierSelectionChangedArgs e)
	{
		if (e.SelectedIdentifier != null)
		{
			// Reloads unless the group is both checked out and already has its entries, e.g.
			// CheckedOut with EntriesLoaded false still reloads.
			if (e.SelectedIdentifier.DBState != EDBState.CheckedOut || !e.SelectedIdentifier.EntriesLoaded)
			{
				this._IdentifiersController.RefreshEntriesFromDatabase(e.SelectedIdentifier);
			}
			this.identifierEntriesPanel.Object = e.SelectedIdentifier;
			// Editing stays locked while this panel is locked or the group is not in sync, even
			// after the reload above.
			this.identifierEntriesPanel.Locked = this._locked || (e.SelectedIdentifier.DBState != EDBState.CheckedOut);
			return;
		}
		// With no selection the entries panel is cleared and locked whatever this control's own
		// lock is.
		this.identifierEntriesPanel.Object = null;
		this.identifierEntriesPanel.Locked = true;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.groupBoxContainer = new GroupBoxContainer();
		this.gbIdentifiers = new GroupBox();
		this.identifiersPanel = new IdentifierPanel();
		this.gbIdentifierEntries = new GroupBox();
		this.identifierEntriesPanel = new IdentifierEntriesPanel();
		this.panelMargin = new System.Windows.Forms.Panel();
		this.groupBoxContainer.SuspendLayout();
		this.gbIdentifiers.SuspendLayout();
		this.gbIdentifierEntries.SuspendLayout();
		base.SuspendLayout();
		this.groupBoxContainer.BackColor = Colors.Control;
		this.groupBoxContainer.Controls.Add(this.gbIdentifiers);
		this.groupBoxContainer.Controls.Add(this.gbIdentifierEntries);
		this.groupBoxContainer.Dock = System.Windows.Forms.DockStyle.Fill;
		this.groupBoxContainer.GroupBoxes.AddRange(new GroupBox[]
		{
			this.gbIdentifiers,
			this.gbIdentifierEntries
		});
		this.groupBoxContainer.Location = new System.Drawing.Point(0, 1);
		this.groupBoxContainer.Margin = new System.Windows.Forms.Padding(0);
		this.groupBoxContainer.Name = "groupBoxContainer";
		this.groupBoxContainer.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
		this.groupBoxContainer.Size = new System.Drawing.Size(1042, 482);
		this.groupBoxContainer.TabIndex = 0;
		this.groupBoxContainer.TabStop = false;
		this.gbIdentifiers.Controls.Add(this.identifiersPanel);
		this.gbIdentifiers.Image = global::DalsaVio._Resources.Shared.policy_application_app_id;
		this.gbIdentifiers.Label = "##Identifier groups (x)";
		this.gbIdentifiers.Location = new System.Drawing.Point(0, 0);
		this.gbIdentifiers.Name = "gbIdentifiers";
		this.gbIdentifiers.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
		this.gbIdentifiers.Size = new System.Drawing.Size(1042, 241);
		this.gbIdentifiers.TabIndex = 4;
		this.identifiersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.identifiersPanel.IdentifierController = null;
		this.identifiersPanel.Location = new System.Drawing.Point(0, 28);
		this.identifiersPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
		this.identifiersPanel.Name = "identifiersPanel";
		this.identifiersPanel.Size = new System.Drawing.Size(1042, 213);
		this.identifiersPanel.TabIndex = 0;
		this.identifiersPanel.IdentifierSelectionChanged += new IdentifierPanel.IdentifierSelectionChangedHandler(this.identifiersPanel_IdentifierSelectionChanged);
		this.gbIdentifierEntries.Controls.Add(this.identifierEntriesPanel);
		this.gbIdentifierEntries.Image = global::DalsaVio._Resources.Shared.policy_application_app_id;
		this.gbIdentifierEntries.Label = "##Application identifiers (y)";
		this.gbIdentifierEntries.Location = new System.Drawing.Point(0, 241);
		this.gbIdentifierEntries.Name = "gbIdentifierEntries";
		this.gbIdentifierEntries.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
		this.gbIdentifierEntries.Size = new System.Drawing.Size(1042, 241);
		this.gbIdentifierEntries.TabIndex = 5;
		this.identifierEntriesPanel.CanBrowseItem = null;
		this.identifierEntriesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.identifierEntriesPanel.IdentifierController = null;
		this.identifierEntriesPanel.Location = new System.Drawing.Point(0, 28);
		this.identifierEntriesPanel.Module = 0L;
		this.identifierEntriesPanel.Name = "identifierEntriesPanel";
		this.identifierEntriesPanel.Object = null;
		this.identifierEntriesPanel.Size = new System.Drawing.Size(1042, 213);
		this.identifierEntriesPanel.TabIndex = 3;
		this.panelMargin.Dock = System.Windows.Forms.DockStyle.Top;
		this.panelMargin.Location = new System.Drawing.Point(0, 0);
		this.panelMargin.Name = "panelMargin";
		this.panelMargin.Size = new System.Drawing.Size(1042, 1);
		this.panelMargin.TabIndex = 1;
		this.BackColor = Colors.Window;
		this.Controls.Add(groupBoxContainer);
		this.Controls.Add(this.panelMargin);
		this.Name = "ApplicationIdentifierMainPanel";
		base.Size = new System.Drawing.Size(1042, 483);
		this.groupBoxContainer.ResumeLayout(false);
		this.gbIdentifiers.ResumeLayout(false);
		this.gbIdentifierEntries.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Explicit interface implementation, so callers holding an IBrowsableListView reach the base
	/// control's Show.
	/// </summary>
	void IBrowsableListView.Show()
	{
		base.Show();
	}
}
