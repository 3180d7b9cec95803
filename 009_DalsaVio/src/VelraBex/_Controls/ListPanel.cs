/*
 * Wraps a property list view under a docked toolbar of six buttons and presents both as one user
 * control. Its public events have custom add and remove accessors that attach handlers straight to
 * the inner buttons' Click events, so subscribers receive the button as sender rather than this
 * control. The remove event is also hooked to the list view's DeletePressed event. Locked disables
 * the whole toolbar and passes the same flag on to the list view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Controls
{
	public class ListPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panelTop;
        private ToolBarEx toolBarEx1;
        private StaticImageList staticImageList1;
        private ToolBarExButton toolBarExButtonAdd;
        private ToolBarExButton toolBarExButtonRemove;
        private ToolBarExButton toolBarExButtonUP;
        private ToolBarExButton toolBarExButtonDown;
        private PropertyListView propertyListView1;
        private ToolBarExButton toolBarExButtonFillUp;
        private ToolBarExButton toolBarExButtonFillDown;
		private System.ComponentModel.Container components = null;
		private bool _Locked;

		public ListPanel()
		{
			InitializeComponent();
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUP = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.toolBarEx1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.panelTop.Size = new System.Drawing.Size(560, 26);
            this.panelTop.TabIndex = 0;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUP,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 3);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(560, 20);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonAdd
            // 
            this.toolBarExButtonAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.toolBarExButtonAdd.ImageIndex = 21;
            this.toolBarExButtonAdd.Parent = this.toolBarEx1;
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.toolBarExButtonRemove.ImageIndex = 22;
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(38, 0, 17, 19);
            this.toolBarExButtonFillUp.ImageIndex = 220;
            this.toolBarExButtonFillUp.Parent = this.toolBarEx1;
            // 
            // toolBarExButtonUP
            // 
            this.toolBarExButtonUP.Bounds = new System.Drawing.Rectangle(57, 0, 17, 19);
            this.toolBarExButtonUP.ImageIndex = 25;
            this.toolBarExButtonUP.Parent = this.toolBarEx1;
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(76, 0, 17, 19);
            this.toolBarExButtonDown.ImageIndex = 26;
            this.toolBarExButtonDown.Parent = this.toolBarEx1;
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(95, 0, 17, 19);
            this.toolBarExButtonFillDown.ImageIndex = 221;
            this.toolBarExButtonFillDown.Parent = this.toolBarEx1;
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // propertyListView1
            // 
            this.propertyListView1.AutoScroll = true;
            this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView1.ImageList = this.staticImageList1;
            this.propertyListView1.Location = new System.Drawing.Point(0, 26);
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(560, 294);
            this.propertyListView1.TabIndex = 1;
            // 
            // ListPanel
            // 
            this.Controls.Add(this.propertyListView1);
            this.Controls.Add(this.panelTop);
            this.Name = "ListPanel";
            this.Size = new System.Drawing.Size(560, 320);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Hidden from the property browser, because the inner list view is reached through this
        /// getter at run time rather than being edited in the designer.
        /// </summary>
        [Browsable(false)]
        public PropertyListView ListView
        {
            get { return propertyListView1; }
        }

		[Category("_DalsaVio")]
		public bool Locked
		{
            get { return _Locked; }
			set
			{
				_Locked = value;
                toolBarEx1.Enabled = !_Locked;
                // Reads back through the property getter, so the list view gets the value just
                // stored in _Locked.
                ListView.Locked = this.Locked;
			}
		}

		/// <summary>
		/// Content serialization makes the designer write out the column items themselves, and the
		/// setter swaps in a whole new collection on the list view.
		/// </summary>
		[Category("_DalsaVio"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListViewColumnExCollection Columns
		{
			get { return propertyListView1.Columns; }
			set { propertyListView1.Columns = value; }
		}

		[Category("_DalsaVio"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBarExButtonCollection Buttons
		{
			get { return toolBarEx1.Buttons; }
			set { toolBarEx1.Buttons = value; }
		}

		[Category("_DalsaVio")]
		public event System.EventHandler ButtonAdd
		{
			add { toolBarExButtonAdd.Click += value; }
			remove { toolBarExButtonAdd.Click -= value; }
		}

		[Category("_DalsaVio")]
		public event System.EventHandler ButtonRemove
		{
            // A handler attached here runs both for the toolbar button and for the list view's
            // DeletePressed event, so it should not assume the sender is a button.
            add { toolBarExButtonRemove.Click += value; ListView.DeletePressed += value; }
            remove { toolBarExButtonRemove.Click -= value; ListView.DeletePressed -= value; }
		}

		[Category("_DalsaVio")]
		public event System.EventHandler ButtonUP
		{
			add { toolBarExButtonUP.Click += value; }
			remove { toolBarExButtonUP.Click -= value; }
		}

		[Category("_DalsaVio")]
		public event System.EventHandler ButtonDown
		{
			add { toolBarExButtonDown.Click += value; }
			remove { toolBarExButtonDown.Click -= value; }
		}

        [Category("_DalsaVio")]
        public event System.EventHandler ButtonFillUP
        {
            add { toolBarExButtonFillUp.Click += value; }
            remove { toolBarExButtonFillUp.Click -= value; }
        }

        [Category("_DalsaVio")]
        public event System.EventHandler ButtonFillDown
        {
            add { toolBarExButtonFillDown.Click += value; }
            remove { toolBarExButtonFillDown.Click -= value; }
        }

    }
}
