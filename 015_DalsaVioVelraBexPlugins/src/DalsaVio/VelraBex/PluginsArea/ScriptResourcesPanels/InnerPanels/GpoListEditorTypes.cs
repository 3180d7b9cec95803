using System;
using System.Collections.Generic;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels
{
	public delegate void UpdateEnvironmentManagerCommandPanel(SKGpo gpo);
	public delegate void AddViewEventHandler(SKGpo gpo);
	public delegate void RefreshViewEventHandler(SKGpo currentGpo, object sender);
	public delegate void GpoListEditorSelectedItemChanged(object sender, EventArgs e);

	/// <summary>
	/// The GPOs a list editor shows; Sort orders them by name.
	/// </summary>
	public class SKGpoCollection : DalsaVioCollectionBase
	{
		public void Sort()
		{
			// Every item must be an SKGpo, or the cast throws. Names compare case-insensitively
			// under the current culture, so "alpha" sorts before "Beta".
			List.Sort(Comparer<object>.Create((x, y) => string.Compare(((SKGpo)x).Name, ((SKGpo)y).Name, StringComparison.CurrentCultureIgnoreCase)));
		}
	}
}
