/*
 * A base panel that fills itself with a docked property grid showing the policy's GeneralSetting,
 * keeping the grid's lock state and selection in step with the panel. Its Policy setter runs the
 * base setter first, so Lock, and through the override below the grid's Locked flag, are updated
 * before the grid is rebound.
 */
namespace DalsaVio.VelraBex.Wizards
{
    using System;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using DalsaVio.VelraBex._Controls;
    using DalsaVio.VelraBex._Types;
    using _Controls = DalsaVio._Controls;

    public class SettingPanel : AdvancedPanel
    {
        protected _Controls.PropertyGridView propertyGridView1;
        protected _Controls.StaticImageList staticImageList1;

        public override skPolicy Policy
        {
            get
            {
                return this._Policy;
            }
            set
            {
                base.Policy = value;
                if (this._Policy != null)
                {
                    // A null policy leaves the grid bound to whatever object it held before.
                    this.propertyGridView1.Object = this._Policy.GeneralSetting;
                }
            }
        }

        public override bool Lock
        {
            get
            {
                return base.Lock;
            }
            set
            {
                base.Lock = value;
                // This mirrors the panel's Lock onto the grid's Locked property, and it is reached
                // from AdvancedPanel's Policy setter.
                this.propertyGridView1.Locked = value;
            }
        }

        public override int[] SelectedIndices
        {
            get
            {
                return this.propertyGridView1.SelectedIndices;
            }
            set
            {
                // Selection goes through RulePanel.SetSelectedIndices rather than being assigned
                // to the grid directly.
                RulePanel.SetSelectedIndices(value, this.propertyGridView1);
            }
        }

        public _Controls.PropertyGridView GridView
        {
            get
            {
                return this.propertyGridView1;
            }
        }

        private void InitializeComponent()
        {
            this.staticImageList1 = new _Controls.StaticImageList();
            this.propertyGridView1 = new _Controls.PropertyGridView();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyGridView1
            // 
            this.staticImageList1.ImageIndex = -1;
            this.staticImageList1.ImageSize = new Size(0x10, 0x10);
            this.propertyGridView1.AutoScroll = true;
            this.propertyGridView1.ClickableHeader = false;
            this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.ContextMenuLine = null;
            this.propertyGridView1.Dock = DockStyle.Fill;
            this.propertyGridView1.ImageList = this.staticImageList1;
            this.propertyGridView1.LineColoration = _Controls.ListViewColoration.None;
            this.propertyGridView1.Location = new Point(3, 3);
            this.propertyGridView1.MultipleSelection = false;
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Object = null;
            this.propertyGridView1.ShowCategories = true;
            this.propertyGridView1.ShowClassHeader = true;
            this.propertyGridView1.Size = new Size(0x252, 0x18a);
            this.propertyGridView1.TabIndex = 0;
            this.Controls.Add(this.propertyGridView1);
            this.DockPadding.All = 3;
            this.Name = "SettingPanel";
            this.Size = new Size(0x300, 0x188);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        public SettingPanel()
        {
            this.InitializeComponent();
        }
    }
}
