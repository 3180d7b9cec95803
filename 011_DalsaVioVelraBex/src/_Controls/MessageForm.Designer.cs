using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Controls
{
    partial class MessageForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.buttonExOk = new DalsaVio._Controls.ButtonEx();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelMaskedAdditionalMessage = new System.Windows.Forms.Label();
            this.textBoxAdditionalMessage = new System.Windows.Forms.TextBox();
            this.labelAdditionalMessage = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.timerLockButtonOk = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(18, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(362, 2);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(3, 16);
            this.labelMessage.MaximumSize = new System.Drawing.Size(600, 200);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(0, 15);
            this.labelMessage.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Controls.Add(this.buttonExOk);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 75);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(362, 36);
            this.panel1.TabIndex = 7;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(26, 6);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(26, 25);
            this.toolStrip1.TabIndex = 8;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = DalsaVio._Resources.Shared.generic_notification_notification;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Copy to clipboard";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButtonCopyToClipBoard_Click);
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExOk.Location = new System.Drawing.Point(275, 7);
            this.buttonExOk.Name = "buttonExOk";
            this.buttonExOk.Size = new System.Drawing.Size(75, 23);
            this.buttonExOk.TabIndex = 6;
            this.buttonExOk.Text = "OK";
            this.buttonExOk.UseVisualStyleBackColor = true;
            this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelMaskedAdditionalMessage);
            this.panel2.Controls.Add(this.textBoxAdditionalMessage);
            this.panel2.Controls.Add(this.labelAdditionalMessage);
            this.panel2.Controls.Add(this.labelMessage);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(62, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(300, 75);
            this.panel2.TabIndex = 8;
            // 
            // labelMaskedAdditionalMessage
            // 
            this.labelMaskedAdditionalMessage.AutoSize = true;
            this.labelMaskedAdditionalMessage.Location = new System.Drawing.Point(21, 61);
            this.labelMaskedAdditionalMessage.MaximumSize = new System.Drawing.Size(782, 0);
            this.labelMaskedAdditionalMessage.Name = "labelMaskedAdditionalMessage";
            this.labelMaskedAdditionalMessage.Size = new System.Drawing.Size(0, 15);
            this.labelMaskedAdditionalMessage.TabIndex = 10;
            this.labelMaskedAdditionalMessage.Visible = false;
            // 
            // textBoxAdditionalMessage
            // 
            this.textBoxAdditionalMessage.BackColor = DalsaVio._Controls.Drawing.Colors.ScrollBar;
            this.textBoxAdditionalMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxAdditionalMessage.Location = new System.Drawing.Point(21, 38);
            this.textBoxAdditionalMessage.MaximumSize = new System.Drawing.Size(782, 400);
            this.textBoxAdditionalMessage.Multiline = true;
            this.textBoxAdditionalMessage.Name = "textBoxAdditionalMessage";
            this.textBoxAdditionalMessage.ReadOnly = true;
            this.textBoxAdditionalMessage.Size = new System.Drawing.Size(138, 36);
            this.textBoxAdditionalMessage.TabIndex = 9;
            // 
            // labelAdditionalMessage
            // 
            this.labelAdditionalMessage.AutoSize = true;
            this.labelAdditionalMessage.Location = new System.Drawing.Point(3, 38);
            this.labelAdditionalMessage.Name = "labelAdditionalMessage";
            this.labelAdditionalMessage.Size = new System.Drawing.Size(131, 15);
            this.labelAdditionalMessage.TabIndex = 7;
            this.labelAdditionalMessage.Text = "Additional information:";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pictureBox1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(62, 75);
            this.panel4.TabIndex = 7;
            // 
            // timerLockButtonOk
            // 
            this.timerLockButtonOk.Tick += new System.EventHandler(this.timerLockButtonOk_Tick);
            // 
            // MessageForm
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExOk;
            this.ClientSize = new System.Drawing.Size(362, 111);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.Form1_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private Label labelMessage;
        private Panel panel1;
        private Panel panel2;
        private ButtonEx buttonExOk;
        private Panel panel4;
        private Label labelAdditionalMessage;
        private Timer timerLockButtonOk;
        private TextBox textBoxAdditionalMessage;
        private Label labelMaskedAdditionalMessage;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
    }
}
