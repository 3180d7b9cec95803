using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
	/// <summary>
	/// Available return types for a CheckIn request
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState" )]
	public enum LogCheckInState
	{
		/// <summary>
		/// Client library has set wrong parameters.
		/// There will be no answer to this error.
		/// </summary>
		ErrorBadParameters,
		/// <summary>
		/// Database could not be accessed by the cluster server.
		/// </summary>
		ErrorDatabaseConnection,
		/// <summary>
		/// Unknown exception in the Dll or the cluster server.
		/// </summary>
		ErrorUnhandledException,
		/// <summary>
		/// Request done, some rules were added to the output parameter
		/// </summary>
		HasChanges,
		/// <summary>
		/// Request done, no rules to add to the output parameter
		/// </summary>
		NoChanges,
		FORMAT_PROBLEM = ErrorBadParameters, TRANSACTION_PROBLEM = ErrorDatabaseConnection, SERVER_EXCEPTION = ErrorUnhandledException, SUCCES = HasChanges, USER_CANCELLED = NoChanges
	};

}
