using System;
using System.Windows.Forms;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.Migration
{
    partial class GpoConverterDialog
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ButtonEx btnCancel;
        private Panel panel_conversion;
        private Label lbVersionReport;
        private Panel panel_details;
        private TextBoxLayout txtConversionReport;
        private Panel panel_buttons;
        private ButtonEx btnImport;
        private ButtonEx button_Details;
        private Label label_result;
        private System.Windows.Forms.GroupBox groupBox_Result;
        private System.Windows.Forms.GroupBox groupBox_Information;
        private PictureBox pictureBox_Result;

        /// <summary>
        /// Libérer les ressources utilisées.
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.btnCancel = new DalsaVio._Controls.ButtonEx();
            this.panel_conversion = new System.Windows.Forms.Panel();
            this.groupBox_Result = new System.Windows.Forms.GroupBox();
            this.pictureBox_Result = new System.Windows.Forms.PictureBox();
            this.label_result = new System.Windows.Forms.Label();
            this.button_Details = new DalsaVio._Controls.ButtonEx();
            this.groupBox_Information = new System.Windows.Forms.GroupBox();
            this.lbVersionReport = new System.Windows.Forms.Label();
            this.panel_details = new System.Windows.Forms.Panel();
            this.txtConversionReport = new DalsaVio._Controls.TextBoxLayout();
            this.panel_buttons = new System.Windows.Forms.Panel();
            this.btnImport = new DalsaVio._Controls.ButtonEx();
            this.panel_conversion.SuspendLayout();
            this.groupBox_Result.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Result)).BeginInit();
            this.groupBox_Information.SuspendLayout();
            this.panel_details.SuspendLayout();
            this.panel_buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(482, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "##Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel_conversion
            // 
            this.panel_conversion.Controls.Add(this.groupBox_Result);
            this.panel_conversion.Controls.Add(this.groupBox_Information);
            this.panel_conversion.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_conversion.Location = new System.Drawing.Point(0, 0);
            this.panel_conversion.Name = "panel_conversion";
            this.panel_conversion.Size = new System.Drawing.Size(584, 140);
            this.panel_conversion.TabIndex = 2;
            // 
            // groupBox_Result
            // 
            this.groupBox_Result.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.groupBox_Result.Controls.Add(this.pictureBox_Result);
            this.groupBox_Result.Controls.Add(this.label_result);
            this.groupBox_Result.Controls.Add(this.button_Details);
            this.groupBox_Result.Location = new System.Drawing.Point(12, 77);
            this.groupBox_Result.Name = "groupBox_Result";
            this.groupBox_Result.Size = new System.Drawing.Size(560, 50);
            this.groupBox_Result.TabIndex = 5;
            this.groupBox_Result.TabStop = false;
            this.groupBox_Result.Text = "##Conversion Result";
            // 
            // pictureBox_Result
            // 
            this.pictureBox_Result.Image = global::DalsaVio._Resources.Shared.policy_script_test;
            this.pictureBox_Result.Location = new System.Drawing.Point(9, 19);
            this.pictureBox_Result.Name = "pictureBox_Result";
            this.pictureBox_Result.Size = new System.Drawing.Size(17, 17);
            this.pictureBox_Result.TabIndex = 4;
            this.pictureBox_Result.TabStop = false;
            // 
            // label_result
            // 
            this.label_result.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label_result.Location = new System.Drawing.Point(30, 21);
            this.label_result.Name = "label_result";
            this.label_result.Size = new System.Drawing.Size(424, 18);
            this.label_result.TabIndex = 3;
            this.label_result.Text = "##conversionresult";
            // 
            // button_Details
            // 
            this.button_Details.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button_Details.Enabled = false;
            this.button_Details.Location = new System.Drawing.Point(460, 16);
            this.button_Details.Name = "button_Details";
            this.button_Details.Size = new System.Drawing.Size(90, 23);
            this.button_Details.TabIndex = 2;
            this.button_Details.Text = "##Show details";
            this.button_Details.UseVisualStyleBackColor = true;
            this.button_Details.Click += new System.EventHandler(this.button_Details_Click);
            // 
            // groupBox_Information
            // 
            this.groupBox_Information.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.groupBox_Information.Controls.Add(this.lbVersionReport);
            this.groupBox_Information.Location = new System.Drawing.Point(12, 12);
            this.groupBox_Information.Name = "groupBox_Information";
            this.groupBox_Information.Size = new System.Drawing.Size(560, 59);
            this.groupBox_Information.TabIndex = 4;
            this.groupBox_Information.TabStop = false;
            this.groupBox_Information.Text = "##Conversion Information";
            // 
            // lbVersionReport
            // 
            this.lbVersionReport.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbVersionReport.Location = new System.Drawing.Point(6, 19);
            this.lbVersionReport.Name = "lbVersionReport";
            this.lbVersionReport.Size = new System.Drawing.Size(548, 31);
            this.lbVersionReport.TabIndex = 1;
            this.lbVersionReport.Text = "##conversion";
            // 
            // panel_details
            // 
            this.panel_details.Controls.Add(this.txtConversionReport);
            this.panel_details.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_details.Location = new System.Drawing.Point(0, 140);
            this.panel_details.Name = "panel_details";
            this.panel_details.Padding = new System.Windows.Forms.Padding(5);
            this.panel_details.Size = new System.Drawing.Size(584, 217);
            this.panel_details.TabIndex = 3;
            // 
            // txtConversionReport
            // 
            this.txtConversionReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.txtConversionReport.Location = new System.Drawing.Point(5, 5);
            this.txtConversionReport.Multiline = true;
            this.txtConversionReport.Name = "txtConversionReport";
            this.txtConversionReport.ReadOnly = true;
            this.txtConversionReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtConversionReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConversionReport.Size = new System.Drawing.Size(574, 207);
            this.txtConversionReport.TabIndex = 0;
            // 
            // panel_buttons
            // 
            this.panel_buttons.Controls.Add(this.btnImport);
            this.panel_buttons.Controls.Add(this.btnCancel);
            this.panel_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_buttons.Location = new System.Drawing.Point(0, 357);
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Size = new System.Drawing.Size(584, 44);
            this.panel_buttons.TabIndex = 4;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(386, 9);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(90, 23);
            this.btnImport.TabIndex = 0;
            this.btnImport.Text = "##Import";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // GpoConverterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 401);
            this.Controls.Add(this.panel_details);
            this.Controls.Add(this.panel_buttons);
            this.Controls.Add(this.panel_conversion);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GpoConverterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.GpoConverterDialog_Load);
            this.panel_conversion.ResumeLayout(false);
            this.groupBox_Result.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Result)).EndInit();
            this.groupBox_Information.ResumeLayout(false);
            this.panel_details.ResumeLayout(false);
            this.panel_details.PerformLayout();
            this.panel_buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
