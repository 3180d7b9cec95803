namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    partial class ScriptGpoMainPanel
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
            this._gpoLinksPanel = new GpoLinksPanel();
            this._GpoPropertyTab = new System.Windows.Forms.TabPage();
            this._GpoPropertyPanel = new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.BatchEditorPanel();
            this.TabControl.SuspendLayout();
            this._GpoPropertyTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // _GpoLinkTab
            // 
            this._GpoLinkTab.Location = new System.Drawing.Point(4, 24);
            this._GpoLinkTab.Size = new System.Drawing.Size(817, 303);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this._GpoPropertyTab);
            this.TabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.TabControl.Controls.SetChildIndex(this._GpoPropertyTab, 0);
            this.TabControl.Controls.SetChildIndex(this._GpoLinkTab, 0);
            // 
            // _checkInToolBarExButton
            // 
            this._checkInToolBarExButton.Bounds = new System.Drawing.Rectangle(0, 0, 145, 22);
            // 
            // _checkOutToolbarButton
            // 
            this._checkOutToolbarButton.Bounds = new System.Drawing.Rectangle(281, 0, 153, 22);
            // 
            // _exportToolbarButton
            // 
            this._exportToolbarButton.Bounds = new System.Drawing.Rectangle(436, 0, 137, 22);
            // 
            // _importToolbarButton
            // 
            this._importToolbarButton.Bounds = new System.Drawing.Rectangle(575, 0, 127, 22);
            // 
            // _undoToolbarButton
            // 
            this._undoToolbarButton.Bounds = new System.Drawing.Rectangle(147, 0, 132, 22);
            // 
            // _gpoLinksPanel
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
            // _GpoPropertyTab
            // 
            this._GpoPropertyTab.Controls.Add(this._GpoPropertyPanel);
            this._GpoPropertyTab.Location = new System.Drawing.Point(4, 24);
            this._GpoPropertyTab.Name = "_GpoPropertyTab";
            this._GpoPropertyTab.Size = new System.Drawing.Size(817, 303);
            this._GpoPropertyTab.TabIndex = 2;
            this._GpoPropertyTab.Text = "__g_property__";
            this._GpoPropertyTab.UseVisualStyleBackColor = true;
            // 
            // _GpoPropertyPanel
            // 
            this._GpoPropertyPanel.CanBrowseItem = null;
            this._GpoPropertyPanel.CurrentGpo = null;
            this._GpoPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GpoPropertyPanel.Environment = null;
            this._GpoPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this._GpoPropertyPanel.Module = -1;
            this._GpoPropertyPanel.Name = "_GpoPropertyPanel";
            this._GpoPropertyPanel.Size = new System.Drawing.Size(817, 303);
            this._GpoPropertyPanel.TabIndex = 0;
            // 
            // ScriptGpoMainPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "ScriptGpoMainPanel";
            this.TabControl.ResumeLayout(false);
            this._GpoPropertyTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GpoLinksPanel _gpoLinksPanel;
        private System.Windows.Forms.TabPage _GpoPropertyTab;
        private DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.BatchEditorPanel _GpoPropertyPanel;
    }
}
