using System.Diagnostics.CodeAnalysis;
namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    partial class ProxyConfigurationEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelInfos;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.TextBox textBoxProxy;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelProxy;
        private System.Windows.Forms.RadioButton radioButtonEnabled;
        private System.Windows.Forms.RadioButton radioButtonDisabled;
        private System.Windows.Forms.Label labelPort;
        private PortTextBox textBoxPort;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        private void InitializeComponent()
        {
            this.panelInfos = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.textBoxPort = new DalsaVio.VelraBex.Types.CommonConfiguration.PortTextBox();
            this.textBoxProxy = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelProxy = new System.Windows.Forms.Label();
            this.radioButtonEnabled = new System.Windows.Forms.RadioButton();
            this.radioButtonDisabled = new System.Windows.Forms.RadioButton();
            this.panelInfos.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfos
            // 
            this.panelInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelInfos.Controls.Add(this.panel1);
            this.panelInfos.Controls.Add(this.radioButtonEnabled);
            this.panelInfos.Controls.Add(this.radioButtonDisabled);
            this.panelInfos.Location = new System.Drawing.Point(0, 28);
            this.panelInfos.Name = "panelInfos";
            this.panelInfos.Size = new System.Drawing.Size(340, 183);
            this.panelInfos.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxPassword);
            this.panel1.Controls.Add(this.textBoxUserName);
            this.panel1.Controls.Add(this.textBoxPort);
            this.panel1.Controls.Add(this.textBoxProxy);
            this.panel1.Controls.Add(this.labelPassword);
            this.panel1.Controls.Add(this.labelPort);
            this.panel1.Controls.Add(this.labelUserName);
            this.panel1.Controls.Add(this.labelProxy);
            this.panel1.Location = new System.Drawing.Point(21, 52);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(295, 127);
            this.panel1.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPassword.Location = new System.Drawing.Point(93, 94);
            this.textBoxPassword.MaxLength = 39;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(189, 23);
            this.textBoxPassword.TabIndex = 4;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxUserName.Location = new System.Drawing.Point(93, 64);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(189, 23);
            this.textBoxUserName.TabIndex = 3;
            // 
            // textBoxPort
            // 
            this.textBoxPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPort.Location = new System.Drawing.Point(93, 34);
            this.textBoxPort.MaxLength = 5;
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(68, 23);
            this.textBoxPort.TabIndex = 2;
            // 
            // textBoxProxy
            // 
            this.textBoxProxy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxProxy.Location = new System.Drawing.Point(93, 4);
            this.textBoxProxy.Name = "textBoxProxy";
            this.textBoxProxy.Size = new System.Drawing.Size(189, 23);
            this.textBoxProxy.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(14, 96);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(57, 15);
            this.labelPassword.TabIndex = 0;
            this.labelPassword.Text = "Password";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(14, 36);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(29, 15);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "Port";
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(14, 66);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(60, 15);
            this.labelUserName.TabIndex = 0;
            this.labelUserName.Text = "Username";
            // 
            // labelProxy
            // 
            this.labelProxy.AutoSize = true;
            this.labelProxy.Location = new System.Drawing.Point(14, 6);
            this.labelProxy.Name = "labelProxy";
            this.labelProxy.Size = new System.Drawing.Size(36, 15);
            this.labelProxy.TabIndex = 0;
            this.labelProxy.Text = "Proxy";
            // 
            // radioButtonEnabled
            // 
            this.radioButtonEnabled.AutoSize = true;
            this.radioButtonEnabled.Location = new System.Drawing.Point(13, 28);
            this.radioButtonEnabled.Name = "radioButtonEnabled";
            this.radioButtonEnabled.Size = new System.Drawing.Size(175, 19);
            this.radioButtonEnabled.TabIndex = 1;
            this.radioButtonEnabled.TabStop = true;
            this.radioButtonEnabled.Text = "Manual proxy configuration:";
            this.radioButtonEnabled.UseVisualStyleBackColor = true;
            this.radioButtonEnabled.CheckedChanged += new System.EventHandler(this.radioButtonDisabled_CheckedChanged);
            // 
            // radioButtonDisabled
            // 
            this.radioButtonDisabled.AutoSize = true;
            this.radioButtonDisabled.Checked = true;
            this.radioButtonDisabled.Location = new System.Drawing.Point(13, 6);
            this.radioButtonDisabled.Name = "radioButtonDisabled";
            this.radioButtonDisabled.Size = new System.Drawing.Size(73, 19);
            this.radioButtonDisabled.TabIndex = 0;
            this.radioButtonDisabled.TabStop = true;
            this.radioButtonDisabled.Text = "No proxy";
            this.radioButtonDisabled.UseVisualStyleBackColor = true;
            this.radioButtonDisabled.CheckedChanged += new System.EventHandler(this.radioButtonDisabled_CheckedChanged);
            // 
            // ProxyConfigurationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(340, 252);
            this.GroupBoxControl = this.panelInfos;
            this.Name = "ProxyConfigurationEditor";
            this.panelInfos.ResumeLayout(false);
            this.panelInfos.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
