using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex
{
	public delegate void SendConfigEventHandler(CancelEventArgs e);

	public delegate void PopRidEventHandler(long rid);

	public enum eUpdateResult
	{
		noUpdate
	}
}

namespace DalsaVio.VelraBex.Settings
{
	public delegate void ExitConsoleSettingsHandler();
}

namespace DalsaVio.VelraBex._Utils
{
	/// <summary>
	/// Raised before entities are written to the database; false cancels the write.
	/// </summary>
	public delegate bool DatabaseUpdateEntityEventHandler<T>(T sender, EventArgs e);

	/// <summary>
	/// Tables whose configurations carry a send version (procedure sk_&lt;name&gt;_sendversion).
	/// </summary>
	public enum eTableType
	{
		AGENT,
		Agent_Configuration,
		CONFIGURATION,
		version
	}
}
