namespace pelvoTro.Forms
{
	partial class FormAgentParameter
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.Windows.Forms.ErrorProvider _errorProvider;
		private System.ComponentModel.IContainer components = null;

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBoxSearchComputer = new System.Windows.Forms.GroupBox();
            this.labelIpAddrDesc = new System.Windows.Forms.Label();
            this.panelIpRange = new System.Windows.Forms.Panel();
            this.textBoxTo = new System.Windows.Forms.TextBox();
            this.textBoxFrom = new System.Windows.Forms.TextBox();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelFrom = new System.Windows.Forms.Label();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBoxTypeOfAgent = new System.Windows.Forms.GroupBox();
            this.radioButtonSecure = new System.Windows.Forms.RadioButton();
            this.radioButtonPro = new System.Windows.Forms.RadioButton();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxAddrs = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxSearchComputer.SuspendLayout();
            this.panelIpRange.SuspendLayout();
            this.groupBoxTypeOfAgent.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSearchComputer
            // 
            this.groupBoxSearchComputer.Controls.Add(this.labelIpAddrDesc);
            this.groupBoxSearchComputer.Controls.Add(this.textBoxAddrs);
            this.groupBoxSearchComputer.Controls.Add(this.panelIpRange);
            this.groupBoxSearchComputer.Controls.Add(this.radioButton2);
            this.groupBoxSearchComputer.Controls.Add(this.radioButton1);
            this.groupBoxSearchComputer.Location = new System.Drawing.Point(12, 43);
            this.groupBoxSearchComputer.Name = "groupBoxSearchComputer";
            this.groupBoxSearchComputer.Size = new System.Drawing.Size(448, 129);
            this.groupBoxSearchComputer.TabIndex = 0;
            this.groupBoxSearchComputer.TabStop = false;
            this.groupBoxSearchComputer.Text = "_search_computer";
            // 
            // labelIpAddrDesc
            // 
            this.labelIpAddrDesc.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelIpAddrDesc.ForeColor = DalsaVio._Controls.Drawing.Colors.Failure;
            this.labelIpAddrDesc.Location = new System.Drawing.Point(173, 84);
            this.labelIpAddrDesc.Name = "labelIpAddrDesc";
            this.labelIpAddrDesc.Size = new System.Drawing.Size(248, 35);
            this.labelIpAddrDesc.TabIndex = 4;
            this.labelIpAddrDesc.Visible = false;
            // 
            // panelIpRange
            // 
            this.panelIpRange.Controls.Add(this.textBoxTo);
            this.panelIpRange.Controls.Add(this.textBoxFrom);
            this.panelIpRange.Controls.Add(this.labelTo);
            this.panelIpRange.Controls.Add(this.labelFrom);
            this.panelIpRange.Location = new System.Drawing.Point(183, 19);
            this.panelIpRange.Name = "panelIpRange";
            this.panelIpRange.Size = new System.Drawing.Size(259, 62);
            this.panelIpRange.TabIndex = 3;
            // 
            // textBoxTo
            // 
            this.textBoxTo.Location = new System.Drawing.Point(57, 37);
            this.textBoxTo.MaxLength = 15;
            this.textBoxTo.Name = "textBoxTo";
            this.textBoxTo.Size = new System.Drawing.Size(162, 23);
            this.textBoxTo.TabIndex = 3;
            this.textBoxTo.TextChanged += new System.EventHandler(this.textBoxTo_TextChanged);
            this.textBoxTo.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // textBoxFrom
            // 
            this.textBoxFrom.Location = new System.Drawing.Point(57, 5);
            this.textBoxFrom.MaxLength = 15;
            this.textBoxFrom.Name = "textBoxFrom";
            this.textBoxFrom.Size = new System.Drawing.Size(162, 23);
            this.textBoxFrom.TabIndex = 1;
            this.textBoxFrom.TextChanged += new System.EventHandler(this.textBoxFrom_TextChanged);
            this.textBoxFrom.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // labelTo
            // 
            this.labelTo.AutoSize = true;
            this.labelTo.Location = new System.Drawing.Point(5, 40);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(23, 15);
            this.labelTo.TabIndex = 2;
            this.labelTo.Text = "_to";
            // 
            // labelFrom
            // 
            this.labelFrom.AutoSize = true;
            this.labelFrom.Location = new System.Drawing.Point(5, 8);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new System.Drawing.Size(38, 15);
            this.labelFrom.TabIndex = 0;
            this.labelFrom.Text = "_from";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(26, 54);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(69, 19);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "ip_addrs";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(26, 27);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(99, 19);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "ip_addr_range";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBoxTypeOfAgent
            // 
            this.groupBoxTypeOfAgent.Controls.Add(this.panel1);
            this.groupBoxTypeOfAgent.Location = new System.Drawing.Point(12, 180);
            this.groupBoxTypeOfAgent.Name = "groupBoxTypeOfAgent";
            this.groupBoxTypeOfAgent.Size = new System.Drawing.Size(448, 109);
            this.groupBoxTypeOfAgent.TabIndex = 1;
            this.groupBoxTypeOfAgent.TabStop = false;
            this.groupBoxTypeOfAgent.Text = "_type_of_agent";
            // 
            // radioButtonSecure
            // 
            this.radioButtonSecure.AutoSize = true;
            this.radioButtonSecure.Checked = false;
            this.radioButtonSecure.Location = new System.Drawing.Point(15, 35);
            this.radioButtonSecure.Name = "radioButtonSecure";
            this.radioButtonSecure.Size = new System.Drawing.Size(66, 19);
            this.radioButtonSecure.TabIndex = 6;
            this.radioButtonSecure.TabStop = true;
            this.radioButtonSecure.Text = "SECURE";
            this.radioButtonSecure.UseVisualStyleBackColor = true;
            // 
            // radioButtonPro
            // 
            this.radioButtonPro.AutoSize = true;
            this.radioButtonPro.Checked = true;
            this.radioButtonPro.Location = new System.Drawing.Point(15, 9);
            this.radioButtonPro.Name = "radioButtonPro";
            this.radioButtonPro.Size = new System.Drawing.Size(48, 19);
            this.radioButtonPro.TabIndex = 1;
            this.radioButtonPro.TabStop = true;
            this.radioButtonPro.Text = "PRO";
            this.radioButtonPro.UseVisualStyleBackColor = true;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(12, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(106, 21);
            this.labelTitle.TabIndex = 5;
            this.labelTitle.Text = "_wizard_title";
            // 
            // textBoxAddrs
            // 
            this.textBoxAddrs.Location = new System.Drawing.Point(173, 20);
            this.textBoxAddrs.Multiline = true;
            this.textBoxAddrs.Name = "textBoxAddrs";
            this.textBoxAddrs.Size = new System.Drawing.Size(248, 61);
            this.textBoxAddrs.TabIndex = 2;
            this.textBoxAddrs.Visible = false;
            this.textBoxAddrs.TextChanged += new System.EventHandler(this.textBoxAddrs_TextChanged);
            this.textBoxAddrs.Enter += new System.EventHandler(this.textBoxAddrs_Enter);
            this.textBoxAddrs.Leave += new System.EventHandler(this.textBoxAddrs_Leave);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonSecure);
            this.panel1.Controls.Add(this.radioButtonPro);
            this.panel1.Location = new System.Drawing.Point(11, 22);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(431, 80);
            this.panel1.TabIndex = 7;
            // 
            // FormAgentParameter
            // 
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.groupBoxTypeOfAgent);
            this.Controls.Add(this.groupBoxSearchComputer);
            this.Name = "FormAgentParameter";
            this.Size = new System.Drawing.Size(472, 309);
            this.VisibleChanged += new System.EventHandler(this.FormAgentParameter_VisibleChanged);
            this.groupBoxSearchComputer.ResumeLayout(false);
            this.groupBoxSearchComputer.PerformLayout();
            this.panelIpRange.ResumeLayout(false);
            this.panelIpRange.PerformLayout();
            this.groupBoxTypeOfAgent.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

		private System.Windows.Forms.GroupBox groupBoxSearchComputer;
		private System.Windows.Forms.GroupBox groupBoxTypeOfAgent;
		private System.Windows.Forms.RadioButton radioButtonPro;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.Panel panelIpRange;
		private System.Windows.Forms.TextBox textBoxTo;
		private System.Windows.Forms.TextBox textBoxFrom;
		private System.Windows.Forms.Label labelTo;
		private System.Windows.Forms.Label labelFrom;
		private System.Windows.Forms.Label labelIpAddrDesc;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.RadioButton radioButtonSecure;
		private System.Windows.Forms.TextBox textBoxAddrs;
		private System.Windows.Forms.Panel panel1;
	}
}
