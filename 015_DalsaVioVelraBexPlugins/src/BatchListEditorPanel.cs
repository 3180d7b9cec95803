/*
 * Adds batch version-control actions to a list editor panel: Check Out, Check In, Undo Checkout,
 * Import and Export entries in the statement list's context menu. The popup handler enables these
 * entries from the user's database permission and the DBState of the first selected statement. The
 * Check Out, Check In and Undo actions run over every selected line, call the CtxStoredProcedures
 * batch procedures on the core database connection with this panel's _BatchType, and then redraw
 * the list with DisplayStatements(-1). Double-clicking a line and renaming both go through the
 * checkout handler first. Each handler logs exceptions through Logger rather than letting them
 * escape.
 */
using System;
using System.Windows.Forms;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	internal partial class BatchListEditorPanel : ListEditorPanel
	{
		private System.Windows.Forms.MenuItem menuItemCheckout;
		private System.Windows.Forms.MenuItem menuItemCheckIn;
		private System.Windows.Forms.MenuItem menuItemUndoCheckout;
		private System.Windows.Forms.MenuItem menuItemSep2;
		private System.Windows.Forms.MenuItem menuItemImport;
		private System.Windows.Forms.MenuItem menuItemExport;
		private System.Windows.Forms.MenuItem menuItem2;

		#region Plugin please

		/// <summary>
		/// Creates the extra menu items and appends them to the base panel's contextMenuListView.
		/// The Index values then move each item to its place in that menu. The text set here is
		/// replaced by DalsavioLoadComponent, so the constructor must call that method after this
		/// one.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuItemCheckout = new System.Windows.Forms.MenuItem();
			this.menuItemCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItemUndoCheckout = new System.Windows.Forms.MenuItem();
			this.menuItemImport = new System.Windows.Forms.MenuItem();
			this.menuItemExport = new System.Windows.Forms.MenuItem();
			this.menuItemSep2 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();

			this.contextMenuListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemCheckout,
																								 this.menuItemCheckIn,
																								 this.menuItem2,
																								 this.menuItemSep2,
																								 this.menuItemImport,
																								 this.menuItemExport,
																								 this.menuItemUndoCheckout});

			this.menuItemSep2.Index = 10;
			this.menuItemSep2.Text = "-";

			// 
			// menuItemCheckout
			// 
			this.menuItemCheckout.DefaultItem = true;
			this.menuItemCheckout.Index = 0;
			this.menuItemCheckout.Text = "Check Out";
			this.menuItemCheckout.Click += new System.EventHandler(this.menuItemCheckout_Click);
			// 
			// menuItemCheckIn
			// 
			this.menuItemCheckIn.Index = 1;
			this.menuItemCheckIn.Text = "Check In";
			this.menuItemCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "-";

			// 
			// menuItemImport
			// 
			this.menuItemImport.Index = 4;
			this.menuItemImport.Text = "Import...";
			this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
			// 
			// menuItemExport
			// 
			this.menuItemExport.Index = 5;
			this.menuItemExport.Text = "Export...";
			this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);

			// 
			// menuItemUndoCheckout
			// 
			this.menuItemUndoCheckout.Index = 11;
			this.menuItemUndoCheckout.Text = "Undo Checkout";
			this.menuItemUndoCheckout.Click += new System.EventHandler(this.menuItemUndoCheckout_Click);

			this.propertyListViewStatements.DoubleClick += new System.EventHandler(this.propertyListViewStatements_DoubleClick);
		}

		/// <summary>
		/// Swaps the hard-coded captions for localized strings. The two separator items keep "-" so
		/// they still draw as separators.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this.menuItemCheckout.Text = DalsaVio._Localization.Messages.GetString("__g_m_checkout__");
			this.menuItemCheckIn.Text = DalsaVio._Localization.Messages.GetString("__g_m_checkin__");
			this.menuItemUndoCheckout.Text = DalsaVio._Localization.Messages.GetString("__g_m_undo__");
			this.menuItemImport.Text = DalsaVio._Localization.Messages.GetString("__g_m_import__");
			this.menuItemExport.Text = DalsaVio._Localization.Messages.GetString("__g_m_export__");

		}

		/// <summary>
		/// Adds a DBState column and a Name column to the statement's line. Both columns use a
		/// normal style when DBState is Yes. Otherwise DBState is drawn italic (still flagged
		/// Important) and Name is drawn small, so entries that are new or not checked in stand out.
		/// </summary>
		protected override void DisplayLine(skStatement statement)
		{
			ListViewLineEx lineNEW = new ListViewLineEx(1, this.propertyListViewStatements.Lines, statement);
			eItemInfo otherItemInfo;

			otherItemInfo = eItemInfo.Important | (statement.DBState == skEntity.eDBState.Yes ? eItemInfo.Normal : eItemInfo.Itallic);

			lineNEW.Items.Add(new ListViewItemEx("DBState", otherItemInfo));

			otherItemInfo = (statement.DBState == skEntity.eDBState.Yes ? eItemInfo.Normal : eItemInfo.Small);
			lineNEW.Items.Add(new ListViewItemEx("Name", otherItemInfo));
		}

		/// <summary>
		/// Re-enables the five batch items after the base items, so the popup handler starts from
		/// an all-enabled state before switching entries off.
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

		protected override void contextMenuListView_Popup(object sender, System.EventArgs e)
		{
			try
			{
				base.contextMenuListView_Popup(sender, e);

				// Without the panel's database permission, every batch action except Export is
				// turned off. Export's enabled state is left as it is.
				if (!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(this.DatabasePermission))
				{
					this.menuItemCheckIn.Enabled = false;
					this.menuItemCheckout.Enabled = false;
					this.menuItemUndoCheckout.Enabled = false;
					this.menuItemImport.Enabled = false;
					return;
				}

				if (this.propertyListViewStatements.SelectedLines.Count < 1)
				{
					this.menuItemCheckIn.Enabled = false;
					this.menuItemCheckout.Enabled = false;
					this.menuItemUndoCheckout.Enabled = false;
					this.menuItemExport.Enabled = false;
					this.menuItemImport.Enabled = false;
					return;
				}

				// Only the first selected line decides the menu state, even when several lines are
				// selected.
				ListViewLineEx sourceLine = this.propertyListViewStatements.SelectedLines[0];
				skStatement statement = null;
				if (sourceLine != null)
				{
					statement = sourceLine.Tag as skStatement;
				}
				if (statement == null)
				{
					this.menuItemCheckIn.Enabled = false;
					this.menuItemCheckout.Enabled = false;
					this.menuItemUndoCheckout.Enabled = false;
					this.menuItemImport.Enabled = false;
					this.menuItemExport.Enabled = false;
					return;
				}

				// Yes disables only Check Out. New leaves Export as the only batch entry still
				// enabled. No leaves Check Out and Export. Any other state changes nothing beyond
				// the base handler.
				if (statement.DBState == skEntity.eDBState.Yes)
				{
					this.menuItemCheckout.Enabled = false;
				}
				else if (statement.DBState == skEntity.eDBState.New)
				{
					this.menuItemImport.Enabled = false;
					this.menuItemCheckout.Enabled = false;
					this.menuItemCheckIn.Enabled = false;
					this.menuItemUndoCheckout.Enabled = false;
				}
				else if (statement.DBState == skEntity.eDBState.No)
				{
					this.menuItemCheckIn.Enabled = false;
					this.menuItemUndoCheckout.Enabled = false;
					this.menuItemImport.Enabled = false;
				}
			}
			catch (System.Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex);
			}
		}




		#endregion


		/// <summary>
		/// Constructor
		/// </summary>
		public BatchListEditorPanel()
			: base()
		{
			this.InitializeComponent();
			DalsavioLoadComponent();
		}

		/// <summary>
		/// Checks in every selected statement whose DBState is Yes. UpdateBatchs is called first,
		/// and CheckInBatchs runs only when it returns 0. Lines without a statement tag are
		/// skipped, and any other state is ignored. An exception ends the whole loop, so later
		/// lines are not processed.
		/// </summary>
		private void Commit(ListViewEx list)
		{
			try
			{
				if (list == null)
				{
					return;
				}
				foreach (ListViewLineEx line in list.SelectedLines)
				{
					if (line == null)
					{
						continue;
					}
					skStatement statement = line.Tag as skStatement;
					if (statement == null)
					{
						continue;
					}
					if (statement.DBState == skEntity.eDBState.Yes)
					{
						int index = line.Index;
						if (CtxStoredProcedures.UpdateBatchs(DalsaVio.VelraBex.Core.Instance.databaseConnection, statement, this._BatchType) == 0)
						{
							CtxStoredProcedures.CheckInBatchs(DalsaVio.VelraBex.Core.Instance.databaseConnection, statement, this._BatchType);
						}
					}
				}

			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

		}

		/// <summary>
		/// Calls CheckInBatchs for every selected statement, whatever its state. When that call
		/// returns 0, the statement is dropped from CurrentCollection, and the list is redrawn once
		/// after the loop.
		/// </summary>
		private void UndoCheckout(ListViewEx list)
		{
			try
			{
				if (list == null)
				{
					return;
				}
				foreach (ListViewLineEx line in list.SelectedLines)
				{
					if (line == null)
					{
						continue;
					}
					skStatement statement = line.Tag as skStatement;
					if (statement == null)
					{
						continue;
					}
					int index = line.Index;
					if (CtxStoredProcedures.CheckInBatchs(DalsaVio.VelraBex.Core.Instance.databaseConnection, statement, this._BatchType) == 0)
					{
						this.CurrentCollection.Remove(statement);
					}
				}

				this.DisplayStatements(-1);
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Checks the selection out before starting the base rename.
		/// </summary>
		protected override void menuItemListViewRename_Click(object sender, System.EventArgs e)
		{
			menuItemCheckout_Click(sender, e);
			base.menuItemListViewRename_Click(sender, e);
		}

		/// <summary>
		/// Requires the database permission and a non-null list and collection. For each selected
		/// statement whose DBState is not Yes, it calls CheckOutBatchs.
		/// </summary>
		private void menuItemCheckout_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(this.DatabasePermission))
				{
					return;
				}

				if (this.propertyListViewStatements == null || this.CurrentCollection == null)
				{
					return;
				}

				foreach (ListViewLineEx line in this.propertyListViewStatements.SelectedLines)
				{
					if (line == null)
					{
						continue;
					}
					skStatement statement = line.Tag as skStatement;
					if (statement == null)
					{
						continue;
					}
					int index = line.Index;
					if (statement.DBState == skEntity.eDBState.Yes)
					{
						return;
					}

					CtxStoredProcedures.CheckOutBatchs(DalsaVio.VelraBex.Core.Instance.databaseConnection, statement, this._BatchType);
				}

				// Refresh all lines
				this.DisplayStatements(-1);
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void menuItemCheckIn_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Commit does not redraw the list itself, so the refresh follows here.
				this.Commit(this.propertyListViewStatements);
				this.DisplayStatements(-1);
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void menuItemUndoCheckout_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Nothing changes unless the user answers Yes to the localized confirmation.
				if (MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Are you sure you want undo check out and loose all your changes ?")) == DialogResult.Yes)
				{
					this.UndoCheckout(this.propertyListViewStatements);
				}
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		// Imports the current entry from file, keeping its name and Guid
		private void menuItemImport_Click(object sender, System.EventArgs e)
		{
			try
			{
				skStatement statement = this.CurrentStatement();
				if (statement == null)
				{
					return;
				}

				using (OpenFileDialog fileDialog = new OpenFileDialog())
				{
					// LoadConfiguration fills the statement from the chosen file. The name and
					// Guid are saved here and written back afterwards, so the entry keeps its
					// identity.
					string name = statement.Name;
					Guid guid = statement.Guid;

					// The localized filter string is formatted with
					// skStatement.PolicyExportExtension.
					fileDialog.Filter = string.Format(DalsaVio._Localization.Messages.GetString("__all_files|(*.*)__", true), skStatement.PolicyExportExtension);
					if (fileDialog.ShowDialog(this) != DialogResult.Cancel)
					{
						if (!XmlUtils.LoadConfiguration(statement, fileDialog.FileName, (XmlGenerableEvent)null))
						{
							// The FormatException is caught below and shown through Logger, so a
							// bad file only produces a message.
							throw new FormatException("invalid file!");
						}
						statement.Name = name;
						statement.Guid = guid;
						this.DisplayStatements(-1);
					}
				}
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void propertyListViewStatements_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				// A double-click performs the same checkout as the context menu.
				menuItemCheckout_Click(sender, e);
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Renaming is passed to the base panel only for statements whose DBState is Yes. Keys on
		/// other statements are ignored.
		/// </summary>
		protected override void tryRename(object sender, System.Windows.Forms.KeyEventArgs e, skStatement st)
		{
			if (st.DBState == skEntity.eDBState.Yes)
			{
				base.tryRename(sender, e, st);
			}
		}

		/// <summary>
		/// Static, so one flag is shared by every instance of this panel. While it is set, nested
		/// SelectedIndexChanged calls return at once.
		/// </summary>
		private static bool _changing;

		protected override void propertyListViewStatements_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(_changing)
				return;
			
			_changing = true;
			try
			{
				// The current statement is read before the base handler runs.
				skStatement st = CurrentStatement();
				base.propertyListViewStatements_SelectedIndexChanged (sender, e);

				// Save is enabled only for exactly one selected line with a statement. For
				// example, two selected lines disable it even when a current statement exists.
				if (st != null && this.propertyListViewStatements.SelectedLines.Count == 1)
				{
					this.toolBarExButtonSave.Enabled = true;
				}
				else
				{
					this.toolBarExButtonSave.Enabled = false;
				}
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
			// The catch above swallows exceptions, so the flag is cleared on both the normal and
			// the error path.
			_changing = false;
		}

		/// <summary>
		/// Empty override: value changes in the property list get no handling in this panel.
		/// </summary>
		protected override void  propertyListViewStatements_ValueChanging(object Sender, DalsaVio._Controls.PropertyListViewChangingEventArgs e)
		{
		}
	}
}
