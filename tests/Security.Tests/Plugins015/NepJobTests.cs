/*
 * Tests CancellableJob, which runs a ThreadStart through Start, Join, Stop, IsStopping and
 * OnFinished, together with the backup request of NepBackupInformation. A private nested request
 * class is built by reflection for a disk node, and its GetBackups query is checked against a
 * RecordingDatabase that records each procedure call with its parameters.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Nep;
using Security.Tests.Services012;
using Xunit;

namespace Security.Tests.Plugins015
{
	// The recovery file creator's cancellable job: one thread waits for it while another cancels it,
	// and the backup information's requests for a tree node.
	public class NepJobTests
	{
		[Fact]
		public void StopReachesAJobThatAnotherThreadIsJoining()
		{
			// Declared before the lambda so the job body can read IsStopping on its own job.
			CancellableJob job = null;
			// The job runs until asked to stop; the deadline only ends it if the stop never comes.
			var deadline = Stopwatch.StartNew();
			job = new CancellableJob(new ThreadStart(() => { while (!job.IsStopping && deadline.Elapsed < TimeSpan.FromSeconds(20)) Thread.Sleep(10); }));
			job.Start();
			var joiner = new Thread(job.Join) { IsBackground = true };
			joiner.Start();
			// The 200 ms pause lets the joiner block in Join before Stop is called.
			Thread.Sleep(200);

			var stopper = new Thread(job.Stop) { IsBackground = true };
			stopper.Start();
			// Both threads must end within 5 seconds: Stop must not wait behind the joining
			// thread, and Join must return once the job stops.
			Assert.True(stopper.Join(5000));
			Assert.True(joiner.Join(5000));
			Assert.True(job.IsStopping);
		}

		[Fact]
		public void JobThatThrowsStillRaisesFinished()
		{
			var finished = new ManualResetEvent(false);
			// The body throws at once; OnFinished must still fire within 5 seconds.
			var job = new CancellableJob(new ThreadStart(() => { throw new InvalidOperationException("no database"); }));
			job.OnFinished += () => finished.Set();
			job.Start();
			Assert.True(finished.WaitOne(5000));
		}

		[Fact]
		public void BackupsOfADiskAreAskedForThatDisk()
		{
			var database = new RecordingDatabase("sk_database_exists", "sk_nep_info");
			var exists = new DataTable();
			exists.Columns.Add("exists", typeof(bool));
			exists.Rows.Add(true);
			// The existence check returns true, so the request goes on to ask sk_nep_info for
			// backups.
			database.Tables["sk_database_exists"] = exists;
			var backups = new DataTable();
			backups.Columns.Add("id", typeof(long));
			backups.Columns.Add("name", typeof(string));
			backups.Columns.Add("seq", typeof(bool));
			backups.Columns.Add("seqnumber", typeof(int));
			backups.Columns.Add("key", typeof(byte[]));
			backups.Rows.Add(3L, "backup", false, 0, new byte[16]);
			database.Tables["sk_nep_info"] = backups;

			Type infoType = typeof(NepBackupInformation).GetNestedType("NepInfo", System.Reflection.BindingFlags.NonPublic);
			object disk = Activator.CreateInstance(infoType);
			// Id 7 is the value the backup query must pass on as sessionid.
			infoType.GetProperty("Id").SetValue(disk, (long?)7);
			infoType.GetProperty("HostName").SetValue(disk, "PC1");
			infoType.GetProperty("ElemType").SetValue(disk, Enum.ToObject(infoType.GetNestedType("ElementType"), 1));
			infoType.GetProperty("Control").SetValue(disk, new TreeView());

			IDatabaseClient previous = Core.Instance.DatabaseConnection;
			Core.Instance.DatabaseConnection = database.Client;
			try
			{
				Type requestType = typeof(NepBackupInformation).GetNestedType("ThreadRequestNepData", System.Reflection.BindingFlags.NonPublic);
				object request = Activator.CreateInstance(requestType, disk);
				requestType.GetMethod("GetBackups").Invoke(request, null);
			}
			finally
			{
				// Put back in finally because Core.Instance is shared by every test.
				Core.Instance.DatabaseConnection = previous;
			}
			var backupCall = database.Calls.Single(c => c.Item1 == "sk_nep_info");
			// The single sk_nep_info call must carry the node's Id, 7, as its sessionid parameter.
			Assert.Equal(7L, backupCall.Item2.Single(p => p.ParameterName == "sessionid").Value);
		}
	}
}
