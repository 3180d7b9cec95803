namespace DalsaVio.VelraBex.Interfaces
{
	/// <summary>
	/// The console's plug-in host (Core.PluginManager). Compiled in DalsaVio.VelraBex, which Core
	/// needs it in; its members come with the console framework.
	/// </summary>
	public interface IPluginManager
	{
	}
}
