/*
 * A user control that lists the rules of a DeviceAclRuleCollection and lets the user add, remove,
 * copy, cut, paste, save and load them. The Rules setter stores the caller's collection and draws
 * one list line per rule; each edit then changes that collection and redraws the list through
 * DisplayRules. Copy and paste go through the shared TypeCore.Instance.ClipBoardRule list. Save
 * writes either the selected rules or the whole collection to an XML file through XmlUtils, and
 * Load merges rules from several files. Exceptions in the handlers are written to the log file
 * rather than shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Wizards.Devices
{
	#region Main UserControl
	public class DeviceAclPanel : System.Windows.Forms.UserControl
	{
		#region Private variables members

		private DalsaVio._Controls.StaticImageList staticImageList1;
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
		/// The collection under edit, supplied by the caller through Rules; null until then, which
		/// DisplayRules and removeRules tolerate.
		/// </summary>
		private DeviceAclRuleCollection _Rules = null;

		#endregion

		#region Constructor - Destructor

		public DeviceAclPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent because it overwrites texts on controls created there
			// with localized strings.
			DalsavioLoadComponent();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
			this.contextMenuList = new DalsaVio.VelraBex._Controls.ContextMenuCCPD();
			this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExtension = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRights = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.contextMenuSave = new System.Windows.Forms.ContextMenu();
			this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
			this.menuItemSelected = new System.Windows.Forms.MenuItem();
			this.menuItemAll = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemLoad = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
			this.SuspendLayout();
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBarEx1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.panel1.Size = new System.Drawing.Size(344, 23);
			this.panel1.TabIndex = 0;
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonSave});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx1.ImageList = this.staticImageList1;
			this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.Size = new System.Drawing.Size(344, 20);
			this.toolBarEx1.TabIndex = 0;
			// 
			// toolBarExButtonAdd
			// 
			this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
			this.toolBarExButtonAdd.ContextMenu = this.contextMenuAdd;
			this.toolBarExButtonAdd.ImageIndex = 21;
			this.toolBarExButtonAdd.Parent = this.toolBarEx1;
			this.toolBarExButtonAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
			// 
			// toolBarExButtonRemove
			// 
			this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(28, 0, 17, 19);
			this.toolBarExButtonRemove.ImageIndex = 22;
			this.toolBarExButtonRemove.Parent = this.toolBarEx1;
			this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
			// 
			// toolBarExButtonSave
			// 
			this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(47, 0, 17, 19);
			this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
			this.toolBarExButtonSave.ImageIndex = 24;
			this.toolBarExButtonSave.Parent = this.toolBarEx1;
			this.toolBarExButtonSave.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
			// 
			// contextMenuList
			// 
			this.contextMenuList.MenuCopy += new System.EventHandler(this.contextMenuList_MenuCopy);
			this.contextMenuList.MenuAdd += new System.EventHandler(this.toolBarExButtonAdd_Click);
			this.contextMenuList.MenuDelete += new System.EventHandler(this.toolBarExButtonRemove_Click);
			this.contextMenuList.MenuPaste += new System.EventHandler(this.contextMenuList_MenuPaste);
			this.contextMenuList.MenuCut += new System.EventHandler(this.contextMenuList_MenuCut);
			// 
			// propertyListView1
			// 
			this.propertyListView1.AutoScroll = true;
			this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExState,
            this.listViewColumnExtension,
            this.listViewColumnExRights,
            this.listViewColumnExDescription});
			this.propertyListView1.ContextMenu = this.contextMenuList;
			this.propertyListView1.ContextMenuLine = this.contextMenuList;
			this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListView1.ImageList = this.staticImageList1;
			this.propertyListView1.Location = new System.Drawing.Point(0, 23);
			this.propertyListView1.Name = "propertyListView1";
			this.propertyListView1.Size = new System.Drawing.Size(344, 181);
			this.propertyListView1.TabIndex = 1;
			this.propertyListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListView1_KeyDown);
			// 
			// listViewColumnExtension
			// 
			this.listViewColumnExtension.Bounds = new System.Drawing.Rectangle(22, 0, 100, 181);
			this.listViewColumnExtension.Text = "Extension";
			// 
			// listViewColumnExState
			// 
			this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(0, 0, 22, 181);
			this.listViewColumnExState.ImageIndex = 2;
			this.listViewColumnExState.Text = "State";
			// 
			// listViewColumnExRights
			// 
			this.listViewColumnExRights.Bounds = new System.Drawing.Rectangle(122, 0, 100, 181);
			this.listViewColumnExRights.Text = "Rights";
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(222, 0, 100, 181);
			this.listViewColumnExDescription.ImageIndex = 87;
			this.listViewColumnExDescription.Text = "Description";
			// 
			// contextMenuSave
			// 
			this.contextMenuSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSelected,
            this.menuItemAll});
			// 
			// contextMenuAdd
			// 
			this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAdd,
            this.menuItemLoad});
			// 
			// menuItemSelected
			// 
			this.menuItemSelected.Index = 0;
			this.menuItemSelected.Text = "Selected";
			this.menuItemSelected.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
			// 
			// menuItemAll
			// 
			this.menuItemAll.Index = 1;
			this.menuItemAll.Text = "All";
			this.menuItemAll.Click += new System.EventHandler(this.menuItemAll_Click);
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
			this.menuItemLoad.Click += new System.EventHandler(this.menuItemLoad_Click);
			// 
			// DeviceAclPanel
			// 
			this.Controls.Add(this.propertyListView1);
			this.Controls.Add(this.panel1);
			this.Name = "DeviceAclPanel";
			this.Size = new System.Drawing.Size(344, 204);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Component Designer DalsaVioization code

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
		}
		#endregion

		#region Rules management

		/// <summary>
		/// Write-only: assigning a collection keeps a reference to it and at once rebuilds every
		/// line from it.
		/// </summary>
		public DeviceAclRuleCollection Rules
		{
			set
			{
				this._Rules	= value;
				this.DisplayRules();
			}
		}

		/// <summary>
		/// Locking disables the toolbar and sets the list's Locked flag, which the key handler and
		/// paste check before editing.
		/// </summary>
		public bool Lock
		{
			set
			{
				this.toolBarEx1.Enabled	= !value;
				this.propertyListView1.Locked = value;
			}
		}

		/// <summary>
		/// Removes the rules behind either all lines or only the selected ones, matching each by
		/// the line's Tag, then redraws; silent skips the yes/no prompt, as cut needs.
		/// </summary>
		private void removeRules( PropertyListView pl, bool All, bool silent)
		{
			try
			{
				ListViewLineCollectionEx ll	= null;
				if( All)
				{
					ll = pl.Lines;
				}
				else
				{
					ll = pl.SelectedLines;
				}
				// With nothing to remove, returns before any prompt is shown.
				if( ll.Count <= 0)
				{
					return;
				}
				if( !silent &&
					MessageBoxes.ShowQuestionYesNo( this, Messages.GetString( "Remove selected item(s) ?")) != DialogResult.Yes)
				{
					return;
				}
				foreach( ListViewLineEx li in ll)
				{
					ApplicationConfBase aef = li.Tag as ApplicationConfBase;
					if( this._Rules != null)
					{
						this._Rules.Remove( aef);
					}
				}
				this.DisplayRules();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		/// <summary>
		/// Clears all lines and the selection, then adds a line for each non-null rule with an
		/// empty search text and refreshes once at the end.
		/// </summary>
		private void DisplayRules()
		{
			try
			{
				this.propertyListView1.Lines.Clear();
				this.propertyListView1.SelectedLines.Clear();
				this.propertyListView1.BeginInit();
				if( this._Rules != null)
				{
					foreach( DeviceAclRule rule in this._Rules)
					{
						if( rule != null)
						{
							rule.AddLine( this.propertyListView1, new TextBoxSearchArgs( String.Empty, TextBoxSearchArgs.eSearchOptions.OnlyContained, null));
						}
					}
				}
				this.propertyListView1.RefreshList();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		/// <summary>
		/// Expects Rules to have been assigned; a name from NewValidName is given to a new rule,
		/// whose single line is appended without rebuilding the list, and that line is then
		/// selected.
		/// </summary>
		private void AddRule()
		{
			string ruleName	= this._Rules.NewValidName();
			DeviceAclRule drul = new DeviceAclRule();
			drul.RuleName = ruleName;
			this._Rules.Add( drul);
			this.propertyListView1.BeginInit();
			// Add to individual rule list
			drul.AddLine( this.propertyListView1, new TextBoxSearchArgs( String.Empty, TextBoxSearchArgs.eSearchOptions.OnlyContained, null));
			this.propertyListView1.EndRefresh();
				
			// Select it.
			this.propertyListView1.SelectLineFromItem( drul);
		}

		/// <summary>
		/// Also wired to the Add menu item and the list context menu's Add entry.
		/// </summary>
		private void toolBarExButtonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.AddRule();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		private void toolBarExButtonRemove_Click(object sender, System.EventArgs e)
		{
			this.removeRules( this.propertyListView1, false, false);
		}
		#endregion

		#region Action
		/// <summary>
		/// Does nothing while the list is locked. Delete (prompting) and F4 compare the whole
		/// KeyData, so they fire only without modifiers, while the letter shortcuts test KeyCode
		/// together with Control.
		/// </summary>
		private void propertyListView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if( this.propertyListView1.Locked)
				{
					return;
				}
				if( e.KeyData == Keys.Delete)
				{
					this.removeRules( sender as PropertyListView, false, false);
				}
				if( e.KeyData == Keys.F4)
				{
					this.AddRule();
				}

				// Ctrl + C
				if( e.KeyCode == Keys.C && e.Control)
				{
					this.CtrlC_Copy();
				}
				// Ctrl + X
				if( e.KeyCode == Keys.X && e.Control)
				{
					this.CtrlX_Copy();
				}
				// Ctrl + V
				if( e.KeyCode == Keys.V && e.Control)
				{
					this.CtrlV_Paste();
				}
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		private void AddingRules( ICollection rules)
		{
			int i	= -1;
			if( this.propertyListView1.SelectedLines.Count > 0)
			{
				i = this.propertyListView1.SelectedIndex;
			}

			foreach( DeviceAclRule efragi in rules)
			{
				DeviceAclRule efrag = new DeviceAclRule( efragi, null);
				this._Rules.Add( efrag);
			}
			this.DisplayRules();
			if( i >= 0)
			{
				this.propertyListView1.SetSelection( i );
			}
		}

		/// <summary>
		/// Replaces the shared clipboard with new DeviceAclRule objects built from the rules of the
		/// selected lines; lines whose Tag is not a DeviceAclRule are skipped.
		/// </summary>
		private void CtrlC_Copy()
		{
			if( this.propertyListView1.SelectedLines.Count <= 0)
			{
				return;
			}
			TypeCore.Instance.ClipBoardRule.Clear();
			foreach( ListViewLineEx line in this.propertyListView1.SelectedLines)
			{
				DeviceAclRule appPath = line.Tag as DeviceAclRule;
				if( appPath != null)
				{
					TypeCore.Instance.ClipBoardRule.Add( new DeviceAclRule( 
						appPath, null)
						);
				}
			}
		}

		/// <summary>
		/// Copies first so the rules are on the clipboard before they are removed; removal is
		/// silent, without a prompt.
		/// </summary>
		private void CtrlX_Copy()
		{
			CtrlC_Copy();
			if( !this.propertyListView1.Locked)
			{
				removeRules( this.propertyListView1, false, true);
				this.DisplayRules();
			}
		}

		/// <summary>
		/// Pastes only when the clipboard is non-empty and its first entry is exactly a
		/// DeviceAclRule.
		/// </summary>
		private void CtrlV_Paste()
		{
			if( this.propertyListView1.Locked)
			{
				return;
			}
			if( TypeCore.Instance.ClipBoardRule != null
				&& TypeCore.Instance.ClipBoardRule.Count > 0
				&& TypeCore.Instance.ClipBoardRule[0].GetType() == typeof( DeviceAclRule))
			{
				AddingRules( TypeCore.Instance.ClipBoardRule);
			}
		}

		#endregion
		
		#region ContextMenu actions
		private void contextMenuList_MenuCopy(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlC_Copy();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		private void contextMenuList_MenuCut(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlX_Copy();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		private void contextMenuList_MenuPaste(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlV_Paste();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		#endregion

		#region Save
		/// <summary>
		/// Saves the rules of the selected lines to the chosen file; the Selected item of the save
		/// menu is wired here too.
		/// </summary>
		private void toolBarExButtonSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( this.propertyListView1.SelectedLines.Count <= 0)
				{
					return;
				}
				using( SaveFileDialog saveFileDialog	= new SaveFileDialog())
				{
					// The localized filter pattern is formatted with the extension sdxml.
					saveFileDialog.Filter = String.Format( Messages.GetString("__all_files|(*.*)__"), "sdxml");
					if( saveFileDialog.ShowDialog( this) != DialogResult.Cancel)
					{
						// A temporary collection holds only the selected lines' Tag objects so
						// that just those are written.
						DeviceAclRuleCollection rules = new DeviceAclRuleCollection();
						foreach( ListViewLineEx line in this.propertyListView1.SelectedLines)
						{
							if( line != null)
							{
								rules.Add( line.Tag);
							}
						}
						XmlUtils.SaveConfiguration( rules, saveFileDialog.FileName);
						rules.Clear();
						rules = null;
					}
				}
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		/// <summary>
		/// Saves the whole collection, not only the visible selection.
		/// </summary>
		private void menuItemAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( this.propertyListView1.Lines.Count <= 0 && this._Rules != null)
				{
					return;
				}
				using( SaveFileDialog saveFileDialog	= new SaveFileDialog())
				{
					saveFileDialog.Filter = String.Format( Messages.GetString("__all_files|(*.*)__"), "sdxml");
					if( saveFileDialog.ShowDialog( this) != DialogResult.Cancel)
					{
						XmlUtils.SaveConfiguration( this._Rules, saveFileDialog.FileName);
					}
				}
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		#endregion

		#region Load
		/// <summary>
		/// Callback handed to the wait dialog: loads each file into one scratch collection and adds
		/// its non-null rules to the edited collection, and logs a completion message at the end.
		/// </summary>
		protected void DoThreaded(IWin32Window sender, string[] filenames )
		{
			try
			{
				DeviceAclRuleCollection rules	= new DeviceAclRuleCollection();
				foreach( string fileName in filenames)
				{
					XmlUtils.LoadConfiguration( rules, fileName);
					foreach( DeviceAclRule rule in rules)
					{
						if( rule != null)
						{
							this._Rules.Add( rule);
						}
					}
					// Clearing after each file stops a file's rules from being added again with
					// the next one; files with 3 and 2 rules give 5 additions.
					rules.Clear();
				}
				Logger.Instance.LogUserMessage( 
					Messages.FormatString( Messages.GetString("Data Import completed"),new object[0]),
					eMessageSeverity.informational
					);
			}
			catch( Exception ex)
			{
				Logger.Instance.ShowException( ex, Logger.eLogMode.OnlyLogInFile);
			}

		}
		/// <summary>
		/// The file dialog allows multiple selection, and all the chosen names are passed to
		/// DoThreaded through the wait dialog.
		/// </summary>
		private void menuItemLoad_Click(object sender, System.EventArgs e)
		{
			try
			{
				using( OpenFileDialog openFileDialog	= new OpenFileDialog())
				{
					openFileDialog.Multiselect = true;
					openFileDialog.Filter = String.Format( Messages.GetString("__all_files|(*.*)__"), "sdxml");
					
					if( openFileDialog.ShowDialog( this) != DialogResult.Cancel)
					{
						using( DalsaVio._Controls.WaitDialogV2< string[]> wt = new WaitDialogV2< string[]>( 
						          "Sending Action",
						          new WaitDialogCallback< string[]>( DoThreaded),
						          openFileDialog.FileNames,
						          DalsaVio._Controls.StaticImageList.eAnimations.loading))
						        	{
						        		wt.ShowWaitDialog( this );
						    		}
					}
				}
				// Redraws after the wait dialog has closed, so the loaded rules appear in the
				// list; this also runs when the dialog is cancelled.
				this.DisplayRules();
			}
			catch( Exception ex )
			{
				Logger.Instance.ShowException( ex, DalsaVio._Utils.Logger.eLogMode.OnlyLogInFile);
			}
		}

		#endregion
	}
	#endregion
}
