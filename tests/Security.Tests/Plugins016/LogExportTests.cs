/*
 * Both tests write a CSV file to the temp folder and compare its text. The first runs the log
 * panel's export against a RecordingDatabase that answers the export query with one recorded row,
 * then swaps the connection so that the select fails. The second writes an AdInfos list. Each test
 * restores the shared state and deletes its file in finally.
 */
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Utils;
using Security.Tests.Services012;
using Xunit;

namespace Security.Tests.Plugins016
{
	// Log export of the 016 log monitoring panel, on a recorded log database.
	public class LogExportTests
	{
		[Fact]
		public void LogExportIsWrittenAndAFailingSelectIsReported()
		{
			var request = new ThreadedRequest { TableName = "vw_SystemLog", SortColumnName = "ltimestamp" };
			// The query text comes from the request's private builder, so the recorded table is
			// keyed by exactly the text that ExportAlert sends.
			string query = (string)typeof(ThreadedRequest).GetMethod("BuildExportAlerts", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(request, null);
			var database = new RecordingDatabase(query);
			var logs = new DataTable();
			logs.Columns.Add("hostname");
			logs.Columns.Add("action");
			logs.Rows.Add("pc1", "BLOCK");
			database.Tables[query] = logs;
			// GetUninitializedObject skips the constructor and only Connection is set. The object
			// is then installed as Core's MonitoringDbManager so that the export reads from the
			// recording.
			var monitoring = (MonitoringDatabase)FormatterServices.GetUninitializedObject(typeof(MonitoringDatabase));
			monitoring.Connection = database.Client;
			var previous = Core.Instance.MonitoringDbManager;
			Core.Instance.MonitoringDbManager = monitoring;
			string file = Path.Combine(Path.GetTempPath(), "LogExportTests.csv");
			try
			{
				Assert.True(request.ExportAlert(file));
				// One row with two columns: each value is followed by a comma, and the row ends
				// with a newline.
				Assert.Equal("pc1,BLOCK,\n", File.ReadAllText(file));

				monitoring.Connection = new RecordingDatabase().Client;	// the select fails
				Assert.False(request.ExportAlert(file));
			}
			finally
			{
				// Core.Instance is shared, so the previous manager goes back even when an
				// assertion fails.
				Core.Instance.MonitoringDbManager = previous;
				File.Delete(file);
			}
		}

		[Fact]
		public void DirectoryListCsvExportIsCommaSeparated()
		{
			var list = new AdInfos();
			list.Add("PC1", new AdInfo("PC1"));
			string file = Path.Combine(Path.GetTempPath(), "LogExportTests.directory.csv");
			try
			{
				list.ExportToFile(null, file);
				// One entry gives one line: the name, a comma and space, then 0.
				Assert.Equal("PC1, 0", File.ReadAllText(file).TrimEnd());
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
