using System;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Types
{
	/// <summary>
	/// Orders policies by name (the Log Manager's script list).
	/// </summary>
	public sealed class SKGpoNameComparer : IComparer<SKGpo>
	{
		public int Compare(SKGpo x, SKGpo y)
		{
			return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
		}
	}
}
