namespace DalsaVio.VelraBex.Types.ServersObjects
{
	/// <summary>
	/// A server to synchronize, with the policy loaded for it.
	/// </summary>
	public class SyncServerObject : SKServerObject
	{
		public SKGpo Gpo { get; set; }

		/// <summary>
		/// Set by the connection check of a synchronization; only servers reached get a configuration.
		/// </summary>
		public bool ConnectionSucceeded { get; set; }

		public SyncServerObject()
		{
		}

		public SyncServerObject(SKServerObject server)
		{
			Clone(server);
			Description = server.Description;
			DBState = server.DBState;
			ConsoleIPSync = server.ConsoleIPSync;
			AgentIPSync = server.AgentIPSync;
			GpoGuid = server.GpoGuid;
			DBGpoGuid = server.DBGpoGuid;
			Environment = server.Environment;
			LastSyncDate = server.LastSyncDate;
			Outdated = server.Outdated;
			ActiveDirectoryGuid = server.ActiveDirectoryGuid;
			InternalDirectoryGuid = server.InternalDirectoryGuid;
			RootCertRenewed = server.RootCertRenewed;
		}
	}
}
