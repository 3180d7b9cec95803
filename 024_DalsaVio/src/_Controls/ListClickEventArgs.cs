using System;

namespace DalsaVio._Controls
{
	/// <summary>
	/// The line and column of a click in a ListViewEx, and the number of clicks.
	/// </summary>
	public class ListClickEventArgs : EventArgs
	{
		public int Line { get; private set; }
		public int Column { get; private set; }
		public int Clicks { get; private set; }

		public ListClickEventArgs(int line, int column, int clicks)
		{
			Line = line;
			Column = column;
			Clicks = clicks;
		}
	}
}
