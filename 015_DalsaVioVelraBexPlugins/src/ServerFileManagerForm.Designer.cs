using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Description résumée de ServerFileManagerForm.
	/// </summary>
	partial class ServerFileManagerForm 
	{
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private System.Windows.Forms.Panel panel1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.ButtonEx buttonExCancel;
		private DalsaVio._Controls.ButtonEx buttonExSend;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label labelRemoteSize;
		private System.Windows.Forms.Label labelUpdateTime;
		private System.Windows.Forms.LinkLabel labelRemotePath;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label labelLocalFile;
		private System.Windows.Forms.Timer timerPersist;
		private System.Windows.Forms.Label labelSize;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelFileToUpload;
		private System.Windows.Forms.Label labelSize2;
		private System.Windows.Forms.Label labelLocalSize;
		private DalsaVio._Controls.ButtonEx buttonExBrowse;

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne podifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DalsaVio.VelraBex.Plugins.ServerFileManagerForm));
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.buttonExBrowse = new DalsaVio._Controls.ButtonEx();
            this.labelRemoteSize = new System.Windows.Forms.Label();
            this.labelUpdateTime = new System.Windows.Forms.Label();
            this.labelSize = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelRemotePath = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelFileToUpload = new System.Windows.Forms.Label();
            this.labelLocalFile = new System.Windows.Forms.Label();
            this.labelSize2 = new System.Windows.Forms.Label();
            this.labelLocalSize = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonExCancel = new DalsaVio._Controls.ButtonEx();
            this.buttonExSend = new DalsaVio._Controls.ButtonEx();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timerPersist = new System.Windows.Forms.Timer(this.components);
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(368, 221);
            this.groupBoxContainer1.TabIndex = 0;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonExBrowse);
            this.groupBox1.Controls.Add(this.labelRemoteSize);
            this.groupBox1.Controls.Add(this.labelUpdateTime);
            this.groupBox1.Controls.Add(this.labelSize);
            this.groupBox1.Controls.Add(this.labelDate);
            this.groupBox1.Controls.Add(this.labelRemotePath);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.labelFileToUpload);
            this.groupBox1.Controls.Add(this.labelLocalFile);
            this.groupBox1.Controls.Add(this.labelSize2);
            this.groupBox1.Controls.Add(this.labelLocalSize);
            this.groupBox1.HeaderHeight = 20;
            this.groupBox1.ImageIndex = 179;
            this.groupBox1.Label = "File to upload information";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 221);
            this.groupBox1.TabIndex = 1;
            // 
            // buttonExBrowse
            // 
            this.buttonExBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExBrowse.Location = new System.Drawing.Point(342, 158);
            this.buttonExBrowse.Name = "buttonExBrowse";
            this.buttonExBrowse.Size = new System.Drawing.Size(15, 23);
            this.buttonExBrowse.TabIndex = 1;
            this.buttonExBrowse.Text = "...";
            this.buttonExBrowse.Click += new System.EventHandler(this.buttonExBrowse_Click);
            // 
            // labelRemoteSize
            // 
            this.labelRemoteSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRemoteSize.Location = new System.Drawing.Point(134, 116);
            this.labelRemoteSize.Name = "labelRemoteSize";
            this.labelRemoteSize.Size = new System.Drawing.Size(218, 20);
            this.labelRemoteSize.TabIndex = 0;
            this.labelRemoteSize.Text = "8,00 KB (8.192 bytes)";
            // 
            // labelUpdateTime
            // 
            this.labelUpdateTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUpdateTime.Location = new System.Drawing.Point(134, 88);
            this.labelUpdateTime.Name = "labelUpdateTime";
            this.labelUpdateTime.Size = new System.Drawing.Size(218, 26);
            this.labelUpdateTime.TabIndex = 0;
            this.labelUpdateTime.Text = "Today, July 26, 2007, 2:43:51 PM";
            // 
            // labelSize
            // 
            this.labelSize.Location = new System.Drawing.Point(18, 116);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(106, 20);
            this.labelSize.TabIndex = 0;
            this.labelSize.Text = "Size:";
            // 
            // labelDate
            // 
            this.labelDate.Location = new System.Drawing.Point(18, 88);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(106, 20);
            this.labelDate.TabIndex = 0;
            this.labelDate.Text = "Update Date:";
            // 
            // labelRemotePath
            // 
            this.labelRemotePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRemotePath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelRemotePath.Location = new System.Drawing.Point(82, 38);
            this.labelRemotePath.Name = "labelRemotePath";
            this.labelRemotePath.Size = new System.Drawing.Size(274, 23);
            this.labelRemotePath.TabIndex = 0;
            this.labelRemotePath.TabStop = true;
            this.labelRemotePath.Text = "[Agent Directory]\\batch\\file_up.sro";
            this.labelRemotePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelRemotePath.Click += new System.EventHandler(this.linkLabelDownload_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(24, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Location = new System.Drawing.Point(12, 68);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(345, 8);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Location = new System.Drawing.Point(19, 138);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(338, 8);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            // 
            // labelFileToUpload
            // 
            this.labelFileToUpload.Location = new System.Drawing.Point(18, 159);
            this.labelFileToUpload.Name = "labelFileToUpload";
            this.labelFileToUpload.Size = new System.Drawing.Size(106, 20);
            this.labelFileToUpload.TabIndex = 0;
            this.labelFileToUpload.Text = "File to upload:";
            this.labelFileToUpload.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelLocalFile
            // 
            this.labelLocalFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLocalFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelLocalFile.Location = new System.Drawing.Point(134, 158);
            this.labelLocalFile.Name = "labelLocalFile";
            this.labelLocalFile.Size = new System.Drawing.Size(208, 23);
            this.labelLocalFile.TabIndex = 0;
            this.labelLocalFile.Text = "MyFile.sro";
            this.labelLocalFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip1.SetToolTip(this.labelLocalFile, "c:\\Dalsavio\\console\\FileManager\\MyFile.sro");
            // 
            // labelSize2
            // 
            this.labelSize2.Location = new System.Drawing.Point(18, 188);
            this.labelSize2.Name = "labelSize2";
            this.labelSize2.Size = new System.Drawing.Size(106, 20);
            this.labelSize2.TabIndex = 0;
            this.labelSize2.Text = "Size:";
            // 
            // labelLocalSize
            // 
            this.labelLocalSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLocalSize.Location = new System.Drawing.Point(134, 188);
            this.labelLocalSize.Name = "labelLocalSize";
            this.labelLocalSize.Size = new System.Drawing.Size(218, 20);
            this.labelLocalSize.TabIndex = 0;
            this.labelLocalSize.Text = "8,00 KB (8.192 bytes)";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonExCancel);
            this.panel1.Controls.Add(this.buttonExSend);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 221);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(368, 28);
            this.panel1.TabIndex = 1;
            // 
            // buttonExCancel
            // 
            this.buttonExCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExCancel.Location = new System.Drawing.Point(282, 2);
            this.buttonExCancel.Name = "buttonExCancel";
            this.buttonExCancel.TabIndex = 1;
            this.buttonExCancel.Text = "&Cancel";
            this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
            // 
            // buttonExSend
            // 
            this.buttonExSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.buttonExSend.Location = new System.Drawing.Point(198, 2);
            this.buttonExSend.Name = "buttonExSend";
            this.buttonExSend.TabIndex = 0;
            this.buttonExSend.Text = "&Send";
            this.buttonExSend.Click += new System.EventHandler(this.buttonExSend_Click);
            // 
            // timerPersist
            // 
            this.timerPersist.Interval = 4000;
            this.timerPersist.Tick += new System.EventHandler(this.timerPersist_Tick);
            // 
            // ServerFileManagerForm
            // 
            this.AcceptButton = this.buttonExSend;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonExCancel;
            this.ClientSize = new System.Drawing.Size(368, 249);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerFileManagerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
