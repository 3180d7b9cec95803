/*
 * Shows any object in a single full-size property grid. Objects that report member changes get a
 * callback that refreshes the grid. skMaster objects also get a filter that decides which
 * properties are browsable. Entities that are not read-write are shown locked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class ServerMainPanel : skEntityPanel
	{
		#region Properties
		public override object Object
		{
			set
			{
				// A notifying object receives this panel's refresh handler by assignment, so it
				// replaces any handler set before rather than adding to it.
				INotifyMemberChanged notifyChanged = value as INotifyMemberChanged;
				if (notifyChanged != null)
				{
					notifyChanged.NotifyCurrentPanel = new MemberChangedEventHandler(currentskEntity_Changed);

					if (value is skMaster)
					{
						// Only skMaster values get a browsability filter. Other notifying values
						// clear it. Non-notifying values leave whatever filter the previous object
						// set.
						this.propertyGridView1.CanBrowseItem = new BrowsableAttributeHandler(skMaster.IsBrowsableAttrib);
					}
					else
						this.propertyGridView1.CanBrowseItem = null;

				}
				// The licence access level is set on the grid before the object is assigned.
				propertyGridView1.Module = (long) TypeCore.Instance.GetPermitLicenceAccess();
				propertyGridView1.Object = value;
                skEntity ent = value as skEntity;
                if (ent != null)
                {
                    // For an skEntity, any DBState other than eREADWRITE locks the grid. A value
                    // that is not an skEntity leaves Locked as it was for the previous object.
                    if (ent.DBState != skEntity.eDBState.eREADWRITE)
                    {
                        propertyGridView1.Locked = true;
                        return;
                    }
                    else
                    {
                        propertyGridView1.Locked = false;
                    }
                }
			}
			get
			{
				// Reads back the grid's object, so this returns whatever was last given to the
				// grid.
				return propertyGridView1.Object;
			}
		}
		#endregion

        #region props
        public PropertyGridView GridView
        {
            get
            {
                return propertyGridView1;
            }
        }
        #endregion

        /// <summary>Constructor</summary>
        public ServerMainPanel()
		{
			InitializeComponent();
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		private PropertyGridView propertyGridView1;

		private void InitializeComponent()
		{
			this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// propertyGridView1
			// 
			this.propertyGridView1.AutoScroll = true;
			this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.propertyGridView1.ClickableHeader = false;
			this.propertyGridView1.ColumnHeaderHeight = 0;
			this.propertyGridView1.ContextMenuLine = null;
			this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridView1.ImageList = this.staticImageList1;
			this.propertyGridView1.LineColoration = DalsaVio._Controls.ListViewColoration.TwoLineColoration;
			this.propertyGridView1.Location = new System.Drawing.Point(0, 0);
			this.propertyGridView1.Module = -1;
			this.propertyGridView1.MultipleSelection = false;
			this.propertyGridView1.Name = "propertyGridView1";
			this.propertyGridView1.Object = null;
			this.propertyGridView1.ShowCategories = true;
			this.propertyGridView1.ShowClassHeader = true;
			this.propertyGridView1.Size = new System.Drawing.Size(730, 532);
			this.propertyGridView1.TabIndex = 0;
			// 
			// ServerMainPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.propertyGridView1);
			this.Name = "ServerMainPanel";
			this.Size = new System.Drawing.Size(730, 532);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Assigns the grid its own current object again, running its Object setter once more after
		/// a member change.
		/// </summary>
		private void currentskEntity_Changed(object sender, MemberChangedEventArgs e)
		{
			propertyGridView1.Object = propertyGridView1.Object;
		}
	}
}
