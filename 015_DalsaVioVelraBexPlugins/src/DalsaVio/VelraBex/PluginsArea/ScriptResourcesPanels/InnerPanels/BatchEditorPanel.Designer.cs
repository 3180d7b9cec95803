namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels
{
    partial class BatchEditorPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchEditorPanel));
            this.menuItemAddStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIFAND = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIFOR = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIFNOT = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemsplitter1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemAddBuiltInTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddUserDefinedTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemsplitter2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemAddBuiltInAction = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddUserDefinedAction = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemsplitter3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitterPanel2 = new DalsaVio._Controls.SplitterPanel();
            this.splitterPanel3 = new DalsaVio._Controls.SplitterPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.treeView1 = new DalsaVio._Controls.ThemedTreeView();
            this.contextMenuStripTreeview = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.BatchImageList = new System.Windows.Forms.ImageList(this.components);
            this.skControlBorder2 = new DalsaVio._Controls.SKControlBorder();
            this.panel1.SuspendLayout();
            this.splitterPanel2.SuspendLayout();
            this.splitterPanel3.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this.skControlBorder1.SuspendLayout();
            this.contextMenuStripTreeview.SuspendLayout();
            this.skControlBorder2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuItemAddStatement
            // 
            this.menuItemAddStatement.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemIFAND,
            this.menuItemIFOR,
            this.menuItemIFNOT});
            this.menuItemAddStatement.Name = "menuItemAddStatement";
            this.menuItemAddStatement.Size = new System.Drawing.Size(215, 22);
            this.menuItemAddStatement.Text = "Add SKStatement...";
            // 
            // menuItemIFAND
            // 
            this.menuItemIFAND.Name = "menuItemIFAND";
            this.menuItemIFAND.Size = new System.Drawing.Size(111, 22);
            this.menuItemIFAND.Text = "IF AND";
            this.menuItemIFAND.Click += new System.EventHandler(this.menuItemIFAND_Click);
            // 
            // menuItemIFOR
            // 
            this.menuItemIFOR.Name = "menuItemIFOR";
            this.menuItemIFOR.Size = new System.Drawing.Size(111, 22);
            this.menuItemIFOR.Text = "IF OR ";
            this.menuItemIFOR.Click += new System.EventHandler(this.menuItemIFOR_Click);
            // 
            // menuItemIFNOT
            // 
            this.menuItemIFNOT.Name = "menuItemIFNOT";
            this.menuItemIFNOT.Size = new System.Drawing.Size(111, 22);
            this.menuItemIFNOT.Text = "IF NOT";
            this.menuItemIFNOT.Click += new System.EventHandler(this.menuItemIFNOT_Click);
            // 
            // menuItemsplitter1
            // 
            this.menuItemsplitter1.Name = "menuItemsplitter1";
            this.menuItemsplitter1.Size = new System.Drawing.Size(212, 6);
            // 
            // menuItemAddBuiltInTest
            // 
            this.menuItemAddBuiltInTest.Name = "menuItemAddBuiltInTest";
            this.menuItemAddBuiltInTest.Size = new System.Drawing.Size(215, 22);
            this.menuItemAddBuiltInTest.Text = "Add Built-In Test...";
            // 
            // menuItemAddUserDefinedTest
            // 
            this.menuItemAddUserDefinedTest.Name = "menuItemAddUserDefinedTest";
            this.menuItemAddUserDefinedTest.Size = new System.Drawing.Size(215, 22);
            this.menuItemAddUserDefinedTest.Text = "Add User-Defined Test...";
            // 
            // menuItemsplitter2
            // 
            this.menuItemsplitter2.Name = "menuItemsplitter2";
            this.menuItemsplitter2.Size = new System.Drawing.Size(212, 6);
            // 
            // menuItemAddBuiltInAction
            // 
            this.menuItemAddBuiltInAction.Name = "menuItemAddBuiltInAction";
            this.menuItemAddBuiltInAction.Size = new System.Drawing.Size(215, 22);
            this.menuItemAddBuiltInAction.Text = "Add Built-In Action...";
            // 
            // menuItemAddUserDefinedAction
            // 
            this.menuItemAddUserDefinedAction.Name = "menuItemAddUserDefinedAction";
            this.menuItemAddUserDefinedAction.Size = new System.Drawing.Size(215, 22);
            this.menuItemAddUserDefinedAction.Text = "Add User-Defined Action...";
            // 
            // menuItemsplitter3
            // 
            this.menuItemsplitter3.Name = "menuItemsplitter3";
            this.menuItemsplitter3.Size = new System.Drawing.Size(212, 6);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Name = "menuItemRemove";
            this.menuItemRemove.Size = new System.Drawing.Size(215, 22);
            this.menuItemRemove.Text = "Remove";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitterPanel2);
            this.panel1.Controls.Add(this.skControlBorder1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(624, 496);
            this.panel1.TabIndex = 4;
            // 
            // splitterPanel2
            // 
            this.splitterPanel2.CommandControl = this.splitterPanel3;
            this.splitterPanel2.Controls.Add(this.splitterPanel3);
            this.splitterPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanel2.DockDirection = System.Windows.Forms.DockStyle.Bottom;
            this.splitterPanel2.Location = new System.Drawing.Point(0, 0);
            this.splitterPanel2.MainControl = this.skControlBorder1;
            this.splitterPanel2.Name = "splitterPanel2";
            this.splitterPanel2.Size = new System.Drawing.Size(624, 496);
            this.splitterPanel2.SplitterSize = 5;
            this.splitterPanel2.TabIndex = 2;
            // 
            // splitterPanel3
            // 
            this.splitterPanel3.CommandControl = this.panel3;
            this.splitterPanel3.Controls.Add(this.panel2);
            this.splitterPanel3.Controls.Add(this.panel3);
            this.splitterPanel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterPanel3.DockDirection = System.Windows.Forms.DockStyle.Bottom;
            this.splitterPanel3.Location = new System.Drawing.Point(0, 281);
            this.splitterPanel3.MainControl = this.panel2;
            this.splitterPanel3.Name = "splitterPanel3";
            this.splitterPanel3.Size = new System.Drawing.Size(624, 215);
            this.splitterPanel3.SplitterSize = 5;
            this.splitterPanel3.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.skControlBorder2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 154);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(624, 61);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.BackColor = DalsaVio._Controls.Drawing.Colors.Info;
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.label2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(1, 1);
            this.panel4.Name = "gradientPanel1";
            this.panel4.Size = new System.Drawing.Size(622, 59);
            this.panel4.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(23, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(596, 36);
            this.label3.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(616, 17);
            this.label1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(622, 59);
            this.label2.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.propertyGridView1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(624, 149);
            this.panel2.TabIndex = 2;
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.AutoResizeLastColumn = false;
            this.propertyGridView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyGridView1.CanBrowseItem = null;
            this.propertyGridView1.Categories = new System.Collections.ArrayList();
            this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridView1.DrawHorizontalGridLines = false;
            this.propertyGridView1.Items = new System.Collections.ArrayList();
            this.propertyGridView1.Location = new System.Drawing.Point(0, 0);
            this.propertyGridView1.Module = ((long)(-1));
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Padding = new System.Windows.Forms.Padding(1);
            this.propertyGridView1.Size = new System.Drawing.Size(624, 149);
            this.propertyGridView1.TabIndex = 0;
            this.propertyGridView1.TextBoxLimit = 1024;
            this.propertyGridView1.ValueChanged += new DalsaVio._Controls.PropertyListViewChangedDelegate(this.propertyGridView1_ValueChanged);
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.treeView1);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 0);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(624, 496);
            this.skControlBorder1.TabIndex = 3;
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.ContextMenuStrip = this.contextMenuStripTreeview;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(1, 1);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(622, 494);
            this.treeView1.TabIndex = 3;
            this.treeView1.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeView1_DrawNode);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            // 
            // contextMenuStripTreeview
            // 
            this.contextMenuStripTreeview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAddStatement,
            this.menuItemsplitter1,
            this.menuItemAddBuiltInTest,
            this.menuItemAddUserDefinedTest,
            this.menuItemsplitter2,
            this.menuItemAddBuiltInAction,
            this.menuItemAddUserDefinedAction,
            this.menuItemsplitter3,
            this.menuItemRemove});
            this.contextMenuStripTreeview.Name = "contextMenuStripTreeview";
            this.contextMenuStripTreeview.Size = new System.Drawing.Size(216, 154);
            this.contextMenuStripTreeview.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTreeview_Opening);
            // 
            // BatchImageList
            // 
            this.BatchImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.BatchImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.BatchImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // skControlBorder2
            // 
            this.skControlBorder2.Controls.Add(this.panel4);
            this.skControlBorder2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder2.Location = new System.Drawing.Point(0, 0);
            this.skControlBorder2.Name = "skControlBorder2";
            this.skControlBorder2.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder2.Size = new System.Drawing.Size(624, 61);
            this.skControlBorder2.TabIndex = 3;
            // 
            // BatchEditorPanel
            // 
            this.Controls.Add(this.panel1);
            this.Name = "BatchEditorPanel";
            this.Size = new System.Drawing.Size(624, 496);
            this.panel1.ResumeLayout(false);
            this.splitterPanel2.ResumeLayout(false);
            this.splitterPanel3.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this.skControlBorder1.ResumeLayout(false);
            this.contextMenuStripTreeview.ResumeLayout(false);
            this.skControlBorder2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList BatchImageList;
        private DalsaVio._Controls.SplitterPanel splitterPanel2;
        private DalsaVio._Controls.SplitterPanel splitterPanel3;
        private System.Windows.Forms.Panel panel2;
        private DalsaVio._Controls.PropertyGridView propertyGridView1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private DalsaVio._Controls.ThemedTreeView treeView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTreeview;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddStatement;
        private System.Windows.Forms.ToolStripMenuItem menuItemIFAND;
        private System.Windows.Forms.ToolStripMenuItem menuItemIFOR;
        private System.Windows.Forms.ToolStripMenuItem menuItemIFNOT;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemove;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddBuiltInTest;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddUserDefinedTest;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddBuiltInAction;
        private System.Windows.Forms.ToolStripSeparator menuItemsplitter1;
        private System.Windows.Forms.ToolStripSeparator menuItemsplitter2;
        private System.Windows.Forms.ToolStripSeparator menuItemsplitter3;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddUserDefinedAction;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;
        private DalsaVio._Controls.SKControlBorder skControlBorder2;
    }
}
