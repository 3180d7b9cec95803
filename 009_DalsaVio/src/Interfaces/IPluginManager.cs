using System;

namespace DalsaVio.VelraBex.Interfaces
{
	/// <summary>
	/// The console's plug-in host (Core.PluginManager): shows the loaded plugins and the panel of
	/// the selected one.
	/// </summary>
	public interface IPluginManager
	{
		PluginCollection Plugins { get; }
		void InitPlugins(PluginCollection collection);
		IPlugin CurrentPlugin { get; set; }
		event EventHandler SelectedPluginChanged;
		void SelectPlugin(Type pluginType);
		IPlugin GetPlugin(Type pluginType);
	}
}
