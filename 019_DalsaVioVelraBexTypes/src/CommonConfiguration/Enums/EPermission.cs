using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Defines general permission ids
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix" )]
	public enum EPermission
	{
		/// <summary>
		/// Values are implicit and positional; inserting a member mid-list shifts every later
		/// permission id.
		/// </summary>
		All,
		/// <remarks>
		/// Joined agents permissions are reduced to this one only
		/// </remarks>
		EnvironmentAccess,
		DirectoryUpdate,
		MasterLinkUpdate,
		ServerConfigurationUpdate,
		ServerConfigurationLinkUpdate,
		AgentConfigurationUpdate,
		AgentConfigurationLinkUpdate,
		TemporaryActionUpdate,
		TemporaryActionLinkUpdate,
		PolicyUpdate,
		PolicyLinkUpdate,
		CipherControl,
		CipherLinkUpdate,
		BatchControl,
		BatchLinkUpdate,
		EnvironmentControl,
		EnvironmentUpdate,
		LogControl,
		AgentMonitor,
		AlertMonitor,
		ReportControl,
		/// <remarks>
		/// Edit administrator users
		/// </remarks>
		UserControl,
		EventViewer,
		DeviceEnrollmentControl,
		DeviceEnrollmentUpdate,
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Decrytp" )]
		DecrytpControl,
		RecoveryControl,
		AgentControl
	}
}
