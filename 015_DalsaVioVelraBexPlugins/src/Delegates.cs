using System.Runtime.InteropServices;

namespace DalsaVio.VelraBex.Plugins
{
	// Progress callbacks that winrecovery.dll (start_recovery) calls back.
	[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
	public delegate void InitProgressBarDelegate(int totalsize);
	/// <summary>
	/// With CharSet.Unicode the native side passes str as a UTF-16 string.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
	public delegate void UpdateProgressBarDelegate(string str, int p);
	/// <summary>
	/// Each delegate instance passed to native code must stay referenced for as long as it may be
	/// called back, or the garbage collector can reclaim it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
	public delegate void DoneProgressBarDelegate(int result);
}

namespace DalsaVio.VelraBex.Nep
{
	/// <summary>
	/// Receives the progress of a recovery file dump, in percent.
	/// </summary>
	public delegate void ProgressHandler(int progress);
}

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks
{
	public delegate void RequestAvailableIdentifiersListEventHandler(object sender, IdentifierListUpdateEventArgs e);
	public delegate void IdentifierLinkBeforeAddEventHandler(object sender, IdentifierLinkBeforeAddEventArg e);
}

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
	public delegate void DeviceIdentificationAddEventHandler(DeviceIdentification device);
}
