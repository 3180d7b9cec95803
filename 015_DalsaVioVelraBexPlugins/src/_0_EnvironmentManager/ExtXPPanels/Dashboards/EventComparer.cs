using System;
using System.Collections.Generic;
using System.Data;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards
{
	/// <summary>
	/// Orders report rows by their event count (nbEvent), largest first.
	/// </summary>
	public class EventComparer : IComparer<DataRow>
	{
		public int Compare(DataRow x, DataRow y)
		{
			return Convert.ToInt32(y["nbEvent"]).CompareTo(Convert.ToInt32(x["nbEvent"]));
		}
	}
}
