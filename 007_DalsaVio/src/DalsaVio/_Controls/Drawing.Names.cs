using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
	/// <summary>
	/// The names callers use for the shared drawing objects: the system-style names point at the
	/// underscore fields, the others name the colours of particular screens.
	/// </summary>
	public sealed partial class Drawing
	{
		public sealed partial class Colors
		{
			/// <summary>
			/// Each property returns the same stored value on every read. Renaming a field here
			/// changes every screen that uses the property.
			/// </summary>
			public static Color ActiveBorder { get { return _ActiveBorder; } }
			public static Color Control { get { return _Control; } }
			public static Color ControlDark { get { return _ControlDark; } }
			public static Color ControlDarkDark { get { return _ControlDarkDark; } }
			public static Color ControlLight { get { return _ControlLight; } }
			public static Color ControlLightLight { get { return _ControlLightLight; } }
			public static Color ControlText { get { return _ControlText; } }
			public static Color Window { get { return _Window; } }
			/// <summary>
			/// Shares ControlText's field, so changing that field changes both.
			/// </summary>
			public static Color WindowText { get { return _ControlText; } }
			/// <summary>
			/// Not a system colour: it is the fixed smoke-white field.
			/// </summary>
			public static Color WindowDark { get { return _WhiteSmoke; } }
			public static Color Highlight { get { return _HighLight; } }
			public static Color HighlightText { get { return _White; } }
			/// <summary>
			/// HotTrack, Info and ScrollBar read SystemColors live and follow the Windows theme,
			/// unlike the underscore fields.
			/// </summary>
			public static Color HotTrack { get { return SystemColors.HotTrack; } }
			public static Color GrayText { get { return _Gray; } }
			public static Color DarkGrayText { get { return _GrayDark; } }
			public static Color Info { get { return SystemColors.Info; } }
			public static Color ScrollBar { get { return SystemColors.ScrollBar; } }
			public static Color TitleBackground { get { return _BgGradientColor1; } }
			/// <summary>
			/// Same field as Control.
			/// </summary>
			public static Color ToolbarBackground { get { return _Control; } }
			public static Color GroupBoxSubTitle { get { return _GrayDark; } }

			/// <summary>
			/// Failure, GenericError, IdentifierError, Link_Orphan and File_Invalid all share _Red.
			/// Point one at a new field before recolouring it alone.
			/// </summary>
			public static Color OK { get { return _Green; } }
			public static Color Failure { get { return _Red; } }
			public static Color GenericError { get { return _Red; } }
			public static Color IdentifierError { get { return _Red; } }
			/// <summary>
			/// Attention, Link and Link_Visited are fixed named colours, not fields.
			/// </summary>
			public static Color Attention { get { return Color.DarkOrange; } }

			public static Color ListView_HeaderBack { get { return _ControlLight; } }
			/// <summary>
			/// Computed on every read from _EnabledColor, so it follows any change to that field.
			/// </summary>
			public static Color ListView_HoverBack { get { return ControlPaint.LightLight(_EnabledColor); } }
			public static Color ListView_SelectionBack { get { return _BlueLight; } }
			public static Color ListView_SelectionFore { get { return _ControlText; } }
			public static Color OddLineNumber { get { return _GrayLightLight; } }

			public static Color Link { get { return Color.Blue; } }
			public static Color Link_Active { get { return _Green; } }
			public static Color Link_Inherited { get { return _Gray; } }
			public static Color Link_Orphan { get { return _Red; } }
			public static Color Link_Visited { get { return Color.Purple; } }

			/// <summary>
			/// The load-event states reuse the alert-level colours: connected 0, old configuration
			/// 3, no configuration 5, error 9.
			/// </summary>
			public static Color LoadEvent_Connected { get { return _AlertLevel_0; } }
			public static Color LoadEvent_Disconnected { get { return _Gray; } }
			public static Color LoadEvent_Error { get { return _AlertLevel_9; } }
			public static Color LoadEvent_NoConf { get { return _AlertLevel_5; } }
			public static Color LoadEvent_OldConf { get { return _AlertLevel_3; } }

			public static Color LogDefault { get { return _ControlText; } }
			public static Color LogFallback { get { return _Gray; } }
			public static Color AdminLog_Add { get { return _GreenLight; } }
			public static Color AdminLog_Remove { get { return _PinkLight; } }
			public static Color AdminLog_ScriptBg { get { return _Window; } }
			public static Color AdminLog_ScriptFg { get { return _ControlText; } }
			public static Color ADGroup_Other { get { return _Gray; } }
			public static Color ADGroup_Resolved { get { return _ControlText; } }
			public static Color File_Invalid { get { return _Red; } }
			public static Color File_Remote { get { return _Custom_82_134_206; } }
			public static Color File_Size { get { return _Gray; } }
		}

		public sealed partial class Brushes
		{
			/// <summary>
			/// The same brush object is returned on every read. A caller that disposes it breaks
			/// every later user.
			/// </summary>
			public static SolidBrush Black { get { return _Black; } }
			public static SolidBrush ControlDark { get { return _ControlDark; } }
			public static SolidBrush ControlLight { get { return _ControlLight; } }
			public static SolidBrush ControlLightLight { get { return _ControlLightLight; } }
			public static SolidBrush Window { get { return _Window; } }
			public static SolidBrush ListViewSelection { get { return _BlueLight; } }
			/// <summary>
			/// OK and LightOK return the same brush.
			/// </summary>
			public static SolidBrush OK { get { return _GreenLight; } }
			public static SolidBrush LightOK { get { return _GreenLight; } }
			public static SolidBrush AgentDisconnected { get { return _GrayLightLight; } }
			public static SolidBrush UndefinedAgentState { get { return _OrangeLightLight; } }
			public static SolidBrush LicenseExceeded { get { return _PinkLight; } }
		}

		public sealed partial class Pens
		{
			/// <summary>
			/// Shared objects like the brushes: callers must not dispose them.
			/// </summary>
			public static Pen ActiveBorder { get { return _ActiveBorder; } }
			public static Pen Black { get { return _Black; } }
		}

		public sealed partial class Fonts
		{
			/// <summary>
			/// Shared Font objects: callers must not dispose them.
			/// </summary>
			public static Font Small { get { return _Small; } }
			public static Font Medium { get { return _Medium; } }
			public static Font MediumBold { get { return _MediumBold; } }
			public static Font MediumItalic { get { return _MediumItalic; } }
			public static Font Big { get { return _Big; } }
			public static Font BigBold { get { return _BigBold; } }
			public static Font BigBoldItalic { get { return _BigBoldItalic; } }
			public static Font VeryBig { get { return _VeryBig; } }
			public static Font VeryBigBold { get { return _VeryBigBold; } }
			public static Font GroupBoxTitle { get { return _TitleMediumBold; } }
			public static Font GroupBoxTitleSmall { get { return _SmallBold; } }
			public static Font DBInstallerWizardTitle { get { return _TitleBold; } }

			/// <summary>
			/// Dashboard and Reporting reuse the general fonts, so changing _Small also changes
			/// their series and axis text.
			/// </summary>
			public static class Dashboard
			{
				public static Font Default { get { return _BigBold; } }
				public static Font Series { get { return _Small; } }
				public static Font Legend { get { return _Medium; } }
				public static Font LegendTitle { get { return _MediumBold; } }
				public static Font Axis { get { return _Small; } }
			}

			public static class Reporting
			{
				public static Font Default { get { return _BigBold; } }
				public static Font Series { get { return _Small; } }
				public static Font HighlightedSeries { get { return _SmallBold; } }
				public static Font Title { get { return _TitleBold; } }
				public static Font Legend { get { return _Medium; } }
				public static Font LegendTitle { get { return _MediumBold; } }
				public static Font Axis { get { return _Small; } }
			}
		}
	}
}
