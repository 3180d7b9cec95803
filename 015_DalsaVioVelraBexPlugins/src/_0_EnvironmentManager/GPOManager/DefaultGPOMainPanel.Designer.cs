namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    using System.Windows.Forms;

    public class DefaultGpoMainPanel : GpoMainPanel
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GpoLinksPanel _gpoLinksPanel;
        private TabPage _GpoPropertyTab;
        private DalsaVio._Controls.PropertyGridView _GpoPropertyPanel;

        protected override void UpdatePropertyPanel()
        {
            base.SetHandlersForBrowsableListView(_GpoPropertyPanel, new DalsaVio.ComponentModel.MemberChangedEventHandler(OnMemberChanged));
        }

        private void OnMemberChanged(object sender, DalsaVio.ComponentModel.MemberChangedEventArgs e)
        {
            _GpoPropertyPanel.Object = _GpoPropertyPanel.Object;
        }
        private string lastWarningDisplayed = string.Empty;
    

        /// <summary>
        ///  Initializes a new instance of the <see cref="DefaultGpoMainPanel"/> class.
        /// </summary>
        [System.Obsolete("Designer only Default constructor, use : DefaultGpoMainPanel(GPOController parentController) instead")]
        public DefaultGpoMainPanel()
        {
            InitializeComponent();
            this.DalsavioLoadComponent();
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="DefaultGpoMainPanel"/> class.
        /// </summary>
        /// <param name="parentController"></param>
        public DefaultGpoMainPanel(CommandPanel.GPOController parentController)
            : base(parentController)
        {
            InitializeComponent();
            this.DalsavioLoadComponent();

            _gpoLinksPanel.GpoController = parentController;
        }

        private void DalsavioLoadComponent()
        {
            _GpoPropertyTab.Text = DalsaVio._Localization.Messages.GetString("__g_column_policy__", true);

            TabControl.TabPages.Remove(this._GpoLinkTab);
            TabControl.TabPages.Add(this._GpoLinkTab);                              
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultGpoMainPanel));
            this._gpoLinksPanel = new GpoLinksPanel();
            this._GpoPropertyTab = new System.Windows.Forms.TabPage();
            this._GpoPropertyPanel = new DalsaVio._Controls.PropertyGridView();
            this.TabControl.SuspendLayout();
            this._GpoPropertyTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GpoPropertyPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this._GpoPropertyTab);
            this.TabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.TabControl.Controls.SetChildIndex(this._GpoPropertyTab, 0);
            this.TabControl.Controls.SetChildIndex(this._GpoLinkTab, 0);
            // 
            // __gpoLinksPanel__
            // 
            this._gpoLinksPanel.ComputersDisplayed = false;
            this._gpoLinksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gpoLinksPanel.Gpo = null;
            this._gpoLinksPanel.GpoController = null;
            this._gpoLinksPanel.Location = new System.Drawing.Point(3, 3);
            this._gpoLinksPanel.Name = "_gpoLinksPanel";
            this._gpoLinksPanel.Size = new System.Drawing.Size(692, 279);
            this._gpoLinksPanel.TabIndex = 0;
            // 
            // __GpoPropertyTab__
            // 
            this._GpoPropertyTab.Controls.Add(this._GpoPropertyPanel);
            this._GpoPropertyTab.Location = new System.Drawing.Point(4, 22);
            this._GpoPropertyTab.Name = "_GpoPropertyTab";
            this._GpoPropertyTab.Size = new System.Drawing.Size(698, 265);
            this._GpoPropertyTab.TabIndex = 2;
            this._GpoPropertyTab.Text = "__g_property__";
            this._GpoPropertyTab.UseVisualStyleBackColor = true;
            // 
            // _GpoPropertyPanel
            // 
            this._GpoPropertyPanel.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this._GpoPropertyPanel.CanBrowseItem = null;
            this._GpoPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GpoPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this._GpoPropertyPanel.Module = -1L;
            this._GpoPropertyPanel.Name = "_GpoPropertyPanel";
            this._GpoPropertyPanel.Size = new System.Drawing.Size(698, 265);
            this._GpoPropertyPanel.TabIndex = 0;
            // 
            // DefaultGPOMainPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "DefaultGpoMainPanel";
            this.TabControl.ResumeLayout(false);
            this._GpoPropertyTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GpoPropertyPanel)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
