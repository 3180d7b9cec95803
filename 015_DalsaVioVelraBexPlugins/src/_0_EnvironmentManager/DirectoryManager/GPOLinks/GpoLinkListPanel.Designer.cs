namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Controls;
    using Controls.GroupBox;
    using DalsaVio._Controls;
    using System.Drawing;

    partial class GpoLinkListPanel : SkyUserControl, IResizableGroupBoxControl
    {
        IContainer  components                 = null;
        ToolBarEx   tbLinks;
        ToolBarExButton tbtAdd                 = null;
        ToolBarExButton tbtRemove              = null;
        SKDataGridView dgvLinks;
        ImageList   _InheritedFromImageList;
        private ToolBarExButton tbtFillDown;
        private ToolBarExButton tbtDown;
        private ToolBarExButton tbtUp;
        private ToolBarExButton tbtFillUp;
        private DataGridViewTextBoxColumn lvcLinkOrder;
        private DataGridViewComboBoxColumn lvcCondition;
        private DataGridViewComboBoxColumn lvcPolicy;
        private DataGridViewImageColumn lvcInheritedFromIcon;
        private DataGridViewTextBoxColumn lvcInheritedFrom;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.dgvLinks = new DalsaVio._Controls.SKDataGridView();
            this.lvcLinkOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lvcCondition = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.lvcPolicy = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.lvcInheritedFromIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.lvcInheritedFrom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._InheritedFromImageList = new System.Windows.Forms.ImageList(this.components);
            this.tbLinks = new DalsaVio._Controls.ToolBarEx();
            this.tbtAdd = new DalsaVio._Controls.ToolBarExButton();
            this.tbtRemove = new DalsaVio._Controls.ToolBarExButton();
            this.tbtFillUp = new DalsaVio._Controls.ToolBarExButton();
            this.tbtUp = new DalsaVio._Controls.ToolBarExButton();
            this.tbtDown = new DalsaVio._Controls.ToolBarExButton();
            this.tbtFillDown = new DalsaVio._Controls.ToolBarExButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvLinks
            // 
            this.dgvLinks.AllowDrop = true;
            this.dgvLinks.AllowUserToAddRows = false;
            this.dgvLinks.AllowUserToDeleteRows = false;
            this.dgvLinks.AllowUserToResizeRows = false;
            this.dgvLinks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvLinks.BackgroundColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.dgvLinks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvLinks.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvLinks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLinks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.lvcLinkOrder,
            this.lvcCondition,
            this.lvcPolicy,
            this.lvcInheritedFromIcon,
            this.lvcInheritedFrom});
            this.dgvLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLinks.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvLinks.Location = new System.Drawing.Point(0, 25);
            this.dgvLinks.MultiSelect = false;
            this.dgvLinks.Name = "dgvLinks";
            this.dgvLinks.RowHeadersVisible = false;
            this.dgvLinks.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgvLinks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLinks.Size = new System.Drawing.Size(540, 238);
            this.dgvLinks.TabIndex = 1;
            this.dgvLinks.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(lvLinks_CellValueChanged);
            this.dgvLinks.CurrentCellDirtyStateChanged += new EventHandler(lvLinks_CurrentCellDirtyStateChanged);
            this.dgvLinks.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.lvLinks_DataError);
            this.dgvLinks.SelectionChanged += new System.EventHandler(lvLinks_SelectionChanged);
            this.dgvLinks.KeyUp += new KeyEventHandler(lvLinks_KeyUp);
            // 
            // lvcLinkOrder
            // 
            this.lvcLinkOrder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.lvcLinkOrder.HeaderText = "Link order";
            this.lvcLinkOrder.MaxInputLength = 5;
            this.lvcLinkOrder.MinimumWidth = 80;
            this.lvcLinkOrder.Name = "lvcLinkOrder";
            this.lvcLinkOrder.ReadOnly = true;
            this.lvcLinkOrder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.lvcLinkOrder.Width = 80;
            // 
            // lvcCondition
            // 
            this.lvcCondition.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.lvcCondition.FillWeight = 120F;
            this.lvcCondition.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lvcCondition.HeaderText = "Condition";
            this.lvcCondition.Name = "lvcCondition";
            this.lvcCondition.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.lvcCondition.Sorted = true;
            // 
            // lvcPolicy
            // 
            this.lvcPolicy.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.lvcPolicy.FillWeight = 120F;
            this.lvcPolicy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lvcPolicy.HeaderText = "GPO";
            this.lvcPolicy.Name = "lvcPolicy";
            this.lvcPolicy.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // lvcInheritedFromIcon
            // 
            this.lvcInheritedFromIcon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.NullValue = "System.Drawing.Bitmap(16.16)";
            this.lvcInheritedFromIcon.DefaultCellStyle = dataGridViewCellStyle2;
            this.lvcInheritedFromIcon.HeaderText = "";
            this.lvcInheritedFromIcon.Name = "lvcInheritedFromIcon";
            this.lvcInheritedFromIcon.ReadOnly = true;
            this.lvcInheritedFromIcon.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.lvcInheritedFromIcon.Width = 23;
            // 
            // lvcInheritedFrom
            // 
            this.lvcInheritedFrom.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.lvcInheritedFrom.FillWeight = 200F;
            this.lvcInheritedFrom.HeaderText = "Inherited from";
            this.lvcInheritedFrom.Name = "lvcInheritedFrom";
            this.lvcInheritedFrom.ReadOnly = true;
            this.lvcInheritedFrom.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _InheritedFromImageList
            // 
            this._InheritedFromImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this._InheritedFromImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._InheritedFromImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tbLinks
            // 
            this.tbLinks.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.tbtAdd,
            this.tbtRemove,
            this.tbtFillUp,
            this.tbtUp,
            this.tbtDown,
            this.tbtFillDown});
            this.tbLinks.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbLinks.Location = new System.Drawing.Point(0, 0);
            this.tbLinks.Name = "tbLinks";
            this.tbLinks.OmitBottomBorder = true;
            this.tbLinks.Size = new System.Drawing.Size(540, 25);
            this.tbLinks.TabIndex = 0;
            // 
            // tbtAdd
            // 
            this.tbtAdd.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.tbtAdd.ImageName = "generic_action_add";
            this.tbtAdd.Parent = this.tbLinks;
            this.tbtAdd.Click += new System.EventHandler(this.tbtAdd_Click);
            // 
            // tbtRemove
            // 
            this.tbtRemove.Bounds = new System.Drawing.Rectangle(29, 1, 27, 24);
            this.tbtRemove.ImageName = "generic_action_delete";
            this.tbtRemove.Parent = this.tbLinks;
            this.tbtRemove.Click += new System.EventHandler(this.tbtRemove_Click);
            // 
            // tbtFillUp
            // 
            this.tbtFillUp.Bounds = new System.Drawing.Rectangle(58, 1, 27, 24);
            this.tbtFillUp.ImageName = "generic_navigation_arrow_beginning";
            this.tbtFillUp.Parent = this.tbLinks;
            this.tbtFillUp.Click += new System.EventHandler(this.tbtFillUp_Click);
            // 
            // tbtUp
            // 
            this.tbtUp.Bounds = new System.Drawing.Rectangle(87, 1, 27, 24);
            this.tbtUp.ImageName = "generic_navigation_arrow_up";
            this.tbtUp.Parent = this.tbLinks;
            this.tbtUp.Click += new System.EventHandler(this.tbtUp_Click);
            // 
            // tbtDown
            // 
            this.tbtDown.Bounds = new System.Drawing.Rectangle(116, 1, 27, 24);
            this.tbtDown.ImageName = "generic_navigation_arrow_down";
            this.tbtDown.Parent = this.tbLinks;
            this.tbtDown.Click += new System.EventHandler(this.tbtDown_Click);
            // 
            // tbtFillDown
            // 
            this.tbtFillDown.Bounds = new System.Drawing.Rectangle(145, 1, 27, 24);
            this.tbtFillDown.ImageName = "generic_navigation_arrow_end";
            this.tbtFillDown.Parent = this.tbLinks;
            this.tbtFillDown.Click += new System.EventHandler(this.tbtFillDown_Click);
            // 
            // GpoLinkListPanel
            // 
            this.Controls.Add(this.dgvLinks);
            this.Controls.Add(this.tbLinks);
            this.Name = "GpoLinkListPanel";
            this.Size = new System.Drawing.Size(540, 263);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLinks)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
