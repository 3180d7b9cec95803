namespace DalsaVio.VelraBex.Plugins
{
    partial class PolicyCreator
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx1;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx2;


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

        #region Code généré par le Concepteur d'interface

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelPolicyName = new System.Windows.Forms.Label();
            this.propertyListView1 = new DalsaVio._Controls.PropertyListView();
            this.listViewColumnEx1 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx2 = new DalsaVio._Controls.ListViewColumnEx();
            this.editionTextBox1 = new System.Windows.Forms.TextBox();
            this.radioButtonEmptyPolicy = new System.Windows.Forms.RadioButton();
            this.radioButtonStandardPolicy = new System.Windows.Forms.RadioButton();
            this.editionComboBox1 = new System.Windows.Forms.ComboBox();
            this.radioButtonAdvancedPolicy = new System.Windows.Forms.RadioButton();
            this.labelGeneralSettingsProtectionLevel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.labelPolicyName);
            this.panel1.Controls.Add(this.propertyListView1);
            this.panel1.Controls.Add(this.editionTextBox1);
            this.panel1.Controls.Add(this.radioButtonEmptyPolicy);
            this.panel1.Controls.Add(this.radioButtonStandardPolicy);
            this.panel1.Controls.Add(this.editionComboBox1);
            this.panel1.Controls.Add(this.radioButtonAdvancedPolicy);
            this.panel1.Controls.Add(this.labelGeneralSettingsProtectionLevel);
            this.panel1.Location = new System.Drawing.Point(3, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(363, 292);
            this.panel1.TabIndex = 0;
            this.panel1.TabStop = true;
            // 
            // labelPolicyName
            // 
            this.labelPolicyName.AutoSize = true;
            this.labelPolicyName.Location = new System.Drawing.Point(3, 10);
            this.labelPolicyName.Name = "labelPolicyName";
            this.labelPolicyName.Size = new System.Drawing.Size(99, 13);
            this.labelPolicyName.TabIndex = 7;
            this.labelPolicyName.Text = "__wiz_policy_name";
            // 
            // propertyListView1
            // 
            this.propertyListView1.AutoScroll = true;
            this.propertyListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnEx1,
            this.listViewColumnEx2});
            this.propertyListView1.Location = new System.Drawing.Point(25, 170);
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(313, 117);
            this.propertyListView1.TabIndex = 6;
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Bounds = new System.Drawing.Rectangle(0, 0, 200, 117);
            // 
            // listViewColumnEx2
            // 
            this.listViewColumnEx2.Bounds = new System.Drawing.Rectangle(200, 0, 94, 117);
            // 
            // editionTextBox1
            // 
            this.editionTextBox1.Location = new System.Drawing.Point(122, 7);
            this.editionTextBox1.MaxLength = 259;
            this.editionTextBox1.Name = "editionTextBox1";
            this.editionTextBox1.Size = new System.Drawing.Size(216, 20);
            this.editionTextBox1.TabIndex = 0;
            this.editionTextBox1.TextChanged += new System.EventHandler(this.editionTextBox1_TextChanged);
            // 
            // radioButtonEmptyPolicy
            // 
            this.radioButtonEmptyPolicy.AutoSize = true;
            this.radioButtonEmptyPolicy.Location = new System.Drawing.Point(6, 40);
            this.radioButtonEmptyPolicy.Name = "radioButtonEmptyPolicy";
            this.radioButtonEmptyPolicy.Size = new System.Drawing.Size(125, 17);
            this.radioButtonEmptyPolicy.TabIndex = 1;
            this.radioButtonEmptyPolicy.TabStop = true;
            this.radioButtonEmptyPolicy.Text = "__g_rb_empty_policy";
            this.radioButtonEmptyPolicy.UseVisualStyleBackColor = true;
            // 
            // radioButtonStandardPolicy
            // 
            this.radioButtonStandardPolicy.AutoSize = true;
            this.radioButtonStandardPolicy.Location = new System.Drawing.Point(6, 77);
            this.radioButtonStandardPolicy.Name = "radioButtonStandardPolicy";
            this.radioButtonStandardPolicy.Size = new System.Drawing.Size(138, 17);
            this.radioButtonStandardPolicy.TabIndex = 2;
            this.radioButtonStandardPolicy.TabStop = true;
            this.radioButtonStandardPolicy.Text = "__g_rb_standard_policy";
            this.radioButtonStandardPolicy.UseVisualStyleBackColor = true;
            // 
            // editionComboBox1
            // 
            this.editionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.editionComboBox1.Enabled = false;
            this.editionComboBox1.FormattingEnabled = true;
            this.editionComboBox1.Location = new System.Drawing.Point(174, 134);
            this.editionComboBox1.Name = "editionComboBox1";
            this.editionComboBox1.Size = new System.Drawing.Size(164, 21);
            this.editionComboBox1.TabIndex = 5;
            // 
            // radioButtonAdvancedPolicy
            // 
            this.radioButtonAdvancedPolicy.AutoSize = true;
            this.radioButtonAdvancedPolicy.Location = new System.Drawing.Point(6, 114);
            this.radioButtonAdvancedPolicy.Name = "radioButtonAdvancedPolicy";
            this.radioButtonAdvancedPolicy.Size = new System.Drawing.Size(145, 17);
            this.radioButtonAdvancedPolicy.TabIndex = 3;
            this.radioButtonAdvancedPolicy.TabStop = true;
            this.radioButtonAdvancedPolicy.Text = "__g_rb_advanced_policy";
            this.radioButtonAdvancedPolicy.UseVisualStyleBackColor = true;
            this.radioButtonAdvancedPolicy.CheckedChanged += new System.EventHandler(this.radioButtonAdvancedPolicy_CheckedChanged);
            // 
            // labelGeneralSettingsProtectionLevel
            // 
            this.labelGeneralSettingsProtectionLevel.Location = new System.Drawing.Point(22, 137);
            this.labelGeneralSettingsProtectionLevel.Name = "labelGeneralSettingsProtectionLevel";
            this.labelGeneralSettingsProtectionLevel.Size = new System.Drawing.Size(146, 30);
            this.labelGeneralSettingsProtectionLevel.TabIndex = 4;
            this.labelGeneralSettingsProtectionLevel.Text = "__g_label_general_settings_protection";
            // 
            // PolicyCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 342);
            this.GroupBoxControl = this.panel1;
            this.ImageIndex = 188;
            this.Name = "PolicyCreator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Activated += new System.EventHandler(this.PolicyCreator_Activated);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);
            
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelPolicyName;
        private DalsaVio._Controls.PropertyListView propertyListView1;
        private System.Windows.Forms.TextBox editionTextBox1;
        private System.Windows.Forms.RadioButton radioButtonEmptyPolicy;
        private System.Windows.Forms.RadioButton radioButtonStandardPolicy;
        private System.Windows.Forms.ComboBox editionComboBox1;
        private System.Windows.Forms.RadioButton radioButtonAdvancedPolicy;
        private System.Windows.Forms.Label labelGeneralSettingsProtectionLevel;

        #endregion

    }
}
