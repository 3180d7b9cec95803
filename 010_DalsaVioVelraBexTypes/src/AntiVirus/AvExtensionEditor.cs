/*
 * Shows a dialog for editing a list of items of type T. It passes the caller's list to a
 * single-column list editor and picks the group box heading from the exact type of T. On OK, it
 * sorts the list by each item's ToString text and removes adjacent duplicates, then lets the base
 * class close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	/// <summary>
	/// Summary description for AvExtensionEditor.
	/// </summary>
	public class AvExtensionEditor<T> : BasePanelOkCancel where  T: ObjListItem, new()
	{
		/// <summary>
		/// Holds a reference to the caller's list, so trimming in the OK handler changes the
		/// caller's object directly.
		/// </summary>
		private List<T> m_item;

		#region designer members
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Panel panel1;
		private PropertyListEditorSingleColumn<T> extensionListEditor1;

		#endregion

		public AvExtensionEditor(List<T> from) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must be set before DalsavioLoadComponent hands it to the list editor; OK sorts and
			// trims this same list object.
			this.m_item=from;

			DalsavioLoadComponent();
			DalsavioInitComponent();
		}

		private void DalsavioInitComponent()
		{

		}

		private void DalsavioLoadComponent()
		{
			// The types are matched exactly. For any other T, including a subclass of one of these
			// types, no branch runs and the heading stays as the base form left it.
			if (typeof(T) == typeof(AvProcess))
			{
				this.GroupBoxLabel = Messages.GetString("__av_processestoexclude__");
			}
			else if (typeof(T) == typeof(AvExtension))
			{
				this.GroupBoxLabel = Messages.GetString("__av_exttoexclude__");
			}
			else if (typeof(T) == typeof(AvFolder))
			{
				this.GroupBoxLabel = Messages.GetString("__av_paths_scan__");
			}
			else if (typeof(T) == typeof(AvVolume))
			{
				this.GroupBoxLabel = Messages.GetString("__av_volumes_scan__");
			}
			else if (typeof(T) == typeof(AvBootSector))
			{
				this.GroupBoxLabel = Messages.GetString("__av_bootsectors_scan__");
			}
			else if (typeof(T) == typeof(AvFile))
			{
				this.GroupBoxLabel = Messages.GetString("__av_scan_files_and_folders_to_exclude__");
			}
						
			this.extensionListEditor1.SetCollection(m_item);
		}

		protected override void buttonExOk_Click(object sender, EventArgs e)
		{
			//remove the double values
			int i=0;
			this.m_item.Sort(CompareString);
			// Sorting first puts equal texts next to each other, so one pass over neighbours finds
			// every duplicate. For an empty or one-item list, Count-1 is -1 or 0 and the loop
			// never runs.
			while(i<this.m_item.Count-1)
			{
				T myitem=this.m_item[i];
				String val=myitem.ToString();

				T nextitem=this.m_item[i+1];
				// On a match, the item is removed and i stays put, so a run of three or more
				// collapses too. For sorted a, b, b, b, the loop removes index 1 twice and leaves
				// a, b.
				if(val==nextitem.ToString())
				{
					//remove the item
					this.m_item.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			
			// This runs only after trimming, because the base handler sets DialogResult.OK, which
			// closes the modal dialog.
			base.buttonExOk_Click(sender, e);
		}

		private int CompareString(T item1, T item2)
		{
			// Items are ordered by the same ToString text that the duplicate check compares.
			return item1.ToString().CompareTo(item2.ToString());
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.extensionListEditor1 = new PropertyListEditorSingleColumn<T>();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.extensionListEditor1);
			this.panel1.Location = new System.Drawing.Point(3, 23);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(377, 360);
			this.panel1.TabIndex = 2;
			// 
			// extensionListEditor1
			// 
			this.extensionListEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extensionListEditor1.Location = new System.Drawing.Point(0, 0);
			this.extensionListEditor1.Name = "extensionListEditor1";
			this.extensionListEditor1.Size = new System.Drawing.Size(377, 360);
			this.extensionListEditor1.TabIndex = 1;
			// 
			// AvExtensionEditor
			// 
			this.ClientSize = new System.Drawing.Size(383, 410);
			this.GroupBoxControl = this.panel1;
			this.Name = "AvExtensionEditor";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
