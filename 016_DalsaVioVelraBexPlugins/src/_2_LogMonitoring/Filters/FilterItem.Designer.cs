using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using static DalsaVio._Controls.Drawing;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters
{
    public partial class FilterItem : DalsaVio._Controls.SkyUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label _lbInfo;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.Panel panel1;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._lbInfo = new System.Windows.Forms.Label();
            this._btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.panel1.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lbInfo
            // 
            this._lbInfo.AutoSize = true;
            this._lbInfo.Location = new System.Drawing.Point(0, 3);
            this._lbInfo.Margin = new System.Windows.Forms.Padding(5, 3, 25, 0);
            this._lbInfo.Name = "_lbInfo";
            this._lbInfo.Size = new System.Drawing.Size(37, 15);
            this._lbInfo.TabIndex = 5;
            this._lbInfo.Text = "Some";
            this._lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lbInfo.UseMnemonic = false;
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.BackColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
            this._btnClose.FlatAppearance.BorderSize = 0;
            this._btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnClose.Font = new System.Drawing.Font("Segoe UI Symbol", 9F);
            this._btnClose.Location = new System.Drawing.Point(46, 0);
            this._btnClose.Margin = new System.Windows.Forms.Padding(0);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this._btnClose.Size = new System.Drawing.Size(22, 22);
            this._btnClose.TabIndex = 6;
            this._btnClose.Text = "X";
            this._btnClose.UseVisualStyleBackColor = false;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.BackColor = DalsaVio._Controls.Drawing.Colors.ControlLight;
            this.panel1.Controls.Add(this._lbInfo);
            this.panel1.Controls.Add(this._btnClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(68, 21);
            this.panel1.TabIndex = 7;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.AutoSize = true;
            this.skControlBorder1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.skControlBorder1.Controls.Add(this.panel1);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 2);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(70, 23);
            this.skControlBorder1.TabIndex = 7;
            // 
            // FilterItem
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.skControlBorder1);
            this.MaximumSize = new System.Drawing.Size(0, 25);
            this.MinimumSize = new System.Drawing.Size(0, 25);
            this.Name = "FilterItem";
            this.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.Size = new System.Drawing.Size(70, 25);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.skControlBorder1.ResumeLayout(false);
            this.skControlBorder1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
