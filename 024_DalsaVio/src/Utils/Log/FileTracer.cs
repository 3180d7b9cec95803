using System;
using System.Diagnostics;
using System.IO;

namespace DalsaVio.Utils.Log
{
	/// <summary>
	/// Writes a trace file: one time-stamped line per report, and the duration of each timed
	/// operation (the console's synchronization trace).
	/// </summary>
	public sealed class FileTracer : IProgress<string>, IDisposable
	{
		private readonly StreamWriter _writer;

		public FileTracer(string path)
		{
			_writer = new StreamWriter(path, false) { AutoFlush = true };
		}

		public void Report(string value)
		{
			lock (_writer)
			{
				_writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, value);
			}
		}

		public void TimeOperation(string name, Action operation)
		{
			TimeOperation(name, () => { operation(); return true; });
		}

		public T TimeOperation<T>(string name, Func<T> operation)
		{
			Stopwatch watch = Stopwatch.StartNew();
			try
			{
				return operation();
			}
			finally
			{
				Report(string.Format("{0}: {1} ms", name, watch.ElapsedMilliseconds));
			}
		}

		public void Dispose()
		{
			_writer.Dispose();
		}
	}
}
