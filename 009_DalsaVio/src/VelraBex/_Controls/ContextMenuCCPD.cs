/*
 * Provides a context menu with Add, Copy, Cut, Paste and Delete items, split by two separators,
 * with localized captions. Each public event hands its handlers straight to the matching item's
 * Click. Before the menu is shown, OnPopup enables or disables the items from the selection and
 * Locked state of the ListViewEx that opened it.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Controls
{
	/// <summary>
	/// ContextMenuCopyCutPastDelete.
	/// </summary>
	public class ContextMenuCCPD : ContextMenu
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// These are protected so derived menus can reach the items directly.
		/// </summary>
		protected MenuItem menuItemAdd;
		protected MenuItem menuItemSep1;
		protected MenuItem menuItemCopy;
		protected MenuItem menuItemCut;
		protected MenuItem menuItemPaste;
		protected MenuItem menuItemSep2;
		protected MenuItem menuItemDelete;

		public ContextMenuCCPD()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            DalsavioLoadComponent();
		}

		void DalsavioLoadComponent()
		{
			this.menuItemAdd.Text = _Localization.Messages.GetString("__g_m_add__", true);
			this.menuItemCopy.Text = _Localization.Messages.GetString("__g_m_copy__", true);
			this.menuItemCut.Text = _Localization.Messages.GetString("__g_m_cut__", true);
			this.menuItemPaste.Text = _Localization.Messages.GetString("__g_m_paste__", true);
			this.menuItemDelete.Text = _Localization.Messages.GetString("__g_m_delete__", true);
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemCut = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItemSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemAdd,
			this.menuItemSep1,
			this.menuItemCopy,
			this.menuItemCut,
			this.menuItemPaste,
			this.menuItemSep2,
			this.menuItemDelete});
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			// 
			// menuItemSep1
			// 
			this.menuItemSep1.Index = 1;
			this.menuItemSep1.Text = "-";
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 2;
			// 
			// menuItemCut
			// 
			this.menuItemCut.Index = 3;
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 4;
			// 
			// menuItemSep2
			// 
			this.menuItemSep2.Index = 5;
			this.menuItemSep2.Text = "-";
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 6;
		}
		#endregion
		#endregion

		#region Events
		//Menu ADD
		[System.ComponentModel.Category("_DalsaVio")]
		public event EventHandler MenuAdd
		{
			// Handlers are attached to the MenuItem itself, so the sender they receive is that
			// item, not this menu.
			add
			{
				this.menuItemAdd.Click += value;
			}
			remove
			{
				this.menuItemAdd.Click -= value;
			}
		}
		//Menu COPY
		[System.ComponentModel.Category("_DalsaVio")]
		public event EventHandler MenuCopy
		{
			add
			{
				this.menuItemCopy.Click += value;
			}
			remove
			{
				this.menuItemCopy.Click -= value;
			}
		}
		//Menu CUT
		[System.ComponentModel.Category("_DalsaVio")]
		public event EventHandler MenuCut
		{
			add
			{
				this.menuItemCut.Click += value;
			}
			remove
			{
				this.menuItemCut.Click -= value;
			}
		}
		//Menu PASTE
		[System.ComponentModel.Category("_DalsaVio")]
		public event EventHandler MenuPaste
		{
			add
			{
				this.menuItemPaste.Click += value;
			}
			remove
			{
				this.menuItemPaste.Click -= value;
			}
		}
		//Menu DELETE
		[System.ComponentModel.Category("_DalsaVio")]
		public event EventHandler MenuDelete
		{
			add
			{
				this.menuItemDelete.Click += value;
			}
			remove
			{
				this.menuItemDelete.Click -= value;
			}
		}
		#endregion

		#region Handler on Popup
		protected override void OnPopup(EventArgs e)
		{
			try
			{				
				// If the menu was opened from any other kind of control, the items keep whatever
				// enabled state they had from the last popup.
				ListViewEx ctrlSource = this.SourceControl as ListViewEx;

				if (ctrlSource != null)
				{
					// With nothing selected, only Add and Paste can be used, and only when the
					// list is not locked.
					if (ctrlSource.SelectedLines.Count < 1)
					{
						this.menuItemAdd.Enabled = !ctrlSource.Locked;
						this.menuItemCopy.Enabled = false;
						this.menuItemCut.Enabled = false;
						this.menuItemPaste.Enabled = !ctrlSource.Locked;
						this.menuItemDelete.Enabled = false;
					}
					else
					{
						this.menuItemAdd.Enabled = !ctrlSource.Locked;
						// Copy only reads the selection, so a locked list still allows it, while
						// Cut and Delete change the list and follow Locked.
						this.menuItemCopy.Enabled = true;
						this.menuItemCut.Enabled = !ctrlSource.Locked;
						this.menuItemPaste.Enabled = !ctrlSource.Locked;
						this.menuItemDelete.Enabled = !ctrlSource.Locked;
					}
				}
			}
			catch
			{
			}
			// This runs after the items are updated, so Popup subscribers see the final enabled
			// states. An exception above is swallowed, and the menu still opens.
			base.OnPopup (e);
		}
		#endregion
	}
}
