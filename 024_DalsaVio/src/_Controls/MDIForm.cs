/*
 * Hosts child windows as plain controls and imitates MDI activation. AddForm creates a child and
 * subscribes to its click and destroy events. A click on any child repaints every open child's
 * frame as active or inactive and brings the clicked one forward. A closed child is taken out of
 * Controls.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using DalsaVio._Utils;

namespace DalsaVio._Controls
{

	/// <summary> MDIForm is the borderless form that hosts child windows in the MDIContainer.</summary>
	public sealed class MDIForm : Form
	{
		
		private System.ComponentModel.Container components = null;

		public MDIForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "MDIForm";
			this.ShowInTaskbar = false;

		}
		#endregion


		public void AddForm()
		{
			MDIChildWindow DeviceChild = new MDIChildWindow();
			// WinForms rejects adding a top-level form to a Controls collection, so this must come
			// before the Add below.
			DeviceChild.TopLevel = false;
			DeviceChild.WindowClicked += new EventHandler(form_Click);
			DeviceChild.WindowDestroyed += new EventHandler(form_Destroy); 
			this.Controls.Add(DeviceChild);
			DeviceChild.Show();
		}


		private void form_Click(object sender, System.EventArgs e)
		{
			// Every child that is not closed is visited, so exactly one frame is drawn active
			// (wParam 1) and all others inactive (wParam 0). _Selected mirrors that choice.
			foreach(MDIChildWindow DeviceChild in this.Controls)
			{
				if (DeviceChild._Disposed == false)
				{
					if (sender.Equals(DeviceChild))
					{
						Win32.SendMessage(DeviceChild.Handle, Win32.WM_NCACTIVATE, 1, 0);
						DeviceChild.BringToFront();
						DeviceChild._Selected = true;
					}
					else
					{
						Win32.SendMessage(DeviceChild.Handle, Win32.WM_NCACTIVATE, 0, 0);
						DeviceChild._Selected = false;
					}
				}
			}
		}
		private void form_Destroy(object sender, System.EventArgs e)
		{
			// The child raises this from its Closed handler, and removal drops it from the loop in
			// form_Click.
			this.Controls.Remove(sender as Control);
		}
	}
}
