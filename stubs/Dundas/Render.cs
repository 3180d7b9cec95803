// Stand-in for the Dundas chart control: binding, drawing and hit testing (see Chart.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl {
	public partial class Chart {
		private static readonly Color[] DefaultPalette = {
			Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10), Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191),
			Color.FromArgb(26, 59, 105), Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75), Color.FromArgb(0, 92, 219)
		};
		private readonly List<KeyValuePair<GraphicsPath, HitTestResult>> _regions = new List<KeyValuePair<GraphicsPath, HitTestResult>>();
		private ToolTip _toolTip;

		protected override void OnPaint(PaintEventArgs e) {
			Draw(e.Graphics, ClientRectangle);
			base.OnPaint(e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			HitTestResult hit = HitTest(e.X, e.Y);
			string text = hit.Object is DataPointAttributes ? ((DataPointAttributes)hit.Object).ToolTip : hit.Object is LegendItem ? ((LegendItem)hit.Object).ToolTip : string.Empty;
			if (GetToolTipText != null) {
				ToolTipEventArgs args = new ToolTipEventArgs(hit, text);
				GetToolTipText(this, args);
				text = args.Text;
			}
			if (_toolTip == null) _toolTip = new ToolTip();
			if (_toolTip.GetToolTip(this) != text) _toolTip.SetToolTip(this, text);
		}

		/// <summary>The element drawn at a point of the last paint.</summary>
		public HitTestResult HitTest(int x, int y) {
			for (int i = _regions.Count - 1; i >= 0; i--)
				if (_regions[i].Key.IsVisible(x, y)) return _regions[i].Value;
			return new HitTestResult();
		}

		/// <summary>Draws the chart into any graphics: the screen, an image.</summary>
		public void Draw(Graphics g, Rectangle bounds) {
			foreach (var region in _regions) region.Key.Dispose();
			_regions.Clear();
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Brush back = new SolidBrush(BackColor)) g.FillRectangle(back, bounds);
			if (_bindPending) Bind();
			if (GetDataPointLabelText != null)
				foreach (Series s in Series)
					foreach (DataPoint p in s.Points) GetDataPointLabelText(this, new DataPointLabelTextEventArgs(p));
			PrePaint?.Invoke(this, new ChartPaintEventArgs(this));
			if (!string.IsNullOrEmpty(BackImage) && File.Exists(BackImage))
				using (Image image = Image.FromFile(BackImage))
					g.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			Rectangle area = Rectangle.Inflate(bounds, -5, -5);
			foreach (Title t in Titles) {
				if (!t.Visible || string.IsNullOrEmpty(t.Text) || area.Height <= 0) continue;
				Font font = t.Font ?? Font;
				int h = (int)Math.Ceiling(g.MeasureString(t.Text, font, area.Width).Height);
				bool bottom = t.Docking == Docking.Bottom;
				using (Brush b = new SolidBrush(t.Color))
				using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
					g.DrawString(t.Text, font, b, new RectangleF(area.X, bottom ? area.Bottom - h : area.Y, area.Width, h), center);
				if (!bottom) area.Y += h;
				area.Height -= h;
			}
			foreach (Legend legend in Legends)
				if (legend.Enabled) area = DrawLegend(g, legend, area);
			// Only the first chart area is drawn in this stub, unlike Dundas, which lays out and
			// draws every chart area in the collection.
			ChartArea chartArea = ChartAreas.Count > 0 ? ChartAreas[0] : null;
			if (chartArea != null && chartArea.Visible && area.Width > 20 && area.Height > 20) {
				List<Series> shown = Series.FindAll(s => s.Enabled);
				if (shown.Count > 0 && (shown[0].Type == SeriesChartType.Pie || shown[0].Type == SeriesChartType.Doughnut))
					DrawPie(g, shown[0], area);
				else if (shown.Count > 0)
					DrawBarsAndLines(g, chartArea, shown, area);
			}
			foreach (Series s in Series) PostPaint?.Invoke(s, new ChartPaintEventArgs(this));
			PostPaint?.Invoke(this, new ChartPaintEventArgs(this));
			if (BorderLineColor.A > 0 && BorderLineWidth > 0)
				using (Pen pen = new Pen(BorderLineColor, BorderLineWidth)) g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}

		// The first table of a DataSet, a DataTable or a DataView, read into each series that names its columns.
		private void Bind() {
			_bindPending = false;
			DataView view = _dataSource is DataSet ? (((DataSet)_dataSource).Tables.Count > 0 ? ((DataSet)_dataSource).Tables[0].DefaultView : null)
				: _dataSource is DataTable ? ((DataTable)_dataSource).DefaultView : _dataSource as DataView;
			foreach (Series s in Series) {
				if (string.IsNullOrEmpty(s.ValueMembersY)) continue;
				s.Points.Clear();
				// Only the first name in ValueMembersY is bound, so every point gets one Y value,
				// unlike Dundas, which binds one Y value per listed column.
				string y = s.ValueMembersY.Split(',')[0].Trim();
				if (view == null || !view.Table.Columns.Contains(y) || (s.ValueMemberX.Length > 0 && !view.Table.Columns.Contains(s.ValueMemberX))) continue;
				foreach (DataRowView row in view) {
					DataPoint p = new DataPoint(s);
					double value;
					p.YValues = new[] { double.TryParse(Convert.ToString(row[y]), out value) ? value : 0 };
					if (s.ValueMemberX.Length > 0) {
						object x = row[s.ValueMemberX];
						if (x is string || !double.TryParse(Convert.ToString(x), out value)) p.AxisLabel = Convert.ToString(x);
						else p.XValue = value;
					}
					s.Points.Add(p);
				}
			}
		}

		private Color PaletteColor(int index) {
			Color[] colors = PaletteCustomColors != null && PaletteCustomColors.Length > 0 ? PaletteCustomColors : DefaultPalette;
			return colors[index % colors.Length];
		}

		private Color SeriesColor(Series s) {
			return s.Color.IsEmpty ? PaletteColor(Series.IndexOf(s)) : s.Color;
		}

		private Color PointColor(Series s, int index, bool byPoint) {
			Color color = s.Points[index].Color;
			return !color.IsEmpty ? color : byPoint && s.Color.IsEmpty ? PaletteColor(index) : SeriesColor(s);
		}

		private static Brush Fill(Color color, ChartHatchStyle hatch, Color second) {
			if (hatch == ChartHatchStyle.None) return new SolidBrush(color);
			HatchStyle style = hatch == ChartHatchStyle.BackwardDiagonal ? HatchStyle.BackwardDiagonal : hatch == ChartHatchStyle.DarkUpwardDiagonal ? HatchStyle.DarkUpwardDiagonal : HatchStyle.DiagonalCross;
			return new HatchBrush(style, second.IsEmpty ? Color.White : second, color);
		}

		private void AddRegion(GraphicsPath path, HitTestResult hit) {
			_regions.Add(new KeyValuePair<GraphicsPath, HitTestResult>(path, hit));
		}

		private static string Number(double value, string format) {
			return value.ToString(string.IsNullOrEmpty(format) ? "0.##" : format);
		}

		// The point's label (#VAL, #VALX and #PERCENT replaced), or its value where it is shown as a label.
		private static string LabelText(Series s, DataPoint p, double total) {
			string label = !string.IsNullOrEmpty(p.Label) ? p.Label : s.Label.Trim().Length > 0 ? s.Label : p.ShowLabelAsValue || s.ShowLabelAsValue ? "#VAL" : null;
			if (label == null) return null;
			return label.Replace("#VALX", p.AxisLabel).Replace("#VAL", Number(p.YValues[0], null))
				.Replace("#PERCENT", total > 0 ? (p.YValues[0] / total).ToString("P0") : string.Empty);
		}

		private static string ItemText(LegendItem item) {
			List<string> texts = new List<string>();
			foreach (LegendCell cell in item.Cells)
				if (cell.CellType == LegendCellType.Text && !string.IsNullOrEmpty(cell.Text)) texts.Add(cell.Text);
			return texts.Count > 0 ? string.Join("  ", texts.ToArray()) : item.Name;
		}

		private List<LegendItem> LegendItems(Legend legend) {
			if (legend.CustomItems.Count > 0) return legend.CustomItems;
			List<LegendItem> items = new List<LegendItem>();
			foreach (Series s in Series) {
				if (!s.Enabled || !s.ShowInLegend) continue;
				if (s.Type == SeriesChartType.Pie || s.Type == SeriesChartType.Doughnut) {
					for (int i = 0; i < s.Points.Count; i++)
						items.Add(new LegendItem { Legend = legend, Name = s.Points[i].LegendText.Length > 0 ? s.Points[i].LegendText : s.Points[i].AxisLabel, Color = PointColor(s, i, true), Tag = s.Points[i] });
				} else
					items.Add(new LegendItem { Legend = legend, Name = s.LegendText.Length > 0 ? s.LegendText : s.Name, Color = SeriesColor(s), Tag = s });
			}
			return items;
		}

		// Draws the legend on its side of the area and returns what is left of the area.
		private Rectangle DrawLegend(Graphics g, Legend legend, Rectangle area) {
			List<LegendItem> items = LegendItems(legend);
			if (items.Count == 0) return area;
			Font font = legend.Font ?? Font;
			int line = font.Height + 4;
			float textWidth = string.IsNullOrEmpty(legend.Title) ? 0 : g.MeasureString(legend.Title, legend.TitleFont ?? font).Width;
			foreach (LegendItem item in items) textWidth = Math.Max(textWidth, g.MeasureString(ItemText(item), font).Width + 22);
			int rows = items.Count + (string.IsNullOrEmpty(legend.Title) ? 0 : 1);
			bool side = legend.Docking == LegendDocking.Left || legend.Docking == LegendDocking.Right;
			float share = (legend.MaxAutoSize > 0 ? legend.MaxAutoSize : 50f) / 100f;
			int width = Math.Min((int)textWidth + 6, side ? (int)(area.Width * share) : area.Width);
			int height = Math.Min(line * rows + 4, side ? area.Height : (int)(area.Height * share));
			Rectangle box;
			if (legend.Docking == LegendDocking.Left) { box = new Rectangle(area.X, area.Y + (area.Height - height) / 2, width, height); area.X += width; area.Width -= width; }
			else if (legend.Docking == LegendDocking.Top) { box = new Rectangle(area.X + (area.Width - width) / 2, area.Y, width, height); area.Y += height; area.Height -= height; }
			else if (legend.Docking == LegendDocking.Bottom) { box = new Rectangle(area.X + (area.Width - width) / 2, area.Bottom - height, width, height); area.Height -= height; }
			else { box = new Rectangle(area.Right - width, area.Y + (area.Height - height) / 2, width, height); area.Width -= width; }
			if (legend.BackColor.A > 0) using (Brush b = new SolidBrush(legend.BackColor)) g.FillRectangle(b, box);
			if (legend.BorderColor.A > 0) using (Pen pen = new Pen(legend.BorderColor)) g.DrawRectangle(pen, box);
			int y = box.Y + 2;
			if (!string.IsNullOrEmpty(legend.Title)) {
				g.DrawString(legend.Title, legend.TitleFont ?? font, Brushes.Black, box.X + 2, y);
				y += line;
			}
			foreach (LegendItem item in items) {
				if (y + line > box.Bottom + 2) break;
				using (Brush b = Fill(item.Color, item.BackHatchStyle, item.BackGradientEndColor)) g.FillRectangle(b, box.X + 4, y + 2, 12, line - 6);
				g.DrawString(ItemText(item), font, Brushes.Black, box.X + 20, y);
				GraphicsPath path = new GraphicsPath();
				path.AddRectangle(new Rectangle(box.X, y, box.Width, line));
				AddRegion(path, new HitTestResult { ChartElementType = ChartElementType.LegendItem, Object = item, Series = item.Tag as Series });
				y += line;
			}
			return area;
		}

		private void DrawPie(Graphics g, Series s, Rectangle area) {
			double total = 0;
			foreach (DataPoint p in s.Points) if (!p.Empty && p.YValues[0] > 0) total += p.YValues[0];
			int d = Math.Min(area.Width, area.Height) - 10;
			if (total <= 0 || d < 10) return;
			Rectangle r = new Rectangle(area.X + (area.Width - d) / 2, area.Y + (area.Height - d) / 2, d, d);
			bool labels = s["PieLabelStyle"] != "Disabled";
			float angle = -90;
			for (int i = 0; i < s.Points.Count; i++) {
				DataPoint p = s.Points[i];
				if (p.Empty || p.YValues[0] <= 0) continue;
				float sweep = (float)(p.YValues[0] / total * 360);
				GraphicsPath path = new GraphicsPath();
				path.AddPie(r, angle, Math.Min(sweep, 359.99f));
				using (Brush b = Fill(PointColor(s, i, true), p.BackHatchStyle, p.BackGradientEndColor)) g.FillPath(b, path);
				g.DrawPath(Pens.White, path);
				AddRegion(path, new HitTestResult { ChartElementType = ChartElementType.DataPoint, Series = s, PointIndex = i, Object = p });
				string label = labels ? LabelText(s, p, total) : null;
				if (label != null) {
					double mid = (angle + sweep / 2) * Math.PI / 180;
					SizeF size = g.MeasureString(label, p.Font ?? s.Font ?? Font);
					g.DrawString(label, p.Font ?? s.Font ?? Font, Brushes.Black, (float)(r.X + d / 2 + Math.Cos(mid) * d * 0.36 - size.Width / 2), (float)(r.Y + d / 2 + Math.Sin(mid) * d * 0.36 - size.Height / 2));
				}
				angle += sweep;
			}
			if (s.Type == SeriesChartType.Doughnut) {
				int ring;
				int hole = d * (100 - (int.TryParse(s["DoughnutRadius"], out ring) ? ring : 60)) / 100;
				using (Brush back = new SolidBrush(BackColor)) g.FillEllipse(back, r.X + (d - hole) / 2, r.Y + (d - hole) / 2, hole, hole);
			}
		}

		private static bool IsStacked(SeriesChartType type) {
			return type == SeriesChartType.StackedBar || type == SeriesChartType.StackedBar100 || type == SeriesChartType.StackedColumn;
		}

		private static bool IsLine(SeriesChartType type) {
			return type == SeriesChartType.Line || type == SeriesChartType.Point || type == SeriesChartType.FastPoint;
		}

		// Bars (horizontal), columns, lines and points on one value axis and one category axis.
		private void DrawBarsAndLines(Graphics g, ChartArea chartArea, List<Series> shown, Rectangle area) {
			SeriesChartType type = shown[0].Type;
			bool horizontal = type == SeriesChartType.Bar || type == SeriesChartType.StackedBar || type == SeriesChartType.StackedBar100;
			bool stacked = IsStacked(type), percent = type == SeriesChartType.StackedBar100;
			int count = 0;
			foreach (Series s in shown) count = Math.Max(count, s.Points.Count);
			if (count == 0) return;
			double[] totals = new double[count];
			double max = 0, min = 0;
			for (int i = 0; i < count; i++)
				foreach (Series s in shown) {
					if (i >= s.Points.Count) continue;
					double y = s.Points[i].YValues[0];
					totals[i] += Math.Max(y, 0);
					if (!stacked || IsLine(s.Type)) { max = Math.Max(max, y); min = Math.Min(min, y); }
				}
			if (stacked) foreach (double t in totals) max = Math.Max(max, t);
			if (percent) max = 100;
			Axis valueAxis = chartArea.AxisY;
			bool log = valueAxis.Logarithmic && valueAxis.LogarithmBase > 1;
			double step = valueAxis.LabelStyle.Interval > 0 && (max - min) / valueAxis.LabelStyle.Interval <= 20 ? valueAxis.LabelStyle.Interval : NiceStep((max - min) / 5);
			max = double.IsNaN(valueAxis.Maximum) ? Math.Max(step, Math.Ceiling(max / step) * step) : valueAxis.Maximum;
			min = double.IsNaN(valueAxis.Minimum) ? Math.Floor(min / step) * step : valueAxis.Minimum;
			if (log) min = Math.Max(min, 1);
			if (max <= min) max = log ? min * valueAxis.LogarithmBase : min + step;
			Font axisFont = chartArea.AxisY.LabelStyle.Font ?? Font, categoryFont = chartArea.AxisX.LabelStyle.Font ?? Font;
			string format = chartArea.AxisY.LabelStyle.Format;
			string[] categories = new string[count];
			float categoryWidth = 0;
			for (int i = 0; i < count; i++) {
				DataPoint p = shown[0].Points.Count > i ? shown[0].Points[i] : null;
				categories[i] = p == null ? string.Empty : p.AxisLabel.Length > 0 ? p.AxisLabel : Number(p.XValue, null);
				categoryWidth = Math.Max(categoryWidth, g.MeasureString(categories[i], categoryFont).Width);
			}
			float valueWidth = Math.Max(g.MeasureString(Number(max, format), axisFont).Width, g.MeasureString(Number(min, format), axisFont).Width);
			float left = horizontal ? Math.Min(categoryWidth, area.Width / 3f) + 4 : valueWidth + 4;
			float bottom = (horizontal ? axisFont : categoryFont).Height + 4;
			RectangleF plot = new RectangleF(area.X + left, area.Y + 4, area.Width - left - 8, area.Height - bottom - 4);
			if (plot.Width < 10 || plot.Height < 10) return;
			Func<double, double> scale = v => log ? Math.Log(Math.Max(v, min), valueAxis.LogarithmBase) : v;
			double low = scale(min), high = scale(max);
			Func<double, float> at = v => horizontal ? plot.X + (float)((scale(v) - low) / (high - low) * plot.Width) : plot.Bottom - (float)((scale(v) - low) / (high - low) * plot.Height);
			float slot = (horizontal ? plot.Height : plot.Width) / count;
			bool reverse = chartArea.AxisX.Reverse;
			Func<int, float> slotStart = i => horizontal ? (reverse ? plot.Y + i * slot : plot.Bottom - (i + 1) * slot) : plot.X + (reverse ? count - 1 - i : i) * slot;
			using (Pen grid = new Pen(chartArea.AxisY.MajorGrid.LineColor) { DashStyle = DashStyle.Dot })
				for (double v = min; v <= max * 1.0001 + (log ? 0 : step / 2); v = log ? v * valueAxis.LogarithmBase : v + step) {
					float pos = at(v);
					string text = Number(v, format);
					SizeF size = g.MeasureString(text, axisFont);
					if (horizontal) {
						if (chartArea.AxisY.MajorGrid.Enabled) g.DrawLine(grid, pos, plot.Y, pos, plot.Bottom);
						if (chartArea.AxisY.LabelStyle.Enabled) g.DrawString(text, axisFont, Brushes.Black, pos - size.Width / 2, plot.Bottom + 2);
					} else {
						if (chartArea.AxisY.MajorGrid.Enabled) g.DrawLine(grid, plot.X, pos, plot.Right, pos);
						if (chartArea.AxisY.LabelStyle.Enabled) g.DrawString(text, axisFont, Brushes.Black, plot.X - size.Width - 2, pos - size.Height / 2);
					}
				}
			for (int i = 0; i < count; i++) {
				SizeF size = g.MeasureString(categories[i], categoryFont);
				float start = slotStart(i);
				if (horizontal) g.DrawString(categories[i], categoryFont, Brushes.Black, new RectangleF(area.X, start + (slot - size.Height) / 2, left - 4, size.Height));
				else g.DrawString(categories[i], categoryFont, Brushes.Black, start + (slot - size.Width) / 2, plot.Bottom + 2);
			}
			using (Pen axisX = new Pen(chartArea.AxisX.LineColor), axisY = new Pen(chartArea.AxisY.LineColor)) {
				g.DrawLine(horizontal ? axisX : axisY, plot.X, plot.Y, plot.X, plot.Bottom);
				g.DrawLine(horizontal ? axisY : axisX, plot.X, plot.Bottom, plot.Right, plot.Bottom);
			}
			List<Series> bars = shown.FindAll(s => !IsLine(s.Type));
			double[] stack = new double[count];
			foreach (Series s in shown) {
				int bar = bars.IndexOf(s);
				List<PointF> line = new List<PointF>();
				for (int i = 0; i < s.Points.Count; i++) {
					DataPoint p = s.Points[i];
					if (p.Empty) continue;
					double y = percent ? (totals[i] > 0 ? p.YValues[0] / totals[i] * 100 : 0) : p.YValues[0];
					float center = slotStart(i) + slot / 2;
					RectangleF shape;
					if (bar < 0) {
						PointF pt = horizontal ? new PointF(at(y), center) : new PointF(center, at(y));
						line.Add(pt);
						shape = new RectangleF(pt.X - 4, pt.Y - 4, 8, 8);
					} else {
						float thickness = slot * 0.8f / (stacked ? 1 : bars.Count);
						float offset = slotStart(i) + slot * 0.1f + (stacked ? 0 : bar * thickness);
						double from = stacked ? stack[i] : 0, to = from + y;
						if (stacked) stack[i] = to;
						float a = at(Math.Min(from, to)), b = at(Math.Max(from, to));
						shape = horizontal ? new RectangleF(a, offset, b - a, thickness) : new RectangleF(offset, b, thickness, a - b);
						using (Brush brush = Fill(PointColor(s, i, false), p.BackHatchStyle, p.BackGradientEndColor)) g.FillRectangle(brush, shape);
					}
					GraphicsPath path = new GraphicsPath();
					path.AddRectangle(shape);
					AddRegion(path, new HitTestResult { ChartElementType = ChartElementType.DataPoint, Series = s, PointIndex = i, Object = p });
					string label = LabelText(s, p, totals[i]);
					if (label != null) {
						SizeF size = g.MeasureString(label, p.Font ?? s.Font ?? Font);
						PointF place = horizontal ? new PointF(shape.Right - size.Width, center - size.Height / 2) : new PointF(center - size.Width / 2, shape.Y - size.Height);
						g.DrawString(label, p.Font ?? s.Font ?? Font, Brushes.Black, place);
					}
				}
				if (bar < 0 && line.Count > 0)
					using (Pen pen = new Pen(SeriesColor(s), Math.Max(1, s.BorderWidth)))
					using (Brush marker = new SolidBrush(s.MarkerColor.IsEmpty ? SeriesColor(s) : s.MarkerColor)) {
						if (s.Type == SeriesChartType.Line && line.Count > 1) g.DrawLines(pen, line.ToArray());
						if (s.Type != SeriesChartType.Line || s.MarkerStyle != MarkerStyle.None)
							foreach (PointF pt in line) g.FillEllipse(marker, pt.X - 3, pt.Y - 3, 6, 6);
					}
			}
		}

		private static double NiceStep(double raw) {
			if (raw <= 0) return 1;
			double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double f = raw / power;
			return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * power;
		}
	}
}
