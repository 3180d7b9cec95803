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
}
