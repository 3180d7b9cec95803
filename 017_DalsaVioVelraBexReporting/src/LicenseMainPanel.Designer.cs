namespace DalsaVio.VelraBex.Reporting
{
    partial class LicenseMainPanel
    {
        private System.ComponentModel.IContainer components = null;
        private DashBoard dashBoard1;
        private DalsaVio._Controls.ToolBarEx toolBarEx1;
        private DalsaVio._Controls.StaticImageList staticImageList1;
        private DalsaVio._Controls.ToolBarExButton toolBarExButton2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants
        private void InitializeComponent()
        {
            this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButton2 = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.dashBoard1 = new DashBoard();
            this.SuspendLayout();
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButton2});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarEx1.ImageList = this.staticImageList1;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(1192, 20);
            this.toolBarEx1.TabIndex = 1;
            // 
            // toolBarExButton2
            // 
            this.toolBarExButton2.Bounds = new System.Drawing.Rectangle(54, 0, 17, 17);
            this.toolBarExButton2.ImageId = DalsaVio._Controls.StaticImageList.eImages.Export;
            this.toolBarExButton2.Parent = this.toolBarEx1;
            this.toolBarExButton2.Visible = false;
            this.toolBarExButton2.Click += new System.EventHandler(this.toolBarExButton2_Click);
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // dashBoard1
            // 
            this.dashBoard1.AutoScroll = true;
            this.dashBoard1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dashBoard1.BackColor = System.Drawing.Color.White;
            this.dashBoard1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.dashBoard1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashBoard1.Location = new System.Drawing.Point(0, 20);
            this.dashBoard1.Name = "dashBoard1";
            this.dashBoard1.Size = new System.Drawing.Size(1192, 788);
            this.dashBoard1.TabIndex = 0;
            // 
            // LicenseMainPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dashBoard1);
            this.Controls.Add(this.toolBarEx1);
            this.Name = "LicenseMainPanel";
            this.Size = new System.Drawing.Size(1192, 808);
            this.Load += new System.EventHandler(this.LicenseMainPanel_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
