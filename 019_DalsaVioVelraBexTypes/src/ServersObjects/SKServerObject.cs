using System;
using System.Globalization;
using DalsaVio.VelraBex.Types.Environment;

namespace DalsaVio.VelraBex.Types.ServersObjects
{
	/// <summary>
	/// A management server of an environment as the database lists it: its addresses, the
	/// policy it runs and the directories it serves.
	/// </summary>
	public class SKServerObject : SKEntity
	{
		public string ConsoleIPSync { get; set; }
		public string AgentIPSync { get; set; }
		public Guid GpoGuid { get; set; }
		public Guid DBGpoGuid { get; set; }
		public SKEnvironment Environment { get; set; }
		public DateTime LastSyncDate { get; set; }
		public bool Outdated { get; set; }
		public Guid ActiveDirectoryGuid { get; set; }
		public Guid InternalDirectoryGuid { get; set; }
		public ERootCertRenewed RootCertRenewed { get; set; }

		public string FullName
		{
			get { return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", Name, ConsoleIPSync); }
		}

		public bool IsLinkedToActiveAndInternalDirectory
		{
			// Guid.Empty means "not linked". The three checks exclude one another, and all are
			// false when neither directory is linked.
			get { return ActiveDirectoryGuid != Guid.Empty && InternalDirectoryGuid != Guid.Empty; }
		}

		public bool IsLinkedOnlyToActiveDirectory
		{
			get { return ActiveDirectoryGuid != Guid.Empty && InternalDirectoryGuid == Guid.Empty; }
		}

		public bool IsLinkedOnlyToInternalDirectory
		{
			get { return ActiveDirectoryGuid == Guid.Empty && InternalDirectoryGuid != Guid.Empty; }
		}
	}
}
