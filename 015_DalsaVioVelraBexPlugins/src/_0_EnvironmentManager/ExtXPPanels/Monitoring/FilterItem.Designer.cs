namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring
{

	partial class FilterItem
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
			this._flMain = new System.Windows.Forms.FlowLayoutPanel();
			this._lbInfo = new System.Windows.Forms.Label();
			this._lbComparison = new System.Windows.Forms.Label();
			this._lbValue = new System.Windows.Forms.Label();
			this._btnClose = new System.Windows.Forms.Button();
			this._flMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// _flMain
			// 
			this._flMain.AutoSize = true;
			this._flMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._flMain.Controls.Add(this._lbInfo);
			this._flMain.Controls.Add(this._lbComparison);
			this._flMain.Controls.Add(this._lbValue);
			this._flMain.Controls.Add(this._btnClose);
			this._flMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flMain.Location = new System.Drawing.Point(0, 0);
			this._flMain.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this._flMain.Name = "_flMain";
			this._flMain.Size = new System.Drawing.Size(126, 25);
			this._flMain.TabIndex = 0;
			// 
			// _lbInfo
			// 
			this._lbInfo.AutoSize = true;
			this._lbInfo.Location = new System.Drawing.Point(3, 1);
			this._lbInfo.Margin = new System.Windows.Forms.Padding(3, 1, 0, 0);
			this._lbInfo.Name = "_lbInfo";
			this._lbInfo.Size = new System.Drawing.Size(13, 13);
			this._lbInfo.TabIndex = 5;
			this._lbInfo.Text = "a";
			this._lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lbComparison
			// 
			this._lbComparison.AutoSize = true;
			this._lbComparison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbComparison.Location = new System.Drawing.Point(19, 1);
			this._lbComparison.Margin = new System.Windows.Forms.Padding(3, 1, 0, 0);
			this._lbComparison.Name = "_lbComparison";
			this._lbComparison.Size = new System.Drawing.Size(13, 13);
			this._lbComparison.TabIndex = 7;
			this._lbComparison.Text = "a";
			this._lbComparison.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lbValue
			// 
			this._lbValue.AutoSize = true;
			this._lbValue.Location = new System.Drawing.Point(35, 1);
			this._lbValue.Margin = new System.Windows.Forms.Padding(3, 1, 0, 0);
			this._lbValue.Name = "_lbValue";
			this._lbValue.Size = new System.Drawing.Size(13, 13);
			this._lbValue.TabIndex = 8;
			this._lbValue.Text = "a";
			this._lbValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _btnClose
			// 
			this._btnClose.FlatAppearance.BorderSize = 0;
			this._btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnClose.Location = new System.Drawing.Point(48, 0);
			this._btnClose.Margin = new System.Windows.Forms.Padding(0);
			this._btnClose.Name = "_btnClose";
			this._btnClose.Size = new System.Drawing.Size(21, 21);
			this._btnClose.TabIndex = 6;
			this._btnClose.Text = "X";
			this._btnClose.UseVisualStyleBackColor = true;
			this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
			// 
			// FilterItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this._flMain);
			this.Name = "FilterItem";
			this.Size = new System.Drawing.Size(126, 25);
			this._flMain.ResumeLayout(false);
			this._flMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel _flMain;
        private System.Windows.Forms.Label _lbInfo;
		private System.Windows.Forms.Label _lbComparison;
		private System.Windows.Forms.Label _lbValue;
		private System.Windows.Forms.Button _btnClose;
	}
}
