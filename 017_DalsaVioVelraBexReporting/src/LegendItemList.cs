/*
 * A fixed-size user control that shows a checkable, single-select list framed by a gray chart. The
 * chart holds no series and its legend is disabled; it is docked to fill the control, and the list
 * view, added to the controls first, sits in front of it. The constructor applies the shared
 * reporting fonts to that chart. Callers add items, reach the list view directly, or read the
 * total and checked item counts.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using DalsaVio._Controls;


namespace DalsaVio.VelraBex.Reporting
{
	public class LegendItemList : SkyUserControl
	{
		#region Component Designer generated code
		
		private System.ComponentModel.IContainer components;
		private Dundas.Charting.WinControl.Chart chart1;
    private System.Windows.Forms.ListView listView1;
    private System.Windows.Forms.ColumnHeader columnHeader1;
		
		public LegendItemList()
		{
			InitializeComponent();
			DashBoardBody.SetChartsFonts(new Dundas.Charting.WinControl.Chart[] { this.chart1 });

		}
		
		#region Methods
		public void AddItem(ListViewItem lvi)
		{
			listView1.Items.Add(lvi);
		}
		#endregion Methods

		#endregion
		#region Public Properties

		public ListView ListViewControl
		{
			get { return listView1; }
		}

		public int NumberOfItems
		{
			get { return listView1.Items.Count; }
		}

		public int NumberOfCheckedItems
		{
			get
			{
				int numberOfCheckedItems = 0;
				foreach (ListViewItem lvi in listView1.Items)
				{
					// Null entries are skipped, and an empty list yields 0.
					if (lvi != null && lvi.Checked)
					{
						++numberOfCheckedItems;
					}
				}
				return numberOfCheckedItems;
			}
		}

		#endregion Public Properties
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
			this.chart1 = new Dundas.Charting.WinControl.Chart();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
			this.SuspendLayout();
			// 
			// chart1
			// 
			this.chart1.AlwaysRecreateHotregions = true;
			this.chart1.BackColor = System.Drawing.Color.Gainsboro;
			this.chart1.BackHatchStyle = Dundas.Charting.WinControl.ChartHatchStyle.DarkUpwardDiagonal;
			this.chart1.BackImageAlign = Dundas.Charting.WinControl.ChartImageAlign.Left;
			this.chart1.BackImageMode = Dundas.Charting.WinControl.ChartImageWrapMode.Unscaled;
			this.chart1.BackImageTranspColor = System.Drawing.Color.Transparent;
			this.chart1.BorderLineColor = DalsaVio._Controls.Drawing.Colors.HotTrack;
			this.chart1.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
			this.chart1.BorderLineWidth = 2;
			this.chart1.BorderSkin.FrameBackColor = System.Drawing.Color.Transparent;
			this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
			legend1.AutoFitText = false;
			legend1.BackColor = System.Drawing.Color.Transparent;
			legend1.Enabled = false;
			legend1.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
			legend1.Name = "Default";
			legend1.TitleFont = new System.Drawing.Font("Trebuchet MS", 8F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
			this.chart1.Legends.Add(legend1);
			this.chart1.Location = new System.Drawing.Point(0, 6);
			this.chart1.Name = "chart1";
			this.chart1.Padding = new System.Windows.Forms.Padding(6);
			this.chart1.Palette = Dundas.Charting.WinControl.ChartColorPalette.SemiTransparent;
			this.chart1.Size = new System.Drawing.Size(240, 218);
			this.chart1.TabIndex = 1;
			this.chart1.Text = "chart1";
			// 
			// listView1
			// 
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listView1.BackColor = System.Drawing.Color.Gainsboro;
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView1.CheckBoxes = true;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.Location = new System.Drawing.Point(6, 13);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.ShowItemToolTips = true;
			this.listView1.Size = new System.Drawing.Size(227, 204);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 222;
			// 
			// LegendItemList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.chart1);
			this.Name = "LegendItemList";
			this.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this.Size = new System.Drawing.Size(240, 224);
			((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
