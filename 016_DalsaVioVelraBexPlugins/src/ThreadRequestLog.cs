using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Options pour la recupération des logs
	/// </summary>
	internal class RequestLogOption
	{
		uint _page;
		/// <summary>
		/// Defaults to 1000 rows per page, but the constructor always overwrites it.
		/// </summary>
		uint _per_page = 1000;

		public uint page
		{
			get { return _page; }
		}

		public uint per_page
		{
			get { return _per_page; }
		}

		public RequestLogOption(uint page, uint nbr)
		{
			_page = page;
			_per_page = nbr;
		}
	}

	/// <summary>
	/// Thread pour la demande des log de la liste des monitoring
	/// </summary>
	internal class ThreadRequestLog: ThreadMonitor2
	{
		/// <summary>
		/// Column names as they appear in the select below; row fields are read by these names.
		/// </summary>
		struct sColumns
		{
			public const string id = "id";
			public const string timestamp = "dtimestamp";
			public const string username = "name";
			public const string action = "action";
			public const string xtype = "xtype";
			public const string obj = "objects";
		}

		RequestLogOption m_options;
		AdminlogCollection m_adminlogs;
		Control m_parent;
		AdminLogThreadCallback m_update;
		UpdatePageCallback m_updateCombo;

		Types.Monitoring.Logs.LogFilterManager m_filterManager;
		public Types.Monitoring.Logs.LogFilterManager FilterManager
		{
			get { return m_filterManager; }
			set { m_filterManager = value; }
		}
		/// <summary>
		/// Pour mettre à jour les logs de la liste des monitoring
		/// </summary>
		/// <param name="parent">Contrôle utilisé pour appeler les callbacks</param>
		/// <param name="adminlog">Liste des logs dans la liste des monitoring</param>
		/// <param name="options">Options pour la recupération des logs</param>
		/// <param name="callback">Callback pour mettre à jour le monitoring</param>
		/// <param name="updateCombo">Callback pour mettre à jour la pagination</param>
		public ThreadRequestLog(Control parent, AdminlogCollection adminlog, RequestLogOption options, AdminLogThreadCallback callback, UpdatePageCallback updateCombo)
		{
			m_parent = parent;
			m_adminlogs = adminlog;
			m_options = options;
			m_update = callback;
			m_updateCombo = updateCombo;
		}

		/// <summary>
		/// Supprime le préfixe SK- pour le nom d'utilisateur
		/// </summary>
		/// <param name="username">le nom d'utilisateur</param>
		/// <returns>un nom d'utilisateur sans le préfixe</returns>
		private string ClearUserName(string username)
		{
			// The match ignores case, so "SK-", "sk-" and "Sk-" are all stripped; null and empty
			// names come back unchanged.
			if (string.IsNullOrEmpty(username) || !username.ToLower().StartsWith("sk-"))
			{
				return username;
			}
			// Removes exactly the first three characters, for example "sk-admin" becomes "admin".
			return username.Remove(0,3);
		}

		/// <summary>
		/// Request log to update the monitoring
		/// </summary>
		private void GetLogsList()
		{
			try
			{
				if(this.CheckDatabaseConnectivity())
				{
					using(System.Data.DataSet data = new System.Data.DataSet())
					{
						// The filter period is converted from local time to UTC and written in
						// style 120 ("yyyy-MM-dd HH:mm:ss"), newest rows first. FilterManager must
						// be set before the thread runs.
						string string_request = "SELECT id,dtimestamp, name, [action], xtype, objects FROM lvw_console WHERE (dtimestamp between "+
							"convert(datetime,'" + DateUtils.DateTimeLocalToUtc(this.FilterManager.StartPeriod.Time).ToString("yyyy-MM-dd HH:mm:ss") + "',120) and "+
							"convert(datetime,'" + DateUtils.DateTimeLocalToUtc(this.FilterManager.EndPeriod.Time).ToString("yyyy-MM-dd HH:mm:ss") + "',120)) ORDER BY dtimestamp DESC";

						if (Connection.ExecuteSelect(data, string_request))
						{
							if (IsValidDataSet(data))
							{
								System.Data.DataRowCollection rowsResult = data.Tables[0].Rows;
					
								// The collection is cleared and refilled under a lock on itself,
								// so other readers should lock the same object.
								lock(m_adminlogs)
								{
									// The list is only cleared once a valid result has come back;
									// on failure the previous logs stay in place.
									m_adminlogs.Clear();
									foreach(DataRow row in rowsResult)
									{
										AdminLog log = new AdminLog();

										// Null columns are skipped, which leaves the AdminLog
										// default for that field.
										if(!row.IsNull(sColumns.id))
										{
											log.LogId = row[sColumns.id].ToString();
										}
										
										if(!row.IsNull(sColumns.timestamp))
										{
											// The timestamp is stored exactly as read, with no
											// conversion from UTC.
											log._logdate_database = (DateTime) row[sColumns.timestamp];
										}
										if(!row.IsNull(sColumns.username))
										{
											log.UserName = ClearUserName(row[sColumns.username].ToString());
										}
										if(!row.IsNull(sColumns.action))
										{
											log.ActionType = row[sColumns.action].ToString();
										}
										if(!row.IsNull(sColumns.xtype))
										{
											log.xType = row[sColumns.xtype].ToString();
										}
										if(!row.IsNull(sColumns.obj))
										{
											log.ObjectInfo = row[sColumns.obj].ToString();
										}
										
										m_adminlogs.Add(log);
									}
								}
							}
						}
					}
				}
			}
			catch(System.Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.Both);
			}
		}

		/// <summary>
		/// Appel le request log pour mettre à jour le monitoring
		/// </summary>
		public void ThreadProc()
		{
			try
			{
				GetLogsList();
				
				// Both callbacks are posted only after the list is built, and only while the
				// parent still has a window handle.
				if(m_update != null && m_parent.IsHandleCreated)
				{
					m_parent.BeginInvoke(m_update);
				}

				if(m_updateCombo != null && m_parent.IsHandleCreated)
				{
					// Passes the total row count, not the page size, for the pagination update.
					m_parent.BeginInvoke(m_updateCombo, new object[]{m_adminlogs.Count});
				}
			}
			catch (System.Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
			}
		}
	}
}
