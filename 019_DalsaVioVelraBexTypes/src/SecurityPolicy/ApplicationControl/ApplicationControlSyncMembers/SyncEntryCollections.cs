using System;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicationControlSyncMembers
{
	/// <summary>
	/// Path and certificate entries gathered from linked identifiers, written in place of the links.
	/// </summary>
	public class SyncPathCertEntryCollection : XmlGenerableCollection
	{
		public override Type Type
		{
			get { return typeof(ApplicationIdentifierPathCertEntry); }
		}
	}

	/// <summary>
	/// Hash entries gathered from linked identifiers, written in place of the links.
	/// </summary>
	public class SyncHashEntryCollection : XmlGenerableCollection
	{
		public override Type Type
		{
			get { return typeof(HashEntry); }
		}
	}
}
