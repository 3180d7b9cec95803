/*
 * Defines the shared value sets of the types namespace. Some are plain ordinals, and some are bit
 * values meant to be combined with |, only some of which are marked [Flags]. Others add extra
 * names to existing values. Aliased members share a number, so ToString on such a value may return
 * any of its names, and comparisons should use values rather than names. The numbers matter
 * wherever values are stored or cast from one enum to another, because sets with similar members,
 * such as eHostType, eAddressType and eCheckTable, number those members differently.
 */
using System;
using DalsaVio._Localization;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
	public enum eOnOff
	{
		On,
		Off
	}

	public enum eOnOffOnly
	{
		On,
		Off,
		Only
	}
	public enum eOnOffDefault
	{
		On,
		Off,
		Default
	}

	#region common
	public enum eEnabledDisabledCustom
	{
		Enabled,
		Disabled,
		Custom
	}

	public enum ePermit
	{
		/// <summary>
		/// _false is 0, the default, so a Permission whose permit is never set is not granted by
		/// PermissionCollection.IsPermitted, which tests for _true.
		/// </summary>
		_false,
		_true
	}
	#endregion common

	#region monitoring
	[Flags]
	public enum eAdType
	{
		computer = 1,
		user = 2,
		group = 4,
		organizationalunit = 8
	}

	public enum eImageType
	{
		root = 0,
		user,
		group,
		computer,
		/// <summary>
		/// builtin and container share 4, so ToString on 4 may give either name; organizationalunit
		/// then follows as 5, whereas eAdType gives it 8.
		/// </summary>
		builtin = 4,
		container = 4,
		organizationalunit
	}


	public enum eMonitoringRecommendation
	{
		Allow,
		Isolate,
		NoAccess,
		NoRecommendation
	}

	public enum eAdAgentState
	{
		install,
		unsinstall
	}

	#endregion monitoring

	public enum DalsaVioTimeSpan
	{
		LastHour,
		Last12Hours,
		Today,
		LastDay,
		ThisWeek,
		ThisMonth,
		ThisYear,
		Custom
	}

	public enum eActiveInactive
	{
		Active,
		Inactive
	}

	public enum eAddressType
	{
		IP = 1,
		MAC = 2,
		Name = 4,
		LDAP = 8,
		Subnet = 16,
		FakeAll = 32,
		/// <summary>
		/// All is 63, the OR of IP through FakeAll (1+2+4+8+16+32). The type has no [Flags], so a
		/// combination prints as a plain number unless it is named, as kAddress (1|4|16 = 21) is.
		/// </summary>
		All = 63,
		NoRange = 128,
		NoList = 256,
		/// <summary>
		/// In the aliases below, IPV4 and IPV6 both equal IP (1), and Host and HOSTNAME both equal
		/// Name (4).
		/// </summary>
		Null = 512,
		// names the callers use
		Host = Name, HOSTNAME = Name, IPV4 = IP, IPV6 = IP, CIDRIPV4 = Subnet, kAddress = IP | Name | Subnet
	}

	public enum eAgentMode
	{
		Normal,
		Warning,
		StandBy
	}

	public enum eAlertType
	{
		System = 1,
		Network = 2,
		Software = 3,
		Device = 4,
		/// <summary>
		/// These follow Device, so ALERT_IPS is 5 and ALERT_AV is 6.
		/// </summary>
		ALERT_IPS,
		ALERT_AV
	}

	public enum eApAction
	{
		Accept,
		Drop
	}

	[Flags]
	public enum eApplicationNetworkMode : uint
	{
		Client = 1,
		Server = 2,
		/// <summary>
		/// ClientAndServer is 3, the same as Client | Server.
		/// </summary>
		ClientAndServer = 3
	}

	public enum eAuditLevel
	{
		deactivated,
		plug_unplug,
		file_access,
		write_acces
	}

	internal enum eAuditLevelEx
	{
		deactivated,
		plug_unplug
	}

	public enum eAvProtection
	{
		files,
		messagery
	}

	public enum eCheckTable
	{
		All,
		IP,
		MAC,
		Name,
		LDAP,
		Subnet,
		FakeAll
	}

	public enum eCheckedUnchecked
	{
		Unchecked,
		Checked
	}

	public enum eCnP
	{
		disabled,
		inside,
		full
	}

	public enum eCnxState
	{
		/// <summary>
		/// These are the bit values 1, 2 and 4 without [Flags], the same numbers as normal, warning
		/// and standby in the monitoring state enums.
		/// </summary>
		normal = 1,
		warning = 2,
		standby = 4
	}

	public enum eConfigurationRank
	{
		Network,
		Timers,
		DataBase,
		SysLog,
		Cluster,
		UpdateConfiguration,
		Learning,
		Cgi
	}

	public enum eCopyPaste
	{
		Enabled,
		Disabled
	}

	public enum eDefaultRuleParam
	{
		ClientOnly,
		ServerOnly,
		NoNetworkAccess,
		AuthorizeAllAccess
	}

	public enum eDeniedAuthorized
	{
		Denied,
		Read
	}

	public enum eDeviceAccess
	{
		Denied,
		Read,
		Write,
		// names the callers use
		Disabled = Denied
	}

	public enum eDeviceEnrollmentType
	{
		all,
		enrolled,
		trusted,
		// names the callers use
		All = all
	}

	public enum eDeviceFamily
	{
		mass_storage,
		usb_activesync,
		usb_other,
		pcmcia,
		cd_dvd,
		Wireless, ExpressCard,
		// names the callers use
		removable = mass_storage
	}

	public enum eDeviceType
	{
		usb = 1,
		firewire = 2,
		usb_other = 3,
		active_sync = 4,
		pcmcia = 6,
		cd_dvd = 7,
		/// <summary>
		/// All is 0, which is also the value of an uninitialized field.
		/// </summary>
		All = 0, ExpressCard = 8
	}

	public enum eDeviceTypeEx
	{
		usb = 1,
		firewire = 2
	}

	public enum eEncryptionLevel
	{
		disabled = 0,
		entire_key = 2
	}

	public enum eExternalLogging
	{
		none,
		syslog,
		smtp,
		// names the callers use
		compatible = syslog
	}

	public enum eFileRights
	{
		ReadOnly,
		Denied,
		Allowed,
		CreatedDenied,
		ExecuteDenied
	}

	public enum eFirewallAction
	{
		Accept,
		Block
	}

	public enum eFirewallDirection
	{
		Input = 1,
		Output = 2
	}

	public enum eFirewallProtocol
	{
		All = 0,
		/// <summary>
		/// TCP, UDP and ICMP carry their IP protocol numbers (6, 17 and 1), and All is 0.
		/// </summary>
		TCP = 6,
		UDP = 17,
		ICMP = 1,
		OverIP = 2,
		OverEthernet = 3
	}

	public enum eFirewallRuleState
	{
		Enabled,
		Disabled
	}

	public enum eGeneralPolicyLevel
	{
		Normal,
		High,
		Critical
	}

	public enum eGroups
	{
		_group1,
		_group2,
		_group3
	}

	public enum eHostType
	{
		/// <summary>
		/// Numbered 0 to 5 in the same order as eCheckTable, but not as eAddressType, where Name is
		/// 4 rather than 3, so a value cast between these two types changes meaning.
		/// </summary>
		All,
		IP,
		MAC,
		Name,
		LDAP,
		Subnet,
		HOST_ALL = All, HOST_RANGE = IP, HOST_MASK = Subnet, HOST_HOSTS = Name, Hostname = Name, HOST_AD = LDAP
	}

	public enum eICMPAddressMaskReply
	{
		NoCode
	}

	public enum eICMPAddressMaskRequest
	{
		NoCode
	}

	public enum eICMPAlternateHostAddress
	{
		AlternateAddressforHost
	}

	public enum eICMPDatagramConversionError
	{
		Unknownerror,
		DonotConvertoptionpresent,
		Unknownmandatoryoptionpresent,
		Knownunsupportedoptionpresent,
		Unsupportedtransportprotocol,
		Overalllengthexceeded,
		IPheaderlengthexceeded,
		Transportprotocol,
		Portconversionoutofrange,
		Transportheaderlengthexceeded,
		_32BitRollovermissingandACKset,
		Unknownmandatorytransportoptionpresent
	}

	public enum eICMPDestinationUnreachable
	{
		/// <summary>
		/// Positions 0 to 15 follow the ICMP Destination Unreachable code numbers, so casting a
		/// received code gives the matching member.
		/// </summary>
		NetUnreachable,
		HostUnreachable,
		ProtocolUnreachable,
		PortUnreachable,
		FragmentationNeededandDontFragmentwasSet,
		SourceRouteFailed,
		DestinationNetworkUnknown,
		DestinationHostUnknown,
		SourceHostIsolated,
		CommunicationwithDestinationNetworkisAdministrativelyProhibited,
		CommunicationwithDestinationHostisAdministrativelyProhibited,
		DestinationNetworkUnreachableforTypeofService,
		DestinationHostUnreachableforTypeofService,
		CommunicationAdministrativelyProhibited,
		HostPrecedenceViolation,
		Precedencecutoffineffect
	}

	public enum eICMPEcho
	{
		NoCode
	}

	public enum eICMPEchoReply
	{
		NoCode
	}

	public enum eICMPInformationReply
	{
		NoCode
	}

	public enum eICMPInformationRequest
	{
		NoCode
	}

	public enum eICMPParameterProblem
	{
		Pointerindicatestheerror,
		MissingaRequiredOption,
		BadLength
	}

	public enum eICMPPhoturis
	{
		BadSPI,
		AuthenticationFailed,
		DecompressionFailed,
		DecryptionFailed,
		NeedAuthentication,
		NeedAuthorization
	}

	public enum eICMPRedirect
	{
		RedirectDatagramfortheNetworkorsubnet,
		RedirectDatagramfortheHost,
		RedirectDatagramfortheTypeofServiceandNetwork,
		RedirectDatagramfortheTypeofServiceandHost
	}

	public enum eICMPRouterAdvertisement
	{
		Normalrouteradvertisement = 0,
		/// <summary>
		/// Set to 16 so that the value equals the ICMP code instead of the member's position.
		/// </summary>
		Doesnotroutecommontraffic = 16
	}

	public enum eICMPRouterSelection
	{
		NoCode
	}

	public enum eICMPSourceQuench
	{
		NoCode
	}

	public enum eICMPTimeExceeded
	{
		TimetoLiveexceededinTransit,
		FragmentReassemblyTimeExceeded
	}

	public enum eICMPTimestamp
	{
		NoCode
	}

	public enum eICMPTimestampReply
	{
		NoCode
	}

	public enum eICMPTraceroute
	{
		OutboundPacketsuccessfullyforwarded,
		NorouteforOutboundPacket
	}

	public enum eICMPTypes
	{
		/// <summary>
		/// Members are numbered by position from 0 to 26, not by ICMP type number:
		/// DestinationUnreachable is 1 here, though its wire type is 3.
		/// </summary>
		EchoReply,
		DestinationUnreachable,
		SourceQuench,
		Redirect,
		AlternateHostAddress,
		Echo,
		RouterAdvertisement,
		RouterSelection,
		TimeExceeded,
		ParameterProblem,
		Timestamp,
		TimestampReply,
		InformationRequest,
		InformationReply,
		AddressMaskRequest,
		AddressMaskReply,
		Traceroute,
		DatagramConversionError,
		MobileHostRedirect,
		IPv6WhereAreYou,
		IPv6IAmHere,
		MobileRegistrationRequest,
		MobileRegistrationReply,
		DomainNameRequest,
		DomainNameReply,
		SKIP,
		Photuris
	}

	public enum eInstallsoft
	{
		/// <summary>
		/// Allowed is 0 and the aliases authorized and None equal it, so an unset value reads as
		/// Allowed.
		/// </summary>
		Allowed,
		Denied,
		Critical,
		// names the callers use
		authorized = Allowed, None = Allowed
	}

	public enum eKernelProtection
	{
		disabled,
		level_1,
		level_2,
		level_3
	}

	public enum eKernelRight
	{
		trusted,
		blocked
	}

	public enum eLaunchAllowedDenied
	{
		Allowed,
		Denied
	}

	public enum eLevelOverFlow
	{
		Normal = 0,
		High = 1,
		Critical = 2,
		lvl_3 = 3,
		/// <summary>
		/// custom sits at 99, apart from the ordinal levels 0 to 3.
		/// </summary>
		custom = 99
	}

	public enum eLicenseVersion
	{
		none,
		dalsavio,
		matrix,
		renlaza,
		drasaza
	}

	public enum eLocal
	{
		de,
		en,
		es,
		fr,
		pt_br
	}

	public enum eLogSender
	{
		Agent,
		Server
	}

	public enum eMasterSlave
	{
		Master,
		Slave
	}

	public enum eMonitoringAgentConfState
	{
		/// <summary>
		/// disconnected is 0 and each other state is a single bit. eMonitoringAgentMode numbers by
		/// position instead, so Connected is 0 there while connected is 1 here.
		/// </summary>
		disconnected = 0,
		normal = 1,
		warning = 2,
		standby = 4,
		undefined = 8,
		error = 16
	}

	public enum eMonitoringAgentConnectionState
	{
		disconnected = 0,
		connected = 1,
		warning = 2,
		standby = 4,
		undefined = 8
	}

	public enum eMonitoringAgentMode
	{
		Connected,
		Disconnected,
		Emergency,
		Undefined,
		Warning,
		StandBy
	}

	public enum eMonitoringAgentState
	{
		disconnected = 0,
		connected = 1,
		warning = 2,
		standby = 4,
		undefined = 8
	}

	[Flags]
	public enum eNetworkMode : uint
	{
		/// <summary>
		/// client | server (3) has no member, so ToString renders it as "client, server".
		/// </summary>
		none = 0,
		client = 1,
		server = 2
	}

	public enum eNetworkRight
	{
		allow,
		deny
	}

	public enum eNetworkServiceStatus
	{
		Normal,
		Negate
	}

	public enum eOS
	{
		WIN2K = 0,
		WINXP = 16,
		WIN2k3 = 32,
		VISTA = 64,
		SEVEN = 128,
		SEVENx64 = 144,
		WIN2k8x64 = 160
	}

	public enum eOverflowState
	{
		on,
		off
	}

	[Flags]
	public enum ePermissions
	{
		None = 0,
		/// <summary>
		/// All is 16777215, which is 2^24 − 1, so it sets every bit from AgentControl (1) to
		/// ExtendedXP (2097152, bit 21) plus bits 22 and 23. PermissionCollection.IsPermitted
		/// grants All outright when the ExtendedXP entry is missing or not permitted.
		/// </summary>
		All = 16777215,
		AgentControl = 1,
		AgentMonitor = 2,
		AlertMonitor = 4,
		EnvironmentControl = 8,
		EnvironmentUpdate = 16,
		GraphMonitor = 32,
		PolicyApply = 64,
		PolicyUpdate = 128,
		PoolUpdate = 256,
		UserControl = 512,
		BatchControl = 1024,
		LogControl = 2048,
		CipherControl = 4096,
		DecrytpControl = 8192,
		RecoveryControl = 16384,
		EventViewer = 32768,
		RtReportControl = 65536,
		DtReportControl = 131072,
		PluginControl = 262144,
		DeviceEnrollmentControl = 524288,
		DeviceEnrollmentUpdate = 1048576,
		ExtendedXP = 2097152
	}

	public enum eRegRights
	{
		ReadOnly,
		Denied,
		Allowed
	}

	public enum eRegistryKey : uint
	{
		LocalMachine,
		CurrentUser,
		CurrentConfig,
		ClassesRoot,
		All
	}

	public enum eSP
	{
		SP0 = 0,
		SP1 = 1,
		SP2 = 2,
		SP3 = 4,
		SP4 = 8
	}

	public enum eSecurityPolicyLevel
	{
		Normal,
		High,
		Critical
	}

	public enum eState
	{
		Enabled,
		Disabled,
		Empty,
		STATE_DELETE
	}

	public enum eStatus
	{
		/// <summary>
		/// Unnamed members continue from the alias before them: Normal equals _normal (2), so
		/// Corrupted is 3 and eNOACK is 7.
		/// </summary>
		_hide,
		_readonly,
		_normal,
		// policy states the console plug-ins set and test
		Normal = _normal, Corrupted, Outdated, InDraftMode, InProductionLearningMode, eNOACK
	}

	public enum eStatusVersion
	{
		/// <summary>
		/// KO is 0, so both the default value and Invalid are KO.
		/// </summary>
		KO,
		OK,
		// names the callers use
		Invalid = KO
	}

	public enum eSyslogFacility
	{
		/// <summary>
		/// Positions 0 to 23 follow the syslog facility numbering, with local0 at 16 and local7 at
		/// 23.
		/// </summary>
		kernel,
		user_lvl,
		mail_msg,
		system_daemons,
		security_authorization,
		internally,
		line_printer,
		network_news,
		UUCP,
		clock_daemon,
		security_authorization2,
		FTP,
		NTP,
		log_audit,
		log_alert,
		clock_daemon2,
		local0,
		local1,
		local2,
		local3,
		local4,
		local5,
		local6,
		local7
	}

	public enum eTCP_UDPProtocolType
	{
		TCP,
		UDP
	}

	public enum eTimeValueFormat
	{
		/// <summary>
		/// Each single unit is a bit and the other members are ORs of them, for example DHM 7 =
		/// 1|2|4 and HMS 14 = 2|4|8. There is no [Flags], so an unnamed mix such as 9 prints as a
		/// number.
		/// </summary>
		Days = 1,
		Hours = 2,
		Minutes = 4,
		Seconds = 8,
		DH = 3,
		DHM = 7,
		DHMS = 15,
		HM = 6,
		HMS = 14,
		MS = 12
	}

	public enum eTrustEnabledDisabled
	{
		Enabled,
		Disabled
	}

	public enum eTrustLevel
	{
		disabled,
		enabled
	}

	public enum eUserMode
	{
		/// <summary>
		/// No member is 0, so default(eUserMode) has no name. The aliases client through Display
		/// equal Standard (1), and developer and LmServiceMode equal Advanced (2).
		/// </summary>
		Standard = 1,
		Advanced = 2,
		client = Standard, User = Standard, Simple = Standard, COMMUNITY = Standard, Display = Standard,
		developer = Advanced, LmServiceMode = Advanced
	}
}
