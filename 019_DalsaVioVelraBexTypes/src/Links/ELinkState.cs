using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.Links
{
	/// <summary>
	/// Link state, allow to block the application of a group or to force the application.
	/// </summary>
	public enum ELinkState
	{
		/// <summary>
		/// This setting let Env server to compute link state regarding priorities and towards temporary actions.
		/// </summary>
		Linked,
		/// <summary>
		/// All sub items rules are applied including Blocked ones only.
		/// </summary>
		Forced,
		/// <summary>
		/// All sub items rules are not applied (including setting such as custim log message, etc ...).
		/// </summary>
		Blocked,
	};

}
