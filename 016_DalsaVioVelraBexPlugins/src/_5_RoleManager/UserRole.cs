using System;
using System.Collections.Generic;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.UserManagement;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

namespace DalsaVio.VelraBex.Services
{
	/// <summary>
	/// Console user roles in the database (role lock, permissions, history), for the role and
	/// user managers.
	/// </summary>
	public static class UserRole
	{
		private static string _LastErrorMessage = null;
		private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Error;

		public static string LastErrorMessage
		{
			get { return _LastErrorMessage; }
		}

		public static eMessageSeverity LastErrorSeverity
		{
			get { return _LastErrorSeverity; }
		}

		private static IDatabaseClient Database
		{
			get { return Core.Instance.DatabaseConnection; }
		}

		private static bool Failed(int code)
		{
			if (code == 0)
				return false;
			_LastErrorMessage = StoredProcedures.getErrorString(code);
			_LastErrorSeverity = eMessageSeverity.Error;
			return true;
		}

		/// <summary>
		/// The lock owner gives the state: none = checked in, the current login = checked out,
		/// anyone else = locked.
		/// </summary>
		private static void SetLockOwner(SKUserRole role, string lockOwner)
		{
			role.LockOwner = lockOwner;
			role.DBState = string.IsNullOrEmpty(lockOwner) ? EDBState.None
				: (string.Equals(lockOwner, Core.Instance.CurrentSqlLogin, StringComparison.OrdinalIgnoreCase) ? EDBState.CheckedOut : EDBState.Locked);
		}

		public static ICollection<SKUserRole> GetRolesFromBdd(bool withPermissions)
		{
			List<SKUserRole> roles = new List<SKUserRole>();
			System.Collections.ICollection rows = StoredProcedures.GetAllUsersRoles(Database);
			if (rows == null)
				return roles;
			foreach (KeyValuePair<string, string> row in rows)
			{
				SKUserRole role = new SKUserRole(row.Key);
				SetLockOwner(role, row.Value);
				if (withPermissions)
					FillPermissions(role);
				roles.Add(role);
			}
			return roles;
		}

		public static void FillPermissions(SKUserRole role)
		{
			PermissionCollection permissions = StoredProcedures.GetPermissions(Database, role.Name);
			if (permissions != null)
				role.FillPermissions(permissions);
		}

		/// <summary>
		/// False when the role no longer exists in the database.
		/// </summary>
		public static bool GetUserRoleLockOwner(SKUserRole role, ref string lockOwner)
		{
			KeyValuePair<string, string> row = StoredProcedures.GetUserRole(Database, role.Name);
			if (string.IsNullOrEmpty(row.Key))
				return false;
			lockOwner = row.Value;
			return true;
		}

		/// <summary>
		/// Reloads lock state and, if asked, the last checked-in permissions; false when the role
		/// is gone.
		/// </summary>
		public static bool UpdateUserRoleFromDb(SKUserRole role, bool withPermissions)
		{
			string lockOwner = null;
			if (!GetUserRoleLockOwner(role, ref lockOwner))
				return false;
			SetLockOwner(role, lockOwner);
			if (withPermissions)
				FillPermissions(role);
			return true;
		}

		public static bool Checkout(SKUserRole role)
		{
			if (Failed(StoredProcedures.CheckoutUserRole(Database, role.Name)))
				return false;
			SetLockOwner(role, Core.Instance.CurrentSqlLogin);
			return true;
		}

		/// <summary>
		/// Saves the permissions (when the edit is committed, traceIsUploaded), stores the trace
		/// in the history, then releases the lock. Without a commit only the lock is released.
		/// </summary>
		public static bool Checkin(SKUserRole role, byte[] modifTrace, bool traceIsUploaded)
		{
			if (traceIsUploaded && role.Permissions != null)
			{
				foreach (Permission permission in role.Permissions.GetAllPermissions())
				{
					if (Failed(StoredProcedures.SetPermission(Database, role.Name, permission)))
						return false;
				}
				if (modifTrace != null)
					StoredProcedures.SetHistoryInformation(Database, "RU", "R ", role.Name, modifTrace);
			}
			if (Failed(StoredProcedures.CheckinUserRole(Database, role.Name)))
				return false;
			SetLockOwner(role, null);
			return true;
		}

		public static bool AddRole(string roleName)
		{
			return !Failed(StoredProcedures.AddUserRole(Database, roleName));
		}

		public static bool DropRole(SKUserRole role)
		{
			return !Failed(StoredProcedures.DropUserRole(Database, role.Name));
		}
	}
}
