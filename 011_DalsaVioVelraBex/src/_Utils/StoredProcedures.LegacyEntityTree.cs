using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Types.Environment;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// The rest of the older generation's entity API that 015's EnvironmentManagerCommandPanel
	/// calls (pools, policy moves, entity properties, master send bookkeeping). The environment
	/// members go through the environment procedures of Storedprocedures.cs, with their parameters.
	/// </summary>
	public static partial class StoredProcedures
	{
		/// <summary>
		/// Raised with the changed entity before its XML is written.
		/// </summary>
		public static event Action<skEntity, EventArgs> BeforeDatabaseUpdate;

		/// <summary>
		/// The entities of type T under parent (all of them for a null parent), without their data.
		/// The panel finds the Get/Create/Update/Remove procedures below by name (verb + type name).
		/// </summary>
		private static C ListEntities<C, T>(IDatabaseClient db, skEntity parent) where C : DalsaVioCollectionBase, new() where T : skEntity, new()
		{
			// Returns an empty collection on any failure. There is no catch, so a column of an
			// unexpected type throws to the caller.
			C list = new C();
			DataSet ds = new DataSet();
			// A null parent is sent as DBNull, which lists every entity of the type. The table
			// name comes from T the same way as TableOf, so skPool gives "pool".
			if (db == null || !db.ExecuteStoredProcedure(ds, "sk_" + typeof(T).Name.Substring(2).ToLowerInvariant() + "_list", new SqlParameter("@parentGuid", parent == null ? (object)DBNull.Value : parent.Guid)) || ds.Tables.Count == 0)
				return list;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				T entity = new T();
				entity.Name = dr["name"].ToString();
				entity.Guid = new Guid(dr["guid"].ToString());
				// Same casts as the policy list: version must be bigint and dbState smallint.
				entity.Version = (Int64)dr["version"];
				entity.DatabaseMD5 = dr["md5"] as byte[];
				entity.DBState = (skEntity.eDBState)((Int16)dr["dbState"]);
				entity.Owner = dr["lockOwner"] as string;
				list.Add(entity);
			}
			return list;
		}

		public static PoolCollection GetskPool(IDatabaseClient db, skEntity parent)
		{
			return ListEntities<PoolCollection, skPool>(db, parent);
		}

		public static EnvironmentCollection GetskEnvironment(IDatabaseClient db, skEntity parent)
		{
			EnvironmentCollection list = new EnvironmentCollection();
			List<SKEnvironment> environments;
			// The parent is not passed on. Environments come from GetEnvironments, and only the
			// name, guid, version and lock owner are copied; a failed read gives an empty list.
			if (GetEnvironments(db, out environments) == 0)
				foreach (SKEnvironment environment in environments)
					list.Add(new skEnvironment { Name = environment.Name, Guid = environment.Guid, Version = environment.Version, Owner = environment.LockOwner });
			return list;
		}

		public static MasterCollection GetskMaster(IDatabaseClient db, skEntity parent)
		{
			return ListEntities<MasterCollection, skMaster>(db, parent);
		}

		public static NetworkCollection GetskNetwork(IDatabaseClient db, skEntity parent)
		{
			return ListEntities<NetworkCollection, skNetwork>(db, parent);
		}

		public static SlaveCollection GetskSlave(IDatabaseClient db, skEntity parent)
		{
			return ListEntities<SlaveCollection, skSlave>(db, parent);
		}

		public static string CreateskEnvironment(IDatabaseClient db, Guid guid, Guid parentGuid)
		{
			string name;
			// Environments are created by the environment procedure. The name it assigns is
			// returned, or null on failure.
			return CreateEnvironment(db, guid, out name) == 0 ? name : null;
		}

		public static string CreateskMaster(IDatabaseClient db, Guid guid, Guid parentGuid)
		{
			// A null name leaves the naming to the procedure. The name comes back only through its
			// result row.
			return CreateWithName(db, "master", guid, parentGuid, null);
		}

		public static string CreateskNetwork(IDatabaseClient db, Guid guid, Guid parentGuid)
		{
			return CreateWithName(db, "network", guid, parentGuid, null);
		}

		public static string CreateskSlave(IDatabaseClient db, Guid guid, Guid parentGuid)
		{
			return CreateWithName(db, "slave", guid, parentGuid, null);
		}

		public static int UpdateskPool(IDatabaseClient db, skPool pool)
		{
			return UpdateskEntity(db, pool);
		}

		public static int UpdateskEnvironment(IDatabaseClient db, skEnvironment environment)
		{
			// Only the guid, name and version are passed; the other SKEnvironment members keep
			// their defaults.
			return environment == null ? -1 : UpdateEnvironment(db, new SKEnvironment { Guid = environment.Guid, Name = environment.Name, Version = environment.Version });
		}

		public static int UpdateskMaster(IDatabaseClient db, skMaster master)
		{
			return UpdateskEntity(db, master);
		}

		public static int UpdateskSlave(IDatabaseClient db, skSlave slave)
		{
			return UpdateskEntity(db, slave);
		}

		public static int RemoveskEnvironment(IDatabaseClient db, skEnvironment environment)
		{
			// Removal goes through the environment procedure, as check-in and check-out do.
			return environment == null ? -1 : RemoveEnvironment(db, environment.Guid);
		}

		public static int RemoveskMaster(IDatabaseClient db, skMaster master)
		{
			return master == null ? -1 : Execute(db, "sk_master_remove", new SqlParameter("@guid", master.Guid));
		}

		public static int RemoveskSlave(IDatabaseClient db, skSlave slave)
		{
			return slave == null ? -1 : Execute(db, "sk_slave_remove", new SqlParameter("@guid", slave.Guid));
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
				// No row gives null, the same as a failure.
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
			// Created and Sent are formatted strings, empty for NULL. Updated stays a DateTime and
			// is DateTime.MinValue for NULL.
			properties.Created = dr.IsNull("createDate") ? string.Empty : DateUtils.DateTimeUtcToLocal((DateTime)dr["createDate"]).ToString(ConsoleConfiguration.sTimeFormat);
			properties.Updated = dr.IsNull("updateDate") ? DateTime.MinValue : DateUtils.DateTimeUtcToLocal((DateTime)dr["updateDate"]);
			properties.Version = dr["version"].ToString();
			properties.Owner = dr["lockOwner"] as string ?? string.Empty;
			// Only master rows carry sendDate, and the column check keeps other entity types from
			// throwing. sendCount is read only when sendDate is present.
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
				// Convert.ToInt64 accepts any numeric type. A NULL version throws
				// InvalidCastException, which is logged and reported as -1.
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
			// No time is passed; the procedure records it.
			return master == null ? -1 : Execute(db, "sk_master_updatedatesend", new SqlParameter("@guid", master.Guid));
		}
	}
}
