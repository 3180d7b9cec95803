namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	partial class AgentGroupContainerController
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
			this._cmAgentGroupContainer = new System.Windows.Forms.ContextMenu();
			this._miNewAgentGroup		= new System.Windows.Forms.MenuItem();
			this._miRefresh				= new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // _cmAgentGroupContainer
            // 
            this._cmAgentGroupContainer.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._miNewAgentGroup,
			this._miRefresh});
            // 
            // _miNewAgentGroup
            // 
            this._miNewAgentGroup.Index = 0;
            this._miNewAgentGroup.Text = "New Agent Group";
            this._miNewAgentGroup.Click += new System.EventHandler(this._miNewAgentGroup_Click);
            // 
            // _miRefresh
            // 
            this._miRefresh.Index = 1;
            this._miRefresh.Text = "Refresh";
            this._miRefresh.Click += new System.EventHandler(this._miRefresh_Click);
            // 
            // AgentGroupContainerController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AgentGroupContainerController";
            this.Size = new System.Drawing.Size(150, 170);
            this.ResumeLayout(false);

        }
        #endregion

        #region "Variables du composant"

        private System.Windows.Forms.ContextMenu _cmAgentGroupContainer;
        private System.Windows.Forms.MenuItem _miNewAgentGroup;
		private System.Windows.Forms.MenuItem _miRefresh;

		#endregion
	}
}
