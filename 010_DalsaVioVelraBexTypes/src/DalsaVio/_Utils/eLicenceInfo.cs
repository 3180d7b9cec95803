using System;
using System.Windows.Forms;
using DalsaVio.Services;
using DalsaVio.LogService;

namespace DalsaVio._Utils
{
	/// <summary>
	///	Utilities for license handling
	/// </summary>
    [Flags]
	public enum eLicenceInfo
	{
		/// <summary>
		/// Has Flags, but valid and expired overlap invalid_file (3 = 1 | 2), so compare states
		/// with equality.
		/// </summary>
		none = 0,
		valid = 1,
		expired = 2,
		invalid_file = 3,
        old_format = 4,
	}
}
