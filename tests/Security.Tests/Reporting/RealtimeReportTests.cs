using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Reporting;
using Xunit;

namespace Security.Tests.Reporting
{
	public class RealtimeReportTests
	{
		// A database client whose every call does nothing and returns the default.
		private sealed class NullDatabase : RealProxy
		{
			public NullDatabase() : base(typeof(IDatabaseClient)) { }

			public override IMessage Invoke(IMessage message)
			{
				var call = (IMethodCallMessage)message;
				Type type = ((MethodInfo)call.MethodBase).ReturnType;
				// A value-type return needs a boxed default such as 0 or false; void and reference
				// types get null.
				object result = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
				return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
			}
		}

		[Fact]
		public void ServiceReportOfAnEarlierMonthOnTodaysDayNumberIsHistorical()
		{
			DateTime today = DateTime.Today, start = today;
			// AddMonths clamps to the month's last day: from a 31st, a 30-day month gives the
			// 30th, so the loop goes back further until the day number matches.
			for (int months = 1; start.Day != today.Day || start == today; months++)
				start = today.AddMonths(-months);
			// The panel changes these static settings, so they are saved here and restored in
			// finally.
			IDatabaseClient previousConnection = ReportingConfiguration.ReportingConnection;
			int previousThread = ReportingConfiguration.ThreadId;
			string image = Path.GetTempFileName();
			try
			{
				var panel = new ReportingMainPanelV2(true);
				typeof(ReportingMainPanelV2).GetField("_client", BindingFlags.Instance | BindingFlags.NonPublic)
					.SetValue(panel, (IDatabaseClient)new NullDatabase().GetTransparentProxy());

				// The range ends tomorrow so today is inside it.
				panel.GenerateReportAsImage(ReportingMainPanelV2.eReports.Licenses, start, today.AddDays(1), -1, null, null, image);

				Assert.NotNull(panel.DashBoardControl.Body);
				// A start in an earlier month makes the report historical even though the range
				// reaches today.
				Assert.False(panel.DashBoardControl.Body.IsRealtime);
			}
			finally
			{
				ReportingConfiguration.FromWindowsService = false;
				ReportingConfiguration.ThreadId = previousThread;
				ReportingConfiguration.ReportingConnection = previousConnection;
				File.Delete(image);
			}
		}
	}
}
