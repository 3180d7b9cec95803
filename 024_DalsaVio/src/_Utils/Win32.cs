/*
 * Declares native user32, kernel32 and advapi32 entry points with the message, style and logon
 * constants passed to them, plus a helper that packs two 16-bit halves into one int; token handles
 * filled in by LogonUser and DuplicateToken are the caller's to release with CloseHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Native calls and constants of user32, kernel32 and advapi32.
	/// </summary>
	public static class Win32
	{
		public const int WM_NCACTIVATE = 0x0086;
		public const int WM_HSCROLL = 0x0114;
		public const int WM_VSCROLL = 0x0115;
		public const int SB_LINEUP = 0;
		public const int SB_LINEDOWN = 1;
		public const int WS_CHILD = 0x40000000;
		public const int WS_VISIBLE = 0x10000000;
		public const int ACM_OPEN = 0x0400 + 100;
		public const int ACM_PLAY = 0x0400 + 101;

		public enum LogonUserType
		{
			LOGON32_LOGON_INTERACTIVE = 2
		}

		public enum LogonProviderType
		{
			LOGON32_PROVIDER_DEFAULT = 0
		}

		/// <summary>
		/// Members keep the default values 0 to 3 in this order, since DuplicateToken takes the
		/// level as an int.
		/// </summary>
		public enum SecurityImpersonationLevel
		{
			SecurityAnonymous,
			SecurityIdentification,
			SecurityImpersonation,
			SecurityDelegation
		}

		/// <summary>
		/// Only the low 16 bits of low survive and high fills the upper half: MakeLong(5, 3) gives
		/// 3 &lt;&lt; 16 | 5 = 196613, and MakeLong(-1, 0) gives 65535.
		/// </summary>
		public static int MakeLong(int low, int high)
		{
			return (high << 16) | (low & 0xFFFF);
		}

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern int GetScrollPos(int hWnd, int nBar);

		[DllImport("user32.dll")]
		public static extern int SetScrollPos(int hWnd, int nBar, int nPos, bool bRedraw);

		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// With SetLastError set, the cause of a false result can be read afterwards through
		/// Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

		[DllImport("advapi32.dll", SetLastError = true)]
		public static extern bool DuplicateToken(IntPtr existingTokenHandle, int impersonationLevel, ref IntPtr duplicateTokenHandle);

		[DllImport("advapi32.dll", SetLastError = true)]
		public static extern bool RevertToSelf();

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr handle);
	}

	/// <summary>
	/// Bar argument of GetScrollPos and SetScrollPos.
	/// </summary>
	public enum ScrollbarType
	{
		/// <summary>
		/// These values are passed unchanged as the int nBar argument.
		/// </summary>
		ScrollbarHorizontal = 0,
		ScrollbarVertical = 1
	}
}
