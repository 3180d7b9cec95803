using System;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Outcome of an action the user started (an import, a load from file).
	/// </summary>
	public enum UserActionResult
	{
		Unknown,
		Succeeded,
		Warning,
		Failed,
		Cancelled
	}

	/// <summary>
	/// The pages of the first-run wizard still to fill (flags).
	/// </summary>
	[Flags]
	public enum EConfigurationRequired
	{
		None = 0,
		DirectoryType = 1,
		Environment = 2,
		Database = 4,
		Policy = 8,
		All = DirectoryType | Environment | Database | Policy
	}

	/// <summary>
	/// What to do with an imported identifier that already exists.
	/// </summary>
	public enum EImportIdentifierChoice
	{
		None,
		Duplicate,
		Replace,
		Keep
	}
}

namespace DalsaVio.VelraBex.DirectoryInterface.Entities
{
	/// <summary>
	/// The kind of directory an environment uses; 0 is not chosen yet. An Active Directory is
	/// reached through LDAP, the internal directory resolves hosts through DNS.
	/// </summary>
	public enum EDirectoryType
	{
		ActiveDirectory = 1,
		Internal = 2,
		ACTIVE_DIRECTORY_TYPE = ActiveDirectory,
		LDAP = ActiveDirectory,
		INTERNAL_TYPE = Internal,
		DNS = Internal
	}
}
