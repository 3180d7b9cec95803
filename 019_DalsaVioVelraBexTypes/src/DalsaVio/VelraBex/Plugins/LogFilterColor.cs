using System;
using System.Collections;
using System.ComponentModel;
using DalsaVio._Utils;
using System.Drawing;
using System.Xml;
using System.Drawing.Design;
using DalsaVio._Localization;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Controls;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Color indexer.
    /// </summary>
    public class ColorIndex
    {
        /// <summary>
        /// Color.
        /// </summary>
        private Color _color = Colors.LogDefault;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ColorIndex()
        { }

        /// <summary>
        /// Default consructor.
        /// </summary>
        /// <param name="color"></param>
        public ColorIndex(Color color)
        { Color = color; }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="color"></param>
        public ColorIndex(ColorIndex color)
        {
            // A null source keeps the default log color.
            if (color != null)
                Color = color.Color;
        }

        /// <summary>
        /// Color.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    /// <summary>
    /// Use a dialog to select a color.
    /// </summary>
    public sealed class ColorTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Edit the value through a dialog.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="provider">Service provider.</param>
        /// <param name="value">Value.</param>
        /// <returns>New or former vlaue.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Check provider.
            if (context == null || context.Instance == null || provider == null) return value;
            // Oelect value.
            ColorIndex colorIndex = value as ColorIndex;
            // Values that are not a ColorIndex are returned unchanged, without a dialog.
            if (colorIndex != null)
            {
                // Create dialog.
                using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
                {
                    // The dialog opens on the current color. On OK the same ColorIndex instance is
                    // changed in place. On cancel the original value comes back untouched.
                    dialog.Color = colorIndex.Color;
                    // Show dialog and retrieve value.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Update value.
                        colorIndex.Color = dialog.Color;
                        return colorIndex;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Edit style is: dropdown.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <returns>Desired style.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Insure context.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            // Default.
            return base.GetEditStyle(context);
        }
    }

    /// <summary>
    /// Type converter of type ColorIndex.
    /// </summary>
    public sealed class ColorTypeConverter : CustomTypeConverter
    {
        /// <summary>
        /// Disable from string to color.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="sourceType">String type.</param>
        /// <returns>False.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Text editing is refused in the property grid. ConvertFrom still works when called
            // directly.
            return false;
        }

        /// <summary>
        /// Convert from color to string.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="culture">Culture.</param>
        /// <param name="value">Value.</param>
        /// <param name="destinationType">Destination type.</param>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            ColorIndex colorIndex = value as ColorIndex;
            if (colorIndex == null)
                return string.Empty;
            // The color is stored as its ARGB integer in invariant decimal. Opaque red,
            // 0xFFFF0000, becomes "-65536".
            return colorIndex.Color.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Conversion from string to color.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="culture">Culture.</param>
        /// <param name="value">Value.</param>
        /// <returns>Color.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                string str = value as string;
                // A non-string value gives the fallback color, not an exception.
                if (str == null)
                    return new ColorIndex(Colors.LogFallback);
                // The reverse of ConvertTo: "-65536" gives opaque red. Text that is not a number
                // or is out of Int32 range falls through to the fallback color.
                return new ColorIndex { Color = Color.FromArgb(Int32.Parse(str, System.Globalization.CultureInfo.InvariantCulture)) };
            }
            catch (ArgumentNullException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
            catch (FormatException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
            catch (OverflowException ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.KDebug); }
            return new ColorIndex(Colors.LogFallback);
        }
    }

    /// <summary>
    /// Presentation of editor of type ColorIndex.
    /// It uses a display type, which is NOT cached.
    /// </summary>
    [ToolboxItem(false)]
    public class ColorDisplayControl : Component, IDisplayControl
    {
        /// <summary>
        /// Components container.
        /// </summary>
        private IContainer components;

        #region Constructor / Destructor

        /// <summary>
        /// Default constructor.
        /// </summary>        
        public ColorDisplayControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dispose component OBLIGATORY
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. Cached brushes belong to
            // LogFilterColor.Brushes and are left alone.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IDisplayControl Members

        /// <summary>
        /// Draw display to test on edition screen.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="graphics"></param>
        /// <param name="Rect"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Supprimer les objets avant la mise hors de portée")]
        public void PaintValue(object item, Graphics graphics, Rectangle Rect)
        {
            ListViewItemEx itemEx = item as ListViewItemEx;
            if (itemEx == null || itemEx.ParentLine == null || graphics == null)
                return;
            ListViewEx _currentListViewEx = itemEx.ParentLine.ListViewEx;
            if (_currentListViewEx == null)
                return;
            ListViewColumnEx lvColumnHandlerEx = null;
            // The column index is checked against both bounds before indexing, so an item with a
            // stale column index draws nothing.
            if (_currentListViewEx.Columns.Count > 0 && itemEx.ColumnIndex < _currentListViewEx.Columns.Count && itemEx.ColumnIndex >= 0)
                lvColumnHandlerEx = _currentListViewEx.Columns[itemEx.ColumnIndex];

            if (lvColumnHandlerEx == null)
                return;
            if (!lvColumnHandlerEx.Visible)
                return;

            // Retrieve element color.
            ColorIndex colorIndex = itemEx.PropertyHandler.info.GetValue(itemEx.ParentLine.Tag, null) as ColorIndex;
            if (colorIndex == null)
                return;
            // Search brush.
            SolidBrush brush = LogFilterColor.Brushes[colorIndex.Color.ToArgb()] as SolidBrush;
            // Create it when needed.
            if (brush == null)
            {
                // The brush is created on first use and stored in the cache.
                brush = new SolidBrush(Color.FromArgb(colorIndex.Color.ToArgb()));
                if (brush == null)
                    return;
                LogFilterColor.Brushes[colorIndex.Color.ToArgb()] = brush;
            }
            // Define a square rectangle at left of column to display element color in it.
            Rectangle rectangle = new Rectangle(Rect.X + 7, Rect.Y + 2, Math.Min(Rect.Width, 35), Rect.Height - 4);
            graphics.FillRectangle(brush, rectangle);
            graphics.DrawRectangle(DalsaVio._Controls.Drawing.Pens.Black, rectangle);
        }

        #endregion        

        /// <summary>
        /// Create the components container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }

    /// <summary>
    /// A log filter for color managment.
    /// </summary>
    public class LogFilterColor : LogFilter
    {
        /// <summary>
        /// Brushes cache
        /// </summary>
        private static Hashtable _Brushes = new Hashtable();
        

        /// <summary>
        /// Color
        /// </summary>
        private ColorIndex _Color = new ColorIndex();


        /// <summary>
        /// Default constructor.
        /// </summary>
        public LogFilterColor()
        {
            // The default name goes through localization, so it depends on the UI language.
            Name = Messages.GetString("Color Filter",true);
        }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filter"></param>
        public LogFilterColor(LogFilterColor filter)
            : base(filter)
        {
            // A new ColorIndex is made because the editor changes ColorIndex in place. Sharing the
            // instance would recolor the source along with the copy.
            if (filter != null)
                Color = new ColorIndex(filter.Color);
        }

        /// <summary>
        /// Brushes cache
        /// </summary>
        [Browsable(false)]        
        public static Hashtable Brushes { get { return _Brushes; } }

        /// <summary>
        /// Get or Set filter color.
        /// </summary>        
        [TypeConverter(typeof(ColorTypeConverter))]
        [CustomItemDisplay(typeof(ColorDisplayControl))]
        [Editor(typeof(ColorTypeEditor), typeof(UITypeEditor))]
        [LocalizableCategory(@"Filter criteria", 0, "generic_action_settings")]
        [LocalizableName(@"Color")]
        [Rank(2)]
        public ColorIndex Color
        {
            get { return _Color; }
            set
            {
                _Color = value;
                if (_Color != null)
                {
                    // One brush per distinct ARGB value is added and never removed. Setting null
                    // changes nothing in the cache.
                    if (_Brushes[_Color.Color.ToArgb()] == null)
                        _Brushes[_Color.Color.ToArgb()] = new SolidBrush(_Color.Color);
                }
            }
        }

        /// <summary>
        /// ToXml from the xml generable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="w"></param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Color is written ahead of the base attributes and child filters.
            XmlUtils.WriteAttribute(this, @"Color", Color, w);
            base.ToXmlCallBack(sender, w);
        }
    }
}
