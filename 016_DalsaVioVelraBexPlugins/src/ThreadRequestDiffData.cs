/*
 * Fetches stored diff data for a set of admin log entries from ldb_console. It either posts the
 * first row's bytes to a UI callback through the parent control, or returns all rows mapped back
 * to their AdminLog objects. The id list is formatted once in the constructor and reused by every
 * query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// thread des demande de diff data de la liste des monitoring
	/// </summary>
	class ThreadRequestDiffData: ThreadMonitor2
	{
		private System.Text.StringBuilder _ids;
		private Control _parent;
		private GetDiffThreadCallback _displayTreeCallBack;
		private List<AdminLog> _adminLogs;
		
		public ThreadRequestDiffData(List<AdminLog> adminLogs, Control parent, GetDiffThreadCallback displayTreeCallBack)
		{
			_adminLogs = adminLogs;
			_ids = new System.Text.StringBuilder();
			// Builds the IN list: for example, LogIds 4 and 7 give (4,7), and an empty list gives
			// ().
			_ids.Append("(");
			for(int i = 0; i < adminLogs.Count; i++)
			{
				_ids.Append(adminLogs[i].LogId);
				if(i != adminLogs.Count - 1)
				{
					_ids.Append(",");
				}
			}
			_ids.Append(")");
			_parent = parent;
			_displayTreeCallBack = displayTreeCallBack;
		}
		
		/// <summary>
		/// Returns null when the connectivity check, the select or the dataset check fails, or when
		/// an exception is logged.
		/// </summary>
		private DataRowCollection GetDiffData()
		{
			try
			{
				if(CheckDatabaseConnectivity())
				{
					using(DataSet data = new DataSet())
					{
						string string_request = "Select id,diff_data from ldb_console where id in " + _ids.ToString();
						if (Connection.ExecuteSelect(data, string_request))
						{
							if (IsValidDataSet(data))
							{
								return data.Tables[0].Rows;
							}
						}
					}
				}
			}
			catch(System.Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.Both);
			}
			return null;
		}
		
		public void ThreadProcDisplayTree()
		{
			try
			{
				// Only the diff_data column of the first row is used. A null or empty result
				// throws here and is logged, so the callback is not posted.
				byte[] data = GetDiffData()[0][1] as byte[];
				if (_displayTreeCallBack != null && _parent.IsHandleCreated)
				{
					// BeginInvoke queues the callback on the parent's UI thread without waiting;
					// it is posted only once the parent's handle exists.
					_parent.BeginInvoke(_displayTreeCallBack, new object[] { data });
				}
			}
			catch (System.Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.Both);
			}
		}
		
		public Dictionary<AdminLog, byte[]> ThreadProcGetAllDiffData()
		{
			try
			{
				Dictionary<AdminLog, byte[]> result = new Dictionary<AdminLog, byte[]>();
				foreach(DataRow row in GetDiffData())
				{
					// Rows are matched to logs by comparing the id column's text with LogId. Rows
					// with no matching log are skipped, and a second row for the same log makes
					// Add throw, in which case null is returned.
					AdminLog log = _adminLogs.Find((al) => { return al.LogId == row[0].ToString() ;});
					if(log != null)
					{
						result.Add(log, row[1] as byte[]);
					}
				}
				return result;
			}
			catch (System.Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.Both);
			}
			return null;
		}
	}
}
