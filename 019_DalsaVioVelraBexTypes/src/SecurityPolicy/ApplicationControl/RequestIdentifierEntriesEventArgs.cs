/*
 * Carries a rule's linked identifiers to a handler and brings back the path/certificate and hash
 * entries the handler resolves from them. Both entry collections start empty and have private
 * setters, so a handler fills them rather than replacing them. ApplicationControlRule writes them
 * after the handler returns.
 */
using System;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicationControlSyncMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public class RequestIdentifierEntriesEventArgs : EventArgs
	{

		#region properties

		public SyncPathCertEntryCollection PathCertEntries { get; private set; }

		public SyncHashEntryCollection HashEntries { get; private set; }

		public ApplicationIdentifierLinkCollection LinkedIdentifiers { get; private set; }

		#endregion properties

		#region constructors

		public RequestIdentifierEntriesEventArgs(ApplicationIdentifierLinkCollection linkedIdentifiers)
		{
			PathCertEntries = new SyncPathCertEntryCollection();
			HashEntries = new SyncHashEntryCollection();
			LinkedIdentifiers = linkedIdentifiers;
		}

		#endregion constructors
	}
}
