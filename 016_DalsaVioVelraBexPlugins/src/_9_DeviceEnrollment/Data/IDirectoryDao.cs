using System.Collections.Generic;

using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data
{
	/// <summary>
	/// The interface Data Access Object for the Active Directory.
	/// </summary>
	public interface IDirectoryDao
	{
		/// <summary>
		/// Returns users whose name starts with the given text, for suggesting matches while
		/// typing.
		/// </summary>
		IList<User> AutoCompleteUsers(string name);
		IList<User> SearchUsers(UserFilter filter);
		/// <summary>
		/// Looks up a single administrator by name rather than a list.
		/// </summary>
		User SearchAdministrator(string name);

    }
}
