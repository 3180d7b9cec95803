using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Types.License;
using Dundas.Charting.WinControl;
using Xunit;

namespace Security.Tests.Reporting
{
	// ChartManager shows a loading picture from DalsaVio._Resources (WPF, not under Mono): the reports'
	// charts are filled here as the query would fill them, and drawn by the reports' own handlers.
	public class ReportingTests
	{
		private static Chart ChartOf(DashBoardBody report, string name)
		{
			// Find searches nested controls too; [0] throws IndexOutOfRangeException if no chart
			// has that name.
			return (Chart)report.Controls.Find(name, true)[0];
		}

		private static int PixelsOf(Bitmap bitmap, Color color)
		{
			int count = 0;
			// Only exact ARGB matches count, so blended edge pixels are left out and each count is
			// a lower bound on the slice.
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
						count++;
			return count;
		}

		[Fact]
		public void SecurityReportColoursItsBlockedKindsPie()
		{
			var kinds = new DataTable();
			kinds.Columns.Add("kind");
			kinds.Columns.Add("count", typeof(int));
			kinds.Rows.Add("OVERFLOW", 30);
			// SU is six times KEYLOG (60 against 10); the check below asks for more than four to
			// allow for labels and edges.
			kinds.Rows.Add("SU", 60);
			kinds.Rows.Add("KEYLOG", 10);
			var report = new Report_Security();
			Chart chart = ChartOf(report, "chart1");
			chart.Series[0].ValueMemberX = "kind";
			chart.Series[0].ValueMembersY = "count";
			chart.DataSource = kinds;
			// The pixel thresholds depend on this fixed size.
			var dashBoard = new DashBoard(true) { Size = new Size(1041, 525) };
			dashBoard.SetBody(report);
			string file = Path.GetTempFileName();

			dashBoard.SaveDashBoardAsImage(file);

			using (var image = new Bitmap(file))
			{
				// SU must be drawn LimeGreen and KEYLOG Tomato by the report's own handler.
				int su = PixelsOf(image, Color.LimeGreen), keylog = PixelsOf(image, Color.Tomato);
				Assert.True(keylog > 500, "KEYLOG slice: " + keylog);
				Assert.True(su > 4 * keylog, "SU slice: " + su + " against " + keylog);
			}
			File.Delete(file);
		}

		[Fact]
		public void WorkstationIntegrityReportDrawsTheRowsOfItsQueriesAndHidesTheFilteredRanking()
		{
			var report = new Report_WorkStationIntegrity();
			var dashBoard = new DashBoard(true) { Size = new Size(1041, 1000) };
			dashBoard.SetBody(report);
			// the rows of rp_workstation_integrity 'totalblk' and 'topblkh', set as ChartManager.RefreshChart sets them
			var kinds = new DataTable();
			kinds.Columns.Add("kind");
			kinds.Columns.Add("nb", typeof(int));
			kinds.Rows.Add("ACCESS-REG", 75);
			kinds.Rows.Add("LOAD-DRIVER", 25);
			var hosts = new DataTable();
			hosts.Columns.Add("hostname");
			hosts.Columns.Add("nb", typeof(int));
			hosts.Rows.Add("pc7", 12);
			hosts.Rows.Add("pc9", 4);
			ChartOf(report, "chart1").DataSource = kinds;
			ChartOf(report, "chart3").DataSource = hosts;
			string file = Path.GetTempFileName();

			dashBoard.SaveDashBoardAsImage(file);

			using (var image = new Bitmap(file))
			{
				// the first two colours of the BrightPastel palette
				int registry = PixelsOf(image, Color.FromArgb(65, 140, 240)), driver = PixelsOf(image, Color.FromArgb(252, 180, 65));
				Assert.True(driver > 500, "LOAD-DRIVER slice: " + driver);
				// ACCESS-REG is three times LOAD-DRIVER (75 against 25); the check asks for more
				// than twice.
				Assert.True(registry > 2 * driver, "ACCESS-REG slice: " + registry + " against " + driver);
			}
			File.Delete(file);
			Chart hostChart = ChartOf(report, "chart3");
			Assert.Equal(new[] { "pc7", "pc9" }, hostChart.Series[0].Points.Select(p => p.AxisLabel));
			Assert.Equal(new[] { 12.0, 4.0 }, hostChart.Series[0].Points.Select(p => p.YValues[0]));

			// With a host filter set, chart2 is shown and the host ranking chart3 is hidden.
			report.HostName = "pc7";
			report.BeforeExecuteQueries();
			Assert.True(ChartOf(report, "chart2").Visible);
			Assert.False(hostChart.Visible);
		}

		[Fact]
		public void LicenceReportSplitsAgentsAgainstTheLicence()
		{
			var counts = new DataTable();
			counts.Columns.Add("date", typeof(DateTime));
			counts.Columns.Add("minutesElapsed", typeof(int));
			counts.Columns.Add("professional", typeof(int));
			counts.Columns.Add("secure", typeof(int));
			counts.Columns.Add("server", typeof(int));
			counts.Rows.Add(DateTime.UtcNow, 5, 7, 3, 4);
			var data = new DataSet();
			data.Tables.Add(counts);
			// the licence: 10 agents of which 5 secure (so 5 professional), 2 servers
			Product2 licence = LicenseManager.Instance.GlobalProduct;
			licence.ESS = 10;
			licence.USS = 5;
			licence.SSP = 2;
			try
			{
				var report = new Report_Licenses();
				typeof(Report_Licenses).GetMethod("chart2Manager_AfterQueryProcessed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(report, new object[] { data });

				Chart chart = ChartOf(report, "chart2");
				var rest = chart.Series[1].Points.ToArray();
				// professional 7 of 5: 5 + 2 over; secure 3 of 5: 3 + 2 free; server 4 of 2: 2 + 2 over
				Assert.Equal(new[] { 5.0, 3.0, 2.0 }, chart.Series[0].Points.Select(p => p.YValues[0]));
				Assert.Equal(new[] { 2.0, 2.0, 2.0 }, rest.Select(p => p.YValues[0]));
				Assert.Equal(Color.Tomato, rest[0].Color);
				// The secure remainder is the free part, labelled with its value over the licensed
				// 5; the over-licence remainders are Tomato.
				Assert.Equal("  #VAL/5", rest[1].Label);
				Assert.Equal(Color.Tomato, rest[2].Color);
			}
			finally
			{
				LicenseManager.Instance.Clear(DateTime.MinValue);
			}
		}
	}
}
