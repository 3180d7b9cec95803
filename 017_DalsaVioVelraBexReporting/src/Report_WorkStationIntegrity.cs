using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace DalsaVio.VelraBex.Reporting
{
	/// <summary>
	/// The workstation integrity report: the blocked integrity events of the period by kind, and the
	/// users and hosts with the most of them, filtered by host and device
	/// (velrabex..rp_workstation_integrity, called as rp_devices is).
	/// </summary>
	public class Report_WorkStationIntegrity : DashBoardBody, IChartManager
	{
		private ChartManager chart1Manager;

		private ChartManager chart2Manager;

		private ChartManager chart3Manager;

		private IContainer components;

		private Chart chart1;

		private Splitter splitter1;

		private Chart chart2;

		private Splitter splitter2;

		private Chart chart3;

		public Report_WorkStationIntegrity()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent, which is what creates the three charts.
			DashBoardBody.SetChartsFonts(new Chart[]
			{
				this.chart1,
				this.chart2,
				this.chart3
			});
		}

		/// <summary>
		/// The procedure for one kind of rows: kind, period, host, user, top value and device.
		/// </summary>
		private static string IntegrityQuery(string kind)
		{
			// The @-names stay in the text as keywords, and the host and device ones are quoted as
			// strings. For example, "totalblk" gives: velrabex..rp_workstation_integrity
			// totalblk,@startDate,@endDate,'@hostName',@userId,@topValue,'@deviceName'.
			return string.Format("velrabex..rp_workstation_integrity {0},{1},{2},'{3}',{4},{5},'{6}'", kind, "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
		}

		public void SetChartsParams()
		{
			// rows: kind, nb (one slice per kind of blocked event)
			this.chart1Manager = new ChartManager(this, this.chart1, "__rep_total_integrity_blk__", "kind", "nb");
			this.chart1Manager.Query = IntegrityQuery("totalblk");
			this.chart1Manager.ChartDesc = "__rep_nb_integrity_blk__";
			// rows: user, nb and hostname, nb (the top value first)
			this.chart2Manager = new ChartManager(this, this.chart2, "__rep_top_integrity_blk_users__", "user", "nb");
			this.chart2Manager.Query = IntegrityQuery("topblku");
			this.chart2Manager.ChartDesc = "__rep_nb_integrity_blk__";
			this.chart3Manager = new ChartManager(this, this.chart3, "__rep_top_integrity_blk_hosts__", "hostname", "nb");
			this.chart3Manager.Query = IntegrityQuery("topblkh");
			this.chart3Manager.ChartDesc = "__rep_nb_integrity_blk__";
		}

		/// <summary>
		/// The period switches have no work in this report, so the five handlers are left empty.
		/// </summary>
		public void UpdateToRealTimeReport()
		{
		}

		public void UpdateToHisto24H()
		{
		}

		public void UpdateToHisto1W()
		{
		}

		public void UpdateToHisto2W()
		{
		}

		public void UpdateToHisto1M()
		{
		}

		public void BeforeExecuteQueries()
		{
			// A ranking is shown only while its filter is unset: no user chosen (-1), no host
			// chosen (the "@hostName" keyword).
			this.chart2.Visible = (base.UserId == -1);
			this.chart3.Visible = (base.HostName == "@hostName");
		}

		public void AfterAllQueriesExecuted()
		{
		}

		public void SetTitles()
		{
			// The second titles count the blocked events with the same filters; the rankings name
			// the top value in their first title.
			this.chart1Manager.UpdateChartTitle(this.chart1Manager.TitlesStr[1], this.chart1.Titles[1], IntegrityQuery("nbblk"), null);
			this.chart2Manager.UpdateChartTitle(this.chart2Manager.TitlesStr[1], this.chart2.Titles[1], IntegrityQuery("nbblk"), null);
			this.chart3Manager.UpdateChartTitle(this.chart3Manager.TitlesStr[1], this.chart3.Titles[1], IntegrityQuery("nbblk"), null);
			// TitlesStr[0] of the rankings holds a {0} slot for the top value, e.g. "Top {0}
			// users" with TopValue 10 gives "Top 10 users".
			this.chart2.Titles[0].Text = string.Format(this.chart2Manager.TitlesStr[0], base.TopValue.ToString());
			this.chart3.Titles[0].Text = string.Format(this.chart3Manager.TitlesStr[0], base.TopValue.ToString());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ChartArea chartArea1 = new ChartArea();
			Legend legend1 = new Legend();
			Series series1 = new Series();
			Title title1 = new Title();
			Title title2 = new Title();
			ChartArea chartArea2 = new ChartArea();
			Legend legend2 = new Legend();
			Series series2 = new Series();
			Title title3 = new Title();
			Title title4 = new Title();
			ChartArea chartArea3 = new ChartArea();
			Legend legend3 = new Legend();
			Series series3 = new Series();
			Title title5 = new Title();
			Title title6 = new Title();
			this.chart1 = new Chart();
			this.splitter1 = new Splitter();
			this.chart2 = new Chart();
			this.splitter2 = new Splitter();
			this.chart3 = new Chart();
			((ISupportInitialize)this.chart1).BeginInit();
			((ISupportInitialize)this.chart2).BeginInit();
			((ISupportInitialize)this.chart3).BeginInit();
			base.SuspendLayout();
			this.chart1.AlwaysRecreateHotregions = true;
			this.chart1.BackColor = Color.Gainsboro;
			this.chart1.BackGradientType = GradientType.TopBottom;
			this.chart1.BorderLineColor = Color.FromArgb(255, 128, 0);
			this.chart1.BorderLineStyle = ChartDashStyle.Solid;
			this.chart1.BorderSkin.FrameBackColor = Color.Transparent;
			chartArea1.AxisX.MajorTickMark.Enabled = false;
			chartArea1.AxisY.MajorTickMark.Enabled = false;
			chartArea1.BackColor = Color.Gainsboro;
			chartArea1.BackGradientEndColor = Color.Transparent;
			chartArea1.BorderColor = Color.Empty;
			chartArea1.Name = "Default";
			chartArea1.ShadowColor = Color.Transparent;
			this.chart1.ChartAreas.Add(chartArea1);
			this.chart1.Dock = DockStyle.Top;
			legend1.Alignment = StringAlignment.Center;
			legend1.AutoFitText = false;
			legend1.BackColor = Color.Transparent;
			legend1.Docking = LegendDocking.Right;
			legend1.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			legend1.Name = "Default";
			legend1.TitleFont = new Font("Trebuchet MS", 8f, FontStyle.Bold | FontStyle.Underline);
			this.chart1.Legends.Add(legend1);
			this.chart1.Location = new Point(0, 0);
			this.chart1.Name = "chart1";
			this.chart1.Palette = ChartColorPalette.BrightPastel;
			series1.BorderColor = Color.FromArgb(64, 64, 64);
			series1.ChartType = "Pie";
			series1.CustomAttributes = "PieLabelStyle=Outside, PieDrawingStyle=SoftEdge, PieLineColor=DarkGray";
			series1.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			series1.Name = "Series1";
			series1.ShadowOffset = 1;
			series1.ShowLabelAsValue = true;
			series1.ValueMemberX = "kind";
			series1.ValueMembersY = "nb";
			series1.XValueType = ChartValueTypes.String;
			series1.YValueType = ChartValueTypes.Double;
			this.chart1.Series.Add(series1);
			this.chart1.Size = new Size(872, 300);
			this.chart1.TabIndex = 0;
			this.chart1.Text = "chart1";
			title1.Color = Color.FromArgb(26, 59, 105);
			title1.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			title1.Name = "Title1";
			title2.DockInsideChartArea = false;
			title2.Name = "Title2";
			this.chart1.Titles.Add(title1);
			this.chart1.Titles.Add(title2);
			this.splitter1.Dock = DockStyle.Top;
			this.splitter1.Location = new Point(0, 300);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new Size(872, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.chart2.AlwaysRecreateHotregions = true;
			this.chart2.BackColor = Color.Gainsboro;
			this.chart2.BackGradientType = GradientType.TopBottom;
			this.chart2.BorderLineColor = Color.FromArgb(255, 128, 0);
			this.chart2.BorderLineStyle = ChartDashStyle.Solid;
			this.chart2.BorderSkin.FrameBackColor = Color.Transparent;
			chartArea2.AxisX.Interval = 1.0;
			chartArea2.AxisX.LabelsAutoFit = false;
			chartArea2.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisX.MajorTickMark.Enabled = false;
			chartArea2.AxisX.Reverse = true;
			chartArea2.AxisY.LabelStyle.Enabled = false;
			chartArea2.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisY.MajorGrid.Enabled = false;
			chartArea2.AxisY.MajorTickMark.Enabled = false;
			chartArea2.BackColor = Color.Gainsboro;
			chartArea2.BackGradientEndColor = Color.Transparent;
			chartArea2.BorderColor = Color.Empty;
			chartArea2.Name = "Default";
			chartArea2.ShadowColor = Color.Transparent;
			this.chart2.ChartAreas.Add(chartArea2);
			this.chart2.Dock = DockStyle.Top;
			legend2.BackColor = Color.Transparent;
			legend2.Enabled = false;
			legend2.Name = "Default";
			this.chart2.Legends.Add(legend2);
			this.chart2.Location = new Point(0, 303);
			this.chart2.Name = "chart2";
			this.chart2.Palette = ChartColorPalette.BrightPastel;
			series2.BorderColor = Color.FromArgb(64, 64, 64);
			series2.ChartType = "Bar";
			series2.Color = Color.FromArgb(220, 65, 140, 240);
			series2.CustomAttributes = "BarLabelStyle=Outside, DrawingStyle=LightToDark, PointWidth=0.8";
			series2.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			series2.Name = "Series1";
			series2.ShadowOffset = 1;
			series2.ShowLabelAsValue = true;
			series2.ValueMemberX = "user";
			series2.ValueMembersY = "nb";
			series2.XValueType = ChartValueTypes.String;
			series2.YValueType = ChartValueTypes.Double;
			this.chart2.Series.Add(series2);
			this.chart2.Size = new Size(872, 300);
			this.chart2.TabIndex = 2;
			this.chart2.Text = "chart2";
			title3.Color = Color.FromArgb(26, 59, 105);
			title3.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			title3.Name = "Title1";
			title4.Name = "Title2";
			this.chart2.Titles.Add(title3);
			this.chart2.Titles.Add(title4);
			this.splitter2.Dock = DockStyle.Top;
			this.splitter2.Location = new Point(0, 603);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new Size(872, 3);
			this.splitter2.TabIndex = 3;
			this.splitter2.TabStop = false;
			this.chart3.AlwaysRecreateHotregions = true;
			this.chart3.BackColor = Color.Gainsboro;
			this.chart3.BackGradientType = GradientType.TopBottom;
			this.chart3.BorderLineColor = Color.FromArgb(255, 128, 0);
			this.chart3.BorderLineStyle = ChartDashStyle.Solid;
			this.chart3.BorderSkin.FrameBackColor = Color.Transparent;
			chartArea3.AxisX.Interval = 1.0;
			chartArea3.AxisX.LabelsAutoFit = false;
			chartArea3.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisX.MajorTickMark.Enabled = false;
			chartArea3.AxisX.Reverse = true;
			chartArea3.AxisY.LabelStyle.Enabled = false;
			chartArea3.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisY.MajorGrid.Enabled = false;
			chartArea3.AxisY.MajorTickMark.Enabled = false;
			chartArea3.BackColor = Color.Gainsboro;
			chartArea3.BackGradientEndColor = Color.Transparent;
			chartArea3.BorderColor = Color.Empty;
			chartArea3.Name = "Default";
			chartArea3.ShadowColor = Color.Transparent;
			this.chart3.ChartAreas.Add(chartArea3);
			this.chart3.Dock = DockStyle.Top;
			legend3.BackColor = Color.Transparent;
			legend3.Enabled = false;
			legend3.Name = "Default";
			this.chart3.Legends.Add(legend3);
			this.chart3.Location = new Point(0, 606);
			this.chart3.Name = "chart3";
			this.chart3.Palette = ChartColorPalette.BrightPastel;
			series3.BorderColor = Color.FromArgb(64, 64, 64);
			series3.ChartType = "Bar";
			series3.Color = Color.FromArgb(220, 65, 140, 240);
			series3.CustomAttributes = "BarLabelStyle=Outside, DrawingStyle=LightToDark, PointWidth=0.8";
			series3.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			series3.Name = "Series1";
			series3.ShadowOffset = 1;
			series3.ShowLabelAsValue = true;
			series3.ValueMemberX = "hostname";
			series3.ValueMembersY = "nb";
			series3.XValueType = ChartValueTypes.String;
			series3.YValueType = ChartValueTypes.Double;
			this.chart3.Series.Add(series3);
			this.chart3.Size = new Size(872, 300);
			this.chart3.TabIndex = 4;
			this.chart3.Text = "chart3";
			title5.Color = Color.FromArgb(26, 59, 105);
			title5.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			title5.Name = "Title1";
			title6.Name = "Title2";
			this.chart3.Titles.Add(title5);
			this.chart3.Titles.Add(title6);
			base.AutoScaleDimensions = new SizeF(7f, 15f);
			base.Controls.Add(this.chart3);
			base.Controls.Add(this.splitter2);
			base.Controls.Add(this.chart2);
			base.Controls.Add(this.splitter1);
			base.Controls.Add(this.chart1);
			base.Name = "Report_WorkStationIntegrity";
			base.Padding = new Padding(0, 0, 5, 0);
			base.Size = new Size(877, 909);
			((ISupportInitialize)this.chart1).EndInit();
			((ISupportInitialize)this.chart2).EndInit();
			((ISupportInitialize)this.chart3).EndInit();
			base.ResumeLayout(false);
		}
	}
}
