/*
 * Holds the shared, static drawing resources for the controls: preset text layouts, a palette of
 * colors with matching solid brushes and pens, a set of fonts, and helpers that load PNG images
 * embedded in an assembly or turn a bitmap gray. All of it is created once by type initializers,
 * so callers borrow these objects and do not own them. The nested palette types depend on each
 * other in one direction: every brush and pen is built from the color field of the same name. The
 * outer static constructor then fills the ten-entry alert-level tables in Colors and Brushes.
 * Image loading runs from the animation loader through the bitmap loader, which reads a manifest
 * resource stream, decodes it and redraws it into a new premultiplied-alpha bitmap.
 */
namespace DalsaVio._Controls {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using DalsaVio._Localization;
    using DalsaVio._Resources;
    using DalsaVio._Types;
    using DalsaVio._Utils;

    public sealed partial class Drawing {
        /// <summary>
        /// Each of these four formats starts as the generic typographic format. The static
        /// constructor then replaces each one with its own configured clone, so anything that reads
        /// them after type initialization sees the custom settings.
        /// </summary>
        public static StringFormat _StringFormat = StringFormat.GenericTypographic;
        public static StringFormat _StringFormatWrap = StringFormat.GenericTypographic;
        public static StringFormat _StringFormatRight = StringFormat.GenericTypographic;
        public static StringFormat _StringFormatCenter = StringFormat.GenericTypographic;
        /// <summary>
        /// Shared image list. _Images below reads its Images collection on every access rather than
        /// caching it.
        /// </summary>
        public static StaticImageList _ImageList = new StaticImageList();
        public static BitmapExCollection _Images { get { return _ImageList.Images; } }

        /// <summary>
        /// The private constructor stops instances being created from outside, so callers only use
        /// the static members.
        /// </summary>
        private Drawing() { }

        /// <summary>
        /// Runs once, after the field initializers above and before Drawing's static members are
        /// first used. Each text format is built from a fresh clone, so changing one format's
        /// alignment or flags cannot leak into another. The constructor then fills the alert-level
        /// lookup tables of Colors and Brushes. Until it has run, those tables hold only default
        /// entries: Color.Empty and null brushes.
        /// </summary>
        static Drawing() {
            // Single-line label layout: text is left-aligned, centered vertically, and cut with an
            // ellipsis when it overflows.
            _StringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
            _StringFormat.Trimming = StringTrimming.EllipsisCharacter;
            _StringFormat.Alignment = StringAlignment.Near;
            _StringFormat.LineAlignment = StringAlignment.Center;
            // The OR keeps whatever flags the generic typographic format already carries and adds
            // NoWrap, so overflowing text is trimmed on one line instead of breaking.
            _StringFormat.FormatFlags |= StringFormatFlags.NoWrap;

            // Same alignment as _StringFormat, but neither NoWrap nor ellipsis trimming is set
            // here, so long text breaks across lines inside the layout rectangle.
            _StringFormatWrap = (StringFormat)StringFormat.GenericTypographic.Clone();
            _StringFormatWrap.Alignment = StringAlignment.Near;
            _StringFormatWrap.LineAlignment = StringAlignment.Center;

            // Far alignment puts text against the right edge in left-to-right layout. Otherwise
            // this matches _StringFormat.
            _StringFormatRight = (StringFormat)StringFormat.GenericTypographic.Clone();
            _StringFormatRight.Trimming = StringTrimming.EllipsisCharacter;
            _StringFormatRight.Alignment = StringAlignment.Far;
            _StringFormatRight.LineAlignment = StringAlignment.Center;
            _StringFormatRight.FormatFlags |= StringFormatFlags.NoWrap;

            // Centered both horizontally and vertically, on a single line with ellipsis trimming.
            _StringFormatCenter = (StringFormat)StringFormat.GenericTypographic.Clone();
            _StringFormatCenter.Trimming = StringTrimming.EllipsisCharacter;
            _StringFormatCenter.Alignment = StringAlignment.Center;
            _StringFormatCenter.LineAlignment = StringAlignment.Center;
            _StringFormatCenter.FormatFlags |= StringFormatFlags.NoWrap;

            // Slots are indexed by eAlertLevels, so Level_0 lands in slot 0 and Level_9 in slot 9
            // of the array sized by _count. A new level needs an enum member before _count, a
            // color, a brush and a line in each block here; otherwise its slot stays at its
            // default value.
            Colors._AlertLevels[(int)eAlertLevels.Level_0] = Colors._AlertLevel_0;
            Colors._AlertLevels[(int)eAlertLevels.Level_1] = Colors._AlertLevel_1;
            Colors._AlertLevels[(int)eAlertLevels.Level_2] = Colors._AlertLevel_2;
            Colors._AlertLevels[(int)eAlertLevels.Level_3] = Colors._AlertLevel_3;
            Colors._AlertLevels[(int)eAlertLevels.Level_4] = Colors._AlertLevel_4;
            Colors._AlertLevels[(int)eAlertLevels.Level_5] = Colors._AlertLevel_5;
            Colors._AlertLevels[(int)eAlertLevels.Level_6] = Colors._AlertLevel_6;
            Colors._AlertLevels[(int)eAlertLevels.Level_7] = Colors._AlertLevel_7;
            Colors._AlertLevels[(int)eAlertLevels.Level_8] = Colors._AlertLevel_8;
            Colors._AlertLevels[(int)eAlertLevels.Level_9] = Colors._AlertLevel_9;

            // Mirrors the color table slot for slot. It stores the existing _AlertLevel_N brush
            // objects themselves, so Brushes._AlertLevels[i] and the matching _AlertLevel_i brush
            // are the same instance.
            Brushes._AlertLevels[(int)eAlertLevels.Level_0] = Brushes._AlertLevel_0;
            Brushes._AlertLevels[(int)eAlertLevels.Level_1] = Brushes._AlertLevel_1;
            Brushes._AlertLevels[(int)eAlertLevels.Level_2] = Brushes._AlertLevel_2;
            Brushes._AlertLevels[(int)eAlertLevels.Level_3] = Brushes._AlertLevel_3;
            Brushes._AlertLevels[(int)eAlertLevels.Level_4] = Brushes._AlertLevel_4;
            Brushes._AlertLevels[(int)eAlertLevels.Level_5] = Brushes._AlertLevel_5;
            Brushes._AlertLevels[(int)eAlertLevels.Level_6] = Brushes._AlertLevel_6;
            Brushes._AlertLevels[(int)eAlertLevels.Level_7] = Brushes._AlertLevel_7;
            Brushes._AlertLevels[(int)eAlertLevels.Level_8] = Brushes._AlertLevel_8;
            Brushes._AlertLevels[(int)eAlertLevels.Level_9] = Brushes._AlertLevel_9;
        }

        /// <summary>
        /// _count is not a level. It sits last so its value, 10, equals the number of real levels
        /// and sizes both lookup arrays, so it must stay the final member.
        /// </summary>
        public enum eAlertLevels {
            Level_0, Level_1, Level_2, Level_3, Level_4, Level_5, Level_6, Level_7, Level_8, Level_9, _count
        }

        public sealed partial class Colors {
            private Colors() { }

            /// <summary>
            /// Static fields here initialize in textual order when Colors is first touched, so a
            /// field may only be derived from fields declared above it. For example,
            /// _Black_70_Alpha relies on _Black already being set.
            /// </summary>
            public static Color _Red = Color.Red;
            public static Color _Gainsboro = Color.Gainsboro;
            public static Color _Moccasin = Color.Moccasin;

            /// <summary>
            /// These are fixed ARGB literals rather than SystemColors lookups, so they stay the
            /// same whatever the Windows theme is.
            /// </summary>
            public static Color _InactiveCaptionText = Color.FromArgb(255, 212, 208, 200);
            public static Color _ControlText = Color.FromArgb(255, 0, 0, 0);
            public static Color _ActiveBorder = Color.FromArgb(255, 212, 208, 200);
            public static Color _HighLight = Color.FromArgb(255, 10, 36, 106);
            public static Color _Window = Color.FromArgb(255, 255, 255, 255);

            /// <summary>
            /// The three-argument FromArgb gives full opacity. Red climbs 82, 140, 169, 198, 227
            /// over levels 0 to 4 while green holds at 236. Green then falls 227, 194, 158, 115, 82
            /// over levels 5 to 9 while red holds at 236, so levels 0 and 9 sit at opposite ends of
            /// one ramp.
            /// </summary>
            public static Color _AlertLevel_0 = Color.FromArgb(82, 236, 89);
            public static Color _AlertLevel_1 = Color.FromArgb(140, 236, 82);
            public static Color _AlertLevel_2 = Color.FromArgb(169, 236, 82);
            public static Color _AlertLevel_3 = Color.FromArgb(198, 236, 82);
            public static Color _AlertLevel_4 = Color.FromArgb(227, 236, 82);
            public static Color _AlertLevel_5 = Color.FromArgb(236, 227, 82);
            public static Color _AlertLevel_6 = Color.FromArgb(236, 194, 82);
            public static Color _AlertLevel_7 = Color.FromArgb(236, 158, 82);
            public static Color _AlertLevel_8 = Color.FromArgb(236, 115, 82);
            public static Color _AlertLevel_9 = Color.FromArgb(236, 82, 82);
            /// <summary>
            /// Filled only by Drawing's static constructor; see eAlertLevels for how slots are
            /// indexed.
            /// </summary>
            public static Color[] _AlertLevels = new Color[(int)Drawing.eAlertLevels._count];

            public static Color _ControlLightLight = Color.FromArgb(255, 255, 255, 255);
            /// <summary>
            /// Read once from GraphicalItem.Instance when Colors initializes. Color is a value
            /// type, so later changes on that object do not reach this field or the brushes and
            /// pens built from it.
            /// </summary>
            public static Color _ControlLight = GraphicalItem.Instance.ControlLightColor;
            public static Color _Control = GraphicalItem.Instance.ControlColor;
            public static Color _ControlDark = Color.FromArgb(255, 128, 128, 128);
            public static Color _ControlDarkDark = Color.FromArgb(255, 64, 64, 64);
            public static Color _Black = Color.Black;
            /// <summary>
            /// FromArgb(alpha, color) keeps the RGB of _Black and replaces only the alpha, here 70
            /// of 255, which is about 27% opaque.
            /// </summary>
            public static Color _Black_70_Alpha = Color.FromArgb(70, _Black);
            public static Color _Black_128_Alpha = Color.FromArgb(128, _Black);
            public static Color _White = Color.White;
            public static Color _WhiteSmoke = Color.WhiteSmoke;

            public static Color _Gray = Color.Gray;
            public static Color _GrayLight = ControlPaint.Light(_Gray);
            /// <summary>
            /// Starting from Gray, the color is lightened four times in a row (Light, LightLight,
            /// LightLight, Light), and each step moves it closer to white.
            /// </summary>
            public static Color _GrayLightLight = ControlPaint.Light(ControlPaint.LightLight(ControlPaint.LightLight(_GrayLight)));
            public static Color _GrayDark = ControlPaint.Dark(_Gray);
            public static Color _GrayDark_128_Alpha = Color.FromArgb(128, _GrayDark);

            public static Color _Green = Color.Green;
            public static Color _GreenLight = ControlPaint.Light(Color.LightGreen);

            public static Color _Pink = Color.Pink;
            public static Color _PinkLight = ControlPaint.Light(Color.LightPink);

            /// <summary>
            /// _Orange holds Bisque, and every orange shade and alpha variant below is derived from
            /// that value.
            /// </summary>
            public static Color _Orange = Color.Bisque;
            public static Color _OrangeLightLight = ControlPaint.LightLight(_Orange);
            public static Color _OrangeLight = ControlPaint.Light(_Orange);
            public static Color _OrangeDark = ControlPaint.Dark(_Orange);
            public static Color _OrangeDarkDark = ControlPaint.Dark(_Orange);
            public static Color _Orange_50_Alpha = Color.FromArgb(50, _Orange);
            public static Color _Orange_100_Alpha = Color.FromArgb(100, _Orange);

            /// <summary>
            /// Likewise, _Blue holds LightBlue, which is the base for all the blue variants below.
            /// </summary>
            public static Color _Blue = Color.LightBlue;
            public static Color _BlueLightLight = ControlPaint.LightLight(_Blue);
            public static Color _BlueLight = ControlPaint.Light(_Blue);
            public static Color _BlueDark = ControlPaint.Dark(_Blue);
            public static Color _BlueDarkDark = ControlPaint.Dark(_Blue);
            public static Color _Blue_50_Alpha = Color.FromArgb(50, _Blue);
            public static Color _Blue_100_Alpha = Color.FromArgb(100, _Blue);

            public static Color _Custom_82_134_206 = Color.FromArgb(82, 134, 206);

            /// <summary>
            /// Taken from the system caption color when Colors is initialized. It reflects the
            /// theme active at that moment and ignores any later theme change.
            /// </summary>
            public static Color _InactiveCaption = ControlPaint.LightLight(SystemColors.ActiveCaption);
            public static Color _ActiveCaption = SystemColors.ActiveCaption;

            /// <summary>
            /// Theme values are copied once from GraphicalItem.Instance, as with _ControlLight
            /// above.
            /// </summary>
            public static Color _EnabledColor = GraphicalItem.Instance.EnabledColor;
            public static Color _BgGradientColor1 = GraphicalItem.Instance.BgGradientColor1;
            public static Color _BgGradientColor2 = GraphicalItem.Instance.BgGradientColor2;
            public static Color _ItemsBorder = GraphicalItem.Instance.ItemBorderColor;
            public static Color _ItemsBgFocus = GraphicalItem.Instance.ItemFocusColor;
            public static Color _ItemsBgClick = GraphicalItem.Instance.ItemClickColor;
        }

        public sealed partial class Brushes {
            private Brushes() { }

            /// <summary>
            /// Each brush is a shared GDI+ object created once from the color of the same name.
            /// Callers draw with it but must not dispose it or change its Color, because every
            /// other user holds the same instance. A SolidBrush keeps its own color, so reassigning
            /// a Colors field later leaves the brush unchanged.
            /// </summary>
            public static SolidBrush _Red = new SolidBrush(Colors._Red);
            public static SolidBrush _Gainsboro = new SolidBrush(Colors._Gainsboro);
            public static SolidBrush _Moccasin = new SolidBrush(Colors._Moccasin);

            public static SolidBrush _InactiveCaptionText = new SolidBrush(Colors._InactiveCaptionText);
            public static SolidBrush _ControlText = new SolidBrush(Colors._ControlText);
            public static SolidBrush _ActiveBorder = new SolidBrush(Colors._ActiveBorder);
            public static SolidBrush _HighLight = new SolidBrush(Colors._HighLight);
            public static SolidBrush _Window = new SolidBrush(Colors._Window);

            public static SolidBrush _AlertLevel_0 = new SolidBrush(Colors._AlertLevel_0);
            public static SolidBrush _AlertLevel_1 = new SolidBrush(Colors._AlertLevel_1);
            public static SolidBrush _AlertLevel_2 = new SolidBrush(Colors._AlertLevel_2);
            public static SolidBrush _AlertLevel_3 = new SolidBrush(Colors._AlertLevel_3);
            public static SolidBrush _AlertLevel_4 = new SolidBrush(Colors._AlertLevel_4);
            public static SolidBrush _AlertLevel_5 = new SolidBrush(Colors._AlertLevel_5);
            public static SolidBrush _AlertLevel_6 = new SolidBrush(Colors._AlertLevel_6);
            public static SolidBrush _AlertLevel_7 = new SolidBrush(Colors._AlertLevel_7);
            public static SolidBrush _AlertLevel_8 = new SolidBrush(Colors._AlertLevel_8);
            public static SolidBrush _AlertLevel_9 = new SolidBrush(Colors._AlertLevel_9);
            /// <summary>
            /// All ten slots are null until Drawing's static constructor copies the _AlertLevel_N
            /// brushes in.
            /// </summary>
            public static SolidBrush[] _AlertLevels = new SolidBrush[(int)eAlertLevels._count];

            public static SolidBrush _Control = new SolidBrush(Colors._Control);
            public static SolidBrush _ControlLight = new SolidBrush(Colors._ControlLight);
            public static SolidBrush _ControlLightLight = new SolidBrush(Colors._ControlLightLight);
            public static SolidBrush _ControlDark = new SolidBrush(Colors._ControlDark);
            public static SolidBrush _ControlDarkDark = new SolidBrush(Colors._ControlDarkDark);
            public static SolidBrush _Black = new SolidBrush(Colors._Black);
            public static SolidBrush _Black_70_Alpha = new SolidBrush(Colors._Black_70_Alpha);
            public static SolidBrush _Black_128_Alpha = new SolidBrush(Colors._Black_128_Alpha);
            public static SolidBrush _White = new SolidBrush(Colors._White);
            public static SolidBrush _WhiteSmoke = new SolidBrush(Colors._WhiteSmoke);

            public static SolidBrush _Gray = new SolidBrush(Colors._Gray);
            public static SolidBrush _GrayLight = new SolidBrush(Colors._GrayLight);
            public static SolidBrush _GrayLightLight = new SolidBrush(Colors._GrayLightLight);
            public static SolidBrush _GrayDark = new SolidBrush(Colors._GrayDark);
            public static SolidBrush _GrayDark_128_Alpha = new SolidBrush(Colors._GrayDark_128_Alpha);

            public static SolidBrush _Green = new SolidBrush(Colors._Green);
            public static SolidBrush _GreenLight = new SolidBrush(Colors._GreenLight);

            public static SolidBrush _Pink = new SolidBrush(Colors._Pink);
            public static SolidBrush _PinkLight = new SolidBrush(Colors._PinkLight);

            public static SolidBrush _Orange = new SolidBrush(Colors._Orange);
            public static SolidBrush _OrangeLightLight = new SolidBrush(Colors._OrangeLightLight);
            public static SolidBrush _OrangeLight = new SolidBrush(Colors._OrangeLight);
            public static SolidBrush _OrangeDark = new SolidBrush(Colors._OrangeDark);
            public static SolidBrush _OrangeDarkDark = new SolidBrush(Colors._OrangeDarkDark);
            public static SolidBrush _Orange_50_Alpha = new SolidBrush(Colors._Orange_50_Alpha);
            public static SolidBrush _Orange_100_Alpha = new SolidBrush(Colors._Orange_100_Alpha);

            public static SolidBrush _Blue = new SolidBrush(Colors._Blue);
            public static SolidBrush _BlueLightLight = new SolidBrush(Colors._BlueLightLight);
            public static SolidBrush _BlueLight = new SolidBrush(Colors._BlueLight);
            public static SolidBrush _BlueDark = new SolidBrush(Colors._BlueDark);
            public static SolidBrush _BlueDarkDark = new SolidBrush(Colors._BlueDarkDark);
            public static SolidBrush _Blue_50_Alpha = new SolidBrush(Colors._Blue_50_Alpha);
            public static SolidBrush _Blue_100_Alpha = new SolidBrush(Colors._Blue_100_Alpha);

            public static SolidBrush _Custom_82_134_206 = new SolidBrush(Colors._Custom_82_134_206);

            public static SolidBrush _InactiveCaption = new SolidBrush(Colors._InactiveCaption);
            public static SolidBrush _ActiveCaption = new SolidBrush(Colors._ActiveCaption);

            public static SolidBrush _EnabledColor = new SolidBrush(Colors._EnabledColor);
            public static SolidBrush _BgGradientColor1 = new SolidBrush(Colors._BgGradientColor1);
            public static SolidBrush _BgGradientColor2 = new SolidBrush(Colors._BgGradientColor2);
            public static SolidBrush _ItemsBorder = new SolidBrush(Colors._ItemsBorder);
            public static SolidBrush _ItemsBgFocus = new SolidBrush(Colors._ItemsBgFocus);
            public static SolidBrush _ItemsBgClick = new SolidBrush(Colors._ItemsBgClick);
        }

        public sealed partial class Pens {
            private Pens() { }

            /// <summary>
            /// Pens made from a color alone are one unit wide. Like the brushes, they are shared
            /// instances created once, so changing Width, DashStyle or Color on one alters it for
            /// every caller.
            /// </summary>
            public static Pen _Red = new Pen(Colors._Red);
            public static Pen _Gainsboro = new Pen(Colors._Gainsboro);
            public static Pen _Moccasin = new Pen(Colors._Moccasin);

            public static Pen _InactiveCaptionText = new Pen(Colors._InactiveCaptionText);
            public static Pen _ControlText = new Pen(Colors._ControlText);
            public static Pen _ActiveBorder = new Pen(Colors._ActiveBorder);
            public static Pen _HighLight = new Pen(Colors._HighLight);
            public static Pen _Window = new Pen(Colors._Window);

            public static Pen _Control = new Pen(Colors._Control);
            /// <summary>
            /// The second argument sets a width of 2; this is the only pen here wider than one
            /// unit.
            /// </summary>
            public static Pen _Control_2 = new Pen(Colors._Control, 2);
            public static Pen _ControlLight = new Pen(Colors._ControlLight);
            public static Pen _ControlLightLight = new Pen(Colors._ControlLightLight);
            public static Pen _ControlDark = new Pen(Colors._ControlDark);
            public static Pen _ControlDarkDark = new Pen(Colors._ControlDarkDark);
            public static Pen _Black = new Pen(Colors._Black);
            public static Pen _Black_70_Alpha = new Pen(Colors._Black_70_Alpha);
            public static Pen _Black_128_Alpha = new Pen(Colors._Black_128_Alpha);
            public static Pen _White = new Pen(Colors._White);
            public static Pen _WhiteSmoke = new Pen(Colors._WhiteSmoke);

            public static Pen _Gray = new Pen(Colors._Gray);
            public static Pen _GrayLight = new Pen(Colors._GrayLight);
            public static Pen _GrayLightLight = new Pen(Colors._GrayLightLight);
            public static Pen _GrayDark = new Pen(Colors._GrayDark);
            public static Pen _GrayDark_128_Alpha = new Pen(Colors._GrayDark_128_Alpha);

            public static Pen _Pink = new Pen(Colors._Pink);
            public static Pen _PinkLight = new Pen(Colors._PinkLight);

            public static Pen _Green = new Pen(Colors._Green);
            public static Pen _GreenLight = new Pen(Colors._GreenLight);

            public static Pen _Orange = new Pen(Colors._Orange);
            public static Pen _OrangeLightLight = new Pen(Colors._OrangeLightLight);
            public static Pen _OrangeLight = new Pen(Colors._OrangeLight);
            public static Pen _OrangeDark = new Pen(Colors._OrangeDark);
            public static Pen _OrangeDarkDark = new Pen(Colors._OrangeDarkDark);
            public static Pen _Orange_50_Alpha = new Pen(Colors._Orange_50_Alpha);
            public static Pen _Orange_100_Alpha = new Pen(Colors._Orange_100_Alpha);

            public static Pen _Blue = new Pen(Colors._Blue);
            public static Pen _BlueLightLight = new Pen(Colors._BlueLightLight);
            public static Pen _BlueLight = new Pen(Colors._BlueLight);
            public static Pen _BlueDark = new Pen(Colors._BlueDark);
            public static Pen _BlueDarkDark = new Pen(Colors._BlueDarkDark);
            public static Pen _Blue_50_Alpha = new Pen(Colors._Blue_50_Alpha);
            public static Pen _Blue_100_Alpha = new Pen(Colors._Blue_100_Alpha);

            public static Pen _Custom_82_134_206 = new Pen(Colors._Custom_82_134_206);

            public static Pen _InactiveCaption = new Pen(Colors._InactiveCaption);
            public static Pen _ActiveCaption = new Pen(Colors._ActiveCaption);

            public static Pen _EnabledColor = new Pen(Colors._EnabledColor);
            public static Pen _BgGradientColor1 = new Pen(Colors._BgGradientColor1);
            public static Pen _BgGradientColor2 = new Pen(Colors._BgGradientColor2);
            public static Pen _ItemsBorder = new Pen(Colors._ItemsBorder);
            public static Pen _ItemsBgFocus = new Pen(Colors._ItemsBgFocus);
            public static Pen _ItemsBgClick = new Pen(Colors._ItemsBgClick);
        }

        public sealed partial class Fonts {
            private Fonts() { }
            /// <summary>
            /// Both constants hold the same family name. Changing TITLEFONTNAME alone restyles only
            /// the three _Title fonts.
            /// </summary>
            public const string FONTNAME = "Microsoft Sans Serif";
            public const string TITLEFONTNAME = "Microsoft Sans Serif";

            /// <summary>
            /// The two-argument Font constructor measures size in points, so 7.1f means 7.1 pt. All
            /// fonts here are shared instances that callers must not dispose.
            /// </summary>
            public static Font _VerySmall = new Font(FONTNAME, 7.1f);

            public static Font _Small = new Font(FONTNAME, 7.5f);
            public static Font _SmallBold = new Font(FONTNAME, 7.5f, FontStyle.Bold);

            public static Font _Medium = new Font(FONTNAME, 8.25f);
            public static Font _MediumBold = new Font(FONTNAME, 9f, FontStyle.Bold);
            public static Font _MediumBold_1 = new Font(FONTNAME, 9f, FontStyle.Bold);
            public static Font _MediumItalic = new Font(FONTNAME, 8.25f, FontStyle.Italic);

            public static Font _BigBoldItalic = new Font(FONTNAME, 9f, FontStyle.Bold | FontStyle.Italic);
            public static Font _Big = new Font(FONTNAME, 9f);
            public static Font _BigBold = new Font(FONTNAME, 9f, FontStyle.Bold);

            public static Font _VeryBig = new Font(FONTNAME, 12f);
            public static Font _VeryBigBold = new Font(FONTNAME, 12f, FontStyle.Bold);

            /// <summary>
            /// The title sizes sit between _Big at 9 pt and _VeryBig at 12 pt, except
            /// _TitleMediumBold, which uses _Medium's 8.25 pt in bold.
            /// </summary>
            public static Font _Title = new Font(TITLEFONTNAME, 10f);
            public static Font _TitleBold = new Font(TITLEFONTNAME, 10f, FontStyle.Bold);
            public static Font _TitleMediumBold = new Font(TITLEFONTNAME, 8.25f, FontStyle.Bold);
        }

        #region 画像を読み込んだりビットマップを操作したりする

        /// <summary>
        /// Loads frames from the assembly that defines DalsaVio._Resources.Resources.
        /// </summary>
        public static BitmapExCollection LoadAnimation(string pattern) {
            return LoadAnimation(pattern, typeof(DalsaVio._Resources.Resources).Assembly);
        }

        /// <summary>
        /// Frames are numbered from 1 with no gaps. Each pass asks LoadBitmap for the pattern plus
        /// a dot plus the next number and stops at the first null. For pattern "Busy" it tries
        /// "Busy.1", "Busy.2" and so on. If "Busy.3" is missing or fails to decode, the result
        /// holds two frames and "Busy.4" is never read. A missing first frame yields an empty
        /// collection, not null.
        /// </summary>
        public static BitmapExCollection LoadAnimation(string pattern, Assembly assembly) {
            int index = 1;

            BitmapEx bitmap = null;
            BitmapExCollection bitmapCollection = new BitmapExCollection();
            // The post-increment passes the current number and then advances it, so the first
            // request uses 1.
            while ((bitmap = LoadBitmap(pattern + "." + (index++), assembly)) != null) {
                bitmapCollection.Add(bitmap);
                bitmap = null;
            }
            return bitmapCollection;
        }

        /// <summary>
        /// Short form with no folder prefix, reading from the resource assembly.
        /// </summary>
        public static BitmapEx LoadBitmap(string name) {
            return LoadBitmap(string.Empty, name, typeof(DalsaVio._Resources.Resources).Assembly);
        }

        /// <summary>
        /// pathdir is placed directly before name with no separator added; the full overload below
        /// shows how the name is built.
        /// </summary>
        public static BitmapEx LoadBitmap(string pathdir, string name) {
            return LoadBitmap(pathdir, name, typeof(DalsaVio._Resources.Resources).Assembly);
        }

        public static BitmapEx LoadBitmap(string name, Assembly assembly) {
            return LoadBitmap(string.Empty, name, assembly);
        }

        /// <summary>
        /// Returns an independent premultiplied-alpha copy of an embedded PNG. It returns null when
        /// any argument is null, the resource is absent or its data cannot be decoded.
        /// </summary>
        public static BitmapEx LoadBitmap(string pathdir, string name, Assembly assembly) {
            if (pathdir == null || name == null || assembly == null)
                return null;

            // The lookup name is the assembly's short name, then ".Images.", then pathdir and name
            // joined, then ".png". So pathdir must end with a dot: pathdir "Icons." and name
            // "Save" look up "<assembly>.Images.Icons.Save.png". Resource names match
            // case-sensitively, and an unknown name gives a null stream rather than an exception.
            using (Stream imageStream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Images." + pathdir + name + ".png")) {
                if (imageStream == null)
                    return null;

                Bitmap originalBitmap = null;
                try {
                    // Any decode failure, such as a stream that is not an image, is caught and
                    // turned into null, which the block below returns.
                    originalBitmap = new Bitmap(imageStream);
                }
                catch (Exception) { originalBitmap = null; }

                BitmapEx textureBitmap;
                // A using block on a null reference is legal and skips disposal, so the null check
                // can sit inside it.
                using (originalBitmap) {
                    if (originalBitmap == null)
                        return null;

                    // A Bitmap built from a stream needs that stream open for its whole lifetime.
                    // Redrawing the pixels into a new bitmap of the same size lets both the stream
                    // and the decoded original be disposed here while the returned copy stays
                    // valid.
                    textureBitmap = new BitmapEx(new Bitmap(originalBitmap.Width, originalBitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb));
                    using (Graphics textureBitmapGraphics = Graphics.FromImage(textureBitmap.Bitmap)) {
                        textureBitmapGraphics.InterpolationMode = InterpolationMode.High;
                        textureBitmapGraphics.SmoothingMode = SmoothingMode.HighQuality;
                        textureBitmapGraphics.CompositingQuality = CompositingQuality.HighQuality;
                        // The image is drawn at its own width and height, so the quality settings
                        // above do not resize it.
                        textureBitmapGraphics.DrawImage(originalBitmap, 0, 0, originalBitmap.Width, originalBitmap.Height);
                    }
                }

                imageStream.Close();

                return textureBitmap;
            }
        }

        /// <summary>
        /// Returns a new bitmap of the same size in the default 32-bit ARGB format. The source is
        /// only read, and the caller owns the result and must dispose it.
        /// </summary>
        internal static Bitmap ConvertToGrayscale(Bitmap source) {
            Bitmap newBitmap = new Bitmap(source.Width, source.Height);
            for (int y = 0; y < newBitmap.Height; y++) {
                for (int x = 0; x < newBitmap.Width; x++) {
                    Color surfaceColor = source.GetPixel(x, y);
                    // Weighted luma: 0.3 + 0.59 + 0.11 = 1, so l stays within 0 to 255, and the
                    // cast truncates. Pure red (255, 0, 0) gives 76.5, which truncates to 76; pure
                    // green gives 150.45, which becomes 150.
                    int l = (int)(surfaceColor.R * 0.3 + surfaceColor.G * 0.59 + surfaceColor.B * 0.11);
                    // Alpha is copied from the source pixel, so transparent areas stay transparent
                    // and only the color channels turn gray.
                    newBitmap.SetPixel(x, y, Color.FromArgb(surfaceColor.A, l, l, l));
                }
            }
            return newBitmap;
        }
        #endregion

    }
}
