using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins.AgentManager
{
    partial class AgentCollectionPanel
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new DalsaVio._Controls.SplitterPanel();
            this.panel1 = new ListEditorPanel();
            this.networkEditorMainPanel1 = new AgentAssignerPanel();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.CommandControl = this.panel1;
            this.splitContainer1.Controls.Add( this.networkEditorMainPanel1 );
            this.splitContainer1.Controls.Add( this.panel1 );
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer1.MainControl = this.networkEditorMainPanel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size( 954, 560 );
            this.splitContainer1.SplitterSize = 6;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BatchType = eBatchType.collection;
            this.panel1.CommandPanel = null;
            this.panel1.contextMenuTreeView = null;
            this.panel1.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.EnvironmentUpdate;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.ImageIndex = 21;
            this.panel1.Label = "add_collection";
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 302, 560 );
            this.panel1.statementEditor = null;
            this.panel1.TabIndex = 1;
            this.panel1.RefreshBatch += new RefreshViewEventHandler( this.panel1_RefreshBatch );
            // 
            // networkEditorMainPanel1
            // 
            this.networkEditorMainPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.networkEditorMainPanel1.Location = new System.Drawing.Point( 308, 0 );
            this.networkEditorMainPanel1.Name = "networkEditorMainPanel1";
            this.networkEditorMainPanel1.skParent = null;
            this.networkEditorMainPanel1.Size = new System.Drawing.Size( 646, 560 );
            this.networkEditorMainPanel1.TabIndex = 1;
            // 
            // AgentCollectionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.Controls.Add( this.splitContainer1 );
            this.Name = "AgentCollectionPanel";
            this.Size = new System.Drawing.Size( 954, 560 );
            this.splitContainer1.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private DalsaVio._Controls.SplitterPanel splitContainer1;
        private ListEditorPanel panel1;
        private AgentAssignerPanel networkEditorMainPanel1;
        private skDomain _ParentDomain;
    }
}
