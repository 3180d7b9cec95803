/*
 * Shows a settings object in a PropertyGridView inside a "Device settings" group box whose label
 * is localized. Assigning Object installs a filter that lets the object hide properties, hands the
 * object to the grid and rebuilds the rows. Lock passes a read-only flag straight to the grid.
 */
namespace DalsaVio.VelraBex.Wizards.Devices
{
    using DalsaVio._Controls;
    using DalsaVio._Localization;
    using DalsaVio.ComponentModel;
    using DalsaVio.VelraBex;
    using DalsaVio.VelraBex._Types;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public class DeviceSettingPanel : System.Windows.Forms.UserControl
    {
        private GroupBox groupBox1;
        private GroupBoxContainer groupBoxContainer1;
        private PropertyGridView propertyGridView1;
        private StaticImageList staticImageList1;
        private Container components;
        private bool _Lock = true;

        public DeviceSettingPanel()
        {
            InitializeComponent();

            // Must run after InitializeComponent, which creates groupBox1 and gives it a default
            // label that this call replaces.
            DalsavioLoadComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxContainer1 = new GroupBoxContainer();
            this.groupBox1 = new GroupBox();
            this.propertyGridView1 = new PropertyGridView();
            this.staticImageList1 = new StaticImageList();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.propertyGridView1.BeginInit();
            base.SuspendLayout();
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.groupBoxContainer1.GroupBoxes.AddRange(new GroupBox[] { this.groupBox1 });
            this.groupBoxContainer1.Location = new Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new Size(0x1d8, 0x138);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            this.groupBox1.Control = this.propertyGridView1;
            this.groupBox1.Controls.Add(this.propertyGridView1);
            this.groupBox1.HeaderHeight = 0x16;
            this.groupBox1.ImageIndex = 0x9a;
            this.groupBox1.Label = "Device settings";
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x1d8, 0x138);
            this.groupBox1.TabIndex = 1;
            this.propertyGridView1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top;
            this.propertyGridView1.AutoScroll = true;
            this.propertyGridView1.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.propertyGridView1.ClickableHeader = false;
            this.propertyGridView1.ColumnHeaderHeight = 0x13;
            this.propertyGridView1.ContextMenuLine = null;
            this.propertyGridView1.ImageList = this.staticImageList1;
            this.propertyGridView1.LineColoration = ListViewColoration.None;
            this.propertyGridView1.Location = new Point(3, 0x19);
            this.propertyGridView1.Module = -1L;
            this.propertyGridView1.MultipleSelection = false;
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Object = null;
            this.propertyGridView1.ShowCategories = true;
            this.propertyGridView1.ShowClassHeader = true;
            this.propertyGridView1.Size = new Size(0x1d2, 0x11d);
            this.propertyGridView1.TabIndex = 0;
            this.staticImageList1.ImageIndex = -1;
            this.staticImageList1.ImageSize = new Size(0x10, 0x10);
            base.Controls.Add(this.groupBoxContainer1);
            base.Name = "DeviceSettingPanel";
            base.Size = new Size(0x1d8, 0x138);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.propertyGridView1.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Asks the sender, as a DeviceGroupSettings, whether the named property should appear,
        /// passing the sender itself as the target.
        /// </summary>
        private void IsBrowsableattrib(object sender, BrowsableAttributeEventArgs e)
        {
            DeviceGroupSettings settings = sender as DeviceGroupSettings;
            e.Browsable = settings.IsBrowsable(settings, e.Name);
        }

        private void DalsavioLoadComponent()
        {
            this.groupBox1.Label = Messages.GetString("__g_groupbox_devicesettings__");
        }

        public bool Lock
        {
            set
            {
                this._Lock = value;
                this.propertyGridView1.Locked = this._Lock;
            }
        }

        public object Object
        {
            set
            {
                // The filter is installed before the object is assigned, and RefreshList then
                // rebuilds the rows with it.
                this.propertyGridView1.CanBrowseItem = new BrowsableAttributeHandler(this.IsBrowsableattrib);
                this.propertyGridView1.Object = value;
                this.propertyGridView1.RefreshList();
            }
        }
    }
}
