namespace DalsaVio._Localization
{
	/// <summary>
	/// Message keys that StopAgentMethods passes to Messages.GetString.
	/// </summary>
	internal static class Strings
	{
		/// <summary>
		/// Each value equals its constant's name. These are lookup keys for Messages, not text
		/// shown to the user.
		/// </summary>
		public const string __stopagent_reboot__ = "__stopagent_reboot__";
		public const string __stopagent_stop__ = "__stopagent_stop__";
		public const string __stopagent_standby__ = "__stopagent_standby__";
		public const string __stopagent_uninstall__ = "__stopagent_uninstall__";
		public const string __stopagent_challenge__ = "__stopagent_challenge__";
		public const string __Count__min = "__Count__min";
		public const string __Count__hour_s_ = "__Count__hour_s_";
		public const string __day_s_ = "__day_s_";
		public const string __Invalid_key_ = "__Invalid_key_";
	}
}
