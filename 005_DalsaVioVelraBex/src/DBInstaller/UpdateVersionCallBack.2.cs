/*
 * Applies version-specific upgrade steps and uploads embedded plugin assemblies to the velrabex2
 * database through an IDatabaseClient. Update maps a version string to a public static method of
 * this class by name and calls it through reflection. UpdatePlugins sends each entry of the static
 * plugin list to a stored procedure. The one version step here rewrites date columns of several
 * tables from local time to UTC, calling UpdateLocalToUtc per table.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.DbInstaller
{
	/// <summary>
	/// Version upgrades and embedded plugin registration run against the velrabex2 database. Every
	/// public entry point swallows its own exceptions, so a failed step never stops the wizard.
	/// </summary>
	public class UpdateVersionCallBack
	{
		static dbplugins[] pluginlist = new dbplugins[]{ new dbplugins("d6199f24-52f9-4bcc-a5d7-99df1cac0dc1", "DalsaVio.TradeShield.dll") };

		private class dbplugins
		{
			public string Name = string.Empty;
			public string ID = string.Empty;
			public dbplugins (string id, string name)
			{
				this.Name = name;
				this.ID = id;
			}
		}

		public static void UpdatePlugins (DalsaVio._Utils.IDatabaseClient client)
		{
			try {
				if (client == null)
					return;
				string query = "velrabex2..sk_plugin_add";
				foreach (dbplugins rsrc in pluginlist) {
					// Resources are looked up as the namespace prefix plus the file name; a
					// missing resource is skipped silently.
					string strResource = "DalsaVio.VelraBex.DbInstaller.plugins." + rsrc.Name;
					using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream (strResource)) {
						if (stream == null)
							continue;
						byte[] Buffer;
						Buffer = new byte[stream.Length];
						stream.Read (Buffer, 0, Buffer.Length);
						client.ExecuteStoredProcedure (query, new SqlParameter("@id", rsrc.ID), new SqlParameter ("@data", Buffer));
					}
				}
			}
			catch {
			}
		}

		public static void Update(DalsaVio._Utils.IDatabaseClient client, string version, bool isUpdate)
		{
			try {
				if (version == null || version.Length <= 0)
					return;
				string procname = string.Format("version{0}", version.Replace(".","_"));
				MethodInfo method = typeof(UpdateVersionCallBack).GetMethod(procname);
				if (method == null)
					return;
				method.Invoke(null, new object[] {client, version, isUpdate});
			} catch {
			}
		}

		static void UpdateLocalToUtc (DalsaVio._Utils.IDatabaseClient client, string database)
		{
			TimeZone tz = TimeZone.CurrentTimeZone;
			string template = "yyyy-MM-dd HH:mm:ss";
			DateTime create = DateTime.MinValue;
			DateTime update = DateTime.MinValue;
			DateTime locked = DateTime.MinValue;
			string guid = string.Empty;
			using (DataSet ds = new DataSet()) {
				// Reads each row's guid and three dates; every row is then written back with its
				// own UPDATE.
				client.ExecuteSelect (ds, "USE velrabex2\r\nSELECT guid, createDate, updateDate, lockDate FROM " + database);
				if (ds.Tables.Count > 0) {
					foreach (DataRow d in ds.Tables[0].Rows) {
						guid = d[0] as string;
						// A NULL date makes this cast throw. That ends this table and, through the
						// single try in version3_0_7_0, all tables after it.
						create = (DateTime)d[1];
						update = (DateTime)d[2];
						locked = (DateTime)d[3];

						// The machine's current time zone does the conversion. The format string
						// and CONVERT style 20 both use yyyy-mm-dd hh:mi:ss, so SQL Server reads
						// the text back as the same value. Single quotes in guid are doubled to
						// keep it inside its literal.
						string sql = string.Format("USE velrabex2\r\n" + 
						                            "UPDATE [dbo].[{0}] " +
						                            "SET [createDate] =  CONVERT (Datetime, '{2}', 20), " + 
						                            "[updateDate] =  CONVERT (Datetime, '{3}', 20), " +
						                            "[lockDate] =  CONVERT (Datetime, '{4}', 20) " + 
						                            "WHERE guid = '{1}'",
						                           database, guid.ToString().Replace("'", "''"), tz.ToUniversalTime(create).ToString(template), 
						                           tz.ToUniversalTime(update).ToString(template), tz.ToUniversalTime(locked).ToString(template));
						// The UPDATE runs through ExecuteSelect, and its reader is only disposed.
						using (System.Data.IDataReader reader = client.ExecuteSelect(sql)) {
							guid = string.Empty;
						}
					}
				}
			}
		}

		public static void version3_0_7_0 (DalsaVio._Utils.IDatabaseClient client, string version, bool isUpdate)
		{
			try
			{
				// Nothing records that rows were already converted, so running this again shifts
				// them by the offset again.
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_environment");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_policy");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_btest");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_baction");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_enforcement");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_config");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_master");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_slave");
				UpdateVersionCallBack.UpdateLocalToUtc(client, "db_network");
            }
            catch
            {
            }
		}
	}
}
