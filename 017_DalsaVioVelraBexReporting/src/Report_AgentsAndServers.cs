using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace DalsaVio.VelraBex.Reporting
{
	/// <summary>
	/// Agents per state (connected, disconnected, old or no configuration, error), from the agent
	/// statistics procedure the console dashboard reads, over the last 7 days.
	/// </summary>
	public class Report_AgentsAndServers : DashBoardBody, IChartManager
	{
		private Chart chart1;
		private ChartManager chart1Manager = null;

		public Report_AgentsAndServers()
		{
			this.chart1 = new Chart();
			this.chart1.Name = "chart1";
			this.chart1.Dock = DockStyle.Top;
			this.chart1.Height = 300;
			this.chart1.ChartAreas.Add(new ChartArea { Name = "Default" });
			this.chart1.Legends.Add(new Legend { Name = "Default" });
			this.chart1.Series.Add(new Series { Name = "Default", ChartArea = "Default", Type = SeriesChartType.Pie, ShowLabelAsValue = true });
			this.chart1.Titles.Add(new Title());
			this.Controls.Add(this.chart1);
			SetChartsFonts(new Chart[] { this.chart1 });
		}

		public void SetChartsParams()
		{
			this.chart1Manager = new ChartManager(this, this.chart1, "servers/agents", "name", "cpt");
			// the procedure returns the state names (CONNECTED...): they are message keys
			this.chart1Manager.TranslateXValues = true;
			this.chart1Manager.Query = "urd..rp_agent_statistics 7";
		}

		public void UpdateToRealTimeReport() { }
		public void UpdateToHisto24H() { }
		public void UpdateToHisto1W() { }
		public void UpdateToHisto2W() { }
		public void UpdateToHisto1M() { }
		public void BeforeExecuteQueries() { }
		public void AfterAllQueriesExecuted() { }
		public void SetTitles() { }
	}
}
