using System;

namespace DalsaVio._Controls
{
	/// <summary>
	/// The DT_* flags of the Win32 DrawText call, passed as they stand by GDITextRenderer.
	/// </summary>
	[Flags]
	public enum GDITextFormat : uint
	{
		Default = 0x00000000,
		HorizontalCenter = 0x00000001,
		Right = 0x00000002,
		VerticalCenter = 0x00000004,
		VCenter = VerticalCenter,
		Bottom = 0x00000008,
		WordBreak = 0x00000010,
		SingleLine = 0x00000020,
		NoPrefix = 0x00000800,
		EndEllipsis = 0x00008000,
		PathEllipsis = 0x00004000,
		WordEllipsis = 0x00040000
	}
}
