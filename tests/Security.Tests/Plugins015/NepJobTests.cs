using System;
using System.Diagnostics;
using System.Threading;
using DalsaVio.VelraBex.Nep;
using Xunit;

namespace Security.Tests.Plugins015
{
	// The recovery file creator's cancellable job: one thread waits for it while another cancels it.
	public class NepJobTests
	{
		[Fact]
		public void StopReachesAJobThatAnotherThreadIsJoining()
		{
			CancellableJob job = null;
			// The job runs until asked to stop; the deadline only ends it if the stop never comes.
			var deadline = Stopwatch.StartNew();
			job = new CancellableJob(new ThreadStart(() => { while (!job.IsStopping && deadline.Elapsed < TimeSpan.FromSeconds(20)) Thread.Sleep(10); }));
			job.Start();
			var joiner = new Thread(job.Join) { IsBackground = true };
			joiner.Start();
			Thread.Sleep(200);

			var stopper = new Thread(job.Stop) { IsBackground = true };
			stopper.Start();
			Assert.True(stopper.Join(5000));
			Assert.True(joiner.Join(5000));
			Assert.True(job.IsStopping);
		}
	}
}
