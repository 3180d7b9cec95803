/*
 * Shows the assigned object in a property grid and locks editing for entities that are not in the
 * Workspace state. Assigning Object first sets the grid's Module from the licence access level,
 * then gives the grid the object and refreshes it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;


namespace DalsaVio.VelraBex.Plugins.AgentPanels
{
	public class OptionsPanel : skEntityPanel
	{
		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsPanel));
			this.panel1 = new System.Windows.Forms.Panel();
			this.propertyGridViewMisc = new DalsaVio._Controls.PropertyGridView();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewMisc)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.propertyGridViewMisc);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.panel1.Size = new System.Drawing.Size(571, 351);
			this.panel1.TabIndex = 0;
			// 
			// propertyGridViewMisc
			// 
			this.propertyGridViewMisc.AutoScroll = true;
			this.propertyGridViewMisc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.propertyGridViewMisc.Categories = new System.Collections.ArrayList();
			this.propertyGridViewMisc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGridViewMisc.Items = new System.Collections.ArrayList();
			this.propertyGridViewMisc.Location = new System.Drawing.Point(0, 3);
			this.propertyGridViewMisc.Module = ((long)(-1));
			this.propertyGridViewMisc.Name = "propertyGridViewMisc";
			this.propertyGridViewMisc.Size = new System.Drawing.Size(571, 348);
			this.propertyGridViewMisc.TabIndex = 1;
			// 
			// OptionsPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.panel1);
			this.Name = "OptionsPanel";
			this.Size = new System.Drawing.Size(571, 351);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewMisc)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        private Panel panel1;
		private PropertyGridView propertyGridViewMisc;

		public OptionsPanel() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private bool Locked
		{
			set
			{
				this.propertyGridViewMisc.Locked = value;
			}
		}

		public override object Object
		{
			get
			{
				return base._Object;
			}
			set
			{
				base._Object = value;
				
				eVersion v = TypeCore.Instance.GetPermitLicenceAccess();

				propertyGridViewMisc.Module = (long)v;
				propertyGridViewMisc.Object = value;

				this.propertyGridViewMisc.Refresh();
				// The lock changes only for values that are both a DalsavioObject and an skEntity;
				// any other value keeps the grid's previous lock state.
				if (value is DalsavioObject)
				{

					skEntity entity = value as skEntity;
					if (entity is skEntity)
						if (entity.DBState != skEntity.eDBState.Workspace)
						{
							this.Locked = true;
						}
						else
						{
							this.Locked = false;
						}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if(components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

	}
}
