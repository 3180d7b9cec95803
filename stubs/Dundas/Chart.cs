// Stand-in for the Dundas chart control (Dundas.Charting.WinControl), outside code no registry serves.
// Only the members 017 (reporting) and 015 (dashboards) call. The chart model is kept here and drawn
// with GDI+ (Render.cs): titles, legend, pie and doughnut, bars and columns (stacked or not), lines and
// points, bound from a DataSet/DataTable/DataView through ValueMemberX/ValueMembersY when painted.
// (System.Windows.Forms.DataVisualization can't carry it: Mono's copy throws NotImplementedException
// from Series.Add, BeginInit, DataBind and draws nothing.)
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl {
	public delegate void PaintEventHandler(object sender, ChartPaintEventArgs e);

	public partial class Chart : Control, ISupportInitialize {
		public Chart() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
			Series = new SeriesCollection();
			ChartAreas = new ElementCollection<ChartArea>();
			Legends = new ElementCollection<Legend>();
			Titles = new TitleCollection();
			BorderSkin = new BorderSkin();
			Palette = ChartColorPalette.BrightPastel;
			PaletteCustomColors = new Color[0];
		}
		public event PaintEventHandler PrePaint;
		public event PaintEventHandler PostPaint;
		public event EventHandler<ToolTipEventArgs> GetToolTipText;
		public event EventHandler<DataPointLabelTextEventArgs> GetDataPointLabelText;
		public SeriesCollection Series { get; }
		public ElementCollection<ChartArea> ChartAreas { get; }
		public ElementCollection<Legend> Legends { get; }
		public TitleCollection Titles { get; }
		public BorderSkin BorderSkin { get; }
		public ChartColorPalette Palette { get; set; }
		public Color[] PaletteCustomColors { get; set; }
		public GradientType BackGradientType { get; set; }
		public Color BackGradientEndColor { get; set; }
		public ChartHatchStyle BackHatchStyle { get; set; }
		public string BackImage { get; set; } = string.Empty;
		public ChartImageAlign BackImageAlign { get; set; }
		public ChartImageWrapMode BackImageMode { get; set; }
		public Color BackImageTranspColor { get; set; }
		public Color BorderLineColor { get; set; }
		public ChartDashStyle BorderLineStyle { get; set; }
		public int BorderLineWidth { get; set; } = 1;
		public bool AlwaysRecreateHotregions { get; set; }
		public bool SoftShadows { get; set; }
		private object _dataSource;
		private bool _bindPending;
		/// <summary>A DataSet (first table), DataTable or DataView: bound into the series when painted.</summary>
		public object DataSource { get { return _dataSource; } set { _dataSource = value; _bindPending = true; } }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class ChartPaintEventArgs : EventArgs {
		public ChartPaintEventArgs(Chart chart) { Chart = chart; }
		public Chart Chart { get; }
	}

	public class ToolTipEventArgs : EventArgs {
		public ToolTipEventArgs(HitTestResult result, string text) { HitTestResult = result; Text = text; }
		public HitTestResult HitTestResult { get; }
		public string Text { get; set; }
	}

	public class DataPointLabelTextEventArgs : EventArgs {
		public DataPointLabelTextEventArgs(DataPoint point) { DataPoint = point; }
		public DataPoint DataPoint { get; }
	}

	public class HitTestResult {
		public ChartElementType ChartElementType { get; set; } = ChartElementType.Nothing;
		public int PointIndex { get; set; } = -1;
		public Series Series { get; set; }
		public object Object { get; set; }
	}

	public class ElementCollection<T> : List<T> { }

	public class SeriesCollection : ElementCollection<Series> {
		/// <summary>
		/// A name not in the collection gives null in this stub, unlike Dundas, which throws.
		/// </summary>
		public Series this[string name] { get { return Find(s => s.Name == name); } }
		public Series Add(string name) { Series series = new Series(name); Add(series); return series; }
	}

	public class TitleCollection : ElementCollection<Title> {
		public Title Add(string text) { Title title = new Title(text); Add(title); return title; }
	}

	public class DataPointCollection : ElementCollection<DataPoint> {
		public DataPoint FindMaxValue() {
			DataPoint max = null;
			foreach (DataPoint p in this)
				if (p.YValues.Length > 0 && (max == null || p.YValues[0] > max.YValues[0])) max = p;
			return max;
		}
	}

	/// <summary>What a series and its points share.</summary>
	public class DataPointAttributes : IDisposable {
		private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public Color Color { get; set; }
		public Color BorderColor { get; set; }
		public int BorderWidth { get; set; } = 1;
		public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.Solid;
		public Color BackGradientEndColor { get; set; }
		public ChartHatchStyle BackHatchStyle { get; set; }
		public Font Font { get; set; }
		public int FontAngle { get; set; }
		public string Label { get; set; } = string.Empty;
		public string LegendText { get; set; } = string.Empty;
		public string ToolTip { get; set; } = string.Empty;
		public string AxisLabel { get; set; } = string.Empty;
		public bool ShowLabelAsValue { get; set; }
		public MarkerStyle MarkerStyle { get; set; }
		public int MarkerSize { get; set; } = 5;
		public Color MarkerColor { get; set; }
		public Color MarkerBorderColor { get; set; }
		public int MarkerBorderWidth { get; set; } = 1;
		/// <summary>"Name=Value, Name=Value".</summary>
		public string CustomAttributes {
			get { return string.Join(", ", new List<string>(Pairs())); }
			set {
				_attributes.Clear();
				foreach (string pair in (value ?? string.Empty).Split(',')) {
					int eq = pair.IndexOf('=');
					if (eq > 0) _attributes[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
				}
			}
		}
		private IEnumerable<string> Pairs() { foreach (var p in _attributes) yield return p.Key + "=" + p.Value; }
		public string this[string name] {
			get { string v; return _attributes.TryGetValue(name, out v) ? v : null; }
			set { if (value == null) _attributes.Remove(name); else _attributes[name] = value; }
		}
		public void SetAttribute(string name, string value) { this[name] = value; }
		public void Dispose() { }
	}

	public class Series : DataPointAttributes {
		public Series() : this(string.Empty) { }
		public Series(string name) { Name = name; }
		public string Name { get; set; }
		public SeriesChartType Type { get; set; } = SeriesChartType.Column;
		public string ChartType { get { return Type.ToString(); } set { Type = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), value); } }
		public DataPointCollection Points { get; } = new DataPointCollection();
		public string ValueMemberX { get; set; } = string.Empty;
		public string ValueMembersY { get; set; } = string.Empty;
		public bool Enabled { get; set; } = true;
		public bool ShowInLegend { get; set; } = true;
		public string ChartArea { get; set; } = string.Empty;
		public AxisType XAxisType { get; set; }
		public AxisType YAxisType { get; set; }
		public ChartValueTypes XValueType { get; set; }
		public ChartValueTypes YValueType { get; set; }
		public int YValuesPerPoint { get; set; } = 1;
		public ChartColorPalette Palette { get; set; }
		public Color[] PaletteCustomColors { get; set; } = new Color[0];
		public int ShadowOffset { get; set; }
		public DataPointAttributes EmptyPointStyle { get; } = new DataPointAttributes();
	}

	public class DataPoint : DataPointAttributes {
		public DataPoint() { }
		/// <summary>
		/// The series argument is ignored here and YValues keeps a single value. In Dundas, the
		/// point takes as many Y values as the series' YValuesPerPoint.
		/// </summary>
		public DataPoint(Series series) { }
		public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
		public string Name { get; set; } = string.Empty;
		/// <summary>An empty point takes its place on the axis but is not drawn.</summary>
		public bool Empty { get; set; }
		public double XValue { get; set; }
		public double[] YValues { get; set; } = new double[] { 0 };
	}

	public class ChartArea {
		public string Name { get; set; }
		public bool Visible { get; set; } = true;
		public Axis AxisX { get; } = new Axis();
		public Axis AxisY { get; } = new Axis();
		public Axis AxisX2 { get; } = new Axis();
		public Axis AxisY2 { get; } = new Axis();
		public Axis[] Axes { get { return new[] { AxisX, AxisY, AxisX2, AxisY2 }; } }
		public Area3DStyle Area3DStyle { get; } = new Area3DStyle();
		public Color BackColor { get; set; }
		public Color BackGradientEndColor { get; set; }
		public GradientType BackGradientType { get; set; }
		public ChartHatchStyle BackHatchStyle { get; set; }
		public ChartImageWrapMode BackImageMode { get; set; }
		public ChartImageAlign BackImageAlign { get; set; }
		public Color BorderColor { get; set; }
		public Color ShadowColor { get; set; }
		public bool EquallySizedAxesFont { get; set; }
		/// <summary>The scale is worked out at each paint.</summary>
		public void ReCalc() { }
	}

	public class Area3DStyle { public int WallWidth { get; set; } }

	public class Axis {
		public AxisEnabled Enabled { get; set; }
		public double Interval { get; set; }
		public IntervalAutoMode IntervalAutoMode { get; set; }
		public DateTimeIntervalType IntervalOffsetType { get; set; }
		public DateTimeIntervalType IntervalType { get; set; }
		public LabelStyle LabelStyle { get; } = new LabelStyle();
		public bool LabelsAutoFit { get; set; } = true;
		public LabelsAutoFitStyle LabelsAutoFitStyle { get; set; }
		public int LabelsAutoFitMinFontSize { get; set; } = 6;
		public Color LineColor { get; set; } = Color.Black;
		public Grid MajorGrid { get; } = new Grid();
		public TickMark MajorTickMark { get; } = new TickMark();
		public bool Reverse { get; set; }
		public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
		public bool StartFromZero { get; set; } = true;
		/// <summary>NaN: worked out from the values.</summary>
		public double Minimum { get; set; } = double.NaN;
		public double Maximum { get; set; } = double.NaN;
		public bool Logarithmic { get; set; }
		public double LogarithmBase { get; set; } = 10;
		public ScaleBreakStyle ScaleBreakStyle { get; } = new ScaleBreakStyle();
		public List<CustomLabel> CustomLabels { get; } = new List<CustomLabel>();
	}

	public class Grid {
		public bool Enabled { get; set; } = true;
		public double Interval { get; set; }
		public double IntervalOffset { get; set; }
		public DateTimeIntervalType IntervalOffsetType { get; set; }
		public DateTimeIntervalType IntervalType { get; set; }
		public Color LineColor { get; set; } = Color.Black;
	}

	public class TickMark : Grid {
		public TickMarkStyle Style { get; set; }
		public ChartDashStyle LineStyle { get; set; }
	}

	public class LabelStyle {
		public bool Enabled { get; set; } = true;
		public Font Font { get; set; }
		public string Format { get; set; } = string.Empty;
		public double Interval { get; set; }
		public double IntervalOffset { get; set; }
		public DateTimeIntervalType IntervalOffsetType { get; set; }
		public DateTimeIntervalType IntervalType { get; set; }
		public bool OffsetLabels { get; set; }
		public bool ShowEndLabels { get; set; } = true;
		public bool TruncatedLabels { get; set; }
	}

	public class AxisScrollBar {
		public Color BackColor { get; set; }
		public Color ButtonColor { get; set; }
		public bool Enabled { get; set; }
	}

	public class ScaleBreakStyle { public bool Enabled { get; set; } }

	public class CustomLabel { public string Text { get; set; } }

	public class BorderSkin {
		public Color FrameBackColor { get; set; }
		public Color FrameBorderColor { get; set; }
		public Color PageColor { get; set; }
	}

	public class Legend {
		public string Name { get; set; }
		public bool Enabled { get; set; } = true;
		public StringAlignment Alignment { get; set; }
		public bool AutoFitText { get; set; } = true;
		public Color BackColor { get; set; }
		public Color BorderColor { get; set; }
		public ChartDashStyle BorderStyle { get; set; }
		public List<LegendCellColumn> CellColumns { get; } = new List<LegendCellColumn>();
		public Legend() { CustomItems = new LegendItemsCollection(this); }
		public LegendItemsCollection CustomItems { get; }
		public bool DockInsideChartArea { get; set; } = true;
		public string DockToChartArea { get; set; } = string.Empty;
		public LegendDocking Docking { get; set; } = LegendDocking.Right;
		public bool EquallySpacedItems { get; set; }
		public Font Font { get; set; }
		public LegendSeparatorType HeaderSeparator { get; set; }
		public int ItemColumnSpacing { get; set; }
		public LegendStyle LegendStyle { get; set; }
		public float MaxAutoSize { get; set; } = 50f;
		public LegendTableStyle TableStyle { get; set; }
		public int TextWrapThreshold { get; set; }
		public string Title { get; set; } = string.Empty;
		public Font TitleFont { get; set; }
	}

	public class LegendItemsCollection : ElementCollection<LegendItem> {
		private readonly Legend _legend;
		public LegendItemsCollection(Legend legend) { _legend = legend; }
		public new void Add(LegendItem item) { item.Legend = _legend; base.Add(item); }
	}

	public class LegendItem {
		public Legend Legend { get; set; }
		public string Name { get; set; } = string.Empty;
		public Color Color { get; set; }
		public LegendImageStyle Style { get; set; }
		public MarkerStyle MarkerStyle { get; set; }
		public Color MarkerColor { get; set; }
		public int MarkerSize { get; set; } = 5;
		public Color MarkerBorderColor { get; set; }
		public ChartHatchStyle BackHatchStyle { get; set; }
		public Color BackGradientEndColor { get; set; }
		public int BorderWidth { get; set; } = 1;
		public object Tag { get; set; }
		public string ToolTip { get; set; } = string.Empty;
		public List<LegendCell> Cells { get; } = new List<LegendCell>();
	}

	public class LegendCell {
		public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
		public LegendCellType CellType { get; set; }
		public string Text { get; set; } = string.Empty;
		public Margins Margins { get; set; }
		public Size SeriesSymbolSize { get; set; }
	}

	public class LegendCellColumn {
		public string Name { get; set; }
		public string HeaderText { get; set; } = string.Empty;
		public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
	}

	public class Margins {
		public Margins(int top, int bottom, int left, int right) { Top = top; Bottom = bottom; Left = left; Right = right; }
		public int Top { get; set; }
		public int Bottom { get; set; }
		public int Left { get; set; }
		public int Right { get; set; }
	}

	public class Title {
		public Title() { }
		public Title(string text) { Text = text; }
		public Title(string text, Docking docking, Font font, Color color) { Text = text; Docking = docking; Font = font; Color = color; }
		public string Name { get; set; }
		public string Text { get; set; } = string.Empty;
		public Color Color { get; set; } = Color.Black;
		public Font Font { get; set; }
		public Docking Docking { get; set; } = Docking.Top;
		public int DockOffset { get; set; }
		public bool DockInsideChartArea { get; set; } = true;
		public bool Visible { get; set; } = true;
	}

	public class DataManipulator {
		public void Sort(PointsSortOrder order, Series series) {
			series.Points.Sort((a, b) => order == PointsSortOrder.Ascending ? a.YValues[0].CompareTo(b.YValues[0]) : b.YValues[0].CompareTo(a.YValues[0]));
		}
	}

	public enum SeriesChartType { Point, FastPoint, Line, Bar, StackedBar, StackedBar100, Column, StackedColumn, Pie, Doughnut }
	public enum MarkerStyle { None, Circle, Cross, Star5 }
	public enum ChartDashStyle { NotSet, Dot, Solid }
	public enum ChartHatchStyle { None, BackwardDiagonal, DarkUpwardDiagonal, DiagonalCross }
	public enum ChartColorPalette { BrightPastel, Excel, Light, Pastel, SeaGreen, SemiTransparent, Blue, DundasLight }
	public enum DateTimeIntervalType { Auto, Number }
	public enum IntervalAutoMode { FixedCount, VariableCount }
	public enum LegendTableStyle { Auto, Tall }
	public enum LegendStyle { Table, Column }
	public enum LegendSeparatorType { None, Line }
	public enum LegendImageStyle { Rectangle, Marker }
	public enum LegendCellType { Text, SeriesSymbol, Symbol }
	public enum GradientType { None, TopBottom }
	public enum ChartImageAlign { TopLeft, Center, Left, TopRight }
	public enum ChartImageWrapMode { Tile, Scaled, Unscaled }
	public enum ChartValueTypes { Auto, Double, Single, String }
	public enum LegendDocking { Right, Left, Top, Bottom }
	public enum Docking { Top, Right, Bottom, Left }
	public enum ChartElementType { Nothing, DataPoint, DataPointLabel, DataPointValue, LegendItem }
	[Flags] public enum LabelsAutoFitStyle { None = 0, IncreaseFont = 1, DecreaseFont = 2, OffsetLabels = 4, LabelsAngleStep30 = 8, LabelsAngleStep45 = 16, LabelsAngleStep90 = 32, WordWrap = 64 }
	public enum TickMarkStyle { None, AcrossAxis, Cross }
	public enum AxisEnabled { Auto, True, False }
	public enum AxisType { Primary, Secondary }
	public enum PointsSortOrder { Ascending, Descending }
}
