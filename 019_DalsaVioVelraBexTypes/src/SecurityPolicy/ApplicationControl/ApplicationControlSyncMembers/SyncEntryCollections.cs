using System.Collections.ObjectModel;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicationControlSyncMembers
{
	/// <summary>
	/// Path and certificate entries gathered from linked identifiers for a sync.
	/// </summary>
	public class SyncPathCertEntryCollection : Collection<ApplicationIdentifierPathCertEntry>
	{
	}

	/// <summary>
	/// Hash entries gathered from linked identifiers for a sync.
	/// </summary>
	public class SyncHashEntryCollection : Collection<HashEntry>
	{
	}
}
