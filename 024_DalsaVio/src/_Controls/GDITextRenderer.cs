/*
 * Draws and measures text through native GDI calls on the device context of a System.Drawing
 * Graphics. The constructor takes the Graphics' HDC, copies its clip region onto it and makes text
 * backgrounds transparent; Dispose clears the clip and hands the HDC back, so the Graphics can't
 * do its own drawing between the two. Fonts become GDI font handles once and are kept in a static
 * cache shared by all instances, while each instance remembers the last font it selected to skip
 * repeat selections. Static overloads wrap a single call in a short-lived renderer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// Renders text using native GDI functions.
	/// </summary>
	public sealed class GDITextRenderer : IDisposable
	{
		private static class GDI
		{
			/// <summary>
			/// Same field order as the Win32 RECT passed by reference to DrawText; Width and Height
			/// are plain differences, e.g. left 10 and right 50 give Width 40.
			/// </summary>
			public struct RECT
			{
				public int left;
				public int top;
				public int right;
				public int bottom;
				public RECT( RECT r )
				{
					left = r.left;
					top = r.top;
					right = r.right;
					bottom = r.bottom;
				}

				public RECT( Rectangle r )
				{
					left = r.Left;
					top = r.Top;
					right = r.Right;
					bottom = r.Bottom;
				}

				public RECT( int _left, int _top, int _right, int _bottom )
				{
					left = _left;
					top = _top;
					right = _right;
					bottom = _bottom;
				}

				public int Width
				{
					get
					{
						return right - left;
					}
				}

				public int Height
				{
					get
					{
						return bottom - top;
					}
				}
			}

			public struct BitMapInfo
			{
				public Int32 biSize;
				public Int32 biWidth;
				public Int32 biHeight;
				public Int16 biPlanes;
				public Int16 biBitCount;
				public Int32 biCompression;
				public Int32 biSizeImage;
				public Int32 biXPelsPerMeter;
				public Int32 biYPelsPerMeter;
				public Int32 biClrUsed;
				public Int32 biClrImportant;
				public byte bmiColors_rgbBlue;
				public byte bmiColors_rgbGreen;
				public byte bmiColors_rgbRed;
				public byte bmiColors_rgbReserved;
			}

			[DllImport( "gdi32.dll" )]
			public static extern int SetBkMode( IntPtr hDC, int mode );
			[DllImport( "gdi32.dll" )]
			public static extern int SelectObject( IntPtr hDC, IntPtr hgdiobj );
			[DllImport( "gdi32.dll" )]
			public static extern int SetTextColor( IntPtr hDC, UInt32 color );
			[DllImport( "gdi32.dll", EntryPoint = "GetTextExtentPoint32W" )]
			public static extern int GetTextExtentPoint32(
				IntPtr hDC,
				[MarshalAs( UnmanagedType.LPWStr )]
				string str,
				int len,
				ref Size size );
			[DllImport( "gdi32.dll", EntryPoint = "GetTextExtentExPointW" )]
			public static extern bool GetTextExtentExPoint(
				IntPtr hDC,
				[MarshalAs( UnmanagedType.LPWStr )]
				string str,
				int nLength,
				int nMaxExtent,
				out int lpnFit,
				Int32[] alpDx,
				ref Size size );
			[DllImport( "gdi32.dll", EntryPoint = "TextOutW" )]
			public static extern bool TextOut( IntPtr hC,
				int x,
				int y,
				[MarshalAs( UnmanagedType.LPWStr )]
				string str,
				int len );
			[DllImport( "user32.dll", EntryPoint = "DrawTextW" )]
			public static extern int DrawText( IntPtr hDC,
				[MarshalAs( UnmanagedType.LPWStr )]
				string str, int len,
				ref RECT rect, uint uFormat );

			[DllImport( "gdi32.dll" )]
			public static extern int SelectClipRgn( IntPtr hDC, IntPtr hRgn );
			[DllImport( "gdi32.dll" )]
			public static extern bool DeleteObject( IntPtr hObject );
			[DllImport( "gdi32.dll", EntryPoint = "DeleteDC", ExactSpelling = true, SetLastError = true )]
			[return: MarshalAs( UnmanagedType.Bool )]
			public static extern bool DeleteDC( [In] IntPtr hdc );

			public const int TRANSPARENT = 1;
			public const int OPAQUE = 2;
		}

		/// <summary>
		/// Cache key whose hash mixes the font's hash with its family's and whose equality defers
		/// to Font.Equals, so separate Font objects that compare equal share one cached handle.
		/// </summary>
		class HashedFont
		{
			private readonly int hash_code;
			public Font Font { get; private set; }

			public HashedFont( Font font )
			{
				Font = font;
				hash_code = Font.GetHashCode() ^ Font.FontFamily.GetHashCode();
			}

			public override int GetHashCode()
			{
				return hash_code;
			}

			public override bool Equals( object obj )
			{
				if( obj == this )
					return true;

				HashedFont rhs = obj as HashedFont;

				if( rhs == null )
 					return false;

				return this.Font.Equals( rhs.Font );
			}
		}

		/// <summary>
		/// Shared by every renderer and every thread, guarded by the lock in GetCachedHFont;
		/// handles are added here and then reused.
		/// </summary>
		private static readonly Dictionary<HashedFont, IntPtr> fontsCache = new Dictionary<HashedFont, IntPtr>();

		private Graphics graphics;
		private IntPtr hDC;
		/// <summary>
		/// Last font selected into hDC, compared by reference in SetFont and cleared on Dispose.
		/// </summary>
		private Font current_font;

		#region Constructors/Destructor

		/// <summary>
		/// Constructor of the GDITextRenderer class.
		/// </summary>
		/// <param name="_graphics">Required parameter.</param>
		public GDITextRenderer( Graphics _graphics )
		{
			// The clip is read as an HRGN before GetHdc because the Graphics can't be used once
			// its HDC is taken; SelectClipRgn copies the region, which is why the handle can be
			// deleted straight after.
			graphics = _graphics;

			// Apply clipping.
			IntPtr clip = graphics.Clip.GetHrgn( graphics );
			hDC = graphics.GetHdc();
			GDI.SetBkMode( hDC, GDI.TRANSPARENT );
			GDI.SelectClipRgn( hDC, clip );
			GDI.DeleteObject( clip );
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Zeroing hDC makes a second Dispose skip the release; the clip is reset to none before
		/// the HDC goes back to the Graphics.
		/// </summary>
		public void Dispose()
		{
			if( hDC != IntPtr.Zero )
			{
				GDI.SelectClipRgn( hDC, IntPtr.Zero );
				graphics.ReleaseHdc( hDC );
				hDC = IntPtr.Zero;

				current_font = null;
			}
			graphics = null;
		}

		#endregion

		/// <summary>
		/// Measures the size needed to display the text in a specified rectangle.
		/// </summary>
		/// <param name="str">Required string.</param>
		/// <param name="font">Optional font. Default font is used if none is supplied.</param>
		/// <param name="rect">Optional rectangle.</param>
		/// <param name="format">Optional format.</param>
		/// <returns></returns>
		public Size MeasureText( String str, Font font, Rectangle rect, GDITextFormat format = GDITextFormat.Default )
		{
			// Measuring passes the caller's flags plus 0x0400 to DrawText and reads the size from
			// the rectangle it rewrites, starting from rect.
			SetFont( font );

			GDI.RECT rectangle = new GDI.RECT( rect );

			GDI.DrawText( hDC, str, str.Length, ref rectangle,
				(uint)format | 0x0400 );

			return new Size( rectangle.right - rectangle.left, rectangle.bottom - rectangle.top );
		}

		public static Size MeasureText( Graphics g, String str, Font font, Rectangle rect, GDITextFormat format = GDITextFormat.Default )
		{
			// Each static overload creates and disposes a renderer for one call, so the HDC is
			// held only for that call.
			using( GDITextRenderer t = new GDITextRenderer( g ) )
				return t.MeasureText( str, font, rect, format );
		}

		/// <summary>
		/// Measures the size needed to display the text at the point 0, 0.
		/// </summary>
		/// <param name="str">Required string.</param>
		/// <param name="font">Optional font. Default font is used if none is supplied.</param>
		/// <param name="format">Optional format.</param>
		/// <returns></returns>
		public Size MeasureText( String str, Font font, GDITextFormat format = GDITextFormat.Default )
		{
			SetFont( font );

			// Your typical display resolution can't fit 9999 pixels for text (atleast not yet).
			GDI.RECT rectangle = new GDI.RECT( 0, 0, 9999, 9999 );

			GDI.DrawText( hDC, str, str.Length, ref rectangle,
				(uint)format | 0x0400 );

			return new Size( rectangle.right - rectangle.left, rectangle.bottom - rectangle.top );
		}

		public static Size MeasureText( Graphics g, String str, Font font, GDITextFormat format = GDITextFormat.Default )
		{
			using( GDITextRenderer t = new GDITextRenderer( g ) )
				return t.MeasureText( str, font, format );
		}

		public void DrawText( String str, Font font, Color color, Point point )
		{
			SetFont( font );
			SetTextColor( color );

			// TextOut draws at point without wrapping, limited only by the clip set in the
			// constructor, over a transparent background.
			GDI.TextOut( hDC, point.X, point.Y, str, str.Length );
		}

		public static void DrawText( Graphics g, String str, Font font, Color color, Point point )
		{
			using( GDITextRenderer t = new GDITextRenderer( g ) )
				t.DrawText( str, font, color, point );
		}

		public void DrawText( String str, Font font, Color color,
			Rectangle rect, GDITextFormat flags )
		{
			SetFont( font );
			SetTextColor( color );

			GDI.RECT rectangle = new GDI.RECT( rect );

			// For VCenter on multi-line text the height is measured first and the top edge moved
			// down by half the spare space, adding 1 before halving; e.g. a 100-pixel rectangle
			// and 40-pixel text give top += (100 - 40 + 1) / 2 = 30. The final call then draws
			// without 0x0400.
			if( ( flags & GDITextFormat.VCenter ) != 0 &&
				( flags & GDITextFormat.SingleLine ) == 0 )
			{
				GDI.RECT measure = new GDI.RECT( rect );
				GDI.DrawText( hDC, str, str.Length, ref measure, (uint)flags | 0x0400 );
				rectangle.top += ( rectangle.Height - measure.Height + 1 ) / 2;
			}

			GDI.DrawText( hDC, str, str.Length, ref rectangle, (uint)flags );
		}

		public static void DrawText( Graphics g, String str, Font font, Color color, Rectangle rect, GDITextFormat flags )
		{
			using( GDITextRenderer t = new GDITextRenderer( g ) )
				t.DrawText( str, font, color, rect, flags );
		}

		/// <summary>
		/// Reference comparison: an equal but separate Font object still goes through the cache
		/// lookup, which returns the same handle.
		/// </summary>
		private void SetFont( Font font )
		{
			if( font == current_font )
				return;

			IntPtr newHFont = GetCachedHFont( font );
			GDI.SelectObject( hDC, newHFont );

			current_font = font;
		}

		private static IntPtr GetCachedHFont( Font font )
		{
			lock( fontsCache )
			{
				HashedFont hashed = new HashedFont( font );
				IntPtr hFont = IntPtr.Zero;
				// A miss leaves hFont at IntPtr.Zero, which is what triggers creating and storing
				// a handle with ToHfont.
				fontsCache.TryGetValue( hashed, out hFont );
				if( hFont == IntPtr.Zero )
				{
					// Not found, add this font.
					hFont = font.ToHfont();
					fontsCache[hashed] = hFont;
				}
				return hFont;
			}
		}

		private void SetTextColor( Color color )
		{
			// GDI takes the color as 0x00BBGGRR, red in the low byte, then green, then blue; e.g.
			// Color.FromArgb(255, 128, 0) gives 0x000080FF. Alpha is dropped.
			uint native_color = (uint)( ( color.B & 0xFF ) << 16 | ( color.G & 0xFF ) << 8 | color.R );
			GDI.SetTextColor( hDC, native_color );
		}
	}
}
