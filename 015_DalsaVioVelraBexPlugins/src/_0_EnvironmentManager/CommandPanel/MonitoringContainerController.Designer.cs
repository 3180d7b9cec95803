namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    partial class MonitoringContainerController
    {
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.ContextMenu _cmMonitoring;
        private System.Windows.Forms.MenuItem _miRefresh;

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
			this._cmMonitoring			= new System.Windows.Forms.ContextMenu();
			this._miRefresh				= new System.Windows.Forms.MenuItem();
            this.SuspendLayout();

            this._cmMonitoring.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{this._miRefresh});
            this._miRefresh.Index = 0;
            this._miRefresh.Text = "Refresh";
            this._miRefresh.Click += new System.EventHandler(this._miRefresh_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MonitoringController";
            this.Size = new System.Drawing.Size(150, 189);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
