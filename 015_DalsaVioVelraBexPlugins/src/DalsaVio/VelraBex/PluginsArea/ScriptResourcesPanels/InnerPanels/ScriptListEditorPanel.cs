/*
 * A list editor panel for SKGpo statements that adds check-out, check-in, undo-checkout, import
 * and export actions to the base list editor, through both a context menu and toolbar buttons.
 * Each action reads the selected lines, passes each statement's Tag to the Gpo static methods,
 * then redraws the list with DisplayStatements(-1) and reselects the statement that was current
 * before. Button visibility and menu enabling come from ResolveCheckinCheckoutPermission, which
 * sets three flags from the database permission and the selected lines' DBState. A static
 * _changing flag stops the selection-changed handler from running again while it is already
 * running.
 */
namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels
{
	using System;
	using System.Text;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;
	using System.ComponentModel;
	using DalsaVio._Controls;
	using DalsaVio._Localization;
	using DalsaVio._Utils;
	using DalsaVio.Utils.FileDialog;
	using DalsaVio.VelraBex.Services;
	using DalsaVio.VelraBex.ScriptTypes;
	using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
	using DalsaVio.VelraBex.Types;
	using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
	using DalsaVio.VelraBex.Types.UserManagement.Permissions;
	using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
	using DalsaVio.VelraBex.PluginsArea.ScriptTypesPanels;
	using DalsaVio._Resources;

	public class ScriptListEditorPanel : GpoListEditorPanel
	{
		/// <summary>
		/// Context-menu entries added to the inherited contextMenuListView; DalsavioLoadComponent
		/// overwrites their Index values.
		/// </summary>
		private MenuItem menuItemCheckout;
		private MenuItem menuItemCheckIn;
		private MenuItem menuItemUndoCheckout;
		private MenuItem menuItemSep2;
		private MenuItem menuItemImport;
		private MenuItem menuItemExport;
		private MenuItem menuItemSep3;
		/// <summary>
		/// Toolbar buttons whose Visible and Enabled state SetToolbarButtonState recomputes on each
		/// selection change.
		/// </summary>
		private ToolBarExButton toolbarExButtonLoad;
		private ToolBarExButton toolBarExButtonSave;
		private ToolBarExButton toolbarExButtonCheckin;
		private ToolBarExButton toolBarExButtonCheckout;
		private ToolBarExButton toolBarExButtonUndoCheckout;

		#region Component Designer generated code

		/// <summary>
		/// The Save button is wired to the export handler and the Load button to the import
		/// handler. Load and UndoCheckout start disabled, and UndoCheckout also starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuItemCheckout = new MenuItem();
			this.menuItemCheckIn = new MenuItem();
			this.menuItemUndoCheckout = new MenuItem();
			this.menuItemImport = new MenuItem();
			this.menuItemExport = new MenuItem();
			this.menuItemSep2 = new MenuItem();
			this.menuItemSep3 = new MenuItem();
			this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
			this.toolbarExButtonLoad = new DalsaVio._Controls.ToolBarExButton();
			this.toolbarExButtonCheckin = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonCheckout = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonUndoCheckout = new DalsaVio._Controls.ToolBarExButton();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewStatements)).BeginInit();
			this.SuspendLayout();
			//
			// contextMenuListView
			//
			this.contextMenuListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemCheckout,
			this.menuItemCheckIn,
			this.menuItemSep2,
			this.menuItemImport,
			this.menuItemExport,
			this.menuItemUndoCheckout,
			this.menuItemSep3});
			//
			// menuItemListViewNew
			//
			this.menuItemListViewNew.Index = 1;
			//
			// menuItemListViewRemove
			//
			this.menuItemListViewRemove.Index = 2;
			this.menuItemListViewRemove.Shortcut = System.Windows.Forms.Shortcut.Del;
			//
			// menuItemListViewRename
			//
			this.menuItemListViewRename.Index = 3;
			this.menuItemListViewRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			//
			// menuItemSep1
			//
			this.menuItemSep1.Index = 0;
			//
			// menuItemRefresh
			//
			this.menuItemRefresh.Index = 11;
			this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			//
			// toolBarEx1
			//
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {this.toolbarExButtonCheckin, this.toolBarExButtonCheckout, this.toolBarExButtonUndoCheckout, this.toolBarExButtonSave, this.toolbarExButtonLoad});
			this.toolBarEx1.OmitBottomBorder = true;
			//
			// propertyListViewStatements
			//
			this.propertyListViewStatements.DoubleClick += new System.EventHandler(this.propertyListViewStatements_DoubleClick);
			//
			// menuItemCheckout
			//
			this.menuItemCheckout.DefaultItem = true;
			this.menuItemCheckout.Index = 4;
			this.menuItemCheckout.Text = "Check Out";
			this.menuItemCheckout.Click += new System.EventHandler(this.menuItemCheckout_Click);
			//
			// menuItemCheckIn
			//
			this.menuItemCheckIn.Index = 5;
			this.menuItemCheckIn.Text = "Check In";
			this.menuItemCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			//
			// menuItemUndoCheckout
			//
			this.menuItemUndoCheckout.Index = 9;
			this.menuItemUndoCheckout.Text = "Undo Checkout";
			this.menuItemUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);
			//
			// menuItemImport
			//
			this.menuItemImport.Index = 7;
			this.menuItemImport.Text = "Import...";
			this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
			//
			// menuItemExport
			//
			this.menuItemExport.Index = 8;
			this.menuItemExport.Text = "Export...";
			this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
			//
			// menuItemSep2
			//
			this.menuItemSep2.Index = 6;
			this.menuItemSep2.Text = "-";
			//
			// menuItemSep3
			//
			this.menuItemSep3.Index = 10;
			this.menuItemSep3.Text = "-";
			//
			// toolBarExButtonSave
			//
			this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(124, 0, 29, 24);
			this.toolBarExButtonSave.ImageName = "generic_action_export";
			this.toolBarExButtonSave.Parent = this.toolBarEx1;
			this.toolBarExButtonSave.Click += new System.EventHandler(this.menuItemExport_Click);
			//
			// toolbarExButtonLoad
			//
			this.toolbarExButtonLoad.Bounds = new System.Drawing.Rectangle(155, 0, 29, 24);
			this.toolbarExButtonLoad.Enabled = false;
			this.toolbarExButtonLoad.ImageName = "generic_action_import";
			this.toolbarExButtonLoad.Parent = this.toolBarEx1;
			this.toolbarExButtonLoad.Click += new System.EventHandler(this.menuItemImport_Click);
			//
			// toolbarExButtonCheckin
			//
			this.toolbarExButtonCheckin.Bounds = new System.Drawing.Rectangle(62, 0, 29, 24);
			this.toolbarExButtonCheckin.ImageName = "generic_action_edit_ok";
			this.toolbarExButtonCheckin.Parent = this.toolBarEx1;
			this.toolbarExButtonCheckin.Click += new System.EventHandler(this.toolbarExButtonCheckin_Click);
			//
			// toolBarExButtonCheckout
			//
			this.toolBarExButtonCheckout.Bounds = new System.Drawing.Rectangle(93, 0, 29, 24);
			this.toolBarExButtonCheckout.ImageName = "generic_action_edit";
			this.toolBarExButtonCheckout.Parent = this.toolBarEx1;
			this.toolBarExButtonCheckout.Click += new System.EventHandler(this.toolBarExButtonCheckout_Click);
			//
			// toolBarExButtonUndoCheckout
			//
			this.toolBarExButtonUndoCheckout.Bounds = new System.Drawing.Rectangle(114, 0, 17, 19);
			this.toolBarExButtonUndoCheckout.Enabled = false;
			this.toolBarExButtonUndoCheckout.ImageName = "generic_action_undo";
			this.toolBarExButtonUndoCheckout.Parent = this.toolBarEx1;
			this.toolBarExButtonUndoCheckout.Visible = false;
			this.toolBarExButtonUndoCheckout.Click += new System.EventHandler(this.toolBarExButtonUndoCheckout_Click);
			//
			// ScriptListEditorPanel
			//
			this.Name = "ScriptListEditorPanel";
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewStatements)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// InitializeComponent must run first, because DalsavioLoadComponent reads the menu items
		/// and buttons it creates.
		/// </summary>
		public ScriptListEditorPanel()
		{
			this.InitializeComponent();
			this.DalsavioLoadComponent();
		}

		/// <summary>
		/// Replaces the designer texts with localized strings and rebuilds the context-menu order,
		/// including the inherited items.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this.menuItemCheckout.Text = Messages.GetString("__g_tbutton_checkout__", true);
			this.menuItemCheckIn.Text = Messages.GetString("__g_tbutton_checkin__", true);
			this.menuItemUndoCheckout.Text = Messages.GetString("__g_tbutton_undo__", true);
			this.menuItemImport.Text = Messages.GetString("__g_tbutton_load__", true);
			this.menuItemExport.Text = Messages.GetString("__g_tbutton_export__", true);
			// Tooltips copy the menu texts, so these lines must come after the localization calls
			// above.
			this.toolBarExButtonCheckout.ToolTipText = this.menuItemCheckout.Text;
			this.toolbarExButtonCheckin.ToolTipText = this.menuItemCheckIn.Text;
			this.toolBarExButtonUndoCheckout.ToolTipText = this.menuItemUndoCheckout.Text;
			this.toolbarExButtonLoad.ToolTipText = this.menuItemImport.Text;
			this.toolBarExButtonSave.ToolTipText = this.menuItemExport.Text;
			this.EnableRename = true;
			// The counter gives Checkout 0, CheckIn 1, Undo 2, Sep1 3, Import 4, Export 5, Sep2 6,
			// Rename 7, Remove 8, New 9, Sep3 10 and Refresh 11.
			int index = 0;
			this.menuItemCheckout.Index = index++;
			this.menuItemCheckIn.Index = index++;
			this.menuItemUndoCheckout.Index = index++;
			this.menuItemSep1.Index = index++;
			this.menuItemImport.Index = index++;
			this.menuItemExport.Index = index++;
			this.menuItemSep2.Index = index++;
			this.menuItemListViewRename.Index = index++;
			this.menuItemListViewRemove.Index = index++;
			this.menuItemListViewNew.Index = index++;
			this.menuItemSep3.Index = index++;
			this.menuItemRefresh.Index = index++;
		
		}

		/// <summary>
		/// Builds a line with two cells: the state at index 0 and the name at index 1.
		/// RefreshSelectedStatements depends on this layout.
		/// </summary>
		protected override void DisplayLine(SKGpo statement)
		{
			var currentLine = new ListViewLineEx(1, this.propertyListViewStatements.Lines, statement);
			// A CheckedOut statement shows its state in bold only. Any other state shows it in bold
			// italic.
			var itemFont = eItemInfo.Bold |
				(statement.DBState == EDBState.CheckedOut ? (eItemInfo)0 : eItemInfo.Italic);
			currentLine.Items.Add(new ListViewItemEx("DBState", itemFont, false));

			// The name cell uses the plain style only while the current user holds the lock. A
			// Locked statement shows the name under "LockedName".
			itemFont = statement.DBState == EDBState.CheckedOut ? (eItemInfo)0 : eItemInfo.Bold | eItemInfo.Italic;
			string descriptorString = statement.DBState == EDBState.Locked ?
				"LockedName" : "Name";
			currentLine.Items.Add(new ListViewItemEx(descriptorString, itemFont, false));
		}


		/// <summary>
		/// Enables only the five menu items added here. The toolbar buttons are left to
		/// SetToolbarButtonState.
		/// </summary>
		protected override void EnabledAll()
		{
			base.EnabledAll();
			
			this.menuItemCheckIn.Enabled = true;
			this.menuItemCheckout.Enabled = true;
			this.menuItemUndoCheckout.Enabled = true;
			this.menuItemImport.Enabled = true;
			this.menuItemExport.Enabled = true;
		}

		protected override void SetToolbarButtonState()
		{
			// The true starting values below have no effect, because
			// ResolveCheckinCheckoutPermission resets all three flags to false before setting
			// them.
			base.SetToolbarButtonState();

			bool mono = this.propertyListViewStatements.SelectedLines.Count == 1;
			bool canCheckout = true;
			bool canCheckin = true;
			bool canUndoCheckout = true;

			this.ResolveCheckinCheckoutPermission(ref canCheckin, ref canCheckout, ref canUndoCheckout);

			// Checkout stays visible, but disabled, when neither action applies, such as with an
			// empty selection. It is hidden only when check-in applies. Example: one CheckedOut
			// line shows check-in and hides check-out.
			this.toolBarExButtonCheckout.Visible = canCheckout || !canCheckin;
			this.toolBarExButtonCheckout.Enabled = canCheckout;
			this.toolbarExButtonCheckin.Visible = canCheckin;
			this.toolbarExButtonCheckin.Enabled = canCheckin;
			
			this.toolBarExButtonUndoCheckout.Visible = canUndoCheckout;
			this.toolBarExButtonUndoCheckout.Enabled = canUndoCheckout;

			// Load follows check-in visibility, but is enabled only when exactly one line is
			// selected. Save is always shown and is enabled for a single selected line.
			this.toolbarExButtonLoad.Visible = canCheckin;
			this.toolbarExButtonLoad.Enabled = canCheckin && mono;
			this.toolBarExButtonSave.Visible = true;
			this.toolBarExButtonSave.Enabled = mono;

			// Repaints the toolbar so the new visibility changes appear at once.
			this.toolBarEx1.Invalidate();
		}

		/// <summary>
		/// Without DatabasePermission the method returns silently. The current statement is
		/// remembered so it can be reselected after the list is redrawn.
		/// </summary>
		private void Checkout()
		{
			try
			{
				if (!Core.Instance.Permissions.IsPermitted(DatabasePermission))
					return;

				if (this.propertyListViewStatements == null || this.CurrentGpoCollection == null)
					return;
				SKGpo selectedGpo = this.CurrentStatement();
				foreach (ListViewLineEx item in this.propertyListViewStatements.SelectedLines)
				{
					if (item == null)
						continue;

					SKGpo currentGpo = item.Tag as SKGpo;

					if (currentGpo == null)
						continue;
					// The loop stops at the first line that is already CheckedOut. Lines before it
					// stay checked out, and the list is not redisplayed.
					if (currentGpo.DBState == EDBState.CheckedOut)
						return;
						
					// Statements in both the None and Locked states reach this call.
					Gpo.Checkout(currentGpo);
				}

				this.DisplayStatements(-1);
				
				if(selectedGpo != null)
					this.propertyListViewStatements.SelectLineFromItem(selectedGpo);
				
				this.SetToolbarButtonState();
			}
			catch(Exception ex)
			{
				// An exception ends the loop, so later selected lines are not processed, and the
				// list is not redrawn.
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		/// <summary>
		/// Each selected CheckedOut statement must pass three checks in turn: no antivirus
		/// references on a user-defined test, none on a user-defined action, and no circular
		/// dependency. Only then is it checked in. A failing statement is logged and skipped, so
		/// the rest of the selection is still committed.
		/// </summary>
		private void Commit(ListViewEx list)
		{
			try
			{
				if (list == null)
					return;
				
				SKGpo selectedGpo = this.CurrentStatement();
				foreach (ListViewLineEx item in list.SelectedLines)
				{
					if (item == null)
						continue;

					SKGpo currentGpo = item.Tag as SKGpo;

					if (currentGpo == null || currentGpo.DBState != EDBState.CheckedOut)
						continue;

					if (currentGpo is UserDefinedTest && currentGpo.HasSomeAntivirusReferences())
					{
						Logger.Instance.LogUserMessage(
							Messages.FormatString("__g_test_needs_to_be_updated__", currentGpo.Name),
							eMessageSeverity.Error);
						continue;
					}

					if (currentGpo is DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.UserDefinedAction
						&& currentGpo.HasSomeAntivirusReferences())
					{
						Logger.Instance.LogUserMessage(
							Messages.FormatString("__g_action_needs_to_be_updated__", currentGpo.Name),
							eMessageSeverity.Error);
						continue;
					}

					// Filled through ref by the circular-dependency check. The guids text goes
					// into the error message.
					Guid problemGuid = Guid.Empty;
					StringBuilder guids = null;

					if (Gpo.DoesStatementMakeCircularDependency(currentGpo, ref problemGuid, ref guids))
					{
						Logger.Instance.LogUserMessage(Messages.FormatString("__g_circular_statement_reference__", currentGpo.Name, guids), eMessageSeverity.Error);
						
						continue;
					}
					// UndoCheckout calls the same method with false as the second argument.
					if (!Gpo.Checkin(currentGpo, true, false))
					{
						Logger.Instance.LogUserMessage(Messages.GetString("__g__gpo_checkin_failed__", true), eMessageSeverity.Error);
						continue;
					}
					else
					{
						// After a successful check-in, the statement's data is reloaded from the
						// database.
						Gpo.LoadGpoDataFromDatabase(currentGpo);
					}


					
				}
				// Unlike Checkout, this method does not call SetToolbarButtonState.
				this.DisplayStatements(-1);
				
				if(selectedGpo != null)
					this.propertyListViewStatements.SelectLineFromItem(selectedGpo);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		/// <summary>
		/// CheckedOut and None statements are released without a prompt. A Locked statement is
		/// skipped unless the user has CheckinAnyone, and then the user is asked to confirm
		/// breaking the owner's lock.
		/// </summary>
		private void UndoCheckout(ListViewEx list)
		{

			try
			{
				
				if (list == null)
					return;
				SKGpo selectedGpo = this.CurrentStatement();
				foreach (ListViewLineEx item in list.SelectedLines)
				{
					if (item == null)
						continue;

					SKGpo currentGpo = item.Tag as SKGpo;

					if (currentGpo == null)
						continue;
					if (currentGpo.DBState == EDBState.Locked
						&& !Core.Instance.Permissions.IsPermitted(EPermission.CheckinAnyone))
						continue;
					if (currentGpo.DBState == EDBState.Locked
						&& Core.Instance.Permissions.IsPermitted(EPermission.CheckinAnyone)
						&& MessageBoxes.ShowWarningYesNo(this,
							Messages.FormatString("__g_gpo_confirm_break_lock__", currentGpo.Name, currentGpo.LockOwner))
							!= DialogResult.Yes)
					{
						// Any answer other than Yes ends the whole method. Statements already
						// released stay released, and the list is not redrawn.
						return;
					}

					// The result is not checked, unlike in Commit.
					Gpo.Checkin(currentGpo, false, false);
				}
				this.DisplayStatements(-1);
				
				if(selectedGpo != null)
					this.propertyListViewStatements.SelectLineFromItem(selectedGpo);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		/// <summary>
		/// Checkout acts on every selected line, not only the current one. If an earlier selected
		/// line is already CheckedOut, Checkout returns before reaching this statement, so the
		/// statement stays None and no rename happens.
		/// </summary>
		protected override void TryRenameCurrentStatement()
		{
			SKGpo currentGpo = this.CurrentStatement();

			if (currentGpo == null)
				return;
			
			// A rename needs the lock. A free (None) item is checked out first, and DBState is then
			// read again, so the rename only goes ahead if the checkout succeeded.
			if (currentGpo.DBState == EDBState.None)
				this.Checkout();
			if (currentGpo.DBState == EDBState.CheckedOut)
				base.TryRenameCurrentStatement();
		
		}

		/// <summary>
		/// A double-click checks out the whole selection.
		/// </summary>
		private void propertyListViewStatements_DoubleClick(object sender, System.EventArgs e)
		{
			Checkout();
		}

		/// <summary>
		/// Static, so it is shared by every instance of this panel. While set, further
		/// SelectedIndexChanged calls return at once.
		/// </summary>
		static bool _changing = false; //refresh the selection to display/hide edition button ... 
		
		/// <summary>
		/// Replaces only the name cell at index 1, using the same style and descriptor rules as
		/// DisplayLine. The state cell keeps its earlier style. Lines whose Tag is not an SKGpo are
		/// left as they are.
		/// </summary>
		private void RefreshSelectedStatements()
		{
			foreach(ListViewLineEx line in this.propertyListViewStatements.SelectedLines)
			{
				SKGpo gpo = line.Tag as SKGpo;
				if (gpo != null)
				{
					line.Items.RemoveAt(1);
					eItemInfo itemFont = (gpo.DBState == EDBState.CheckedOut ? (eItemInfo)0 : eItemInfo.Bold | eItemInfo.Italic);
					string descriptorString = gpo.DBState == EDBState.Locked ?
						"LockedName" : "Name";
					line.Items.Add(new ListViewItemEx(descriptorString, itemFont, false));
				}
			}
		}
		protected override void propertyListViewStatements_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_changing)
				return;
			
			_changing = true;
			try
			{
				base.propertyListViewStatements_SelectedIndexChanged(sender, e);
				RefreshSelectedStatements();
				SetToolbarButtonState();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
			// The catch above handles every exception, so this reset always runs and a failed pass
			// does not block later selection events.
			_changing = false;
		}

		/// <summary>
		/// All three flags are false when DatabasePermission is missing or nothing is selected.
		/// Otherwise each selected line overwrites the flags, so only the last line decides.
		/// Example: lines [CheckedOut, None] give canCheckout true, canCheckin false and canUndo
		/// false.
		/// </summary>
		private void ResolveCheckinCheckoutPermission(ref bool canCheckin, ref bool canCheckout, ref bool canUndo)
		{
			canCheckin = false;
			canCheckout = false;
			canUndo = false;

			PermissionCollection permissions = Core.Instance.Permissions;
			if (!permissions.IsPermitted(DatabasePermission) || this.propertyListViewStatements.SelectedLines.Count == 0)
				return;

			foreach (ListViewLineEx line in this.propertyListViewStatements.SelectedLines)
			{
				SKGpo Gpo = null;

				if (line != null)
					Gpo = line.Tag as SKGpo;

				canCheckout = (Gpo.DBState == EDBState.None);
				canCheckin = (Gpo.DBState == EDBState.CheckedOut);
				canUndo = (Gpo.DBState == EDBState.CheckedOut
					|| (Gpo.DBState == EDBState.Locked && permissions.IsPermitted(EPermission.CheckinAnyone)));
			}
		}

		/// <summary>
		/// Uses the same flags as the toolbar. Import needs check-in to apply and a single selected
		/// line, while Export needs only a single selected line.
		/// </summary>
		protected override void contextMenuListView_Popup(object sender, System.EventArgs e)
		{
			try
			{
				base.contextMenuListView_Popup(sender, e);

				bool canCheckin = false;
				bool canCheckout = false;
				bool canUndoCheckout = false;

				this.ResolveCheckinCheckoutPermission(ref canCheckin, ref canCheckout, ref canUndoCheckout);

				bool mono = this.propertyListViewStatements.SelectedLines.Count == 1;

				this.menuItemCheckIn.Enabled = canCheckin;
				this.menuItemUndoCheckout.Enabled = canUndoCheckout;
				this.menuItemImport.Enabled = canCheckin & mono;
				this.menuItemCheckout.Enabled = canCheckout;
				this.menuItemExport.Enabled = mono;
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		private void menuItemCheckout_Click(object sender, System.EventArgs e)
		{
			this.Checkout();
		}

		private void menuItemCheckIn_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Commit(this.propertyListViewStatements);
				
				// Runs after Commit has already redrawn the list and reselected the current
				// statement.
				this.DisplayStatements(-1);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		private void menuItemUndoCheckout_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.UndoCheckout(this.propertyListViewStatements);
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}


		/// <summary>
		/// Works only on the current statement, and only while it is CheckedOut. After a successful
		/// import, the selection handler is called again to restyle the cells and buttons.
		/// </summary>
		private void menuItemImport_Click(object sender, System.EventArgs e)
		{
			SKGpo currentStatement = this.CurrentStatement();
			if (currentStatement == null || currentStatement.DBState != EDBState.CheckedOut)
				return;

			var factory = ControllerFactory.GetInstance<GpoImportController>();
			if (!factory.Import(currentStatement))
				return;

			this.propertyListViewStatements_SelectedIndexChanged(null, null);
		}

		private void menuItemExport_Click(object sender, System.EventArgs e)
		{
			try
			{
				SKGpo currentGpo = this.CurrentStatement();

				if (currentGpo == null)
					return;

				using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
				{
					// In this pattern, \; matches a semicolon, so the class removes the characters
					// : / ; < and >. Example: "A/B:C" becomes "ABC".
					Regex regex = new Regex("[:/\\;<>]");
					String fileName = currentGpo.Name;
					// Sanitize the output filename
					fileName = regex.Replace(fileName, "");
					saveFileDialog.FileName = fileName;
					// The localized filter string receives "scep" as its format argument.
					saveFileDialog.Filter = String.Format(Messages.GetString("__all_files|(*.*)__", true),
						"scep");

					// Any dialog result other than Cancel saves the statement to the chosen file.
					if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
					{
						XmlUtils.SaveConfiguration(currentGpo, saveFileDialog.FileName);
					}
				}
			}
			catch(Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}

		}

		/// <summary>
		/// Unlike the menu handler, no second DisplayStatements call follows the commit.
		/// </summary>
		private void toolbarExButtonCheckin_Click(object sender, System.EventArgs e)
		{
			this.Commit(propertyListViewStatements);
		}

		private void toolBarExButtonCheckout_Click(object sender, System.EventArgs e)
		{
			this.Checkout();
		}

		/// <summary>
		/// This button starts hidden, and SetToolbarButtonState shows it only while undo applies.
		/// </summary>
		private void toolBarExButtonUndoCheckout_Click(object sender, System.EventArgs e)
		{
			this.UndoCheckout(this.propertyListViewStatements);
		}

		private void propertyListViewStatements_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				default:
					break;
			}
		}
	}
}
