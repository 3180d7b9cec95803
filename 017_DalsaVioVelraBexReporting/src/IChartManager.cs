using System.Data;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace DalsaVio.VelraBex.Reporting
{
	public delegate void BodyUpdatedCallBack();
	public delegate void RefreshChartCallBack(DataSet ds);
	public delegate void UpdateTitleCallBack(string formatTitle, Title title, DataSet ds);
	public delegate void UpdateComboCallBack(DataSet ds, ComboBox comboBox);

	/// <summary>
	/// What a report body does for its dashboard: set up its charts once, switch their queries to a
	/// period, and run before the queries and after them.
	/// </summary>
	public interface IChartManager
	{
		void SetChartsParams();
		void UpdateToRealTimeReport();
		void UpdateToHisto24H();
		void UpdateToHisto1W();
		void UpdateToHisto2W();
		void UpdateToHisto1M();
		void BeforeExecuteQueries();
		void AfterAllQueriesExecuted();
		void SetTitles();
	}
}
