namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// The values of Permission.disabledPermit: the same numbers as ePermit.
	/// </summary>
	public enum ePermitDisabled
	{
		_false,
		_true
	}

	/// <summary>
	/// Syslog severity codes; lower means more severe.
	/// </summary>
	public enum eSyslogSeverity
	{
		Emergency = 0,
		Alert,
		Critical,
		Error,
		Warning,
		Notice,
		Informational,
		Debug
	}

	/// <summary>
	/// Enum types that name, in EnumDisplayControlAttribute, what a Guid or string property shows;
	/// their converters give the values.
	/// </summary>
	public enum eCSP
	{
		None = 0,
	}

	public enum eMonitoringDatabase
	{
	}

	public enum eConfigurationGuid
	{
	}

	public enum ePolicyGuid
	{
	}

	public enum eTestGuid
	{
	}

	public enum eBatchGuid
	{
	}

	public enum eActionGuid
	{
	}

	public enum eAgentsCollectionGuid
	{
	}

	public enum eRole
	{
	}
}
