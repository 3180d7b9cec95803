namespace DalsaVio.VelraBex.Reporting
{
	/// <summary>
	/// The workstation integrity entry of the reports menu. The tree names no query for it, so it has
	/// no chart: generating it ends at once.
	/// </summary>
	public class Report_WorkStationIntegrity : DashBoardBody, IChartManager
	{
		public void SetChartsParams() { }
		public void UpdateToRealTimeReport() { }
		public void UpdateToHisto24H() { }
		public void UpdateToHisto1W() { }
		public void UpdateToHisto2W() { }
		public void UpdateToHisto1M() { }

		public void BeforeExecuteQueries()
		{
			if (this.ParentDashBoard != null)
				this.ParentDashBoard.FireDashboardUpdated();
		}

		public void AfterAllQueriesExecuted() { }
		public void SetTitles() { }
	}
}
