using System;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// The rest of the older generation's entity API that 015's EnvironmentManagerCommandPanel
	/// calls (pools, policy moves, entity properties, master send bookkeeping).
	/// </summary>
	public static partial class StoredProcedures
	{
		/// <summary>
		/// Raised with the changed entity before its XML is written.
		/// </summary>
		public static event Action<skEntity, EventArgs> BeforeDatabaseUpdate;

		/// <summary>
		/// The pools, without their data.
		/// </summary>
		public static PoolCollection GetskPool(IDatabaseClient db, skEntity parent)
		{
			PoolCollection pools = new PoolCollection();
			DataSet ds = new DataSet();
			if (db == null || !db.ExecuteStoredProcedure(ds, "sk_pool_list", null) || ds.Tables.Count == 0)
				return pools;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				skPool pool = new skPool();
				pool.Name = dr["name"].ToString();
				pool.Guid = new Guid(dr["guid"].ToString());
				pool.Version = (Int64)dr["version"];
				pool.DBState = (skEntity.eDBState)((Int16)dr["dbState"]);
				pool.Owner = dr["lockOwner"] as string;
				pools.Add(pool);
			}
			return pools;
		}

		/// <summary>
		/// Creates the policy row; the database names it and returns the name, or null.
		/// </summary>
		public static string CreateskPolicy(IDatabaseClient db, Guid guid, Guid environmentGuid)
		{
			return CreateWithName(db, "policy", guid, environmentGuid, null);
		}

		public static int MovePolicy(IDatabaseClient db, Guid policyGuid, Guid environmentGuid)
		{
			return Execute(db, "sk_policy_move", new SqlParameter("@guid", policyGuid), new SqlParameter("@environmentGuid", environmentGuid));
		}

		public static EntityProperties GetEntityProperties(IDatabaseClient db, skEntity entity)
		{
			try
			{
				DataSet ds = new DataSet();
				if (db == null || entity == null || !db.ExecuteStoredProcedure(ds, "sk_" + TableOf(entity) + "_getproperties", new SqlParameter("@guid", entity.Guid)))
					return null;
				return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ReadProperties(ds.Tables[0].Rows[0]) : null;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return null;
			}
		}

		/// <summary>
		/// One properties row: name, createDate, updateDate, version, lockOwner and, for a master,
		/// sendDate and sendCount.
		/// </summary>
		internal static EntityProperties ReadProperties(DataRow dr)
		{
			EntityProperties properties = new EntityProperties();
			properties.Name = dr["name"].ToString();
			properties.Created = dr.IsNull("createDate") ? string.Empty : DateUtils.DateTimeUtcToLocal((DateTime)dr["createDate"]).ToString(ConsoleConfiguration.sTimeFormat);
			properties.Updated = dr.IsNull("updateDate") ? DateTime.MinValue : DateUtils.DateTimeUtcToLocal((DateTime)dr["updateDate"]);
			properties.Version = dr["version"].ToString();
			properties.Owner = dr["lockOwner"] as string ?? string.Empty;
			if (dr.Table.Columns.Contains("sendDate"))
			{
				properties.Sent = dr.IsNull("sendDate") ? string.Empty : DateUtils.DateTimeUtcToLocal((DateTime)dr["sendDate"]).ToString(ConsoleConfiguration.sTimeFormat);
				properties.NbSent = dr["sendCount"].ToString();
			}
			return properties;
		}

		/// <summary>
		/// Reads the master's send version into master.sendversion; 0 when read.
		/// </summary>
		public static int GetMasterSendVersion(IDatabaseClient db, skMaster master)
		{
			try
			{
				DataSet ds = new DataSet();
				if (db == null || master == null || !db.ExecuteStoredProcedure(ds, "sk_master_getsendversion", new SqlParameter("@guid", master.Guid)))
					return -1;
				if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
					return -1;
				master.sendversion = Convert.ToInt64(ds.Tables[0].Rows[0]["version"]);
				return 0;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return -1;
			}
		}

		/// <summary>
		/// Records that the master's configuration was sent now.
		/// </summary>
		public static int UpdateDateSend(IDatabaseClient db, skMaster master)
		{
			return master == null ? -1 : Execute(db, "sk_master_updatedatesend", new SqlParameter("@guid", master.Guid));
		}
	}
}
