using System.Collections.Generic;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.UserManagement;

namespace DalsaVio.VelraBex.Services
{
	/// <summary>
	/// Console users (logins) in the database, for the user manager.
	/// </summary>
	public sealed class UserService
	{
		public enum AddUserFailReason
		{
			Unknown,
			UserAlreadyExists,
			AdministratorCanNotBeRemove,
		}

		private static readonly UserService _instance = new UserService();

		public static UserService Instance
		{
			get { return _instance; }
		}

		private UserService()
		{
		}

		public UserCollection GetUsers()
		{
			return StoredProcedures.GetUsers(Core.Instance.DatabaseConnection);
		}

		/// <summary>
		/// Creates the login, assigns its environments, then its role. A refused role step
		/// still returns the created user.
		/// </summary>
		public Result<User, AddUserFailReason> AddUser(string login, string password, IEnumerable<SKEnvironment> environments, SKUserRole role)
		{
			IDatabaseClient db = Core.Instance.DatabaseConnection;
			if (StoredProcedures.GetUserByName(db, login) != null)
				return AddUserFailReason.UserAlreadyExists;
			if (StoredProcedures.AddUser(db, login, password) != 0)
				return AddUserFailReason.Unknown;

			User user = new User { Name = login, Role = role };
			foreach (SKEnvironment environment in environments)
			{
				StoredProcedures.AddEnvironmentToUser(db, user, environment.Guid);
			}
			if (StoredProcedures.SetGroup(db, user, role) != 0)
				return new Result<User, AddUserFailReason>(false, user, AddUserFailReason.AdministratorCanNotBeRemove);
			return user;
		}
	}
}
