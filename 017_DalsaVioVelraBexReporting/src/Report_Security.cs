/*
 * Builds a three-chart security dashboard: a pie of block counts per category (OVERFLOW, KEYLOG,
 * SU) and two stacked-bar charts of the top users and top hosts. SetChartsParams pairs each chart
 * with a ChartManager and a stored-procedure text, and the managers' AfterQueryProcessed callbacks
 * feed results back. chart1Manager_AfterQueryProcessed creates the pie points and links each one
 * to its fixed legend entry through Tag. The mouse and paint handlers then read those links to
 * colour and highlight matching slices and legend rows. BeforeExecuteQueries re-arms the one-shot
 * label passes for the bar charts before each query cycle.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Reporting
{
	public class Report_Security : DashBoardBody, IChartManager
	{
		/// <summary>
		/// Owns the pie chart's query; its AfterQueryProcessed callback is what fills chart1 with
		/// points.
		/// </summary>
		private ChartManager chart1Manager;

		private ChartManager chart2Manager;

		private ChartManager chart3Manager;

		private IContainer components;

		private Chart chart1;

		private Splitter splitter1;

		private Chart chart2;

		private Splitter splitter2;

		private Chart chart3;

		/// <summary>
		/// One-shot flag for chart3_GetDataPointLabelText. It is re-armed in BeforeExecuteQueries
		/// and cleared after the first label request, so the label pass runs once per query cycle.
		/// </summary>
		private bool _check3 = true;

		private bool _check2 = true;

		/// <summary>
		/// Fonts are applied after InitializeComponent has created the charts and before any data
		/// arrives.
		/// </summary>
		public Report_Security()
		{
			this.InitializeComponent();
			DashBoardBody.SetChartsFonts(new Chart[]
			{
				this.chart1,
				this.chart2,
				this.chart3
			});
			this.chart1.PrePaint += this.chart1_PrePaint;
			this.chart1.MouseMove += this.HashDataPointAndLegendItemOnMouseMove;
			this.chart1.GetDataPointLabelText += this.chart1_GetDataPointLabelText;
			this.chart2.GetDataPointLabelText += this.chart2_GetDataPointLabelText;
			this.chart2.GetToolTipText += this.chart_GetToolTipText;
			this.chart3.GetToolTipText += this.chart_GetToolTipText;
			this.UpdateToRealTimeReport();
		}

		/// <summary>
		/// Shared tooltip handler for chart2 and chart3. It shows "series name: first Y value", for
		/// example "&lt;localized KEYLOG name&gt;: 4". The text stays unchanged when the hit is not
		/// a data point, the index is out of range, or the point has no Y values.
		/// </summary>
		private void chart_GetToolTipText(object sender, ToolTipEventArgs e)
		{
			if (e.HitTestResult.ChartElementType == ChartElementType.DataPoint && e.HitTestResult.PointIndex != -1 && e.HitTestResult.Series != null && e.HitTestResult.Series.Points.Count > e.HitTestResult.PointIndex)
			{
				string name = e.HitTestResult.Series.Name;
				if (e.HitTestResult.Series.Points[e.HitTestResult.PointIndex].YValues.Length != 0)
				{
					string value = e.HitTestResult.Series.Points[e.HitTestResult.PointIndex].YValues[0].ToString();
					name = name + ": " + value;
					e.Text = name;
				}
			}
		}

		private void chart1_GetDataPointLabelText(object sender, DataPointLabelTextEventArgs e)
		{
			// TrimEnd with an empty array strips trailing whitespace, so the tooltip shows the
			// category name without padding.
			e.DataPoint.ToolTip = e.DataPoint.AxisLabel.TrimEnd(Array.Empty<char>());
		}

		/// <summary>
		/// Reapplies the category colours on every paint so slices keep the same colours as legend
		/// items 0–2. Slices with any other label keep whatever colour they already had.
		/// </summary>
		private void chart1_PrePaint(object sender, ChartPaintEventArgs e)
		{
			foreach (DataPoint dataPoint in this.chart1.Series[0].Points)
			{
				if (dataPoint.AxisLabel == "OVERFLOW")
				{
					dataPoint.Color = Color.FromArgb(220, 65, 140, 240);
				}
				else if (dataPoint.AxisLabel == "SU")
				{
					dataPoint.Color = Color.LimeGreen;
				}
				else if (dataPoint.AxisLabel == "KEYLOG")
				{
					dataPoint.Color = Color.Tomato;
				}
			}
		}

		/// <summary>
		/// Must run before any query or SetTitles, because it creates the managers that those calls
		/// dereference.
		/// </summary>
		public void SetChartsParams()
		{
			this.chart1Manager = new ChartManager(this, this.chart1, "__rep_total_blk__", "", "");
			this.chart1Manager.ChartDesc = "number of blk";
			// string.Format leaves the @-tokens as literal text, giving "velrabex..rp_security
			// totalblk,@startDate,@endDate,'@hostName',@userId,@topValue". Only the first argument
			// differs between the three charts.
			this.chart1Manager.Query = string.Format("velrabex..rp_security {0},{1},{2},'{3}',{4},{5}", new object[]
			{
				"totalblk",
				"@startDate",
				"@endDate",
				"@hostName",
				"@userId",
				"@topValue"
			});
			this.chart1Manager.AfterQueryProcessed += this.chart1Manager_AfterQueryProcessed;
			this.chart2Manager = new ChartManager(this, this.chart2, "__rep_total_blk_users__", "user", "OVERFLOW");
			// Series 0 gets no member binding here; only the manager receives "user" and
			// "OVERFLOW". Series 1 and 2 are bound directly to the KEYLOG and SU columns on the
			// same X column, so the bars stack.
			this.chart2.Series[0].Name = Messages.GetString("__rep_OVERFLOW_lg__", true);
			this.chart2.Series[1].Name = Messages.GetString("__rep_KEYLOG_lg__", true);
			this.chart2.Series[1].ValueMemberX = "user";
			this.chart2.Series[1].ValueMembersY = "KEYLOG";
			this.chart2.Series[2].Name = Messages.GetString("__rep_SU_lg__", true);
			this.chart2.Series[2].ValueMemberX = "user";
			this.chart2.Series[2].ValueMembersY = "SU";
			this.chart2Manager.Query = string.Format("velrabex..rp_security {0},{1},{2},'{3}',{4},{5}", new object[]
			{
				"topblku",
				"@startDate",
				"@endDate",
				"@hostName",
				"@userId",
				"@topValue"
			});
			this.chart2Manager.AfterQueryProcessed += this.chart2Manager_AfterQueryProcessed;
			this.chart3Manager = new ChartManager(this, this.chart3, "__rep_total_blk_hosts__", "hostname", "OVERFLOW");
			this.chart3.Series[0].Name = Messages.GetString("__rep_OVERFLOW_lg__", true);
			this.chart3.Series[1].Name = Messages.GetString("__rep_KEYLOG_lg__", true);
			this.chart3.Series[1].ValueMemberX = "hostname";
			this.chart3.Series[1].ValueMembersY = "KEYLOG";
			this.chart3.Series[2].Name = Messages.GetString("__rep_SU_lg__", true);
			this.chart3.Series[2].ValueMemberX = "hostname";
			this.chart3.Series[2].ValueMembersY = "SU";
			this.chart3Manager.Query = string.Format("velrabex..rp_security {0},{1},{2},'{3}',{4},{5}", new object[]
			{
				"topblkh",
				"@startDate",
				"@endDate",
				"@hostName",
				"@userId",
				"@topValue"
			});
		}

		/// <summary>
		/// chart1Manager_AfterQueryProcessed re-calls itself through Invoke when on a worker
		/// thread. In that case AddItemsLoLegendData and the data check run a second time on the UI
		/// thread.
		/// </summary>
		private void chart2Manager_AfterQueryProcessed(DataSet ds)
		{
		}

		private void chart1Manager_AfterQueryProcessed(DataSet ds)
		{
			try
			{
				this.chart1Manager.AddItemsLoLegendData();
				if (ChartManager.DataSetHasData(ds))
				{
					if (this.chart1.InvokeRequired)
					{
						this.chart1.Invoke(new Report_Security.ChartQueryProcessed(this.chart1Manager_AfterQueryProcessed), new object[]
						{
							ds
						});
					}
					else
					{
						// Unlinks every legend entry first, so a category missing from this result
						// set leaves its entry with a null Tag. Both hover and
						// AddItemsLoLegendData skip such entries.
						foreach (LegendItem legendItem in this.chart1.Legends[0].CustomItems)
						{
							legendItem.Tag = null;
						}
						for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
						{
							DataRow dataRow = ds.Tables[0].Rows[i];
							int count;
							// Column 0 is the category and column 1 the count. A row is skipped if
							// the count does not parse as an int or the category is empty.
							if (int.TryParse(dataRow.ItemArray[1].ToString(), out count) && !string.IsNullOrEmpty(dataRow.ItemArray[0].ToString()))
							{
								Color color;
								string legendText = string.Empty;
								int legendIndex = -1;
								if (dataRow.ItemArray[0].ToString() == "OVERFLOW")
								{
									color = Color.FromArgb(220, 65, 140, 240);
									legendText = Messages.GetString("__rep_OVERFLOW_lg__", true);
									legendIndex = 0;
								}
								else if (dataRow.ItemArray[0].ToString() == "KEYLOG")
								{
									color = Color.Tomato;
									legendText = Messages.GetString("__rep_KEYLOG_lg__", true);
									legendIndex = 1;
								}
								else if (dataRow.ItemArray[0].ToString() == "SU")
								{
									color = Color.LimeGreen;
									legendText = Messages.GetString("__rep_SU_lg__", true);
									legendIndex = 2;
								}
								else
								{
									// An unknown category still becomes a slice, but with an empty
									// colour and index -1. It is never linked to a legend entry.
									color = Color.Empty;
								}
								DataPoint dataPoint = new DataPoint(this.chart1.Series[0]);
								dataPoint.YValues = new double[]
								{
									(double)count
								};
								dataPoint.AxisLabel = dataRow.ItemArray[0].ToString();
								dataPoint.Color = color;
								// The index is checked against the entry count so a legend with
								// fewer than three items cannot throw. For example, KEYLOG maps to
								// index 1 and needs at least two entries.
								if (legendIndex < this.chart1.Legends[0].CustomItems.Count && legendIndex != -1)
								{
									this.chart1.Legends[0].CustomItems[legendIndex].Name = legendText;
									this.chart1.Legends[0].CustomItems[legendIndex].Tag = dataPoint;
									// The point's Name becomes "0", "1" or "2", matching its
									// legend position.
									dataPoint.Name = legendIndex.ToString();
								}
								this.chart1.Series[0].Points.Add(dataPoint);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		public void UpdateToRealTimeReport()
		{
		}

		public void UpdateToHisto24H()
		{
		}

		public void UpdateToHisto1W()
		{
		}

		public void UpdateToHisto2W()
		{
		}

		public void UpdateToHisto1M()
		{
		}

		public void BeforeExecuteQueries()
		{
			// chart2 shows only when no user filter is set (UserId == -1). chart3 shows only when
			// HostName still holds the literal "@hostName" placeholder.
			this.chart2.Visible = (base.UserId == -1);
			this.chart3.Visible = (base.HostName == "@hostName");
			this._check2 = true;
			this._check3 = true;
		}

		public void AfterAllQueriesExecuted()
		{
		}

		public void SetTitles()
		{
			// Title index 1 of chart1 is filled from a separate "nbblk" call to the same
			// procedure. How the query is used is left to ChartManager.UpdateChartTitle.
			this.chart1Manager.UpdateChartTitle(this.chart1Manager.TitlesStr[1], this.chart1.Titles[1], string.Format("velrabex..rp_security {0},{1},{2},'{3}',{4},{5}", new object[]
			{
				"nbblk",
				"@startDate",
				"@endDate",
				"@hostName",
				"@userId",
				"@topValue"
			}), null);
			// The {0} slot of the stored title template receives TopValue, so a TopValue of 10
			// inserts "10".
			this.chart2.Titles[0].Text = string.Format(this.chart2Manager.TitlesStr[0], base.TopValue.ToString());
			this.chart3.Titles[0].Text = string.Format(this.chart3Manager.TitlesStr[0], base.TopValue.ToString());
		}

		/// <summary>
		/// Attached only to chart1, where points live in Series[0]. It first clears every highlight
		/// on points and on both legends, then highlights at most one group, so only the item under
		/// the cursor stays marked.
		/// </summary>
		private void HashDataPointAndLegendItemOnMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				Chart chart = sender as Chart;
				if (chart != null)
				{
					HitTestResult hitTestResult = chart.HitTest(e.X, e.Y);
					foreach (DataPoint dataPoint in chart.Series[0].Points)
					{
						dataPoint.BackGradientEndColor = Color.Black;
						dataPoint.BackHatchStyle = ChartHatchStyle.None;
						dataPoint.BorderWidth = 1;
						dataPoint.Font = Fonts.Reporting.Series;
					}
					foreach (LegendItem legendItem in chart.Legends[0].CustomItems)
					{
						legendItem.BackHatchStyle = ChartHatchStyle.None;
						legendItem.BorderWidth = 1;
					}
					if (chart.Legends.Count == 2)
					{
						foreach (LegendItem secondLegendItem in chart.Legends[1].CustomItems)
						{
							secondLegendItem.BackHatchStyle = ChartHatchStyle.None;
							secondLegendItem.BorderWidth = 1;
						}
					}
					if (hitTestResult.ChartElementType == ChartElementType.DataPoint)
					{
						chart.Cursor = Cursors.Hand;
						// The hovered slice's axis label selects the legend entry: OVERFLOW is 0,
						// KEYLOG is 1, SU is 2. Any other label highlights only the slice.
						DataPoint hoveredPoint = chart.Series[0].Points[hitTestResult.PointIndex];
						hoveredPoint.BackGradientEndColor = Color.White;
						hoveredPoint.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
						hoveredPoint.BorderWidth = 2;
						hoveredPoint.Font = Fonts.Reporting.HighlightedSeries;
						int pointLegendIndex = -1;
						if (hoveredPoint.AxisLabel == "OVERFLOW")
						{
							pointLegendIndex = 0;
						}
						else if (hoveredPoint.AxisLabel == "KEYLOG")
						{
							pointLegendIndex = 1;
						}
						else if (hoveredPoint.AxisLabel == "SU")
						{
							pointLegendIndex = 2;
						}
						if (pointLegendIndex != -1)
						{
							chart.Legends[0].CustomItems[pointLegendIndex].BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
							chart.Legends[0].CustomItems[pointLegendIndex].BorderWidth = 2;
							if (chart.Legends.Count == 2 && chart.Legends[1].Enabled)
							{
								// The value legend is matched by the shared Tag reference, not by
								// position.
								LegendItem valueItem = Report_Security.FindLegendItemByPoint(chart.Legends[1], hoveredPoint);
								if (valueItem != null)
								{
									valueItem.BackGradientEndColor = Color.White;
									valueItem.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
									valueItem.BorderWidth = 2;
								}
							}
						}
					}
					else if (hitTestResult.ChartElementType == ChartElementType.LegendItem)
					{
						LegendItem hoveredItem = hitTestResult.Object as LegendItem;
						// Tag is set only on linked entries in legend 0, or on value items copied
						// from them. A hit on any other legend item highlights nothing.
						DataPoint itemPoint = hoveredItem.Tag as DataPoint;
						if (itemPoint != null)
						{
							int itemLegendIndex = -1;
							if (itemPoint.AxisLabel == "OVERFLOW")
							{
								itemLegendIndex = 0;
							}
							else if (itemPoint.AxisLabel == "KEYLOG")
							{
								itemLegendIndex = 1;
							}
							else if (itemPoint.AxisLabel == "SU")
							{
								itemLegendIndex = 2;
							}
							chart.Cursor = Cursors.Hand;
							itemPoint.BackGradientEndColor = Color.White;
							itemPoint.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
							itemPoint.BorderWidth = 2;
							itemPoint.Font = Fonts.Reporting.HighlightedSeries;
							hoveredItem.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
							hoveredItem.BorderWidth = 2;
							if (itemLegendIndex != -1 && chart.Legends.Count == 2 && chart.Legends[1].Enabled)
							{
								// If the hovered item belongs to the "values" legend, its partner
								// is looked up in legend 0. Otherwise it is looked up in legend 1,
								// the value legend.
								int legendNumber = (hoveredItem.Legend.Title == Messages.GetString("values", true)) ? 0 : 1;
								LegendItem matchItem = Report_Security.FindLegendItemByPoint(chart.Legends[legendNumber], itemPoint);
								if (matchItem != null)
								{
									matchItem.BackGradientEndColor = Color.White;
									matchItem.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
									matchItem.BorderWidth = 2;
								}
							}
						}
					}
					else
					{
						chart.Cursor = Cursors.Default;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.MessageBox, false);
			}
		}

		/// <summary>
		/// Returns the first custom item whose Tag is the same DataPoint instance, using reference
		/// comparison, or null if none matches.
		/// </summary>
		private static LegendItem FindLegendItemByPoint(Legend legend, DataPoint point)
		{
			foreach (LegendItem item in legend.CustomItems)
			{
				if (item.Tag == point)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the given legend as a value list: one item per linked entry of
		/// chart.Legends[0], in that legend's order. Each item is named by the point's first Y
		/// value, for example 7 becomes "7", or "-" when the point has no Y values. It shares the
		/// entry's Tag so the hover code can pair the two.
		/// </summary>
		public void AddItemsLoLegendData(Chart chart, Series serie, Legend legend, DataSet ds)
		{
			if (chart.InvokeRequired)
			{
				chart.Invoke(new Report_Security.AddItemsLoLegendDataDelegate(this.AddItemsLoLegendData), new object[]
				{
					chart,
					serie,
					legend,
					ds
				});
			}
			else if (ChartManager.DataSetHasData(ds))
			{
				// Slice labels are turned off because the values appear in this legend instead.
				serie["PieLabelStyle"] = "Disabled";
				legend.CustomItems.Clear();
				legend.Enabled = true;
				legend.Title = Messages.GetString("values", true);
				legend.TitleFont = new Font("Trebuchet MS", 8f, FontStyle.Bold | FontStyle.Underline);
				legend.Font = new Font("Trebuchet MS", 8f, FontStyle.Regular);
				foreach (LegendItem legendItem in chart.Legends[0].CustomItems)
				{
					DataPoint dataPoint = legendItem.Tag as DataPoint;
					if (dataPoint != null)
					{
						LegendItem valueItem = new LegendItem();
						valueItem.Name = ((dataPoint.YValues.Length != 0) ? dataPoint.YValues[0].ToString() : "-");
						valueItem.Color = legendItem.Color;
						valueItem.Tag = legendItem.Tag;
						valueItem.ToolTip = dataPoint.AxisLabel;
						legend.CustomItems.Add(valueItem);
					}
				}
			}
		}

		private void chart2_GetDataPointLabelText(object sender, DataPointLabelTextEventArgs e)
		{
			if (this._check2)
			{
				// Labels are written only when rows and SU points line up one to one. For example,
				// 3 rows and 3 points mean row i labels point i.
				if (ChartManager.DataSetHasData(this.chart2Manager.ChartDataSet) && this.chart2.Series.Count == 3 && this.chart2Manager.ChartDataSet.Tables[0].Rows.Count == this.chart2.Series[2].Points.Count)
				{
					for (int i = 0; i < this.chart2.Series[2].Points.Count; i++)
					{
						if (this.chart2Manager.ChartDataSet.Tables[0].Rows[i].ItemArray.Length == 5)
						{
							// Only rows with exactly five columns supply a label. Column 4 gets a
							// two-space prefix, so "12" becomes "  12".
							this.chart2.Series[2].Points[i].Label = "  " + this.chart2Manager.ChartDataSet.Tables[0].Rows[i].ItemArray[4].ToString();
						}
					}
				}
				// The flag is cleared even when the counts did not match, so no retry happens
				// until BeforeExecuteQueries runs again.
				this._check2 = false;
			}
		}

		/// <summary>
		/// Same one-shot labelling as chart2, applied to the host chart.
		/// </summary>
		private void chart3_GetDataPointLabelText(object sender, DataPointLabelTextEventArgs e)
		{
			if (this._check3)
			{
				if (ChartManager.DataSetHasData(this.chart3Manager.ChartDataSet) && this.chart3.Series.Count == 3 && this.chart3Manager.ChartDataSet.Tables[0].Rows.Count == this.chart3.Series[2].Points.Count)
				{
					for (int i = 0; i < this.chart3.Series[2].Points.Count; i++)
					{
						if (this.chart3Manager.ChartDataSet.Tables[0].Rows[i].ItemArray.Length == 5)
						{
							this.chart3.Series[2].Points[i].Label = "  " + this.chart3Manager.ChartDataSet.Tables[0].Rows[i].ItemArray[4].ToString();
						}
					}
				}
				this._check3 = false;
			}
		}

		/// <summary>
		/// components is null unless the designer added container-owned parts, hence the null
		/// check.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The legend items of chart1 are added in the order OVERFLOW, KEYLOG, SU. That order fixes
		/// the indices 0–2 used by the query, hover and paint code. legend2 on chart1 is the second
		/// legend that the hover code treats as the value legend.
		/// </summary>
		private void InitializeComponent()
		{
			ChartArea chartArea = new ChartArea();
			Legend legend = new Legend();
			LegendItem legendItem1 = new LegendItem();
			LegendItem legendItem2 = new LegendItem();
			LegendItem legendItem3 = new LegendItem();
			Legend legend2 = new Legend();
			Series series = new Series();
			Title title1 = new Title();
			Title title2 = new Title();
			ChartArea chartArea2 = new ChartArea();
			Legend legend3 = new Legend();
			Series series2 = new Series();
			Series series3 = new Series();
			Series series4 = new Series();
			Title title3 = new Title();
			Title title4 = new Title();
			ChartArea chartArea3 = new ChartArea();
			Legend legend4 = new Legend();
			Series series5 = new Series();
			Series series6 = new Series();
			Series series7 = new Series();
			Title title5 = new Title();
			Title title6 = new Title();
			this.chart1 = new Chart();
			this.splitter1 = new Splitter();
			this.chart2 = new Chart();
			this.splitter2 = new Splitter();
			this.chart3 = new Chart();
			((ISupportInitialize)this.chart1).BeginInit();
			((ISupportInitialize)this.chart2).BeginInit();
			((ISupportInitialize)this.chart3).BeginInit();
			base.SuspendLayout();
			this.chart1.AlwaysRecreateHotregions = true;
			this.chart1.BackColor = Color.Gainsboro;
			this.chart1.BackGradientType = GradientType.TopBottom;
			this.chart1.BackImageAlign = ChartImageAlign.TopRight;
			this.chart1.BackImageMode = ChartImageWrapMode.Scaled;
			this.chart1.BackImageTranspColor = Color.Transparent;
			this.chart1.BorderLineColor = Color.FromArgb(255, 128, 0);
			this.chart1.BorderLineStyle = ChartDashStyle.Solid;
			this.chart1.BorderSkin.FrameBackColor = Color.Transparent;
			chartArea.Area3DStyle.WallWidth = 0;
			chartArea.AxisX.Interval = 1.0;
			chartArea.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chartArea.AxisX.LabelsAutoFit = false;
			chartArea.AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			chartArea.AxisX.LabelStyle.TruncatedLabels = true;
			chartArea.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea.AxisX.MajorTickMark.Enabled = false;
			chartArea.AxisY.LabelsAutoFit = false;
			chartArea.AxisY.LabelStyle.Enabled = false;
			chartArea.AxisY.LabelStyle.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			chartArea.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea.AxisY.MajorGrid.Enabled = false;
			chartArea.AxisY.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea.AxisY.MajorTickMark.Enabled = false;
			chartArea.BackColor = Color.Gainsboro;
			chartArea.BackGradientEndColor = Color.Transparent;
			chartArea.BackGradientType = GradientType.TopBottom;
			chartArea.BackImageMode = ChartImageWrapMode.Scaled;
			chartArea.BorderColor = Color.Empty;
			chartArea.Name = "Default";
			chartArea.ShadowColor = Color.Transparent;
			this.chart1.ChartAreas.Add(chartArea);
			this.chart1.Dock = DockStyle.Top;
			legend.Alignment = StringAlignment.Center;
			legend.AutoFitText = false;
			legend.BackColor = Color.Transparent;
			legendItem1.Color = Color.FromArgb(220, 65, 140, 240);
			legendItem1.Name = "OVERFLOW";
			legendItem2.Color = Color.Tomato;
			legendItem2.Name = "KEYLOG";
			legendItem3.Color = Color.LimeGreen;
			legendItem3.Name = "SU";
			legend.CustomItems.Add(legendItem1);
			legend.CustomItems.Add(legendItem2);
			legend.CustomItems.Add(legendItem3);
			legend.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			legend.Name = "Default";
			legend.TitleFont = new Font("Trebuchet MS", 8f, FontStyle.Bold | FontStyle.Underline);
			legend2.BackColor = Color.Transparent;
			legend2.Docking = LegendDocking.Right;
			legend2.DockToChartArea = "Default";
			legend2.Name = "Legend2";
			this.chart1.Legends.Add(legend);
			this.chart1.Legends.Add(legend2);
			this.chart1.Location = new Point(0, 0);
			this.chart1.Name = "chart1";
			this.chart1.Palette = ChartColorPalette.BrightPastel;
			series.BorderColor = Color.FromArgb(64, 64, 64);
			series.BorderStyle = ChartDashStyle.NotSet;
			series.ChartType = "Pie";
			series.Color = Color.FromArgb(220, 65, 140, 240);
			series.CustomAttributes = "DoughnutRadius=70, PieLabelStyle=Outside, CollectedSliceExploded=True, PieDrawingStyle=SoftEdge, PieLineColor=DarkGray, PieLineArrowType=Triangle";
			series.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			series.MarkerColor = Color.Transparent;
			series.MarkerSize = 12;
			series.Name = "Series1";
			series.PaletteCustomColors = new Color[0];
			series.ShadowOffset = 1;
			series.ShowInLegend = false;
			series.ShowLabelAsValue = true;
			series.XValueType = ChartValueTypes.Double;
			series.YValuesPerPoint = 4;
			series.YValueType = ChartValueTypes.Double;
			this.chart1.Series.Add(series);
			this.chart1.Size = new Size(872, 300);
			this.chart1.TabIndex = 0;
			this.chart1.Text = "chart1";
			title1.Color = Color.FromArgb(26, 59, 105);
			title1.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			title1.Name = "Title1";
			title2.DockInsideChartArea = false;
			title2.Name = "Title2";
			this.chart1.Titles.Add(title1);
			this.chart1.Titles.Add(title2);
			this.splitter1.Cursor = Cursors.Arrow;
			this.splitter1.Dock = DockStyle.Top;
			this.splitter1.Location = new Point(0, 300);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new Size(872, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.chart2.AlwaysRecreateHotregions = true;
			this.chart2.BackColor = Color.Gainsboro;
			this.chart2.BackGradientType = GradientType.TopBottom;
			this.chart2.BackImageAlign = ChartImageAlign.TopRight;
			this.chart2.BackImageMode = ChartImageWrapMode.Scaled;
			this.chart2.BackImageTranspColor = Color.Transparent;
			this.chart2.BorderLineColor = Color.FromArgb(255, 128, 0);
			this.chart2.BorderLineStyle = ChartDashStyle.Solid;
			this.chart2.BorderSkin.FrameBackColor = Color.Transparent;
			chartArea2.Area3DStyle.WallWidth = 0;
			chartArea2.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chartArea2.AxisX.LabelsAutoFit = false;
			chartArea2.AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.WordWrap;
			chartArea2.AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			chartArea2.AxisX.LabelStyle.Interval = 0.0;
			chartArea2.AxisX.LabelStyle.IntervalOffset = 0.0;
			chartArea2.AxisX.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisX.LabelStyle.ShowEndLabels = false;
			chartArea2.AxisX.LabelStyle.TruncatedLabels = true;
			chartArea2.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisX.MajorGrid.Interval = 0.0;
			chartArea2.AxisX.MajorGrid.IntervalOffset = 0.0;
			chartArea2.AxisX.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisX.MajorTickMark.Enabled = false;
			chartArea2.AxisX.MajorTickMark.Interval = 0.0;
			chartArea2.AxisX.MajorTickMark.IntervalOffset = 0.0;
			chartArea2.AxisX.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisX.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisX.Reverse = true;
			chartArea2.AxisX.StartFromZero = false;
			chartArea2.AxisX2.LabelStyle.Interval = 0.0;
			chartArea2.AxisX2.LabelStyle.IntervalOffset = 0.0;
			chartArea2.AxisX2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisX2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisX2.MajorGrid.Interval = 0.0;
			chartArea2.AxisX2.MajorGrid.IntervalOffset = 0.0;
			chartArea2.AxisX2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisX2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisX2.MajorTickMark.Interval = 0.0;
			chartArea2.AxisX2.MajorTickMark.IntervalOffset = 0.0;
			chartArea2.AxisX2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisX2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisY.LabelsAutoFit = false;
			chartArea2.AxisY.LabelStyle.Enabled = false;
			chartArea2.AxisY.LabelStyle.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			chartArea2.AxisY.LabelStyle.Interval = 0.0;
			chartArea2.AxisY.LabelStyle.IntervalOffset = 0.0;
			chartArea2.AxisY.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisY.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisY.MajorGrid.Enabled = false;
			chartArea2.AxisY.MajorGrid.Interval = 0.0;
			chartArea2.AxisY.MajorGrid.IntervalOffset = 0.0;
			chartArea2.AxisY.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisY.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisY.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea2.AxisY.MajorTickMark.Enabled = false;
			chartArea2.AxisY.MajorTickMark.Interval = 0.0;
			chartArea2.AxisY.MajorTickMark.IntervalOffset = 0.0;
			chartArea2.AxisY.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisY.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisY2.LabelStyle.Interval = 0.0;
			chartArea2.AxisY2.LabelStyle.IntervalOffset = 0.0;
			chartArea2.AxisY2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisY2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisY2.MajorGrid.Interval = 0.0;
			chartArea2.AxisY2.MajorGrid.IntervalOffset = 0.0;
			chartArea2.AxisY2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisY2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.AxisY2.MajorTickMark.Interval = 0.0;
			chartArea2.AxisY2.MajorTickMark.IntervalOffset = 0.0;
			chartArea2.AxisY2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
			chartArea2.AxisY2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
			chartArea2.BackColor = Color.Gainsboro;
			chartArea2.BackGradientEndColor = Color.Transparent;
			chartArea2.BackGradientType = GradientType.TopBottom;
			chartArea2.BackImageMode = ChartImageWrapMode.Scaled;
			chartArea2.BorderColor = Color.Empty;
			chartArea2.Name = "Default";
			chartArea2.ShadowColor = Color.Transparent;
			this.chart2.ChartAreas.Add(chartArea2);
			this.chart2.Dock = DockStyle.Top;
			legend3.Alignment = StringAlignment.Center;
			legend3.AutoFitText = false;
			legend3.BackColor = Color.Transparent;
			legend3.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			legend3.Name = "Default";
			legend3.TitleFont = new Font("Trebuchet MS", 8f, FontStyle.Bold | FontStyle.Underline);
			this.chart2.Legends.Add(legend3);
			this.chart2.Location = new Point(0, 303);
			this.chart2.Name = "chart2";
			this.chart2.Palette = ChartColorPalette.BrightPastel;
			series2.BorderColor = Color.FromArgb(64, 64, 64);
			series2.ChartType = "StackedBar";
			series2.Color = Color.FromArgb(220, 65, 140, 240);
			series2.CustomAttributes = "DrawingStyle=LightToDark, StackedGroupName=, PointWidth=0.8";
			series2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			series2.Label = " ";
			series2.MarkerColor = Color.Transparent;
			series2.MarkerSize = 12;
			series2.MarkerStyle = MarkerStyle.Cross;
			series2.Name = "Series1";
			series2.PaletteCustomColors = new Color[0];
			series2.ShadowOffset = 1;
			series2.XValueType = ChartValueTypes.String;
			series2.YValueType = ChartValueTypes.Double;
			series3.BorderColor = Color.FromArgb(64, 64, 64);
			series3.ChartType = "StackedBar";
			series3.Color = Color.Tomato;
			series3.CustomAttributes = "DrawingStyle=LightToDark, StackedGroupName=, PointWidth=0.8";
			series3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
			series3.Label = " ";
			series3.Name = "Series2";
			series3.PaletteCustomColors = new Color[0];
			series3.ShadowOffset = 1;
			series3.XValueType = ChartValueTypes.String;
			series4.BorderColor = Color.FromArgb(64, 64, 64);
			series4.ChartType = "StackedBar";
			series4.Color = Color.LimeGreen;
			series4.CustomAttributes = "BarLabelStyle=Outside, DrawingStyle=LightToDark, StackedGroupName=, PointWidth=0.8";
			series4.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			series4.Name = "Series3";
			series4.PaletteCustomColors = new Color[0];
			series4.ShadowOffset = 1;
			series4.ShowLabelAsValue = true;
			series4.XValueType = ChartValueTypes.String;
			this.chart2.Series.Add(series2);
			this.chart2.Series.Add(series3);
			this.chart2.Series.Add(series4);
			this.chart2.Size = new Size(872, 300);
			this.chart2.TabIndex = 2;
			this.chart2.Text = "chart2";
			title3.Color = Color.FromArgb(26, 59, 105);
			title3.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			title3.Name = "Title1";
			title4.Name = "Title2";
			this.chart2.Titles.Add(title3);
			this.chart2.Titles.Add(title4);
			this.chart2.GetDataPointLabelText += this.chart2_GetDataPointLabelText;
			this.splitter2.Cursor = Cursors.Arrow;
			this.splitter2.Dock = DockStyle.Top;
			this.splitter2.Location = new Point(0, 603);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new Size(872, 3);
			this.splitter2.TabIndex = 3;
			this.splitter2.TabStop = false;
			this.chart3.AlwaysRecreateHotregions = true;
			this.chart3.BackColor = Color.Gainsboro;
			this.chart3.BackGradientType = GradientType.TopBottom;
			this.chart3.BackImageAlign = ChartImageAlign.TopRight;
			this.chart3.BackImageMode = ChartImageWrapMode.Scaled;
			this.chart3.BackImageTranspColor = Color.Transparent;
			this.chart3.BorderLineColor = Color.FromArgb(255, 128, 0);
			this.chart3.BorderLineStyle = ChartDashStyle.Solid;
			this.chart3.BorderSkin.FrameBackColor = Color.Transparent;
			chartArea3.Area3DStyle.WallWidth = 0;
			chartArea3.AxisX.Interval = 1.0;
			chartArea3.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chartArea3.AxisX.LabelsAutoFit = false;
			chartArea3.AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.WordWrap;
			chartArea3.AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			chartArea3.AxisX.LabelStyle.ShowEndLabels = false;
			chartArea3.AxisX.LabelStyle.TruncatedLabels = true;
			chartArea3.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisX.MajorTickMark.Enabled = false;
			chartArea3.AxisX.Reverse = true;
			chartArea3.AxisY.LabelsAutoFit = false;
			chartArea3.AxisY.LabelsAutoFitStyle = LabelsAutoFitStyle.WordWrap;
			chartArea3.AxisY.LabelStyle.Enabled = false;
			chartArea3.AxisY.LabelStyle.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			chartArea3.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisY.MajorGrid.Enabled = false;
			chartArea3.AxisY.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
			chartArea3.AxisY.MajorTickMark.Enabled = false;
			chartArea3.AxisY.ScaleBreakStyle.Enabled = true;
			chartArea3.BackColor = Color.Gainsboro;
			chartArea3.BackGradientEndColor = Color.Transparent;
			chartArea3.BackGradientType = GradientType.TopBottom;
			chartArea3.BackImageMode = ChartImageWrapMode.Scaled;
			chartArea3.BorderColor = Color.Empty;
			chartArea3.Name = "Default";
			chartArea3.ShadowColor = Color.Transparent;
			this.chart3.ChartAreas.Add(chartArea3);
			this.chart3.Dock = DockStyle.Top;
			legend4.Alignment = StringAlignment.Center;
			legend4.AutoFitText = false;
			legend4.BackColor = Color.Transparent;
			legend4.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
			legend4.Name = "Default";
			legend4.TitleFont = new Font("Trebuchet MS", 8f, FontStyle.Bold | FontStyle.Underline);
			this.chart3.Legends.Add(legend4);
			this.chart3.Location = new Point(0, 606);
			this.chart3.Name = "chart3";
			this.chart3.Palette = ChartColorPalette.BrightPastel;
			series5.BorderColor = Color.FromArgb(64, 64, 64);
			series5.ChartType = "StackedBar";
			series5.Color = Color.FromArgb(220, 65, 140, 240);
			series5.CustomAttributes = "DrawingStyle=LightToDark, EmptyPointValue=Average, StackedGroupName=";
			series5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			series5.Label = " ";
			series5.MarkerColor = Color.Transparent;
			series5.MarkerSize = 12;
			series5.MarkerStyle = MarkerStyle.Cross;
			series5.Name = "Series1";
			series5.PaletteCustomColors = new Color[0];
			series5.ShadowOffset = 1;
			series5.XValueType = ChartValueTypes.String;
			series5.YValueType = ChartValueTypes.Single;
			series6.BorderColor = Color.FromArgb(64, 64, 64);
			series6.ChartType = "StackedBar";
			series6.Color = Color.Tomato;
			series6.CustomAttributes = "DrawingStyle=LightToDark, EmptyPointValue=Average, StackedGroupName=, PointWidth=0.8";
			series6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
			series6.Label = " ";
			series6.Name = "Series2";
			series6.PaletteCustomColors = new Color[0];
			series6.ShadowOffset = 1;
			series6.XValueType = ChartValueTypes.String;
			series7.BorderColor = Color.FromArgb(64, 64, 64);
			series7.ChartType = "StackedBar";
			series7.Color = Color.LimeGreen;
			series7.CustomAttributes = "BarLabelStyle=Outside, DrawingStyle=LightToDark, EmptyPointValue=Average, StackedGroupName=, PointWidth=0.8";
			series7.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			series7.Name = "Series3";
			series7.PaletteCustomColors = new Color[0];
			series7.ShadowOffset = 1;
			series7.ShowLabelAsValue = true;
			series7.XValueType = ChartValueTypes.String;
			this.chart3.Series.Add(series5);
			this.chart3.Series.Add(series6);
			this.chart3.Series.Add(series7);
			this.chart3.Size = new Size(872, 300);
			this.chart3.TabIndex = 4;
			this.chart3.Text = "chart3";
			title5.Color = Color.FromArgb(26, 59, 105);
			title5.Font = new Font("Trebuchet MS", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			title5.Name = "Title1";
			title6.Name = "Title2";
			this.chart3.Titles.Add(title5);
			this.chart3.Titles.Add(title6);
			this.chart3.GetDataPointLabelText += this.chart3_GetDataPointLabelText;
			base.AutoScaleDimensions = new SizeF(7f, 15f);
			base.Controls.Add(this.chart3);
			base.Controls.Add(this.splitter2);
			base.Controls.Add(this.chart2);
			base.Controls.Add(this.splitter1);
			base.Controls.Add(this.chart1);
			base.Name = "Report_Security";
			base.Padding = new Padding(0, 0, 5, 0);
			base.Size = new Size(877, 839);
			((ISupportInitialize)this.chart1).EndInit();
			((ISupportInitialize)this.chart2).EndInit();
			((ISupportInitialize)this.chart3).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Lets chart1Manager_AfterQueryProcessed re-enter itself on the UI thread through
		/// Control.Invoke.
		/// </summary>
		private delegate void ChartQueryProcessed(DataSet ds);

		/// <summary>
		/// Lets AddItemsLoLegendData re-enter itself on the chart's UI thread through
		/// Control.Invoke.
		/// </summary>
		private delegate void AddItemsLoLegendDataDelegate(Chart chart, Series serie, Legend legend, DataSet ds);
	}
}
