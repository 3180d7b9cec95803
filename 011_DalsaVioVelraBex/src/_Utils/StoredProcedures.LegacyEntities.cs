using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// The entity API of the older console generation (skEntity: agent groups as skNetwork,
	/// policies as skPolicy, templates, reports). Procedures are named sk_&lt;table&gt;_&lt;verb&gt;,
	/// the table being the entity type without its "sk" prefix; int results are 0 on success.
	/// </summary>
	public static partial class StoredProcedures
	{
		/// <summary>
		/// The table is the type name without its first two characters: skNetwork gives "network"
		/// and skPolicy gives "policy".
		/// </summary>
		private static string TableOf(skEntity entity)
		{
			return entity.GetType().Name.Substring(2).ToLowerInvariant();
		}

		/// <summary>
		/// Returns 0 when the procedure ran and -1 otherwise. A null db, a false return and a
		/// thrown exception all give -1; the exception is logged silently and not rethrown.
		/// </summary>
		private static int Execute(IDatabaseClient db, string procedure, params SqlParameter[] parameters)
		{
			try
			{
				return (db != null && db.ExecuteStoredProcedure(procedure, parameters)) ? 0 : -1;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return -1;
			}
		}

		/// <summary>
		/// Creates the row and returns the name the database gave it (made unique), or null.
		/// </summary>
		private static string CreateWithName(IDatabaseClient db, string table, Guid guid, Guid parentGuid, string name)
		{
			try
			{
				if (db == null)
					return null;

				DataSet ds = new DataSet();
				if (!db.ExecuteStoredProcedure(ds, "sk_" + table + "_create", new SqlParameter("@guid", guid), new SqlParameter("@parentGuid", parentGuid), new SqlParameter("@name", name)))
					return null;

				// Without a result row the name passed in is returned, so a null name then comes
				// back as null, as on failure.
				return (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) ? ds.Tables[0].Rows[0]["name"].ToString() : name;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return null;
			}
		}

		public static string CreateskNetworkWithName(IDatabaseClient db, Guid guid, Guid masterGuid, string name)
		{
			return CreateWithName(db, "network", guid, masterGuid, name);
		}

		public static string CreateskPolicyWithName(IDatabaseClient db, Guid guid, Guid environmentGuid, string name)
		{
			return CreateWithName(db, "policy", guid, environmentGuid, name);
		}

		public static int CheckOutskEntity(IDatabaseClient db, skEntity entity)
		{
			// Environments are not checked out through an sk_environment_checkout call; they go
			// through the environment procedures. A null entity gives -1 without any call.
			return entity == null ? -1 : entity is skEnvironment ? CheckoutEnvironment(db, entity.Guid) : Execute(db, "sk_" + TableOf(entity) + "_checkout", new SqlParameter("@guid", entity.Guid));
		}

		public static int CheckInskEntity(IDatabaseClient db, skEntity entity)
		{
			// Check-in takes the same split as check-out, so an environment is released by the
			// procedure that locked it.
			return entity == null ? -1 : entity is skEnvironment ? CheckinEnvironment(db, entity.Guid) : Execute(db, "sk_" + TableOf(entity) + "_checkin", new SqlParameter("@guid", entity.Guid));
		}

		/// <summary>
		/// Saves the entity's XML with its MD5.
		/// </summary>
		private static int UpdateskEntity(IDatabaseClient db, skEntity entity)
		{
			if (entity == null)
				return -1;

			// The event is raised before the entity is serialized, so a change a handler makes to
			// it is part of the saved XML.
			if (BeforeDatabaseUpdate != null)
				BeforeDatabaseUpdate(entity, EventArgs.Empty);
			byte[] data = XmlUtils.SaveConfigurationToByteArray(entity);
			// The MD5 is computed over the exact bytes sent as @data, so the stored hash matches
			// the stored data.
			using (MD5 md5 = new MD5CryptoServiceProvider())
			{
				return Execute(db, "sk_" + TableOf(entity) + "_update", new SqlParameter("@guid", entity.Guid), new SqlParameter("@name", entity.Name), new SqlParameter("@data", data), new SqlParameter("@md5", md5.ComputeHash(data)));
			}
		}

		public static int UpdateskNetwork(IDatabaseClient db, skNetwork network)
		{
			return UpdateskEntity(db, network);
		}

		public static int UpdateskPolicy(IDatabaseClient db, skPolicy policy)
		{
			return UpdateskEntity(db, policy);
		}

		public static int RemoveskNetwork(IDatabaseClient db, skNetwork network)
		{
			return network == null ? -1 : Execute(db, "sk_network_remove", new SqlParameter("@guid", network.Guid));
		}

		public static int RemoveskPolicy(IDatabaseClient db, skPolicy policy)
		{
			return policy == null ? -1 : Execute(db, "sk_policy_remove", new SqlParameter("@guid", policy.Guid));
		}

		public static int SetPolicyStatus(IDatabaseClient db, skPolicy policy, int status)
		{
			return policy == null ? -1 : Execute(db, "sk_policy_setstatus", new SqlParameter("@guid", policy.Guid), new SqlParameter("@status", status));
		}

		/// <summary>
		/// The rank of an agent group in its collection, as NetworkStoredProcedures.UpdateRanks
		/// writes it.
		/// </summary>
		public static bool UpdateRank(IDatabaseClient db, skAgents agentCollection, skNetwork agent, int rank)
		{
			// True only when the procedure ran. A null collection or agent gives false without
			// calling it.
			return agentCollection != null && agent != null && Execute(db, "sk_master_updateranks", new SqlParameter("@parentGuid", agentCollection.Guid), new SqlParameter("@networkGuid", agent.Guid), new SqlParameter("@rank", rank)) == 0;
		}

		/// <summary>
		/// Fills target (the entity itself when null) with the entity's saved XML, as 015's
		/// EnvironmentManagerCommandPanel loads a fresh copy into the object its tree holds.
		/// </summary>
		public static bool GetDataskEntity(IDatabaseClient db, skEntity target, skEntity entity)
		{
			try
			{
				if (db == null || entity == null)
					return false;

				DataSet ds = new DataSet();
				if (!db.ExecuteStoredProcedure(ds, "sk_" + TableOf(entity) + "_getdata", new SqlParameter("@guid", entity.Guid)))
					return false;

				// No row means the entity is gone, and it is reported as false like a failure.
				if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
					return false;

				DataRow dr = ds.Tables[0].Rows[0];
				byte[] data = dr["data"] as byte[];
				// A NULL data column counts as success and leaves the target as it was. With a
				// null target the entity itself is filled.
				return data == null || XmlUtils.LoadConfiguration(target ?? entity, data);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return false;
			}
		}

		/// <summary>
		/// The policies of the environment or pool, without their data.
		/// </summary>
		public static PolicyCollection GetskPolicy(IDatabaseClient db, skDomain environment)
		{
			PolicyCollection policies = new PolicyCollection();
			if (db == null || environment == null)
				return policies;

			DataSet ds = new DataSet();
			// Any failure gives an empty collection, the same result as an environment with no
			// policies.
			if (!db.ExecuteStoredProcedure(ds, "sk_policy_list", new SqlParameter("@environmentGuid", environment.Guid)) || ds.Tables.Count == 0)
				return policies;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				skPolicy policy = new skPolicy();
				policy.Name = dr["name"].ToString();
				policy.Guid = new Guid(dr["guid"].ToString());
				// These casts need a bigint version and a smallint dbState. Any other column type
				// throws out of this method, which has no catch.
				policy.Version = (Int64)dr["version"];
				policy.DatabaseMD5 = dr["md5"] as byte[];
				policy.DBState = (skEntity.eDBState)((Int16)dr["dbState"]);
				policy.Owner = dr["lockOwner"] as string;
				// updateDate is read as UTC and converted to local time for display.
				policy.UpdateDate = DateUtils.DateTimeUtcToLocal((DateTime)dr["updateDate"]);
				policies.Add(policy);
			}
			return policies;
		}

		#region Reports

		private static bool FillReport(IDatabaseClient db, string procName, DataSet ds, params SqlParameter[] parameters)
		{
			try
			{
				// procName comes from the caller. A null db or ds, a false return or a thrown
				// exception all give false.
				return db != null && ds != null && db.ExecuteStoredProcedure(ds, procName, parameters);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return false;
			}
		}

		public static bool GetDatasSignificantEvent(IDatabaseClient db, string procName, DataSet ds, int period, int maxEvent)
		{
			return FillReport(db, procName, ds, new SqlParameter("@period", period), new SqlParameter("@maxEvent", maxEvent));
		}

		public static bool GetComputerEvent(IDatabaseClient db, string procName, DataSet ds, int nbEvent, int nbDays, int nbComputer)
		{
			return FillReport(db, procName, ds, new SqlParameter("@nbEvent", nbEvent), new SqlParameter("@nbDays", nbDays), new SqlParameter("@nbComputer", nbComputer));
		}

		public static bool GetLastEvent(IDatabaseClient db, string procName, DataSet ds, int nbEvent)
		{
			return FillReport(db, procName, ds, new SqlParameter("@nbEvent", nbEvent));
		}

		public static bool GetAgentStatistics(IDatabaseClient db, string procName, DataSet ds, int nbLastDay)
		{
			return FillReport(db, procName, ds, new SqlParameter("@nbLastDay", nbLastDay));
		}

		#endregion

		#region Templates

		public static int GetTemplates(IDatabaseClient db, Guid environmentGuid, skExtXPTemplateContainer container)
		{
			try
			{
				DataSet ds = new DataSet();
				// A null db or container gives -1 before any call. A result with no table still
				// counts as success, with nothing added.
				if (db == null || container == null || !db.ExecuteStoredProcedure(ds, "sk_template_list", new SqlParameter("@environmentGuid", environmentGuid)))
					return -1;

				if (ds.Tables.Count > 0)
				{
					foreach (DataRow dr in ds.Tables[0].Rows)
					{
						skExtXPTemplate template = new skExtXPTemplate();
						// Here the guid column is cast directly, so it must come back as
						// uniqueidentifier. The list procedures parse it from a string instead.
						template.Guid = (Guid)dr["guid"];
						template.TemplatePack = dr["pack"].ToString();
						template.Name = dr["name"].ToString();
						// Convert.ToInt32 accepts any numeric column type for the version.
						template.Version = Convert.ToInt32(dr["version"]);
						template.Date = (DateTime)dr["date"];
						container.AddTemplate(template);
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return -1;
			}
		}

		/// <summary>
		/// Replaces the template's parameters with its rows (one per parameter type).
		/// </summary>
		public static int GetTemplateData(IDatabaseClient db, skExtXPTemplate template)
		{
			try
			{
				DataSet ds = new DataSet();
				if (db == null || template == null || !db.ExecuteStoredProcedure(ds, "sk_template_getdata", new SqlParameter("@guid", template.Guid)))
					return -1;

				// The parameters are cleared only after the procedure succeeded, so a failed call
				// keeps the old ones. An exception inside the loop leaves the list partly filled.
				template.Parameters.Clear();
				if (ds.Tables.Count > 0)
				{
					foreach (DataRow dr in ds.Tables[0].Rows)
					{
						// The type column picks the parameter class; the data bytes are then
						// handed to that parameter.
						skTemplateParameter parameter = skTemplateParameter.CreateParameter((ETemplateType)Convert.ToInt32(dr["type"]));
						parameter.ImportTemplateData(dr["data"] as byte[]);
						template.Parameters.Add(parameter);
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT);
				return -1;
			}
		}

		public static int AddTemplate(IDatabaseClient db, Guid guid, Guid environmentGuid, string pack, string name, int version, DateTime date, ETemplateType type, byte[] data)
		{
			return Execute(db, "sk_template_add", new SqlParameter("@guid", guid), new SqlParameter("@environmentGuid", environmentGuid), new SqlParameter("@pack", pack),
				new SqlParameter("@name", name), new SqlParameter("@version", version), new SqlParameter("@date", date), new SqlParameter("@type", (int)type),
				new SqlParameter("@data", SqlDbType.VarBinary) { Value = (object)data ?? DBNull.Value });
		}

		public static int RemoveTemplate(IDatabaseClient db, skExtXPTemplate template)
		{
			return template == null ? -1 : Execute(db, "sk_template_remove", new SqlParameter("@guid", template.Guid));
		}

		public static int RemovePack(IDatabaseClient db, string pack)
		{
			// Removes every template of the pack, matched by the pack string.
			return Execute(db, "sk_template_removepack", new SqlParameter("@pack", pack));
		}

		#endregion
	}
}
