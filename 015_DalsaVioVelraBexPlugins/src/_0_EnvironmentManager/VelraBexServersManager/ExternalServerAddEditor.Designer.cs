namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.VelraBexServersManager
{
    partial class ExternalServerAddEditor
    {
        /// <summary>
        /// Designer variables
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DalsaVio._Controls.ButtonEx ButtonCancel;
        private DalsaVio._Controls.ButtonEx buttonOK;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textboxServer;
        private System.Windows.Forms.TextBox textBoxIP1;
        private System.Windows.Forms.GroupBox groupBoxAd;
        private System.Windows.Forms.GroupBox groupBoxExternal;
        private System.Windows.Forms.TextBox textboxAdResult;
        private System.Windows.Forms.Panel panelIP;
        private System.Windows.Forms.TextBox textBoxIP4;
        private System.Windows.Forms.Label labelDot3;
        private System.Windows.Forms.TextBox textBoxIP3;
        private System.Windows.Forms.Label labelDot2;
        private System.Windows.Forms.TextBox textBoxIP2;
        private System.Windows.Forms.Label labelDot1;
        private System.Windows.Forms.RadioButton radioButtonIP;
        private System.Windows.Forms.RadioButton radioButtonHostName;
        private System.Windows.Forms.RadioButton radioButtonAD;
        private System.Windows.Forms.RadioButton radioButtonExternal;
        private DalsaVio._Controls.ButtonEx buttonSearch;
        private System.Windows.Forms.Label labelNameKey;
        private System.Windows.Forms.Label labelIPKey;
        private System.Windows.Forms.Label labelNameValue;
        private System.Windows.Forms.Label labelIPValue;
        private DalsaVio._Controls.ButtonEx buttonRefresh;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.Label adConnectionWarning;
        private System.Windows.Forms.Panel panel1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ButtonCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonOK = new DalsaVio._Controls.ButtonEx();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textboxServer = new System.Windows.Forms.TextBox();
            this.textBoxIP1 = new System.Windows.Forms.TextBox();
            this.groupBoxAd = new System.Windows.Forms.GroupBox();
            this.adConnectionWarning = new System.Windows.Forms.Label();
            this.buttonSearch = new DalsaVio._Controls.ButtonEx();
            this.textboxAdResult = new System.Windows.Forms.TextBox();
            this.groupBoxExternal = new System.Windows.Forms.GroupBox();
            this.panelIP = new System.Windows.Forms.Panel();
            this.textBoxIP4 = new System.Windows.Forms.TextBox();
            this.labelDot3 = new System.Windows.Forms.Label();
            this.textBoxIP3 = new System.Windows.Forms.TextBox();
            this.labelDot2 = new System.Windows.Forms.Label();
            this.textBoxIP2 = new System.Windows.Forms.TextBox();
            this.labelDot1 = new System.Windows.Forms.Label();
            this.buttonRefresh = new DalsaVio._Controls.ButtonEx();
            this.radioButtonIP = new System.Windows.Forms.RadioButton();
            this.radioButtonHostName = new System.Windows.Forms.RadioButton();
            this.radioButtonAD = new System.Windows.Forms.RadioButton();
            this.radioButtonExternal = new System.Windows.Forms.RadioButton();
            this.labelNameKey = new System.Windows.Forms.Label();
            this.labelIPKey = new System.Windows.Forms.Label();
            this.labelNameValue = new System.Windows.Forms.Label();
            this.labelIPValue = new System.Windows.Forms.Label();
            this.labelError = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxAd.SuspendLayout();
            this.groupBoxExternal.SuspendLayout();
            this.panelIP.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(393, 360);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(87, 27);
            this.ButtonCancel.TabIndex = 4;
            this.ButtonCancel.Text = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(298, 360);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(87, 27);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDescription.Location = new System.Drawing.Point(14, 6);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(463, 33);
            this.labelDescription.TabIndex = 5;
            this.labelDescription.Text = "Please fill the Required information to add an external server";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textboxServer
            // 
            this.textboxServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textboxServer.Location = new System.Drawing.Point(133, 70);
            this.textboxServer.Name = "textboxServer";
            this.textboxServer.Size = new System.Drawing.Size(168, 23);
            this.textboxServer.TabIndex = 0;
            this.textboxServer.TextChanged += new System.EventHandler(this.textboxServer_TextChanged);
            // 
            // textBoxIP1
            // 
            this.textBoxIP1.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxIP1.Location = new System.Drawing.Point(0, 0);
            this.textBoxIP1.MaxLength = 3;
            this.textBoxIP1.Name = "textBoxIP1";
            this.textBoxIP1.Size = new System.Drawing.Size(33, 23);
            this.textBoxIP1.TabIndex = 0;
            this.textBoxIP1.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            // 
            // groupBoxAd
            // 
            this.groupBoxAd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxAd.Controls.Add(this.adConnectionWarning);
            this.groupBoxAd.Controls.Add(this.buttonSearch);
            this.groupBoxAd.Controls.Add(this.textboxAdResult);
            this.groupBoxAd.Location = new System.Drawing.Point(17, 46);
            this.groupBoxAd.Name = "groupBoxAd";
            this.groupBoxAd.Size = new System.Drawing.Size(463, 99);
            this.groupBoxAd.TabIndex = 8;
            this.groupBoxAd.TabStop = false;
            // 
            // adConnectionWarning
            // 
            this.adConnectionWarning.AutoSize = true;
            this.adConnectionWarning.ForeColor = DalsaVio._Controls.Drawing.Colors.GenericError;
            this.adConnectionWarning.Location = new System.Drawing.Point(20, 69);
            this.adConnectionWarning.Name = "adConnectionWarning";
            this.adConnectionWarning.Size = new System.Drawing.Size(103, 15);
            this.adConnectionWarning.TabIndex = 16;
            this.adConnectionWarning.Text = "no AD connection";
            // 
            // buttonSearch
            // 
            this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearch.Location = new System.Drawing.Point(356, 35);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(87, 23);
            this.buttonSearch.TabIndex = 1;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // textboxAdResult
            // 
            this.textboxAdResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textboxAdResult.Location = new System.Drawing.Point(23, 35);
            this.textboxAdResult.Name = "textboxAdResult";
            this.textboxAdResult.ReadOnly = true;
            this.textboxAdResult.Size = new System.Drawing.Size(324, 23);
            this.textboxAdResult.TabIndex = 0;
            // 
            // groupBoxExternal
            // 
            this.groupBoxExternal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxExternal.Controls.Add(this.textboxServer);
            this.groupBoxExternal.Controls.Add(this.panelIP);
            this.groupBoxExternal.Controls.Add(this.buttonRefresh);
            this.groupBoxExternal.Controls.Add(this.radioButtonIP);
            this.groupBoxExternal.Controls.Add(this.radioButtonHostName);
            this.groupBoxExternal.Location = new System.Drawing.Point(17, 152);
            this.groupBoxExternal.Name = "groupBoxExternal";
            this.groupBoxExternal.Size = new System.Drawing.Size(463, 111);
            this.groupBoxExternal.TabIndex = 9;
            this.groupBoxExternal.TabStop = false;
            // 
            // panelIP
            // 
            this.panelIP.Controls.Add(this.textBoxIP4);
            this.panelIP.Controls.Add(this.labelDot3);
            this.panelIP.Controls.Add(this.textBoxIP3);
            this.panelIP.Controls.Add(this.labelDot2);
            this.panelIP.Controls.Add(this.textBoxIP2);
            this.panelIP.Controls.Add(this.labelDot1);
            this.panelIP.Controls.Add(this.textBoxIP1);
            this.panelIP.Location = new System.Drawing.Point(133, 30);
            this.panelIP.Name = "panelIP";
            this.panelIP.Size = new System.Drawing.Size(188, 30);
            this.panelIP.TabIndex = 12;
            // 
            // textBoxIP4
            // 
            this.textBoxIP4.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxIP4.Location = new System.Drawing.Point(135, 0);
            this.textBoxIP4.MaxLength = 3;
            this.textBoxIP4.Name = "textBoxIP4";
            this.textBoxIP4.Size = new System.Drawing.Size(33, 23);
            this.textBoxIP4.TabIndex = 3;
            this.textBoxIP4.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            // 
            // labelDot3
            // 
            this.labelDot3.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelDot3.Location = new System.Drawing.Point(123, 0);
            this.labelDot3.Name = "labelDot3";
            this.labelDot3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelDot3.Size = new System.Drawing.Size(12, 30);
            this.labelDot3.TabIndex = 14;
            this.labelDot3.Text = ".";
            this.labelDot3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxIP3
            // 
            this.textBoxIP3.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxIP3.Location = new System.Drawing.Point(90, 0);
            this.textBoxIP3.MaxLength = 3;
            this.textBoxIP3.Name = "textBoxIP3";
            this.textBoxIP3.Size = new System.Drawing.Size(33, 23);
            this.textBoxIP3.TabIndex = 2;
            this.textBoxIP3.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            // 
            // labelDot2
            // 
            this.labelDot2.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelDot2.Location = new System.Drawing.Point(78, 0);
            this.labelDot2.Name = "labelDot2";
            this.labelDot2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelDot2.Size = new System.Drawing.Size(12, 30);
            this.labelDot2.TabIndex = 13;
            this.labelDot2.Text = ".";
            this.labelDot2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxIP2
            // 
            this.textBoxIP2.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxIP2.Location = new System.Drawing.Point(45, 0);
            this.textBoxIP2.MaxLength = 3;
            this.textBoxIP2.Name = "textBoxIP2";
            this.textBoxIP2.Size = new System.Drawing.Size(33, 23);
            this.textBoxIP2.TabIndex = 1;
            this.textBoxIP2.TextChanged += new System.EventHandler(this.textBoxIP_TextChanged);
            // 
            // labelDot1
            // 
            this.labelDot1.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelDot1.Location = new System.Drawing.Point(33, 0);
            this.labelDot1.Name = "labelDot1";
            this.labelDot1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelDot1.Size = new System.Drawing.Size(12, 30);
            this.labelDot1.TabIndex = 12;
            this.labelDot1.Text = ".";
            this.labelDot1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.Location = new System.Drawing.Point(356, 71);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(87, 23);
            this.buttonRefresh.TabIndex = 14;
            this.buttonRefresh.Text = "Validate";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // radioButtonIP
            // 
            this.radioButtonIP.AutoSize = true;
            this.radioButtonIP.Location = new System.Drawing.Point(23, 31);
            this.radioButtonIP.Name = "radioButtonIP";
            this.radioButtonIP.Size = new System.Drawing.Size(81, 19);
            this.radioButtonIP.TabIndex = 14;
            this.radioButtonIP.Text = "IP address:";
            this.radioButtonIP.UseVisualStyleBackColor = true;
            // 
            // radioButtonHostName
            // 
            this.radioButtonHostName.AutoSize = true;
            this.radioButtonHostName.Location = new System.Drawing.Point(23, 71);
            this.radioButtonHostName.Name = "radioButtonHostName";
            this.radioButtonHostName.Size = new System.Drawing.Size(93, 19);
            this.radioButtonHostName.TabIndex = 13;
            this.radioButtonHostName.Text = "Server name:";
            this.radioButtonHostName.UseVisualStyleBackColor = true;
            this.radioButtonHostName.CheckedChanged += new System.EventHandler(this.radioButtonHostNameIP_CheckedChanged);
            // 
            // radioButtonAD
            // 
            this.radioButtonAD.AutoSize = true;
            this.radioButtonAD.Location = new System.Drawing.Point(26, 45);
            this.radioButtonAD.Name = "radioButtonAD";
            this.radioButtonAD.Size = new System.Drawing.Size(109, 19);
            this.radioButtonAD.TabIndex = 10;
            this.radioButtonAD.Text = "Active Directory";
            this.radioButtonAD.UseVisualStyleBackColor = true;
            this.radioButtonAD.CheckedChanged += new System.EventHandler(this.radioButtonADExternal_CheckedChanged);
            // 
            // radioButtonExternal
            // 
            this.radioButtonExternal.AutoSize = true;
            this.radioButtonExternal.Location = new System.Drawing.Point(26, 152);
            this.radioButtonExternal.Name = "radioButtonExternal";
            this.radioButtonExternal.Size = new System.Drawing.Size(62, 19);
            this.radioButtonExternal.TabIndex = 11;
            this.radioButtonExternal.Text = "Servers";
            this.radioButtonExternal.UseVisualStyleBackColor = true;
            // 
            // labelNameKey
            // 
            this.labelNameKey.AutoSize = true;
            this.labelNameKey.Location = new System.Drawing.Point(5, 9);
            this.labelNameKey.Margin = new System.Windows.Forms.Padding(0);
            this.labelNameKey.Name = "labelNameKey";
            this.labelNameKey.Size = new System.Drawing.Size(75, 15);
            this.labelNameKey.TabIndex = 10;
            this.labelNameKey.Text = "Server name:";
            // 
            // labelIPKey
            // 
            this.labelIPKey.AutoSize = true;
            this.labelIPKey.Location = new System.Drawing.Point(5, 29);
            this.labelIPKey.Margin = new System.Windows.Forms.Padding(0);
            this.labelIPKey.Name = "labelIPKey";
            this.labelIPKey.Size = new System.Drawing.Size(63, 15);
            this.labelIPKey.TabIndex = 11;
            this.labelIPKey.Text = "IP address:";
            // 
            // labelNameValue
            // 
            this.labelNameValue.AutoSize = true;
            this.labelNameValue.Location = new System.Drawing.Point(107, 9);
            this.labelNameValue.Name = "labelNameValue";
            this.labelNameValue.Size = new System.Drawing.Size(38, 15);
            this.labelNameValue.TabIndex = 12;
            this.labelNameValue.Text = "label3";
            // 
            // labelIPValue
            // 
            this.labelIPValue.AutoSize = true;
            this.labelIPValue.Location = new System.Drawing.Point(107, 29);
            this.labelIPValue.Name = "labelIPValue";
            this.labelIPValue.Size = new System.Drawing.Size(38, 15);
            this.labelIPValue.TabIndex = 13;
            this.labelIPValue.Text = "label4";
            // 
            // labelError
            // 
            this.labelError.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelError.AutoEllipsis = true;
            this.labelError.ForeColor = DalsaVio._Controls.Drawing.Colors.GenericError;
            this.labelError.Location = new System.Drawing.Point(5, 49);
            this.labelError.MinimumSize = new System.Drawing.Size(0, 29);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(443, 29);
            this.labelError.TabIndex = 15;
            this.labelError.Text = "labelError";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelError);
            this.panel1.Controls.Add(this.labelIPValue);
            this.panel1.Controls.Add(this.labelNameKey);
            this.panel1.Controls.Add(this.labelNameValue);
            this.panel1.Controls.Add(this.labelIPKey);
            this.panel1.Location = new System.Drawing.Point(17, 269);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(463, 85);
            this.panel1.TabIndex = 16;
            // 
            // ExternalServerAddEditor
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(498, 399);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.radioButtonExternal);
            this.Controls.Add(this.radioButtonAD);
            this.Controls.Add(this.groupBoxExternal);
            this.Controls.Add(this.groupBoxAd);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(505, 438);
            this.Name = "ExternalServerAddEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.groupBoxAd.ResumeLayout(false);
            this.groupBoxAd.PerformLayout();
            this.groupBoxExternal.ResumeLayout(false);
            this.groupBoxExternal.PerformLayout();
            this.panelIP.ResumeLayout(false);
            this.panelIP.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
