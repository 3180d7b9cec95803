using System;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Console {
    public partial class OptionsLoginForm	{
        private IContainer components;
        private DalsaVio._Controls.PropertyGridView propertyGridView1;
        private System.Windows.Forms.Panel _buttonPanel;
        private System.Windows.Forms.Panel _labelPanel;
        private DalsaVio._Controls.ButtonEx buttonExCancel;
        private DalsaVio._Controls.ButtonEx buttonExConnect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel BackgroundPanel;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private System.Windows.Forms.Panel _groupBoxPanel;
        private System.Windows.Forms.Panel _optionsPanel;
        private DalsaVio._Controls.GroupBox groupBoxMain;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        protected void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsLoginForm));
            propertyGridView1 = new PropertyGridView();
            _buttonPanel = new System.Windows.Forms.Panel();
            buttonExConnect = new DalsaVio._Controls.ButtonEx();
            buttonExCancel = new DalsaVio._Controls.ButtonEx();
            _labelPanel = new System.Windows.Forms.Panel();
            label1 = new System.Windows.Forms.Label();
            BackgroundPanel = new System.Windows.Forms.Panel();
            groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            groupBoxMain = new DalsaVio._Controls.GroupBox();
            _groupBoxPanel = new System.Windows.Forms.Panel();
            _optionsPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this._buttonPanel.SuspendLayout();
            this._labelPanel.SuspendLayout();
            this.BackgroundPanel.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this._groupBoxPanel.SuspendLayout();
            this._optionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.AutoResizeLastColumn = false;
            this.propertyGridView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyGridView1.CanBrowseItem = null;
            this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridView1.DrawHorizontalGridLines = false;
            this.propertyGridView1.Location = new System.Drawing.Point(0, 0);
            this.propertyGridView1.Module = -1L;
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Padding = new System.Windows.Forms.Padding(1);
            this.propertyGridView1.ShowClassHeader = false;
            this.propertyGridView1.Size = new System.Drawing.Size(559, 115);
            this.propertyGridView1.TabIndex = 0;
            this.propertyGridView1.TextBoxLimit = 1024;
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(buttonExConnect);
            this._buttonPanel.Controls.Add(buttonExCancel);
            this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._buttonPanel.Location = new System.Drawing.Point(0, 257);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(559, 35);
            this._buttonPanel.TabIndex = 1;
            // 
            // buttonExConnect
            // 
            this.buttonExConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExConnect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExConnect.Location = new System.Drawing.Point(377, 2);
            this.buttonExConnect.Name = "buttonExConnect";
            this.buttonExConnect.Size = new System.Drawing.Size(84, 28);
            this.buttonExConnect.TabIndex = 0;
            this.buttonExConnect.Text = "Connect";
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Location = new System.Drawing.Point(463, 2);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.Size = new System.Drawing.Size(84, 28);
            this.buttonExCancel.TabIndex = 3;
            this.buttonExCancel.Text = "Cancel";
            // 
            // _labelPanel
            // 
            this._labelPanel.Controls.Add(label1);
            this._labelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPanel.Location = new System.Drawing.Point(0, 0);
            this._labelPanel.Name = "_labelPanel";
            this._labelPanel.Size = new System.Drawing.Size(559, 142);
            this._labelPanel.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(23);
            this.label1.Size = new System.Drawing.Size(559, 142);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // BackgroundPanel
            // 
            this.BackgroundPanel.Controls.Add(groupBoxContainer1);
            this.BackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.BackgroundPanel.Name = "BackgroundPanel";
            this.BackgroundPanel.Size = new System.Drawing.Size(565, 321);
            this.BackgroundPanel.TabIndex = 1;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(groupBoxMain);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBoxMain});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(565, 321);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.TabStop = false;
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this._groupBoxPanel);
            this.groupBoxMain.Image = global::DalsaVio._Resources.Shared.generic_action_refresh;
            this.groupBoxMain.Label = "Update console information";
            this.groupBoxMain.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Padding = new System.Windows.Forms.Padding(3, 29, 3, 0);
            this.groupBoxMain.Size = new System.Drawing.Size(565, 321);
            this.groupBoxMain.TabIndex = 1;
            // 
            // _groupBoxPanel
            // 
            this._groupBoxPanel.Controls.Add(this._labelPanel);
            this._groupBoxPanel.Controls.Add(this._optionsPanel);
            this._groupBoxPanel.Controls.Add(this._buttonPanel);
            this._groupBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxPanel.Location = new System.Drawing.Point(3, 29);
            this._groupBoxPanel.Name = "_groupBoxPanel";
            this._groupBoxPanel.Size = new System.Drawing.Size(559, 292);
            this._groupBoxPanel.TabIndex = 0;
            // 
            // _optionsPanel
            // 
            this._optionsPanel.Controls.Add(propertyGridView1);
            this._optionsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._optionsPanel.Location = new System.Drawing.Point(0, 142);
            this._optionsPanel.Name = "_optionsPanel";
            this._optionsPanel.Size = new System.Drawing.Size(559, 115);
            this._optionsPanel.TabIndex = 0;
            // 
            // OptionsLoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(565, 321);
            this.Controls.Add(BackgroundPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsLoginForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.OptionsLoginForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this._buttonPanel.ResumeLayout(false);
            this._labelPanel.ResumeLayout(false);
            this.BackgroundPanel.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBoxMain.ResumeLayout(false);
            this._groupBoxPanel.ResumeLayout(false);
            this._optionsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
