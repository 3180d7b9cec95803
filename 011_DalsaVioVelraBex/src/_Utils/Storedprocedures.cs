/*
 * Wraps the database's stored procedures for user, role, permission, environment, history and
 * version administration. Each method takes an IDatabaseClient and calls its
 * ExecuteStoredProcedure with SqlParameters built from its arguments. Query methods fill a
 * DataSet, read result rows by column name or position, and map them into User, SKEnvironment,
 * Permission or key-value objects. Most mutating methods return an int code that getErrorString
 * can turn into text: 0 for success, 1 when the procedure reports failure, -1 for a null client or
 * required argument, and -2 for a caught exception. Caught exceptions are logged through
 * Logger.Instance.ShowException and turned into a failure value rather than rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.GpoIndexConfiguration;
using DalsaVio.VelraBex.Types.UserManagement;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

namespace DalsaVio.VelraBex._Utils
{
	public static partial class StoredProcedures
	{
		/// <summary>
		/// Version string this code expects the database to have; GetDBVersion reads the actual one
		/// from the database.
		/// </summary>
		private const string EXPECTED_DB_VERSION = "7.2.0.27";

		#region methods

		public static string GetVersionDBConsole()
		{
			return EXPECTED_DB_VERSION;
		}

		/// <summary>
		/// Maps the int codes returned by the mutating methods to messages. Code 0 and any unlisted
		/// code fall through to the empty string.
		/// </summary>
		public static string getErrorString(int code)
		{
			string stringCode = String.Empty;

			switch (code)
			{
				case -2:
					stringCode = "An exception occurred during SQL command !";
					break;

				case -1:
					stringCode = "Database connection not available !";
					break;

				case 1:
					stringCode = "An error occurred during SQL command !";
					break;
			}

			return stringCode;
		}

		#region users

		public static int AddUser(IDatabaseClient db, string username, string password)
		{
			try
			{
				// A null client yields -1. The username and password are passed through unchecked,
				// so any null handling is left to the procedure.
				if (null == db)
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_addUser", new SqlParameter("@username", username),
					new SqlParameter("@userpass", password)))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		public static int DropUser(IDatabaseClient db, User user)
		{
			try
			{
				// Both the client and the user are required, because the user's Name is the only
				// value sent.
				if ((null == db) || (null == user))
					return -1;

				if (db.ExecuteStoredProcedure(
                                              "sk_admin_dropUser",
				                              new SqlParameter("@username", user.Name)))
				{
					return 0;
				}

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		#endregion users

		#region group user

		public static int AddUserRole(IDatabaseClient db, string roleName)
		{
			try
			{
				if (null == db)
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_add_role", new SqlParameter("@roleName", roleName)))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		public static int DropUserRole(IDatabaseClient db, string roleName)
		{
			try
			{
				// Here the role name is checked as well, unlike AddUserRole, which passes it
				// through as is.
				if ((null == db) || (roleName == null))
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_drop_role", new SqlParameter("@roleName", roleName)))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		public static int CheckinUserRole(IDatabaseClient db, string roleName)
		{
			try
			{
				if ((null == db) || (roleName == null))
					return -1;

				// Check-in and check-out send the role under @name, not @roleName as the add and
				// drop calls do.
				if (db.ExecuteStoredProcedure("sk_admin_checkin_role",
					new SqlParameter("@name", roleName)))
				{
					return 0;
				}

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		public static int CheckoutUserRole(IDatabaseClient db, string roleName)
		{
			try
			{
				if ((null == db) || (roleName == null))
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_checkout_role",
					new SqlParameter("@name", roleName)))
				{
					return 0;
				}

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		/// <summary>
		/// Returns the role name and its lock owner as a pair. On a null argument, a failed call,
		/// an empty result or an exception, it returns the pair of two empty strings.
		/// </summary>
		public static KeyValuePair<string /* name */, string /* lockOwner */ > GetUserRole(IDatabaseClient db, string name)
		{
			KeyValuePair<string, string> result = new KeyValuePair<string, string>(string.Empty, string.Empty);

			try
			{
				if (null == db)
					return result;

				if (name == null)
					return result;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getRole", new SqlParameter("@name", name)))
						return result;

					if (dataSet.Tables.Count > 0)
					{
						// Only the first row is used; the loop breaks after it. Using as string
						// turns a DBNull column into null in the pair.
						foreach (DataRow dataRow in dataSet.Tables[0].Rows)
						{
							string roleName = dataRow["name"] as string;
							string lockOwner = dataRow["lockOwner"] as string;

							result = new KeyValuePair<string, string>(roleName, lockOwner);
							break;
						}
					}
					return result;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return result;
			}
		}

		/// <summary>
		/// Returns a Collection of (name, lockOwner) pairs for every role row. It returns null for
		/// a null client, a failed call, no result table or an exception, and an empty collection
		/// when the table has no rows.
		/// </summary>
		public static ICollection GetAllUsersRoles(IDatabaseClient db)
		{
			try
			{
				if (null == db)
					return null;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getRoles", null))
						return null;


					if (dataSet.Tables.Count <= 0)
						return null;

					Collection<KeyValuePair<string, string>> collection = new Collection<KeyValuePair<string, string>>();

					foreach (DataRow element in dataSet.Tables[0].Rows)
					{
						string roleName = element["name"] as string;
						string lockOwner = element["lockOwner"] as string;

						collection.Add(new KeyValuePair<string, string>(roleName, lockOwner));
					}

					return collection;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return null;
			}
		}

		/// <summary>
		/// 	Returns the user whose name matches <paramref name="userName"/>, ignoring case.
		/// </summary>
		public static User GetUserByName(IDatabaseClient db, string userName)
		{
			// GetUsers returns null on any failure; no user is then returned.
			UserCollection users = GetUsers(db);
			if (null == users)
				return null;
			// Compares case-insensitively over the full list, so "ADMIN" matches a user stored as
			// "admin". When no name matches, FirstOrDefault yields null.
			return users.Cast<User>().FirstOrDefault(u => string.Compare(u.Name, userName, true) == 0);
		}

		/// <summary>
		/// 	Loads the list of users from the MiddleWare DB.
		/// </summary>
		public static UserCollection GetUsers(IDatabaseClient db)
		{
			try
			{
				if (null == db)
					return null;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getUsers", null))
						return null;


					if (dataSet.Tables.Count <= 0)
						return null;

					UserCollection users = new UserCollection();

					// Columns are read by position: 0 is the name, 1 is the role name, and 2 is a
					// sysadmin flag that must be a short. Any other type throws an
					// InvalidCastException, which is caught below and makes the whole method
					// return null.
					foreach (DataRow table in dataSet.Tables[0].Rows)
					{
						User user = new User();
						user.Name = table.ItemArray[0] as string;
						SKUserRole userRole = new SKUserRole(table.ItemArray[1] as string);
						// Only the exact value 1 sets IsSA; 0 or any other short leaves it false.
						user.IsSA = ((short)table.ItemArray[2] == 1);
						user.Role = userRole;
						users.Add(user);
					}

					return users;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return null;
			}
		}

		#endregion group user

		/// <summary>
		/// Expects two result tables. The first lists permission names, added with the default
		/// permit; the second lists the names granted to the role, added with DBPermit set to
		/// Authorized. A null client, an empty group name, fewer than two tables or an exception
		/// all yield _emptyPermissions.
		/// </summary>
		public static PermissionCollection GetPermissions(IDatabaseClient db, string groupName)
		{
			try
			{
				if ((null == db) || string.IsNullOrEmpty(groupName))
					return _emptyPermissions;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getPermissions", new SqlParameter("@rolename", groupName)))
						return _emptyPermissions;

					if (dataSet.Tables.Count <= 1)
						return _emptyPermissions;

					DataTable envPermissionsTable = dataSet.Tables[0];
					DataTable envGroupPermissionsTable = dataSet.Tables[1];

					PermissionCollection permissions = new PermissionCollection();

					foreach (DataRow element in envPermissionsTable.Rows)
					{
						Permission current = new Permission();
						current.DBName = element.ItemArray[0] as string;
						permissions.Add(current);
					}

					// The same name can appear in both tables. The collection then holds two
					// entries for it, one plain and one authorized, and how those are reconciled
					// depends on PermissionCollection.
					foreach (DataRow element in envGroupPermissionsTable.Rows)
					{
						Permission current = new Permission();
						current.DBName = element.ItemArray[0] as string;
						current.DBPermit = EPermit.Authorized;
						permissions.Add(current);
					}

					return permissions;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return _emptyPermissions;
			}
		}

		/// <summary>
		/// Same two-table layout as GetPermissions, but no role is sent, and granted rows set
		/// Permit rather than DBPermit to Authorized.
		/// </summary>
		public static PermissionCollection GetPermissionsByUser(IDatabaseClient db)
		{
			try
			{
				if (null == db)
					return _emptyPermissions;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getPermissionsByUser", new SqlParameter[] {}))
						return _emptyPermissions;

					if (dataSet.Tables.Count <= 1)
						return _emptyPermissions;

					DataTable envPermissionsTable = dataSet.Tables[0];
					DataTable envGroupPermissionsTable = dataSet.Tables[1];

					PermissionCollection permissions = new PermissionCollection();

					foreach (DataRow element in envPermissionsTable.Rows)
					{
						Permission current = new Permission();
						current.DBName = element.ItemArray[0] as string;
						permissions.Add(current);
					}

					foreach (DataRow element in envGroupPermissionsTable.Rows)
					{
						Permission current = new Permission();
						current.DBName = element.ItemArray[0] as string;
						current.Permit = EPermit.Authorized;
						permissions.Add(current);
					}

					return permissions;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return _emptyPermissions;
			}
		}

		/// <summary>
		/// Sets a named user's password, following the same return codes as AddUser.
		/// </summary>
		public static int NewPassword(IDatabaseClient db, string username, string password)
		{
			try
			{
				if (null == db)
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_updatePassword",
					new SqlParameter("@username", username),
					new SqlParameter("@userpass", password)))
				{
					return 0;
				}

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		/// <summary>
		/// envs is always a new list, even on failure, so callers never get null. Only name and
		/// guid are read, at positions 0 and 1, and Version is set to -1 because these rows carry
		/// none. A null user throws on user.Name inside the try, which is caught and returns false.
		/// </summary>
		public static bool GetAvailableEnvironments(IDatabaseClient db, User user, out List<SKEnvironment> envs)
		{
			envs = new List<SKEnvironment>();

			try
			{
				if (null == db)
					return false;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getEnvFor", new SqlParameter("@username", user.Name)))
						return false;

					if (dataSet.Tables.Count <= 0)
						return false;

					foreach (DataRow element in dataSet.Tables[0].Rows)
					{
						SKEnvironment env = new SKEnvironment();
						env.Name = element.ItemArray[0] as string;
						env.Guid = (Guid)element.ItemArray[1];
						env.Version = -1;
						envs.Add(env);
					}
					return true;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return false;
			}
		}

		/// <summary>
		/// Same row mapping as GetAvailableEnvironments, but through sk_admin_getEnvFrom. A failure
		/// part way through can leave envs holding the rows added before the error.
		/// </summary>
		public static bool GetAssignedEnvironmentsForUser(IDatabaseClient db, User user, out List<SKEnvironment> envs)
		{
			envs = new List<SKEnvironment>();

			try
			{
				if (null == db)
					return false;

				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_admin_getEnvFrom", new SqlParameter("@username", user.Name)))
						return false;

					if (dataSet.Tables.Count <= 0)
						return false;

					foreach (DataRow element in dataSet.Tables[0].Rows)
					{
						SKEnvironment env = new SKEnvironment();
						env.Name = element.ItemArray[0] as string;
						env.Guid = (Guid)element.ItemArray[1];
						env.Version = -1;
						envs.Add(env);
					}
					return true;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return false;
			}
		}

		/// <summary>
		/// The environment GUID is sent as its default string form, with hyphens, rather than as a
		/// uniqueidentifier parameter.
		/// </summary>
		public static int AddEnvironmentToUser(IDatabaseClient db, User user, Guid envGuid)
		{
			try
			{
				if (null == db)
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_addEnvTo", new SqlParameter("@username", user.Name),
					new SqlParameter("@environmentGuid", envGuid.ToString())))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		/// <summary>
		/// Uses the same parameters as AddEnvironmentToUser, against sk_admin_dropEnvFrom.
		/// </summary>
		public static int RemoveEnvironmentToUser(IDatabaseClient db, User user, Guid envGuid)
		{
			try
			{
				if (null == db)
					return -1;

				if (db.ExecuteStoredProcedure("sk_admin_dropEnvFrom", new SqlParameter("@username", user.Name),
					new SqlParameter("@environmentGuid", envGuid.ToString())))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		/// <summary>
		/// The procedure reports the new environment's name through an output parameter of up to
		/// 125 characters. A null client returns 1 here rather than -1. A null, empty or whitespace
		/// name also returns 1, and in that case name keeps whatever was read.
		/// </summary>
		public static int CreateEnvironment(IDatabaseClient db, Guid envGuid, out string name)
		{
			name = null;
			try
			{
				if (null == db)
					return 1;

				SqlParameter environmentNameParam = new SqlParameter("@environmentName", SqlDbType.NVarChar, 125);
				environmentNameParam.Direction = ParameterDirection.Output;
				if (!db.ExecuteStoredProcedure("sk_environment_create",
					new SqlParameter("@environmentGuid", envGuid.ToString()),
					environmentNameParam))
					return 1;

				// The value can only be read after the call returns. A DBNull result becomes null
				// through as string and is rejected on the next check.
				name = environmentNameParam.Value as string;

				if (String.IsNullOrWhiteSpace(name))
					return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}

			return 0;
		}

		/// <summary>
		/// Loads every environment with its full metadata. The null check sits outside the try and
		/// returns 1. An exception returns -2 and leaves environments holding only the rows mapped
		/// before it.
		/// </summary>
		public static int GetEnvironments(IDatabaseClient db, out List<SKEnvironment> environments)
		{
			environments = new List<SKEnvironment>();

			if (null == db)
				return 1;

			try
			{
				using (DataSet dataSet = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(dataSet, "sk_environment_get", new SqlParameter[] {}))
						return 1;

					if (dataSet.Tables.Count == 0)
						return 1;

					foreach (DataRow dataRow in dataSet.Tables[0].Rows)
					{
						SKEnvironment environment = new SKEnvironment();
						environment.Name = dataRow["name"] as string;
						// guid, version and the two dates are cast directly, so a DBNull in any of
						// them throws and the method returns -2. version must be a bigint to unbox
						// as long.
						environment.Guid = (Guid)dataRow["guid"];
						environment.Version = (long)dataRow["version"];
						// Both timestamps go through DateUtils.DateTimeUtcToLocal before being
						// stored on the environment.
						environment.CreateDate = DateUtils.DateTimeUtcToLocal((DateTime)dataRow["createDate"]);
						environment.UpdateDate = DateUtils.DateTimeUtcToLocal((DateTime)dataRow["updateDate"]);
						// ToString turns a DBNull lockOwner into an empty string rather than null.
						environment.LockOwner = dataRow["lockOwner"].ToString();

						environments.Add(environment);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
			return 0;
		}

		public static int RemoveEnvironment(IDatabaseClient db, Guid environmentGuid)
		{

			try
			{
				// No null check is made on db, so a null client throws inside the try and returns
				// -2. The parameter name has no @ prefix.
				if (!db.ExecuteStoredProcedure("sk_environment_remove", new SqlParameter("environmentGuid", environmentGuid.ToString())))
					return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
			return 0;
		}

		public static int UpdateEnvironment(IDatabaseClient db, SKEnvironment environment)
		{
			try
			{
				if ((null == db) || (null == environment))
					return -1;

				// The guid is sent as a string, and the version is sent as is.
				SqlParameter guidParam = new SqlParameter("@Guid", environment.Guid.ToString());
				SqlParameter nameParam = new SqlParameter("@Name", environment.Name);
				SqlParameter versionParam = new SqlParameter("@Version", environment.Version);
				if (db.ExecuteStoredProcedure("sk_environment_update", guidParam, nameParam, versionParam))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				// On an exception, the environment's Data is cleared before the error is logged.
				environment.Data = null;
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		public static int CheckinEnvironment(IDatabaseClient db, Guid guid)
		{
			return LockUnlockEnvironment(db, guid, "sk_environment_checkin");
		}

		public static int CheckoutEnvironment(IDatabaseClient db, Guid guid)
		{
			return LockUnlockEnvironment(db, guid, "sk_environment_checkout");
		}

		/// <summary>
		/// Shared body of CheckinEnvironment and CheckoutEnvironment, which differ only in
		/// procname. It returns 0 when the call succeeds, 1 for a null client or a failed call, and
		/// -2 on an exception. The filled DataSet is not read.
		/// </summary>
		private static int LockUnlockEnvironment(IDatabaseClient db, Guid guid, string procname)
		{
			try
			{
				if (null == db)
					return 1;

				using (DataSet ds = new DataSet())
				{
					if (!db.ExecuteStoredProcedure(ds, procname, new SqlParameter("EnvironmentGuid", guid.ToString())))
						return 1;

					return 0;
				}
			} catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		public static bool SetEnvironmentDirectoryPriority(IDatabaseClient db, EDirectoryPriority dirPriority, Guid envGuid)
		{
			try
			{
				if (null == db)
					return false;

				// Guid.Empty is rejected before any database call.
				if (envGuid == Guid.Empty)
					return false;

				SqlParameter environmentGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());
				// The enum is sent as its underlying numeric value cast to short.
				SqlParameter directoryPriorityParam = new SqlParameter("@directoryPriority", (short)dirPriority);

				return db.ExecuteStoredProcedure("sk_environment_setDirectoryPriority", environmentGuidParam,directoryPriorityParam);
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return false;
			}
		}

		/// <summary>
		/// dirPriority is 0 on every failure path. Success requires exactly one row; zero rows or
		/// several rows both return false.
		/// </summary>
		public static bool GetEnvironmentDirectoryPriority(IDatabaseClient db, Guid envGuid, out EDirectoryPriority dirPriority)
		{
			dirPriority = 0;
			try
			{
				if (null == db)
					return false;

				if (envGuid == Guid.Empty)
					return false;

				SqlParameter environmentGuidParam = new SqlParameter("@environmentGuid", envGuid.ToString());
				DataSet ds = new DataSet();

				if (!db.ExecuteStoredProcedure(ds, "sk_environment_getDirectoryPriority", environmentGuidParam))
					return false;

				if (ds.Tables.Count == 0 || ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count != 1)
					return false;

				// Convert.ToInt16 accepts any numeric column type before the cast to the enum. A
				// DBNull value throws and is caught, returning false.
				dirPriority = (EDirectoryPriority) Convert.ToInt16(ds.Tables[0].Rows[0]["directoryPriority"]);
				return true;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return false;
			}
		}

		public static long ReservedRID(IDatabaseClient db, int nbr)
		{
			try
			{
				if (null == db)
					return 0;

				SqlParameter ridParam = new SqlParameter("@rid", SqlDbType.BigInt);
				ridParam.Direction = ParameterDirection.Output;
				if (db.ExecuteStoredProcedure("sk_policy_getrid", new SqlParameter("@nbr", nbr), ridParam))
					return (long)ridParam.Value;
				return 0;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return 0;
			}
		}

		/// <summary>
		/// 	Creates an history entry.
		/// </summary>
		/// <param name = "message">message describing event</param>
		/// <param name = "buffer">defined or new version of the element</param>
		public static bool SetHistoryInformation(IDatabaseClient connection, string action, string type, string message, byte[] buffer)
		{
			try
			{
				// The message is stored as @obj_name and the buffer as @diff. A null connection
				// throws inside the try and yields false.
				return connection.ExecuteStoredProcedure("sk_history_set",new SqlParameter("@obj_name", message),
					new SqlParameter("@action", action),
					new SqlParameter("@xtype", type),
					new SqlParameter("@diff", buffer));
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return false;
			}
		}

		/// <summary>
		/// No username is sent; the procedure receives only the old and new passwords. All three
		/// arguments are required.
		/// </summary>
		public static int UpdateMyPassword(IDatabaseClient db, string oldpass, string newpass)
		{
			try
			{
				if ((null == db)||(oldpass == null)||(newpass == null))
					return -1;

				SqlParameter oldPass = new SqlParameter("@oldpass", oldpass);
				SqlParameter newPass = new SqlParameter("@newpass", newpass);

				if (db.ExecuteStoredProcedure("sk_user_updatePassword", oldPass, newPass))
					return 0;

				return 1;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return -2;
			}
		}

		/// <summary>
		/// Unlike the other readers, this one walks every result table and collects the IP column
		/// from each row. It returns null for a null client, a failed call, no tables or an
		/// exception, and an empty list when the tables exist but have no rows.
		/// </summary>
		public static System.Collections.Generic.ICollection<string> GetServersIP(IDatabaseClient db)
		{
			try
			{
				if (null == db)
					return null;

				using (DataSet dataSet = new DataSet())
				{
					if (db.ExecuteStoredProcedure(dataSet, "sk_monitoring_getMasters", null))
					{
						if (dataSet.Tables.Count > 0)
						{
							List<string> ips = new List<string>();

							foreach (DataTable dt in dataSet.Tables)
							{
								if (dt.Rows.Count > 0)
								{
									foreach (DataRow dr in dt.Rows)
									{
										// ToString turns a DBNull IP into an empty string entry
										// rather than skipping the row.
										ips.Add(dr["IP"].ToString());
									}
								}
							}

							return ips;
						}
					}

					return null;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return null;
			}			
		}

		public static string GetDBVersion(IDatabaseClient db)
		{
			try
			{
				if (null == db)
					return null;

				SqlParameter version = new SqlParameter("@version", SqlDbType.NVarChar, 16){ Direction = ParameterDirection.Output };

				if (db.ExecuteStoredProcedure("sk_version_get", version))
					return version.Value as string;

				return null;
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				return null;
			}
		}

		/// <summary>
		/// Has no null check and no try, so any exception, including one from a null client,
		/// reaches the caller.
		/// </summary>
		public static bool PostUpdateDone(IDatabaseClient db)
		{
			return db.ExecuteStoredProcedure("sk_post_update_done");
		}

		public static bool GetVersionInformation(IDatabaseClient db, out VersionInformationPono value)
		{
			bool val = false;
			value = new VersionInformationPono();
			
			try
			{
				if (null == db)
				{
					// Only SqlException is caught below, so this ArgumentNullException reaches the
					// caller instead of producing false.
					throw new ArgumentNullException("db");
				}

				// The invariant locale keeps conversions in the DataSet independent of the
				// machine's culture settings.
				using (DataSet returnValue = new DataSet { Locale = CultureInfo.InvariantCulture })
				{
					val = db.ExecuteStoredProcedure(returnValue, "sk_get_version_information");

					// The call must succeed and return exactly one row; anything else returns
					// false with value left at its defaults.
					if (val && returnValue.Tables.Count != 0 && returnValue.Tables[0].Rows.Count == 1)
					{
						System.Data.DataRow row = returnValue.Tables[0].Rows[0];
						value.CurrentVersion = row["version"] is System.DBNull ? null : new Version(row["version"].ToString());
						value.MigrationVersion = row["migration_version"] is System.DBNull ? null : new Version(row["migration_version"].ToString());
						value.PreviousVersion = row["previous_version"] is System.DBNull ? null : new Version(row["previous_version"].ToString());
						// Convert.ToBoolean accepts bit or numeric values. A DBNull here throws
						// InvalidCastException, which is not a SqlException and therefore
						// propagates, as does a version string that Version cannot parse.
						value.PostUpdateDone = Convert.ToBoolean(row["postUpdateDone"]);
					}
					else
					{
						return false;
					}
				}
			}
			catch (SqlException e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.eWindows, false);
				val = false;
			}

			return val;
		}
	}

	#endregion methods
}
