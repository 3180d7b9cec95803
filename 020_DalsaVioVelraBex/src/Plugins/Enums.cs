namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Utils;

	/// <summary>Types de configuration</summary>
	public enum eConfigurationType: int
	{
		/// <summary>
		/// These numbers may be stored as integers, so existing values must keep them.
		/// </summary>
		Permanent = 0,
		Temporary = 1
	}

	/// <summary>Types de confinement d'un réseau restreint distant</summary>
	public enum eNetworkEnforcement: int
	{
		/// <summary>
		/// The order matches the localization keys in sNetworkEnforcement.
		/// </summary>
		Allow = 0,
		Isolate = 1,
		NoAccess = 2,
		NoRecommendation = 3
	}

	/// <summary>Actions possibles</summary>
	public struct sActionNetworkEnforcement
	{
		/// <summary>Modèle du premier paramètre</summary>
		public const string arg1 = "__param_action_networkenforcemnt1__";

		/// <summary>Identifie les valeurs localisables</summary>
		public struct sNetworkEnforcement
		{
			/// <summary>Paramètre autoriser</summary>
			public const string Allow = "__enum_networkenforcement_allow__";

			/// <summary>Paramètre isoler</summary>
			public const string Isolate = "__enum_networkenforcement_isolate__";

			/// <summary>Paramètre aucun accès</summary>
			public const string NoAccess = "__enum_networkenforcement_noaccess__";

			/// <summary>Paramètre aucune recommandation</summary>
			public const string NoRecommendation = "__enum_networkenforcement_norecommendation__";
		}
	}

	/// <summary>Types de contenu d'une clef Registre</summary>
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="These types are reflecting the Windows API")]
	public enum eRegContentType: int
	{
		/// <summary>
		/// The numbers here are this program's own values, not the Windows REG_* constants.
		/// </summary>
		REG_DWORD = 0,
		REG_SZ = 1
	}

	/// <summary>Racines d'une clef registre</summary>
	public enum eRegRoot: int
	{
		/// <summary>
		/// Only these three roots can be selected.
		/// </summary>
		HKEY_CLASSES_ROOT = 0,
		HKEY_LOCAL_MACHINE = 1,
		HKEY_USERS = 2
	}

	/// <summary>Etat d'un service</summary>
	public enum eServiceState: int
	{
		/// <summary>le service est arrêté</summary>
		SERVICE_STOPPED = 0,
		/// <summary>le service est démarré</summary>
		SERVICE_RUNNING = 1
	}

	/// <summary>Type de démarrage d'un service</summary>
	public enum eServiceType: int
	{
		/// <summary>démarrage auto</summary>
		SERVICE_AUTO_START = 0,
		/// <summary>boot start</summary>
		SERVICE_BOOT_START = 1,
		/// <summary>démarrage sur demande</summary>
		SERVICE_DEMAND_START = 2,
		/// <summary>service déssactivé</summary>
		SERVICE_DISABLED = 3,
		/// <summary>system start</summary>
		SERVICE_SYSTEM_START = 4
	}

	/// <summary>Attente de la fin d'exécution</summary>
	public enum eWaitForExecution: int
	{
		/// <summary>
		/// This enum is used in place of a bool, so its values keep the numbers 0 and 1.
		/// </summary>
		False = 0,
		True = 1
	}

	/// <summary>Mode liste blanche ou liste noire</summary>
	public enum eWhitelistBlackList: int
	{
		Whitelist = 0,
		BlackList = 1
	}

	/// <summary>Liste des modes</summary>
	public struct sWhitelistBlackList
	{
		/// <summary>
		/// These are localization keys, not display text.
		/// </summary>
		public const string Whitelist = "__enum_whitelist__";

		public const string BlackList = "__enum_blacklist__";
	}
}
