using System;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for eVersion.
	/// </summary>
	[Flags]
	public enum eVersion : int
	{
		#region MODULES
		//security modules
		EndpointSecurityAgentExtension	= 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5,
		/// <summary>
		/// All six module values share bits 0 to 5, so these names are aliases and a flag test
		/// cannot tell one module or Basic from Extension.
		/// </summary>
		EndpointSecurityAgentBasic		= 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5,
		DeviceControlSystemExtension	= 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5,
		DeviceControlSystemBasic		= 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5,
		DynamicPolicyEngineExtension	= 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5,
		DynamicPolicyEngineBasic		= 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5,
		/// <summary>
		/// Bits 6 to 8 are the only modules that can be tested separately with a flag check.
		/// </summary>
		FlexibleDataEncryption			= 1 << 6,
		TradeShieldModule				= 1 << 7,
		AntiVirusProtection				= 1 << 8,
		/// <summary>
		/// Zero makes HasFlag(none) true for every value, so test for none with equality.
		/// </summary>
		none = 0,

		//three old modules
		EndpointSecurityAgent	= EndpointSecurityAgentExtension,
		DeviceControlSystem		= DeviceControlSystemExtension,
		DynamicPolicyEngine		= DynamicPolicyEngineExtension,
		

		/// <summary>
		/// Bit 9 is kept apart from the module bits so it can be combined with any suite.
		/// </summary>
		ServerSideEdition		= 1 << 9,

		//two old suites
		EndpointSecuritySuite		= EndpointSecurityAgentExtension|DeviceControlSystemExtension|DynamicPolicyEngineExtension,
		/// <summary>
		/// Evaluates to 0x7F, bits 0 to 6.
		/// </summary>
		UltimateSecuritySuite		= EndpointSecurityAgentExtension|DeviceControlSystemExtension|DynamicPolicyEngineExtension|FlexibleDataEncryption,
		TradeShieldSecuritySuite	= EndpointSecurityAgentExtension|DeviceControlSystemExtension|DynamicPolicyEngineExtension|FlexibleDataEncryption|TradeShieldModule,

		//new marketing combinations
		PrirerixBasicVersion	= EndpointSecurityAgentBasic|DeviceControlSystemBasic|DynamicPolicyEngineBasic,
		/// <summary>
		/// Same bits as PrirerixBasicVersion, since Basic and Extension modules share a value.
		/// </summary>
		PrirerixPremiumVersion	= EndpointSecurityAgentExtension|DeviceControlSystemExtension|DynamicPolicyEngineExtension,

		/// <summary>
		/// Bits 0 to 6, equal to UltimateSecuritySuite and to RenlazaPremiumVersion.
		/// </summary>
		RenlazaBasicVersion	= PrirerixBasicVersion|FlexibleDataEncryption,
		RenlazaPremiumVersion	= PrirerixPremiumVersion|FlexibleDataEncryption,

		//util
		Full					= 0xFFFF,
		#endregion,
		// names the callers use
		ALL = Full, IntrusionDetection = EndpointSecurityAgentExtension,
		VELRABEX_VERSION_HCS = EndpointSecurityAgentExtension, VELRABEX_VERSION_FDE = FlexibleDataEncryption, VELRABEX_VERSION_ANTIVIRUS = AntiVirusProtection,
		// older edition names the policy wizard pages (020) name: firewall pages need the endpoint agent, device pages the device control
		_ALL = Full, V3 = EndpointSecurityAgent, V4 = EndpointSecurityAgent, V5 = EndpointSecurityAgent, V5A = EndpointSecurityAgent, V6 = EndpointSecurityAgent,
		V7 = EndpointSecurityAgent, PERSONAL_SHIELD = EndpointSecurityAgent, VelraBex = EndpointSecurityAgent, SURVEY = EndpointSecurityAgent,
		SFW = EndpointSecurityAgent, PCFW = EndpointSecurityAgent, EFW = EndpointSecurityAgent, DFW = EndpointSecurityAgent, ENTERPRISE = EndpointSecurityAgent,
		Advanced = EndpointSecurityAgent, HD = DeviceControlSystem,
		// edition names the console plug-ins (015) check; SpecificCustomer is a bit only Full carries
		ANTIVIRUS = AntiVirusProtection, AntiVirus = AntiVirusProtection, Antivirus = AntiVirusProtection, CIPHER = FlexibleDataEncryption, CipherVersion = FlexibleDataEncryption, Major = FlexibleDataEncryption,
		PREMIUM = PrirerixPremiumVersion, FreeVersion = PrirerixBasicVersion, FullVersion = Full, ENT_CLASSIC = EndpointSecuritySuite, ENT_PRO = EndpointSecuritySuite, Enterprise = EndpointSecuritySuite,
		Value = EndpointSecurityAgent, Batch = EndpointSecurityAgent, LoginPasswordBypass = EndpointSecurityAgent, IPSBypass = IntrusionDetection, DeviceControlBypass = DeviceControlSystem, SmartControlBypass = DynamicPolicyEngine,
		SpecificCustomer = 1 << 10
	}
}
