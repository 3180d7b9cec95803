/*
 * A WinForms panel that shows one Gpo object, with a links tab and a toolbar whose buttons hand
 * work to a GPOController or to an import controller. Assigning CurrentGpo drives the whole panel:
 * it adds or removes the links tab, loads the object's data from the database when needed, then
 * refreshes the toolbar and calls the virtual UpdatePropertyPanel hook. Subclasses fill that hook
 * and can use SetHandlersForBrowsableListView to bind a property list to the current object.
 * Toolbar visibility depends on the user's permissions and on the object's DBState.
 */
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Controls;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using System;
using System.ComponentModel;
using LicenseManager = DalsaVio.VelraBex.Types.License.LicenseManager;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
	public class GpoMainPanel : SkyUserControl
	{
		/// <summary>
		/// Written only through the CurrentGpo setter, which keeps the links tab, links panel and
		/// toolbar in step with it.
		/// </summary>
		private SKGpo _CurrentGpo;

		protected GPOController _gpoController;

		private IContainer components;

		protected TabPage _GpoLinkTab;

		private GpoLinksPanel _gpoLinksPanel;

		protected TabControl TabControl;

		private Panel toolbarPanel;

		protected internal ToolBarEx gpoToolbarEx;

		protected internal ToolBarExButton _checkInToolBarExButton;

		protected internal ToolBarExButton _checkOutToolbarButton;

		protected internal ToolBarExButton _exportToolbarButton;

		protected internal ToolBarExButton _importToolbarButton;

		protected internal ToolBarExButton _undoToolbarButton;

		private Panel panelMargin;

		protected GPOController GPOControler
		{
			get
			{
				return _gpoController;
			}
		}

		public SKGpo CurrentGpo
		{
			get
			{
				return _CurrentGpo;
			}
			set
			{
				_CurrentGpo = value;
				// The Contains checks keep the tab from being added twice or removed when it is
				// absent, so the setter can be called repeatedly with the same object.
				if (value != null && value.CanHaveLinks)
				{
					if (!TabControl.TabPages.Contains(_GpoLinkTab))
					{
						TabControl.TabPages.Add(_GpoLinkTab);
					}
					_gpoLinksPanel.Gpo = value;
				}
				else
				{
					_gpoLinksPanel.Gpo = null;
					if (TabControl.TabPages.Contains(_GpoLinkTab))
					{
						TabControl.TabPages.Remove(_GpoLinkTab);
					}
				}
				// A null database MD5 is treated as "not yet loaded". The load runs before the
				// toolbar and property refresh, so both read the loaded DBState and values.
				if (value != null && value.GetDatabaseMD5() == null)
				{
					Gpo.LoadGpoDataFromDatabase(value);
				}
				UpdateToolBarState();
				UpdatePropertyPanel();
			}
		}

		public bool ComputersDisplayed
		{
			set
			{
				_gpoLinksPanel.ComputersDisplayed = value;
			}
		}

		[Obsolete("Default Constructor only for designer : Use GpoMainPanel(GPOController parentController) instead")]
		public GpoMainPanel()
		{
			InitializeComponent();
			DalsavioLoadComponent();
		}

		public GpoMainPanel(GPOController parentController)
		{
			// InitializeComponent must run first, because DalsavioLoadComponent sets Text on
			// controls that it creates.
			InitializeComponent();
			DalsavioLoadComponent();
			_gpoController = parentController;
			_gpoLinksPanel.GpoController = parentController;
		}

		private void DalsavioLoadComponent()
		{
			// Replaces the placeholder keys set by the designer with localized text.
			_GpoLinkTab.Text = Messages.GetString("__g_links__", true);
			_exportToolbarButton.Text = Messages.GetString("__g_tbutton_export__", true);
			_importToolbarButton.Text = Messages.GetString("__g_tbutton_load__", true);
			_undoToolbarButton.Text = Messages.GetString("__g_tbutton_undo__", true);
			_checkInToolBarExButton.Text = Messages.GetString("__g_tbutton_checkin__", true);
			_checkOutToolbarButton.Text = Messages.GetString("__g_tbutton_checkout__", true);
		}

		/// <summary>
		/// Empty here. The CurrentGpo setter calls it last, after the toolbar has been updated.
		/// </summary>
		protected virtual void UpdatePropertyPanel()
		{
		}

		protected void SetHandlersForBrowsableListView(IBrowsableListView propertyPanel, MemberChangedEventHandler memberChangedHandler)
		{
			INotifyMemberChanged notifyMemberChanged = CurrentGpo as INotifyMemberChanged;
			if (notifyMemberChanged != null)
			{
				notifyMemberChanged.NotifyCurrentPanel = memberChangedHandler;
			}
			IDynamicBrowsable dynamicBrowsable = CurrentGpo as IDynamicBrowsable;
			if (dynamicBrowsable != null)
			{
				propertyPanel.CanBrowseItem = dynamicBrowsable.UpdateBrowsableAttrib;
			}
			else
			{
				propertyPanel.CanBrowseItem = null;
			}
			propertyPanel.Object = CurrentGpo;
			propertyPanel.Module = (long)LicenseManager.Instance.GetCurrentEnvironmentVersion();
			// A null object, or any state other than CheckedOut, leaves the panel read-only.
			propertyPanel.Locked = !(CurrentGpo != null && CurrentGpo.DBState == EDBState.CheckedOut);
		}

		private void UpdateToolBarState()
		{
			// Every button except export is first hidden and disabled, so each branch below only
			// has to switch on what it needs.
			_importToolbarButton.Visible = false;
			_importToolbarButton.Enabled = false;
			_undoToolbarButton.Visible = false;
			_undoToolbarButton.Enabled = false;
			_checkInToolBarExButton.Visible = false;
			_checkInToolBarExButton.Enabled = false;
			_checkOutToolbarButton.Visible = false;
			_checkOutToolbarButton.Enabled = false;
			PermissionCollection permissions = Core.Instance.Permissions;
			// With no current policy the permitted branch is skipped, so the setter's call with null
			// reads no policy.
			if (CurrentGpo != null && permissions != null && permissions.IsPermitted(Gpo.GpoTypeToPermission(CurrentGpo.GpoType)))
			{
				_exportToolbarButton.Enabled = true;
				if (CurrentGpo.DBState != EDBState.CheckedOut)
				{
					_checkOutToolbarButton.Visible = true;
					// Example: an object in a DBState that is neither CheckedOut nor None shows
					// check-out, but it stays disabled.
					_checkOutToolbarButton.Enabled = (CurrentGpo.DBState == EDBState.None);
				}
				else
				{
					_importToolbarButton.Visible = true;
					_importToolbarButton.Enabled = true;
					_undoToolbarButton.Visible = true;
					_undoToolbarButton.Enabled = true;
					_checkInToolBarExButton.Visible = true;
					_checkInToolBarExButton.Enabled = true;
				}
			}
			else
			{
				_exportToolbarButton.Enabled = false;
				// Check-out stays visible but disabled from the reset above, so the user can see
				// the action without being able to use it.
				_checkOutToolbarButton.Visible = true;
			}
		}

		public void SwitchTab(int index)
		{
			// Out-of-range indexes are ignored. This matters because the links tab may have been
			// removed, leaving fewer tabs than expected.
			if (index >= 0 && index < TabControl.TabCount)
			{
				TabControl.SelectedIndex = index;
			}
		}

		protected virtual void ExportToolbarButton_Click(object sender, EventArgs e)
		{
			_gpoController.GpoExport();
		}

		private void ImportToolbarButton_Click(object sender, EventArgs e)
		{
			// Import goes through a controller from the factory with the current object, not
			// through _gpoController.
			ControllerFactory.GetInstance<GpoImportController>().Import(_CurrentGpo);
		}

		private void UndoToolbarButton_Click(object sender, EventArgs e)
		{
			_gpoController.GpoRollBack();
		}

		private void CheckIntoolbarButton_Click(object sender, EventArgs e)
		{
			_gpoController.GpoCheckIn(true);
		}

		private void CheckOutToolbarButton_Click(object sender, EventArgs e)
		{
			_gpoController.GpoCheckOut(true);
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here. Child controls are disposed by the
			// base class.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The controls are added fill-first: with WinForms docking, the last control added docks
		/// first, so the toolbar sits on top, the 4-pixel margin below it, and the tab control
		/// fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.TabControl = new System.Windows.Forms.TabControl();
			this._GpoLinkTab = new System.Windows.Forms.TabPage();
			this.gpoToolbarEx = new DalsaVio._Controls.ToolBarEx();
			this._checkInToolBarExButton = new DalsaVio._Controls.ToolBarExButton();
			this._undoToolbarButton = new DalsaVio._Controls.ToolBarExButton();
			this._checkOutToolbarButton = new DalsaVio._Controls.ToolBarExButton();
			this._exportToolbarButton = new DalsaVio._Controls.ToolBarExButton();
			this._importToolbarButton = new DalsaVio._Controls.ToolBarExButton();
			this.toolbarPanel = new System.Windows.Forms.Panel();
			this.panelMargin = new System.Windows.Forms.Panel();
			this._gpoLinksPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.GpoLinksPanel();
			this.TabControl.SuspendLayout();
			this._GpoLinkTab.SuspendLayout();
			this.toolbarPanel.SuspendLayout();
			base.SuspendLayout();
			this.TabControl.Controls.Add(this._GpoLinkTab);
			this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TabControl.Location = new System.Drawing.Point(0, 29);
			this.TabControl.Name = "TabControl";
			this.TabControl.SelectedIndex = 0;
			this.TabControl.Size = new System.Drawing.Size(831, 337);
			this.TabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.TabControl.TabIndex = 1;
			this._GpoLinkTab.Controls.Add(this._gpoLinksPanel);
			this._GpoLinkTab.Location = new System.Drawing.Point(4, 24);
			this._GpoLinkTab.Name = "_GpoLinkTab";
			this._GpoLinkTab.Padding = new System.Windows.Forms.Padding(3);
			this._GpoLinkTab.Size = new System.Drawing.Size(823, 309);
			this._GpoLinkTab.TabIndex = 1;
			this._GpoLinkTab.Text = "__g_gpo_links__";
			this._GpoLinkTab.UseVisualStyleBackColor = true;
			this.gpoToolbarEx.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[5]
			{
				this._checkInToolBarExButton,
				this._undoToolbarButton,
				this._checkOutToolbarButton,
				this._exportToolbarButton,
				this._importToolbarButton
			});
			this.gpoToolbarEx.Dock = System.Windows.Forms.DockStyle.Top;
			this.gpoToolbarEx.Location = new System.Drawing.Point(0, 0);
			this.gpoToolbarEx.Name = "gpoToolbarEx";
			this.gpoToolbarEx.Size = new System.Drawing.Size(831, 25);
			this.gpoToolbarEx.TabIndex = 2;
			this._checkInToolBarExButton.Bounds = new System.Drawing.Rectangle(0, 1, 151, 23);
			this._checkInToolBarExButton.ImageName = "generic_action_edit_ok";
			this._checkInToolBarExButton.Parent = this.gpoToolbarEx;
			this._checkInToolBarExButton.Text = "__g_tbutton_checkin__";
			this._checkInToolBarExButton.Click += new System.EventHandler(CheckIntoolbarButton_Click);
			this._undoToolbarButton.Bounds = new System.Drawing.Rectangle(153, 1, 138, 23);
			this._undoToolbarButton.ImageName = "generic_action_undo";
			this._undoToolbarButton.Parent = this.gpoToolbarEx;
			this._undoToolbarButton.Text = "__g_tbutton_undo__";
			this._undoToolbarButton.Click += new System.EventHandler(UndoToolbarButton_Click);
			this._checkOutToolbarButton.Bounds = new System.Drawing.Rectangle(293, 1, 159, 23);
			this._checkOutToolbarButton.ImageName = "generic_action_edit";
			this._checkOutToolbarButton.Parent = this.gpoToolbarEx;
			this._checkOutToolbarButton.Text = "__g_tbutton_checkout__";
			this._checkOutToolbarButton.Click += new System.EventHandler(CheckOutToolbarButton_Click);
			this._exportToolbarButton.Bounds = new System.Drawing.Rectangle(454, 1, 143, 23);
			this._exportToolbarButton.ImageName = "generic_action_export";
			this._exportToolbarButton.Parent = this.gpoToolbarEx;
			this._exportToolbarButton.Text = "__g_tbutton_export__";
			this._exportToolbarButton.Click += new System.EventHandler(ExportToolbarButton_Click);
			this._importToolbarButton.Bounds = new System.Drawing.Rectangle(599, 1, 133, 23);
			this._importToolbarButton.ImageName = "generic_action_import";
			this._importToolbarButton.Parent = this.gpoToolbarEx;
			this._importToolbarButton.Text = "__g_tbutton_load__";
			this._importToolbarButton.Click += new System.EventHandler(ImportToolbarButton_Click);
			this.toolbarPanel.Controls.Add(this.gpoToolbarEx);
			this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
			this.toolbarPanel.Name = "toolbarPanel";
			this.toolbarPanel.Size = new System.Drawing.Size(831, 25);
			this.toolbarPanel.TabIndex = 1;
			this.panelMargin.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelMargin.Location = new System.Drawing.Point(0, 25);
			this.panelMargin.Name = "panelMargin";
			this.panelMargin.Size = new System.Drawing.Size(831, 4);
			this.panelMargin.TabIndex = 3;
			this._gpoLinksPanel.ComputersDisplayed = false;
			this._gpoLinksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gpoLinksPanel.Gpo = null;
			this._gpoLinksPanel.GpoController = null;
			this._gpoLinksPanel.Location = new System.Drawing.Point(3, 3);
			this._gpoLinksPanel.Name = "_gpoLinksPanel";
			this._gpoLinksPanel.Size = new System.Drawing.Size(817, 303);
			this._gpoLinksPanel.TabIndex = 0;
			base.Controls.Add(this.TabControl);
			base.Controls.Add(this.panelMargin);
			base.Controls.Add(this.toolbarPanel);
			base.Name = "GpoMainPanel";
			base.Size = new System.Drawing.Size(831, 366);
			this.TabControl.ResumeLayout(false);
			this._GpoLinkTab.ResumeLayout(false);
			this.toolbarPanel.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
