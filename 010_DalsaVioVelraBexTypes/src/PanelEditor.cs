/*
 * Edits an ApplicationConfBaseCollection in a dialog: each item draws its own line in a property
 * list view, and a toolbar adds, removes, imports, saves, reorders and fills those items.
 * _ConfCollection is the shared model. Every structural change goes through it, followed by
 * DisplayData, which rebuilds the list and renumbers Rank. The search box re-renders the list on
 * each keystroke and can lock the toolbar. The list view's Refreshed and SelectedIndexChanged
 * events recompute which buttons are usable. TempCollection is a scratch buffer used by import and
 * save, and it is emptied after each use.
 */
namespace DalsaVio.VelraBex._Types {
	
	#region NAMESPACE
	
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using DalsaVio._Controls;
	using DalsaVio._Localization;
	using DalsaVio._Utils;

	#endregion
	
	/// <summary>
    ///   Data Editor Panel class.
    /// </summary>
	public class PanelEditor : SkyForm, _Types.IPanelEditor {

        #region MEMBERS

        /// <summary>
        /// Designer container, disposed in Dispose along with panel3 and the scratch collection.
        /// </summary>
        protected System.ComponentModel.IContainer components;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.TextBoxSearch textBox1;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer4;
        protected DalsaVio._Controls.GroupBox groupBox4;
        protected StaticImageList staticImageList1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private ToolBarEx toolBarEx1;
        private ButtonEx buttonExOk;
        private ToolBarExButton toolBarExButtonAdd;
        private ToolBarExButton toolBarExButtonRemove;
        private ToolBarExButton toolBarExButtonSave;
        private ContextMenu contextMenuAdd;
        private MenuItem menuItemAdd;
        private ContextMenu contextMenuRemove;
        private ContextMenu contextMenuSave;
        private MenuItem menuItem4;
        private MenuItem menuItemRemove;
        private MenuItem menuItemRemoveAll;
        private MenuItem menuItemAddFile;
        private MenuItem menuItemSaveAll;
        /// <summary>
        /// Each line's Tag holds the ApplicationConfBase it displays; remove, save and AddRule read
        /// items back through Tag.
        /// </summary>
        protected DalsaVio._Controls.PropertyListView propertyListViewPanelEditor;
        private ToolBarExButton toolBarExButtonUp;
        private ToolBarExButton toolBarExButtonDown;
        private ToolBarExButton toolBarExButtonFillUp;
        private ToolBarExButton toolBarExButtonFillDown;
        private ToolBarExButton toolBarExButtonAutoOrder;
        private ContextMenu contextMenuCustom;
        /// <summary>
        /// Optional strip docked above the toolbar; ShowCustomPanel detaches it from or re-attaches
        /// it to panel3.
        /// </summary>
        protected System.Windows.Forms.Panel _CustomPanel;
        /// <summary>
        /// Sole entry of the default line context menu; its visibility follows ActiveClipboardCopy.
        /// </summary>
        private MenuItem menuItemCopy;

        /// <summary>
        /// Scratch collection filled and cleared by import and save; it is never assigned here, so
        /// a derived class provides it.
        /// </summary>
        protected ApplicationConfBaseCollection TempCollection;
        /// <summary>
        /// Backing field for EnabledToolBarEvent; when false, search text no longer toggles toolbar
        /// enabling.
        /// </summary>
        private bool _EnabledToolBarEvent = true;

        #endregion

        #region CONSTRUCTOR
        
        /// <summary>
        ///   Constructor of the PanelEditor.
        /// </summary>
        public PanelEditor() {
            // InitializeComponent adds _CustomPanel to panel3, and ShowCustomPanel=false detaches
            // it again, so the strip is hidden by default. The Copy item is then matched to the
            // list view's clipboard flag.
            InitializeComponent();
            ShowCustomPanel   = false;
            this.menuItemCopy.Visible = this.ActiveClipboardCopy;
        }

        /// <summary>
        ///   Constructor of the PanelEditor.
        /// </summary>
        public PanelEditor(ApplicationConfBaseCollection from)
            : this() {
            // Assigned after this() has built the controls; the list is filled later, when Load
            // calls DisplayData.
            this._ConfCollection = from;
        }

        /// <summary>
        /// Besides the designer container, panel3 is disposed explicitly and TempCollection is
        /// emptied and released.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
                if (this.panel3 != null) {
                    panel3.Dispose();
                }
                if (TempCollection != null) {
                    TempCollection.Clear();
                }
                TempCollection = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. panel3 holds the list view (Fill), panel4 with toolbar and search box
        /// (Top) and _CustomPanel (Top). Docking handles the last-added control first, so
        /// _CustomPanel sits at y=0, panel4 at y=32 and the list fills from y=58. The Add, Remove
        /// Selected and Save Selected menu items share the Click handlers of their toolbar buttons.
        /// Cancel closes the form through its DialogResult, while OK goes through buttonExOk_Click.
        /// </summary>
        private void InitializeComponent() {
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.groupBoxContainer4 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox4 = new DalsaVio._Controls.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.propertyListViewPanelEditor = new DalsaVio._Controls.PropertyListView();
            this.contextMenuCustom = new System.Windows.Forms.ContextMenu();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.panel4 = new System.Windows.Forms.Panel();
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemAddFile = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuRemove = new System.Windows.Forms.ContextMenu();
            this.menuItemRemove = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveAll = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonSave = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuSave = new System.Windows.Forms.ContextMenu();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
            this.toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonAutoOrder = new DalsaVio._Controls.ToolBarExButton();
            this.textBox1 = new DalsaVio._Controls.TextBoxSearch();
            this._CustomPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonExOk = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.propertyListViewPanelEditor.BeginInit();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExCancel.Location = new System.Drawing.Point(428, 3);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonExCancel.TabIndex = 1;
            this.buttonExCancel.Text = "&Cancel";
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageIndex = 1;
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // groupBoxContainer4
            // 
            this.groupBoxContainer4.Controls.Add(this.groupBox4);
            this.groupBoxContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer4.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer4.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox4});
            this.groupBoxContainer4.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer4.Name = "groupBoxContainer4";
            this.groupBoxContainer4.Size = new System.Drawing.Size(506, 274);
            this.groupBoxContainer4.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Control = this.panel3;
            this.groupBox4.Controls.Add(this.panel3);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.HeaderHeight = 20;
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(506, 274);
            this.groupBox4.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this.propertyListViewPanelEditor);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this._CustomPanel);
            this.panel3.Location = new System.Drawing.Point(3, 25);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel3.Size = new System.Drawing.Size(500, 247);
            this.panel3.TabIndex = 1;
            // 
            // propertyListViewPanelEditor
            // 
            this.propertyListViewPanelEditor.AutoScroll = true;
            this.propertyListViewPanelEditor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.propertyListViewPanelEditor.ContextMenuLine = this.contextMenuCustom;
            this.propertyListViewPanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListViewPanelEditor.ImageList = this.staticImageList1;
            this.propertyListViewPanelEditor.Location = new System.Drawing.Point(3, 58);
            this.propertyListViewPanelEditor.Name = "propertyListViewPanelEditor";
            this.propertyListViewPanelEditor.Size = new System.Drawing.Size(494, 186);
            this.propertyListViewPanelEditor.TabIndex = 5;
            this.propertyListViewPanelEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListView1_KeyDown);
            this.propertyListViewPanelEditor.Load += new System.EventHandler(this.propertyListViewPanelEditor_Load);
            this.propertyListViewPanelEditor.SelectedIndexChanged += new System.EventHandler(this.propertyListViewPanelEditor_SelectedIndexChanged);
            this.propertyListViewPanelEditor.Refreshed += new System.EventHandler(this.propertyListViewPanelEditor_Refreshed);
            // 
            // contextMenuCustom
            // 
            this.contextMenuCustom.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopy});
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 0;
            this.menuItemCopy.Text = "&Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.toolBarEx1);
            this.panel4.Controls.Add(this.textBox1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(3, 32);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.panel4.Size = new System.Drawing.Size(494, 26);
            this.panel4.TabIndex = 4;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdd,
            this.toolBarExButtonRemove,
            this.toolBarExButtonSave,
            this.toolBarExButtonFillUp,
            this.toolBarExButtonUp,
            this.toolBarExButtonDown,
            this.toolBarExButtonFillDown,
            this.toolBarExButtonAutoOrder});
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 3);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(218, 20);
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
            // contextMenuAdd
            // 
            this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAdd,
            this.menuItemAddFile});
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Index = 0;
            this.menuItemAdd.Text = "&Add";
            this.menuItemAdd.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // menuItemAddFile
            // 
            this.menuItemAddFile.Index = 1;
            this.menuItemAddFile.Text = "Add &From File...";
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Bounds = new System.Drawing.Rectangle(28, 0, 17, 19);
            this.toolBarExButtonRemove.ContextMenu = this.contextMenuRemove;
            this.toolBarExButtonRemove.ImageIndex = 22;
            this.toolBarExButtonRemove.Parent = this.toolBarEx1;
            this.toolBarExButtonRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // contextMenuRemove
            // 
            this.contextMenuRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRemove,
            this.menuItemRemoveAll});
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Index = 0;
            this.menuItemRemove.Text = "Remove &Selected";
            this.menuItemRemove.Click += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // menuItemRemoveAll
            // 
            this.menuItemRemoveAll.Index = 1;
            this.menuItemRemoveAll.Text = "Remove &All";
            this.menuItemRemoveAll.Click += new System.EventHandler(this.menuItemRemoveAll_Click);
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Bounds = new System.Drawing.Rectangle(56, 0, 17, 19);
            this.toolBarExButtonSave.ContextMenu = this.contextMenuSave;
            this.toolBarExButtonSave.ImageIndex = 24;
            this.toolBarExButtonSave.Parent = this.toolBarEx1;
            this.toolBarExButtonSave.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // contextMenuSave
            // 
            this.contextMenuSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4,
            this.menuItemSaveAll});
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "Save &Selected";
            this.menuItem4.Click += new System.EventHandler(this.toolBarExButtonSave_Click);
            // 
            // menuItemSaveAll
            // 
            this.menuItemSaveAll.Index = 1;
            this.menuItemSaveAll.Text = "Save &All";
            this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Bounds = new System.Drawing.Rectangle(84, 0, 17, 19);
            this.toolBarExButtonFillUp.ImageIndex = 220;
            this.toolBarExButtonFillUp.Parent = this.toolBarEx1;
            this.toolBarExButtonFillUp.Click += new System.EventHandler(this.toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Bounds = new System.Drawing.Rectangle(103, 0, 17, 19);
            this.toolBarExButtonUp.ImageIndex = 25;
            this.toolBarExButtonUp.Parent = this.toolBarEx1;
            this.toolBarExButtonUp.Click += new System.EventHandler(this.toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Bounds = new System.Drawing.Rectangle(122, 0, 17, 19);
            this.toolBarExButtonDown.ImageIndex = 26;
            this.toolBarExButtonDown.Parent = this.toolBarEx1;
            this.toolBarExButtonDown.Click += new System.EventHandler(this.toolBarExButtonDown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Bounds = new System.Drawing.Rectangle(141, 0, 17, 19);
            this.toolBarExButtonFillDown.ImageIndex = 221;
            this.toolBarExButtonFillDown.Parent = this.toolBarEx1;
            this.toolBarExButtonFillDown.Click += new System.EventHandler(this.toolBarExButtonFillDown_Click);
            // 
            // toolBarExButtonAutoOrder
            // 
            this.toolBarExButtonAutoOrder.Bounds = new System.Drawing.Rectangle(160, 0, 17, 19);
            this.toolBarExButtonAutoOrder.ImageIndex = 208;
            this.toolBarExButtonAutoOrder.Parent = this.toolBarEx1;
            this.toolBarExButtonAutoOrder.Click += new System.EventHandler(this.toolBarExButtonAutoOrder_Click);
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.textBox1.Location = new System.Drawing.Point(224, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(270, 20);
            this.textBox1.TabIndex = 2;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // _CustomPanel
            // 
            this._CustomPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._CustomPanel.Location = new System.Drawing.Point(3, 0);
            this._CustomPanel.Name = "_CustomPanel";
            this._CustomPanel.Size = new System.Drawing.Size(494, 32);
            this._CustomPanel.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonExOk);
            this.panel2.Controls.Add(this.buttonExCancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 274);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(506, 29);
            this.panel2.TabIndex = 2;
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonExOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonExOk.Location = new System.Drawing.Point(350, 3);
            this.buttonExOk.Name = "buttonExOk";
            this.buttonExOk.Size = new System.Drawing.Size(75, 23);
            this.buttonExOk.TabIndex = 0;
            this.buttonExOk.Text = "&OK";
            this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
            // 
            // PanelEditor
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(506, 303);
            this.Controls.Add(this.groupBoxContainer4);
            this.Controls.Add(this.panel2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(514, 330);
            this.Name = "PanelEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.PanelEditor_Load);
            this.groupBoxContainer4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.propertyListViewPanelEditor.EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs the base load logic first, then replaces the designer's English captions with
        /// strings looked up in Messages by key.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            buttonExOk.Text = Messages.GetString("__g_button_ok__");
            buttonExCancel.Text = Messages.GetString("__g_button_cancel__");

            menuItemAdd.Text = Messages.GetString("__g_m_add__");
            menuItemAddFile.Text = Messages.GetString("__g_m_import__");
            menuItemRemove.Text = Messages.GetString("__g_m_removesselected__");
            menuItemRemoveAll.Text = Messages.GetString("__g_m_removeall__");

            this.menuItem4.Text = Messages.GetString("__g_m_saveselected__");
            this.menuItemSaveAll.Text = Messages.GetString("__g_m_saveall__");

            this.menuItemCopy.Text = Messages.GetString("__g_m_copy__");
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Forwards subscriptions straight to the OK button's Click. buttonExOk_Click was attached
        /// first in InitializeComponent, so DialogResult is already OK when an external handler
        /// runs.
        /// </summary>
        [Category("_DalsaVio")]
        public event EventHandler ButtonExOkClick
        {
            add
            {
                buttonExOk.Click += value;
            }
            remove
            {
                buttonExOk.Click -= value;
            }
        }

        /// <summary>
        /// When true, a non-empty search text disables the toolbar and clearing it re-enables it;
        /// when false, filtering leaves the toolbar as it is.
        /// </summary>
        [DefaultValue(true)]
        [Category("_DalsaVio")]
        [Description("Permet de ne pas griser la toolbar si on filtre")]
        public Boolean EnabledToolBarEvent
        {
            get { return _EnabledToolBarEvent; }
            set { _EnabledToolBarEvent = value; }
        }
        [Category("_DalsaVio")]
        [Description("Masque le bouton Ok")]
        [DefaultValue(true)]
        public Boolean ButtonOKVisible
        {
            get
            {
                return buttonExOk.Visible;
            }
            set
            {
                buttonExOk.Visible = value;
            }
        }

        [DefaultValue(true)]
        [Category("_DalsaVio")]
        [Description("Masque le bouton Cancel")]
        public Boolean ButtonCancelVisible
        {
            get
            {
                return buttonExCancel.Visible;
            }
            set
            {
                buttonExCancel.Visible = value;
            }
        }
        [DefaultValue(true)]
        [Category("_DalsaVio")]
        [Description("Désactive le bouton Ok")]
        public Boolean ButtonOKEnabled
        {
            get
            {
                return buttonExOk.Enabled;
            }
            set
            {
                buttonExOk.Enabled= value;
            }
        }
        [DefaultValue("__g_button_ok__")]
        [Category("_DalsaVio")]
        [Description("Label du bouton Ok")]
        public String ButtonOKText
        {
            get
            {
                return buttonExOk.Text;
            }
            set
            {
                buttonExOk.Text = value;
            }
        }

        [DefaultValue("__g_button_cancel__")]
        [Category("_DalsaVio")]
        [Description("Label du bouton Cancel")]
        public String ButtonCancelText
        {
            get
            {
                return buttonExCancel.Text;
            }
            set
            {
                buttonExCancel.Text = value;
            }
        }

        /// <summary>
        /// textBox1_TextChanged also writes toolBarEx1.Enabled while EnabledToolBarEvent is true,
        /// so a later search change can override this value. When disabled, keyboard shortcuts and
        /// button-state refresh are skipped.
        /// </summary>
        [DefaultValue(true)]
        [Category("_DalsaVio")]
        [Description("Désactive la toolbar")]
        public Boolean ToolBarExEnabled
        {
            get
            {
                return toolBarEx1.Enabled;
            }
            set
            {
                toolBarEx1.Enabled = value;
            }
        }
        [DefaultValue(true)]
        [Category("_DalsaVio")]
        [Description("Masque la toolbar")]
        public Boolean ToolBarExVisible
        {
            get
            {
                return toolBarEx1.Visible;
            }
            set
            {
                toolBarEx1.Visible = value;
            }
        }

        /// <summary>
        /// Setting this raises the search box's TextChanged, which re-renders the list and may
        /// toggle the toolbar.
        /// </summary>
        [DefaultValue("")]
        [Category("_DalsaVio")]
        public string SearchString
        {
            get { return this.textBox1.Text; }
            set { this.textBox1.Text = value; }
        }

        /// <summary>
        /// The getter reads the list view's flag while the setter writes both the flag and the Copy
        /// item's visibility, keeping the two in step.
        /// </summary>
        [DefaultValue(false)]
        [Category("_DalsaVio")]
        public bool ActiveClipboardCopy
        {
            get
            {
                return this.propertyListViewPanelEditor.ActiveClipboardCopy;
            }
            set
            {
                this.menuItemCopy.Visible = value;
                this.propertyListViewPanelEditor.ActiveClipboardCopy = value;
            }
        }

        /// <summary>
        /// Replacing this menu detaches the built-in Copy item from the lines; ActiveClipboardCopy
        /// still toggles that item inside the original menu.
        /// </summary>
        [Category("_DalsaVio")]
        public ContextMenu ContextMenuCustom
        {
            get
            {
                return this.propertyListViewPanelEditor.ContextMenuLine;
            }
            set
            {
                this.propertyListViewPanelEditor.ContextMenuLine = value;
            }
        }

        /// <summary>
        /// Shown means _CustomPanel is currently a child of panel3 (IndexOf returns -1 when
        /// absent). Re-adding appends it to the end of the collection, so docking places it first
        /// again, above panel4 as in the designer layout.
        /// </summary>
        [Category("_DalsaVio")]
        [DefaultValue(false)]
        public bool ShowCustomPanel
        {
            get
            {
                return this.panel3.Controls.IndexOf(this._CustomPanel) >= 0;
            }
            set
            {
                if (!value)
                {
                    this.panel3.Controls.Remove(this._CustomPanel);
                }
                else
                {
                    if (this.panel3.Controls.IndexOf(this._CustomPanel) <= 0)
                        this.panel3.Controls.Add(this._CustomPanel);
                }
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Direct access to the toolbar's button collection; hidden from the designer's property
        /// grid.
        /// </summary>
        [Browsable(false)]
        public ToolBarExButtonCollection Buttons
        {
            get
            {
                return toolBarEx1.Buttons;
            }

            set
            {
                toolBarEx1.Buttons = value;
            }
        }

        /// <summary>
        ///   Display data in the ListView component.
        /// </summary>
        protected virtual void DisplayData()
        {
            // Clearing lines also drops the selection; AddRule restores it afterwards by list
            // index.
            propertyListViewPanelEditor.Lines.Clear();
            propertyListViewPanelEditor.SelectedLines.Clear();
            // Lines are added between BeginInit and EndRefresh, the same bracket AddRule uses for
            // a single line.
            propertyListViewPanelEditor.BeginInit();

            // Ranks are rewritten on every render from collection order; three items get 0, 1 and
            // 2, so after an insert, removal or reorder Rank again matches position.
            Int32 ii = 0;
            // One search argument built from the current search text is handed to every item, and
            // each item's AddLine handles that text itself.
            TextBoxSearchArgs e = new TextBoxSearchArgs(textBox1.Text, TextBoxSearchArgs.eSearchOptions.NONE, null);
            foreach (ApplicationConfBase rule in this._ConfCollection)
            {
                rule.Rank = ii++;
                rule.AddLine(this.propertyListViewPanelEditor, e);
            }

            propertyListViewPanelEditor.EndRefresh();
        }

        /// <summary>
        /// Creates an item named by the collection. It inserts the item before the selected line,
        /// or appends it when nothing is selected, then selects it.
        /// </summary>
        private void AddRule()
        {
            String name = _ConfCollection.NewValidName();

            // If the generated name is already taken, nothing is added and no message is shown.
            if (_ConfCollection.Exists(name, false)) return;

            // Instantiates RType through its constructor taking (name, collection, parent rule);
            // the base RType returns null, so a derived editor supplies the type.
            ApplicationConfBase newrule = (ApplicationConfBase)Activator.CreateInstance(this.RType, name, _ConfCollection, _ConfCollection.ParentRule);

            // Append path: only the new line is drawn, with an empty search, instead of a full
            // redraw; then it is selected.
            if (this.propertyListViewPanelEditor.SelectedLines.Count <= 0)
            {
                _ConfCollection.Add(newrule);
                propertyListViewPanelEditor.BeginInit();
                newrule.AddLine(this.propertyListViewPanelEditor, new TextBoxSearchArgs(String.Empty, TextBoxSearchArgs.eSearchOptions.NONE, null));
                propertyListViewPanelEditor.EndRefresh();
                propertyListViewPanelEditor.SelectLineFromItem(newrule);
            }
            else
            {
                // Insert path: with the selected item at collection index 2, the new item takes
                // index 2 and the old one moves to 3. After SortRank and a redraw, SetSelection(2)
                // selects the new line when the list shows the collection in order.
                ApplicationConfBase rule = this.propertyListViewPanelEditor.SelectedLines[0].Tag as ApplicationConfBase;
                Int32 index = this._ConfCollection.IndexOf(rule);

                Int32 iSelectedIndex = this.propertyListViewPanelEditor.SelectedIndex;
                _ConfCollection.Insert(index, newrule);
                _ConfCollection.SortRank();
                DisplayData();
                this.propertyListViewPanelEditor.SetSelection(iSelectedIndex);
            }
        }

        /// <summary>
        /// Removes the items behind either all lines or the selected ones, asking first unless
        /// silent; every caller here passes silent=false. An empty selection returns before any
        /// question is asked.
        /// </summary>
        private void removeRules(DalsaVio._Controls.PropertyListView pl, bool All, bool silent)
        {
            try
            {
                DalsaVio._Controls.ListViewLineCollectionEx selection;
                if (All) selection = pl.Lines;
                else selection = pl.SelectedLines;
                if (selection.Count <= 0) return;
                if (!silent && MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
                    return;
                // The loop edits only _ConfCollection; DisplayData, which clears the very Lines
                // collection being enumerated when All is true, runs only after the loop.
                foreach (DalsaVio._Controls.ListViewLineEx l in selection)
                {
                    ApplicationConfBase net = l.Tag as ApplicationConfBase;
                    if (_ConfCollection != null) _ConfCollection.Remove(net);
                }
                // Renumbers ranks and redraws so the removed lines disappear and the positions
                // close up.
                _ConfCollection.SortRank();
                DisplayData();
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(exc, DalsaVio._Utils.Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// Adds one item's line on the UI thread. When called from another thread, such as
        /// DoThreaded under the wait dialog, it re-invokes itself synchronously through Invoke.
        /// </summary>
        private void AddLine(ApplicationConfBase r)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<ApplicationConfBase>(AddLine), new object[] { r });
                return;
            }
            r.AddLine(propertyListViewPanelEditor, new TextBoxSearchArgs(String.Empty, TextBoxSearchArgs.eSearchOptions.NONE, null));
        }

        /// <summary>
        /// Import worker. For each file it clears TempCollection, loads the file's configuration
        /// into it, then appends every non-null item that Exists reports as absent, so duplicates
        /// are skipped. An item whose add throws is passed over so the rest still load.
        /// </summary>
        private void DoThreaded(IWin32Window sender, String[] filenames)
        {
            try
            {
                ApplicationConfBaseCollection received = new ApplicationConfBaseCollection();
                // Returns without importing or reporting completion when no file list was given or
                // no scratch collection exists.
                if (filenames == null || this.TempCollection == null) return;
                foreach (String filename in filenames)
                {
                    this.TempCollection.Clear();
                    XmlUtils.LoadConfiguration(TempCollection, filename);
                    foreach (ApplicationConfBase r in this.TempCollection)
                    {
                        try
                        {
                            if (r != null && !this._ConfCollection.Exists(r, false))
                            {
                                this._ConfCollection.Add(r);
                                AddLine(r);
                            }
                        }
                        catch (Exception){}
                    }
                }
                // Ranks are not set here; menuItemAddFile_Click redraws after the dialog closes,
                // and that redraw renumbers them.
                TempCollection.Clear();
                Logger.Instance.LogUserMessage(Messages.FormatString(Messages.GetString("Data Import completed")));
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }
        #endregion

        #region EVENTS



        /// <summary>
        /// Keyboard shortcuts work only while the toolbar is enabled and visible. Delete removes
        /// the selected lines after confirmation, and F4 adds an item only when the search box is
        /// empty.
        /// </summary>
        private void propertyListView1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                try
                {
                    if (!this.toolBarEx1.Enabled || !this.toolBarEx1.Visible) return;
                    if (e.KeyData == Keys.Delete)
                        removeRules(sender as DalsaVio._Controls.PropertyListView, false, false);
                    if (e.KeyData == Keys.F4 && textBox1.Text.Length == 0)
                        this.AddRule();
                }
                catch (Exception exc)
                {
                    DalsaVio._Utils.Logger.Instance.ShowException(exc, DalsaVio._Utils.Logger.eLogMode.UserMessage);
                }
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(exc.Message));
            }
        }

        /// <summary>
        /// Typing "a" disables the toolbar and clearing the box re-enables it (when
        /// EnabledToolBarEvent is true). The list is rebuilt on every change either way.
        /// </summary>
        protected virtual void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_EnabledToolBarEvent)
                {
                    if (textBox1.Text.Length > 0)
                        toolBarEx1.Enabled = false;
                    else
                        toolBarEx1.Enabled = true;
                }
                DisplayData();
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(exc.Message));
            }
        }

        /// <summary>
        /// Setting DialogResult closes the form when shown modally and reports OK to the caller.
        /// </summary>
        private void buttonExOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Load is raised by the form itself, so sender is this instance; the check hides
        /// auto-ordering when the editor is an ApplicationNetworkConfCollectionEditor.
        /// </summary>
        private void PanelEditor_Load(object sender, EventArgs e)
        {
            try
            {
                this.DisplayData();
                if (sender is ApplicationNetworkConfCollectionEditor)
                {
                    this.toolBarExButtonAutoOrder.Visible = false;
                }
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(exc.Message));
            }
        }

        private void toolBarExButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddRule();               
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(exc.Message));
            }
        }

        /// <summary>
        /// Lets the user pick several files and runs DoThreaded on them behind a wait dialog. The
        /// list is then redrawn, which renumbers ranks, even when the file dialog was cancelled.
        /// </summary>
        private void menuItemAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Multiselect = true;
                    // The localized filter is a format string whose placeholder receives the file
                    // pattern.
                    ofd.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "sr*");
                    if (ofd.ShowDialog(this) != DialogResult.Cancel)
                    {
                        using (WaitDialogV2<String[]> wd = new WaitDialogV2<String[]>("Sending Action", new WaitDialogCallback<String[]>(this.DoThreaded), ofd.FileNames, StaticImageList.eAnimations.BLUECUBES))
                        {
                            wd.ShowWaitDialog(this);
                        }
                    }
                }
                this.DisplayData();
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        private void toolBarExButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                this.removeRules(this.propertyListViewPanelEditor, false, false);
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(exc.Message));
            }
        }

        private void menuItemRemoveAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.removeRules(this.propertyListViewPanelEditor, true, false);
            }
            catch (Exception exc)
            {
                DalsaVio._Utils.Logger.Instance.LogUserMessage(Messages.GetString(exc.Message));
            }
        }

        /// <summary>
        /// Writes the items behind the selected lines to one chosen file; with nothing selected no
        /// dialog opens.
        /// </summary>
        private void toolBarExButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.propertyListViewPanelEditor.SelectedLines.Count <= 0)
                {
                    return;
                }
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "srxml");
                    if (sfd.ShowDialog(this) != DialogResult.Cancel)
                    {
                        // TempCollection is used only as the container XmlUtils saves, and it is
                        // emptied again right after the write.
                        TempCollection.Clear();
                        foreach (DalsaVio._Controls.ListViewLineEx l in this.propertyListViewPanelEditor.SelectedLines)
                        {
                            if (l != null)
                            {
                                TempCollection.Add(l.Tag);
                            }
                        }
                        XmlUtils.SaveConfiguration(TempCollection, sfd.FileName);
                        TempCollection.Clear();
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// Same as saving selected, but collects the items behind every current list line rather
        /// than reading _ConfCollection directly.
        /// </summary>
        private void menuItemSaveAll_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "srxml");
                    if (sfd.ShowDialog(this) != DialogResult.Cancel)
                    {
                        TempCollection.Clear();
                        foreach (DalsaVio._Controls.ListViewLineEx l in this.propertyListViewPanelEditor.Lines)
                        {
                            if (l != null)
                            {
                                TempCollection.Add(l.Tag);
                            }
                        }
                        XmlUtils.SaveConfiguration(TempCollection, sfd.FileName);
                        TempCollection.Clear();
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// Moving is done by the list view against the collection, so the model and the display are
        /// changed together.
        /// </summary>
        private void toolBarExButtonDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.propertyListViewPanelEditor.MoveDown(this._ConfCollection);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        private void toolBarExButtonUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.propertyListViewPanelEditor.MoveUp(this._ConfCollection);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// Alternating line colors are chosen first, then SetupColors applies them.
        /// </summary>
        private void propertyListViewPanelEditor_Load(object sender, EventArgs e)
        {
            this.propertyListViewPanelEditor.LineColoration = DalsaVio._Controls.ListViewColoration.ALTERNATE;
            this.propertyListViewPanelEditor.SetupColors();
        }

        private void toolBarExButtonFillUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.propertyListViewPanelEditor.FillUp(this._ConfCollection);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        private void toolBarExButtonFillDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.propertyListViewPanelEditor.FillDown(this._ConfCollection);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// Reorders the collection with SortInverse, then redraws so Rank follows the new order.
        /// </summary>
        private void toolBarExButtonAutoOrder_Click(object sender, EventArgs e)
        {
            try
            {
                this._ConfCollection.SortInverse();
                this.DisplayData();
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// Recomputes which actions apply; nothing changes while the toolbar is disabled, so states
        /// freeze during filtering. Up/Down need a selection and at least 2 lines, Fill needs a
        /// selection and at least 3, AutoOrder needs 2 lines, and Remove/Save need 1. With 2 lines
        /// and one selected, Up/Down are enabled and Fill is not.
        /// </summary>
        private void propertyListViewPanelEditor_Refreshed(object sender, EventArgs e)
        {
            try
            {
                if (!this.toolBarEx1.Enabled) return;
                bool b = this.propertyListViewPanelEditor.SelectedLines.Count > 0;
                this.menuItemRemove.Enabled = b;
                this.menuItem4.Enabled = b;

                b = this.propertyListViewPanelEditor.Lines.Count <= 1 || !b  ? false : true;
                this.toolBarExButtonUp.Enabled = b;
                this.toolBarExButtonDown.Enabled = b;

                // b here still carries the previous test (selection and more than one line), so
                // this adds the 3-line condition on top of it.
                b = this.propertyListViewPanelEditor.Lines.Count <= 2 || !b ? false : true;
                this.toolBarExButtonFillDown.Enabled = b;
                this.toolBarExButtonFillUp.Enabled = b;

                b = this.propertyListViewPanelEditor.Lines.Count > 1 ? true : false;
                this.toolBarExButtonAutoOrder.Enabled = b;

                b = this.propertyListViewPanelEditor.Lines.Count > 0;
                this.toolBarExButtonRemove.Enabled = b;
                this.toolBarExButtonSave.Enabled = b;
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        /// <summary>
        /// A selection change reuses the refresh logic, so the enabled states follow the current
        /// selection.
        /// </summary>
        private void propertyListViewPanelEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.propertyListViewPanelEditor_Refreshed(sender, e);
        }

        /// <summary>
        /// SendKeys sends Ctrl+C to the focused control, normally the list view whose context menu
        /// was just used.
        /// </summary>
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SendKeys.Send("^c");
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.UserMessage);
            }
        }

        #endregion

        /// <summary>
        /// Type that AddRule instantiates for new items; the base returns null and derived editors
        /// override it.
        /// </summary>
        public virtual Type RType
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// The edited model. Load calls DisplayData, which enumerates it, so it needs to be set
        /// before the form loads, either through the constructor argument or by a derived class.
        /// </summary>
        protected ApplicationConfBaseCollection _ConfCollection;
	}
}
