namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel
{
    partial class InternalDirectoryGroupMatching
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
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.AgentGroupBox = new System.Windows.Forms.GroupBox();
            this.agentIpText = new System.Windows.Forms.TextBox();
            this.matchButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.agentNetbiosText = new System.Windows.Forms.TextBox();
            this.netbiosNameLabel = new System.Windows.Forms.Label();
            this.agentIPLabel = new System.Windows.Forms.Label();
            this.legendGroupBox = new System.Windows.Forms.GroupBox();
            this.matchingGroupLabel = new System.Windows.Forms.Label();
            this.otherMatchesLabel = new System.Windows.Forms.Label();
            this.greenSwatch = new System.Windows.Forms.Label();
            this.graySwatch = new System.Windows.Forms.Label();
            this.matchingResultList = new DalsaVio._Controls.ListViewEx();
            this.groupNameColumn = new DalsaVio._Controls.ListViewColumnEx();
            this.entryValueColumn = new DalsaVio._Controls.ListViewColumnEx();
            this.entryDescriptionColumn = new DalsaVio._Controls.ListViewColumnEx();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            this.AgentGroupBox.SuspendLayout();
            this.legendGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matchingResultList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.AgentGroupBox);
            this.panel1.Controls.Add(this.legendGroupBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(637, 84);
            this.panel1.TabIndex = 0;
            // 
            // AgentGroupBox
            // 
            this.AgentGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AgentGroupBox.Controls.Add(this.agentIpText);
            this.AgentGroupBox.Controls.Add(this.matchButton);
            this.AgentGroupBox.Controls.Add(this.clearButton);
            this.AgentGroupBox.Controls.Add(this.agentNetbiosText);
            this.AgentGroupBox.Controls.Add(this.netbiosNameLabel);
            this.AgentGroupBox.Controls.Add(this.agentIPLabel);
            this.AgentGroupBox.Location = new System.Drawing.Point(9, 4);
            this.AgentGroupBox.Name = "AgentGroupBox";
            this.AgentGroupBox.Size = new System.Drawing.Size(437, 74);
            this.AgentGroupBox.TabIndex = 10;
            this.AgentGroupBox.TabStop = false;
            this.AgentGroupBox.Text = "##Agent";
            // 
            // agentIpText
            // 
            this.agentIpText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.agentIpText.Location = new System.Drawing.Point(15, 44);
            this.agentIpText.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.agentIpText.MaxLength = 15;
            this.agentIpText.Name = "agentIpText";
            this.agentIpText.Size = new System.Drawing.Size(142, 23);
            this.agentIpText.TabIndex = 0;
            this.agentIpText.TextChanged += new System.EventHandler(this.agentInfoUpdate);
            this.agentIpText.KeyUp += new System.Windows.Forms.KeyEventHandler(validateTextBox);
            // 
            // matchButton
            // 
            this.matchButton.Enabled = false;
            this.matchButton.Location = new System.Drawing.Point(336, 42);
            this.matchButton.Name = "matchButton";
            this.matchButton.Size = new System.Drawing.Size(84, 23);
            this.matchButton.TabIndex = 3;
            this.matchButton.Text = "##match";
            this.matchButton.UseVisualStyleBackColor = true;
            this.matchButton.Click += new System.EventHandler(this.matchButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Enabled = false;
            this.clearButton.Location = new System.Drawing.Point(336, 16);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(84, 23);
            this.clearButton.TabIndex = 2;
            this.clearButton.Text = "##clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // agentNetbiosText
            // 
            this.agentNetbiosText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.agentNetbiosText.Location = new System.Drawing.Point(174, 44);
            this.agentNetbiosText.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this.agentNetbiosText.MaxLength = 15;
            this.agentNetbiosText.Name = "agentNetbiosText";
            this.agentNetbiosText.Size = new System.Drawing.Size(142, 23);
            this.agentNetbiosText.TabIndex = 1;
            this.agentNetbiosText.TextChanged += new System.EventHandler(this.agentInfoUpdate);
            this.agentNetbiosText.KeyUp += new System.Windows.Forms.KeyEventHandler(validateTextBox);
            // 
            // netbiosNameLabel
            // 
            this.netbiosNameLabel.AutoSize = true;
            this.netbiosNameLabel.Location = new System.Drawing.Point(171, 20);
            this.netbiosNameLabel.Name = "netbiosNameLabel";
            this.netbiosNameLabel.Size = new System.Drawing.Size(98, 15);
            this.netbiosNameLabel.TabIndex = 2;
            this.netbiosNameLabel.Text = "##NetBIOS name";
            // 
            // agentIPLabel
            // 
            this.agentIPLabel.AutoSize = true;
            this.agentIPLabel.Location = new System.Drawing.Point(12, 21);
            this.agentIPLabel.Name = "agentIPLabel";
            this.agentIPLabel.Size = new System.Drawing.Size(31, 15);
            this.agentIPLabel.TabIndex = 0;
            this.agentIPLabel.Text = "##IP";
            // 
            // legendGroupBox
            // 
            this.legendGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.legendGroupBox.Controls.Add(this.matchingGroupLabel);
            this.legendGroupBox.Controls.Add(this.otherMatchesLabel);
            this.legendGroupBox.Controls.Add(this.greenSwatch);
            this.legendGroupBox.Controls.Add(this.graySwatch);
            this.legendGroupBox.Location = new System.Drawing.Point(455, 3);
            this.legendGroupBox.Name = "legendGroupBox";
            this.legendGroupBox.Size = new System.Drawing.Size(172, 75);
            this.legendGroupBox.TabIndex = 9;
            this.legendGroupBox.TabStop = false;
            this.legendGroupBox.Text = "##Legend";
            // 
            // matchingGroupLabel
            // 
            this.matchingGroupLabel.AutoSize = true;
            this.matchingGroupLabel.Location = new System.Drawing.Point(57, 26);
            this.matchingGroupLabel.Name = "matchingGroupLabel";
            this.matchingGroupLabel.Size = new System.Drawing.Size(103, 15);
            this.matchingGroupLabel.TabIndex = 7;
            this.matchingGroupLabel.Text = "##Resolved group";
            // 
            // otherMatchesLabel
            // 
            this.otherMatchesLabel.AutoSize = true;
            this.otherMatchesLabel.Location = new System.Drawing.Point(57, 49);
            this.otherMatchesLabel.Name = "otherMatchesLabel";
            this.otherMatchesLabel.Size = new System.Drawing.Size(99, 15);
            this.otherMatchesLabel.TabIndex = 8;
            this.otherMatchesLabel.Text = "##Other matches";
            // 
            // greenSwatch
            // 
            this.greenSwatch.BackColor = DalsaVio._Controls.Drawing.Colors.ADGroup_Resolved;
            this.greenSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.greenSwatch.Location = new System.Drawing.Point(16, 22);
            this.greenSwatch.Name = "greenSwatch";
            this.greenSwatch.Size = new System.Drawing.Size(35, 20);
            this.greenSwatch.TabIndex = 4;
            // 
            // graySwatch
            // 
            this.graySwatch.BackColor = DalsaVio._Controls.Drawing.Colors.ADGroup_Other;
            this.graySwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.graySwatch.Location = new System.Drawing.Point(16, 46);
            this.graySwatch.Name = "graySwatch";
            this.graySwatch.Size = new System.Drawing.Size(35, 19);
            this.graySwatch.TabIndex = 5;
            // 
            // matchingResultList
            // 
            this.matchingResultList.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.matchingResultList.CanBrowseItem = null;
            this.matchingResultList.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.groupNameColumn,
            this.entryValueColumn,
            this.entryDescriptionColumn});
            this.matchingResultList.ColumnHeaderHeight = 0;
            this.matchingResultList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.matchingResultList.LineColoration = DalsaVio._Controls.ListViewColoration.OddEven;
            this.matchingResultList.Location = new System.Drawing.Point(0, 84);
            this.matchingResultList.Module = 0;
            this.matchingResultList.Name = "matchingResultList";
            this.matchingResultList.Object = null;
            this.matchingResultList.Padding = new System.Windows.Forms.Padding(1);
            this.matchingResultList.Size = new System.Drawing.Size(637, 265);
            this.matchingResultList.TabIndex = 0;
            // 
            // groupNameColumn
            // 
            this.groupNameColumn.VisibleIndex = 0;
            this.groupNameColumn.Width = 200;
            // 
            // entryValueColumn
            // 
            this.entryValueColumn.VisibleIndex = 1;
            this.entryValueColumn.Width = 250;
            // 
            // entryDescriptionColumn
            // 
            this.entryDescriptionColumn.VisibleIndex = 2;
            this.entryDescriptionColumn.Width = 168;
            // 
            // _errorProvider
            // 
            this._errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this._errorProvider.ContainerControl = this;
            // 
            // InternalDirectoryGroupMatching
            // 
            this.Controls.Add(this.matchingResultList);
            this.Controls.Add(this.panel1);
            this.Name = "InternalDirectoryGroupMatching";
            this.Size = new System.Drawing.Size(637, 349);
            this.panel1.ResumeLayout(false);
            this.AgentGroupBox.ResumeLayout(false);
            this.AgentGroupBox.PerformLayout();
            this.legendGroupBox.ResumeLayout(false);
            this.legendGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.matchingResultList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label agentIPLabel;
        private System.Windows.Forms.TextBox agentNetbiosText;
        private System.Windows.Forms.Label netbiosNameLabel;
        private DalsaVio._Controls.ListViewEx matchingResultList;
        private System.Windows.Forms.Button matchButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.TextBox agentIpText;
        private DalsaVio._Controls.ListViewColumnEx groupNameColumn;
        private DalsaVio._Controls.ListViewColumnEx entryValueColumn;
        private DalsaVio._Controls.ListViewColumnEx entryDescriptionColumn;
        private System.Windows.Forms.Label graySwatch;
        private System.Windows.Forms.Label greenSwatch;
        private System.Windows.Forms.Label otherMatchesLabel;
        private System.Windows.Forms.Label matchingGroupLabel;
        private System.Windows.Forms.GroupBox AgentGroupBox;
        private System.Windows.Forms.GroupBox legendGroupBox;
    }
}
