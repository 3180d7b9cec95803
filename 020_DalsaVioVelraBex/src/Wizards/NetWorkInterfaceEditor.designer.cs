namespace DalsaVio.VelraBex.Wizards
{
    partial class NetWorkInterfaceEditor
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBase = new System.Windows.Forms.Panel();
	    this.listViewPanelEditor = new DalsaVio._Controls.ListViewEx();
	    this.listViewColumnExInterface = new DalsaVio._Controls.ListViewColumnEx();
	    this.panelTop = new System.Windows.Forms.Panel();
	    this.textBoxSearch = new System.Windows.Forms.TextBox();
	    this.labelSearch = new System.Windows.Forms.Label();
	    this.panelBase.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.listViewPanelEditor)).BeginInit();
	    this.panelTop.SuspendLayout();
	    this.SuspendLayout();

            this.panelBase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelBase.Controls.Add(this.listViewPanelEditor);
            this.panelBase.Controls.Add(this.panelTop);
            this.panelBase.Location = new System.Drawing.Point(3, 25);
            this.panelBase.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.panelBase.Name = "panelBase";
            this.panelBase.Padding = new System.Windows.Forms.Padding(3);
            this.panelBase.Size = new System.Drawing.Size(500, 251);
            this.panelBase.TabIndex = 2;

            this.listViewPanelEditor.AutoScroll = true;
            this.listViewPanelEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.listViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {this.listViewColumnExInterface});
            this.listViewPanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewPanelEditor.Location = new System.Drawing.Point(3, 29);
            this.listViewPanelEditor.Name = "listViewPanelEditor";
            this.listViewPanelEditor.Size = new System.Drawing.Size(494, 219);
            this.listViewPanelEditor.TabIndex = 1;
	    this.listViewPanelEditor.SelectedIndexChanged += new System.EventHandler(this.listViewPanelEditor_SelectedIndexChanged);
            
	    this.listViewColumnExInterface.Bounds = new System.Drawing.Rectangle(0, 0, 476, 219);
	    this.listViewColumnExInterface.ImageIndex = 19;

            this.panelTop.Controls.Add(this.textBoxSearch);
            this.panelTop.Controls.Add(this.labelSearch);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(3, 3);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(494, 26);
            this.panelTop.TabIndex = 0;

            this.textBoxSearch.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSearch.Location = new System.Drawing.Point(96, 3);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(395, 20);
            this.textBoxSearch.TabIndex = 1;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBox1_TextChanged);

            this.labelSearch.AutoSize = true;
            this.labelSearch.Location = new System.Drawing.Point(9, 5);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(0, 13);
            this.labelSearch.TabIndex = 0;


            this.ClientSize = new System.Drawing.Size(506, 303);
            this.GroupBoxControl = this.panelBase;
            this.Name = "NetWorkInterfaceEditor";
	    this.Load += new System.EventHandler(this.NetWorkInterfaceEditor_Load);
            this.panelBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewPanelEditor)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBase;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Label labelSearch;
        private DalsaVio._Controls.ListViewEx listViewPanelEditor;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExInterface;
    }
}
