using System;
using System.Data;
using System.Threading;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Nep
{
	/// <summary>
	/// Reads the hosts of the key database on a worker thread and hands each one to onHost, which
	/// returns false to stop; onFinished is called once the reading ends.
	/// </summary>
	public class NepHostExtractor : ThreadMonitorKeyDB
	{
		private const string c_hostQuery = "SELECT id, name, hostname, createdate FROM srkey.dbo.db_host ORDER BY name";

		private readonly Func<string, string, long, DateTime, bool> m_onHost;
		private readonly Action m_onFinished;
		private readonly Thread m_thread;
		private volatile bool m_stop;

		public NepHostExtractor(Func<string, string, long, DateTime, bool> onHost, Action onFinished)
		{
			m_onHost = onHost;
			m_onFinished = onFinished;
			m_thread = new Thread(ThreadProc) { IsBackground = true };
		}

		public void Start()
		{
			m_thread.Start();
		}

		public void Stop()
		{
			m_stop = true;
		}

		public void Join()
		{
			m_thread.Join();
		}

		private void ThreadProc()
		{
			try
			{
				using (DataSet ds = new DataSet())
				{
					if (HaveConnectivity() && Connection.ExecuteSelect(ds, c_hostQuery) && IsValidDataSet(ds))
					{
						foreach (DataRow row in ds.Tables[0].Rows)
						{
							if (m_stop || !m_onHost(row["name"].ToString(), row["hostname"].ToString(),
								Convert.ToInt64(row["id"]), row.IsNull("createdate") ? DateTime.MinValue : (DateTime)row["createdate"]))
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
			}
			finally
			{
				m_onFinished();
			}
		}
	}
}
