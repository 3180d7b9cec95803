namespace DalsaVio.VelraBex.Plugins
{
	public delegate void AgentThreadCallBack();

	/// <summary>
	/// Reports progress as val out of max.
	/// </summary>
	public delegate void ProgessBarAgentMonitoringCallback(int val, int max);

	public delegate void ProgressBarCallBack(int val, int max);

	/// <summary>
	/// Pairs a policy identifier with its display name.
	/// </summary>
	public struct Policy_GUID
	{
		public string guid;
		public string name;
	}

	public enum eMonitoreFile
	{
		policies = 0,
		configurations = 1,
	}

	public delegate void ThreadCallBackNoParam();

	public delegate void AgentMonitoringThreadCallback();

	public delegate void AdminLogThreadCallback();

	public delegate void UpdatePageCallback(int count);

	public delegate void GetDiffThreadCallback(byte[] diff_data);

	/// <summary>
	/// Agent state as the urd database codes it (status_database); undefined for any other code.
	/// </summary>
	public enum eMonitoringAgentState
	{
		disconnected = 0,
		connected = 1,
		warning = 2,
		standby = 4,
		licenseExceeded = 8,
		undefined = 0xFF,
	}

	/// <summary>
	/// Network enforcement recommendation the agent reports (uac column).
	/// </summary>
	public enum eUacRecommendation
	{
		AllowNeg = -1,
		Allow = 0,
		Isolate = 1,
		NoAccess = 2,
		NoRecommendation = 3,
	}
}
