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
		AgentControl,
		// named by the console plug-ins; NONE is the zero value that needs no permission
		ADVANCED_MODE, AP_ENVIRONMENT_DELETE, AP_ENVIRONMENT_MODIFY, AddInternalDirectory, Admin_event, Administration, CheckinAnyone, ConfigurationRollback, CreatePolicy, Delete, DeviceEnrollment, ETOBreakAnyLock, GPO_WRITE, GpoAddFile, GroupMgmt, ManageApplicationsIdentifiers, ManageEnvironment, ManageGlobalConfiguration, OperationalStatus, OverrideCheckoutState, PERMISSION_ENVIRONMENT_CORTEX_CONFIGURATION_MODIFY, PERM_EDIT_MASTER_LINK, PERM_MANAGE_LOCK, PERM_MANAGE_LOG, PROTECTED_CONSOLE_USER_MANAGER_ACCESS, Read, Rights_Administration, SETTING_MONITORING_SCREEN, SKPERM_ASSIGN_SERVER, UNLOCK, UnlockLockedElement, VIEW_CENTRAL_LOGS_API, ViewAndChangeLicence, Write, ePermEnroll, gpo_delete, liveMonitoringActions,
		NONE = All
	}
}
