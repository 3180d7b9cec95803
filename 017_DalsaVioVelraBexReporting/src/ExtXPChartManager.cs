/*
 * Manages a report chart on a dashboard: it sets a title and a hidden no-data title, toggles the
 * chart between data and no-data looks, builds rich legend items and highlights hovered points and
 * legend entries. It also builds a footer of parameter inputs whose edits raise OnRefreshReport.
 * Call CreateFooterPanel before AddControlToPanel. The footer's pin button moves the whole
 * DashBoard into a floating ExtXPdetailDashBoard window. Closing that window puts the DashBoard
 * back into its original layout cell.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using DalsaVio.VelraBex.Reporting.Properties;
using DalsaVio._Controls;
using DalsaVio._Localization;

#endregion

namespace DalsaVio.VelraBex.Reporting
{
  public class ExtXPChartManager
  {
    #region Classes

    /// <summary>
    /// Floating window that borrows a DashBoard from its TableLayoutPanel and returns it to the
    /// same cell when closed. The pin button passed in closes the window while it is open. An
    /// optional legend is docked on the right behind a splitter; double-clicking the splitter
    /// collapses or restores it.
    /// </summary>
    public class ExtXPdetailDashBoard : SkyForm
    {
      #region Vars
      #region Private vars

      private readonly TableLayoutPanel _dashBoardLayoutPanel;
      private readonly TableLayoutPanelCellPosition _cellPosition;
      private readonly DashBoard _detailDashBoard;
      private readonly Button btnDetail;
      private readonly UserControl _legend;

      #endregion
      #endregion

      #region Events

      public event OnCloseDetailHandler OnCloseDetail;

      #endregion
      #region Constructors

      public ExtXPdetailDashBoard(DashBoard dashBoard, string title, Button btnDetail, UserControl legend)
      {
        _dashBoardLayoutPanel =  (TableLayoutPanel) dashBoard.Parent;
        _detailDashBoard = dashBoard;
        // The cell is read before Controls.Add below moves the dashboard out of the panel;
        // afterwards the panel could no longer report its position.
        _cellPosition = _dashBoardLayoutPanel.GetPositionFromControl(dashBoard);
        // The window opens 20 pixels right of and below the dashboard's screen origin, so it
        // visibly overlaps the spot it came from.
        var pt = dashBoard.PointToScreen(new Point());
        StartPosition = FormStartPosition.Manual;
        Left = pt.X + 20;
        Top = pt.Y + 20;
        this.btnDetail = btnDetail;
        Width = dashBoard.Width;
        Height = dashBoard.Height;
        // Adding the dashboard to this form's Controls removes it from the layout panel, since a
        // control has only one parent.
        Controls.Add(dashBoard);
        Text = title;
        ShowInTaskbar = false;
        TopMost = true;
        MinimizeBox = false;
        FormClosing += ExtXPdetailDashBoard_FormClosing;
        // While the window is open the shared pin button shows the unpin image and closes the
        // window. The manager's own click handler is detached at this point, so the button has one
        // job.
        btnDetail.BackgroundImage = Resources.unpinDashboard;
        btnDetail.Click += btnDetail_Click;
        _legend = legend;
        if (_legend != null)
        {
          var splitter = new SplitterEx
          {
              Width = 8,
              Dock = DockStyle.Right
          };
          Controls.Add(splitter);
          _legend.Dock = DockStyle.Right;
          // The legend starts at one third of the window width; for an 900 pixel window that is
          // 300 pixels.
          _legend.Width = Width/3;
          Controls.Add(_legend);
          splitter.MouseDoubleClick += splitter_MouseDoubleClick;
        }
      }

      #endregion
      #region Delegates

      public delegate void OnCloseDetailHandler();

      #endregion

      private bool _isCollapsed;
      private int _legendWidth;

      #region Event handlers

      /// <summary>
      /// Toggles the legend. Collapsing saves the current width in _legendWidth and sets the width
      /// to 0. Expanding restores the saved width, so a width the user dragged to is kept.
      /// </summary>
      private void splitter_MouseDoubleClick(object sender, MouseEventArgs args)
      {
        if (_isCollapsed)
        {
          _legend.Width = _legendWidth;
          _isCollapsed = false;
        }
        else
        {
          _legendWidth = _legend.Width;
          _legend.Width = 0;
          _isCollapsed = true;
        }
      }

      private void btnDetail_Click(object sender, EventArgs e)
      {
        Close();
      }

      /// <summary>
      /// Undoes the constructor in reverse. The legend is taken out first, and the dashboard is
      /// handed back to its layout panel at the saved cell, so neither is disposed with this form.
      /// The button handler is detached and the pin image restored before OnCloseDetail lets the
      /// manager dispose the form.
      /// </summary>
      private void ExtXPdetailDashBoard_FormClosing(object sender, FormClosingEventArgs e)
      {
        Controls.Remove(_legend);
        btnDetail.Click -= btnDetail_Click;
        _dashBoardLayoutPanel.Controls.Add(_detailDashBoard);
        _dashBoardLayoutPanel.SetCellPosition(_detailDashBoard, _cellPosition);
        btnDetail.BackgroundImage = Resources.pinDashboard;
        if (OnCloseDetail != null)
        {
          OnCloseDetail();
        }
      }

      #endregion
    }
    #endregion

    #region Events

    /// <summary>
    /// Raised by RefreshChart; the flag is false for refreshes started from footer controls.
    /// </summary>
    public event Action<bool> OnRefreshReport;

    #endregion
    #region Static Fields
    
    /// <summary>
    /// Upper bound applied by ClampTextBoxPeriodValue.
    /// </summary>
    public const int MAX_DAYS = 500;
    /// <summary>
    /// Upper bound applied by the numeric footer text boxes on every text change.
    /// </summary>
    public const int TEXTBOX_MAX_VALUE = 100000;
    #endregion
    #region Instance Fields

    /// <summary>
    /// Footer flow panel created by CreateFooterPanel; it stays null until then, and
    /// AddControlToPanel throws while it is null.
    /// </summary>
    private FlowLayoutPanel _panel;
    private Chart _chart;
    private Button _dockButton;
    /// <summary>
    /// Legend passed to CreateFooterPanel and handed to the floating window when the dashboard is
    /// undocked.
    /// </summary>
    private UserControl _legend;
    
    #endregion
    #region Constructors

    public ExtXPChartManager(Chart chart, string title)
    {
      _chart = chart;
      SetTitle(title);
    }

    #endregion

    /// <summary>
    /// Non-null only while the dashboard is undocked into its floating window.
    /// </summary>
    private ExtXPdetailDashBoard detailPanel;

    #region Functions

    /// <summary>
    /// Replaces all chart titles with exactly two: index 0 is the visible title at the top, and
    /// index 1 is the hidden no-data message at the bottom. InitChart and detailButton_Click rely
    /// on these indices, which is why the titles are cleared first on every call. It also renames
    /// the floating window when one is open.
    /// </summary>
    public void SetTitle(string title)
    {
      var fontItem = new Font("Arial", 12, FontStyle.Bold);
      var titleItem = new Title(title, Docking.Top, fontItem, Color.Gray);

      var fontItem2 = new Font("Arial", 10, FontStyle.Regular);
      var titleItem2 = new Title(Messages.GetString("__rep_l_nodata__"), Docking.Bottom, fontItem2, Color.DimGray)
                         {
                             Visible = false
                         };

      _chart.Titles.Clear();
      _chart.Titles.Add(titleItem);
      _chart.Titles.Add(titleItem2);

      if (detailPanel != null)
      {
        detailPanel.Text = title;
      }
    }

    /// <summary>
    /// With data, the first chart area and legend are shown, the no-data title is hidden and the
    /// background image is cleared. Without data, the reverse happens, and the background becomes
    /// the image path stored on the DashBoard three parent levels above the chart.
    /// </summary>
    private void InitChart(bool hasData)
    {
      _chart.ChartAreas[0].Visible = hasData;
      _chart.Legends[0].Enabled = hasData;
      _chart.Titles[1].Visible = !hasData;
      var buffPath = hasData ? "" : ((_chart.Parent.Parent.Parent as DashBoard)._columnPngFilePath);
      _chart.BackImage = buffPath;
      _chart.BackImageAlign = ChartImageAlign.Center;
      _chart.Update();
    }

    /// <summary>
    /// Counts as data only when the first table has at least one row; other tables are ignored. A
    /// null set, no tables or zero rows all give false and switch the chart to its no-data look.
    /// </summary>
    public bool DataExist(DataSet ds)
    {
      var buff = ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0;
      InitChart(buff);
      return buff;
    }

    /// <summary>
    /// MouseMove handler that clears every highlight on enabled series and legend custom items,
    /// then hatches whatever is under the cursor. It works on the legend items built by
    /// AddLegendItem.
    /// </summary>
    public static void HatchDataPointAndLegendItemOnMouseMove(object sender, MouseEventArgs e)
    {
      var chart = sender as Chart;
      var actifSeries = new List<Series>();
      foreach (Series serie in chart.Series)
      {
        if (serie.Enabled)
        {
          actifSeries.Add(serie);
        }
      }

      if (chart == null || actifSeries.Count <= 0)
      {
        return;
      }

      // The hit test is taken once, after collecting enabled series; disabled series keep whatever
      // styling they had.
      HitTestResult result = chart.HitTest(e.X, e.Y);

      foreach (Series serie in actifSeries)
      {
        foreach (DataPoint point in serie.Points)
        {
          point.BackGradientEndColor = Color.Black;
          point.BackHatchStyle = ChartHatchStyle.None;
          point.BorderWidth = 1;
          point.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
        }
      }

      foreach (Legend legend in chart.Legends)
      {
        foreach (LegendItem legendItem in legend.CustomItems)
        {
          legendItem.BackGradientEndColor = Color.Black;
          legendItem.BackHatchStyle = ChartHatchStyle.None;
          legendItem.BorderWidth = 1;
        }
      }

      if (result.ChartElementType == ChartElementType.DataPoint || result.ChartElementType == ChartElementType.LegendItem)
      {
        chart.Cursor = Cursors.Hand;

        var points = new List<DataPoint>();

        // A hit on a data point yields that single point. A legend item hit has no valid point
        // index, so its points come from the list stored in its Tag by AddLegendItem.
        if (result.PointIndex != -1 && result.PointIndex < result.Series.Points.Count)
        {
          points.Add(result.Series.Points[result.PointIndex]);
        }
        else if (result.ChartElementType == ChartElementType.LegendItem)
        {
          points = (result.Object as LegendItem).Tag as List<DataPoint>;
        }

        // An empty point list, for example from a legend item added with a null dataPoint, gives
        // no highlight and the default cursor.
        if (points == null || points.Count <= 0)
        {
          chart.Cursor = Cursors.Default;
          return;
        }

        foreach (DataPoint point in points)
        {
          point.BackGradientEndColor = Color.White;
          point.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
          point.BorderWidth = 2;
          point.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold | FontStyle.Underline);
        }

        if (result.ChartElementType == ChartElementType.LegendItem)
        {
          var legendItem = (result.Object as LegendItem);
          HatchLegendItem(legendItem);
        }

        if (result.ChartElementType == ChartElementType.DataPoint)
        {
          // With one series the legend is assumed to hold one item per point in point order, so
          // point 3 hatches legend item 3. With several series, the item whose Name equals the
          // series name is hatched.
          if (actifSeries.Count == 1)
          {
            if (result.PointIndex >= 0 && result.PointIndex < chart.Legends[0].CustomItems.Count)
            {
              HatchLegendItem(chart.Legends[0].CustomItems[result.PointIndex]);
            }
          }
          else
          {
            LegendItem legendItemToHatch = null;
            foreach (LegendItem item in chart.Legends[0].CustomItems)
            {
              if (item.Name == result.Series.Name)
              {
                legendItemToHatch = item;
                break;
              }
            }
            if (legendItemToHatch != null)
            {
              HatchLegendItem(legendItemToHatch);
            }
            
          }
        }
      }
      else
      {
        chart.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Applies the same highlight style used for hovered data points: a white gradient end, a
    /// backward-diagonal hatch and a border width of 2.
    /// </summary>
    public static void HatchLegendItem(LegendItem legendItem)
    {
      legendItem.BackGradientEndColor = Color.White;
      legendItem.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
      legendItem.BorderWidth = 2;
    }

    /// <summary>
    /// Builds one custom legend row with three cells: the count and percentage right-aligned, a
    /// large series symbol, and the title. For count 5 and percentage 12.345, the text is "5
    /// (12.3%)". Name lets the hover handler match the item to a series. Tag holds the point to
    /// highlight, or an empty list when dataPoint is null.
    /// </summary>
    public void AddLegendItem(string name, int count, Color color, string title, DataPoint dataPoint, double percentage)
    {
      var buffText = string.Format("{0,-2} ({1,2:0.0}%)", count, percentage);
      var item = new LegendItem
                  {
                      Style = LegendImageStyle.Rectangle,
                      Color = color,
                      Name = name
                  };

      var cell0 = new LegendCell
      {
          Alignment = ContentAlignment.MiddleRight,
          CellType = LegendCellType.Text,
          Text = buffText,
          Margins = new Margins(0, 20, 0, 0)
      };


      var cell2 = new LegendCell
      {
          CellType = LegendCellType.Symbol,
          SeriesSymbolSize = new Size(200, 80),
          Margins = new Margins(0, 10, 0, 20)
      };

      var cell1 = new LegendCell
      {
          Alignment = ContentAlignment.MiddleLeft,
          CellType = LegendCellType.Text,
          Text = title,
          Margins = new Margins(0, 20, 0, 0)
      };

      item.Cells.Add(cell0);
      item.Cells.Add(cell2);
      item.Cells.Add(cell1);

      var pts = new List<DataPoint>();
      if (dataPoint != null)
      {
        pts.Add(dataPoint);
      }

      item.Tag = pts;

      _chart.Legends[0].CustomItems.Add(item);
    }

    /// <summary>
    /// Adds a label plus an input control, side by side, to the footer and returns the input. For
    /// text boxes, args[0] is the initial text, and a missing one becomes empty. For a ComboBox,
    /// args are pairs of message code and value, so an odd count throws. refreshChart decides
    /// whether edits call RefreshChart.
    /// </summary>
    public Control AddControlToPanel(string codeMessage, TypeControl typeControl, bool refreshChart,
                                     params string[] args)
    {
      if (_panel == null)
      {
        throw new NullReferenceException("Panel Footer");
      }

      var label = new Label
                    {
                        Text = Messages.GetString(codeMessage),
                        TextAlign = ContentAlignment.MiddleLeft,
                        Font = new Font("", 10),
                        AutoSize = true,
                        Padding = new Padding(0, 3, 0, 0)
                    };
      Control control = null;

      switch (typeControl)
      {
        case TypeControl.TextBoxNumeric:
          control = CreateTextBoxNumeric(args.Length == 0 ? string.Empty : args[0], refreshChart);
          break;
        case TypeControl.TextBoxAlaphaNumeric:
          control = CreateTextBoxAlphaNumeric(args.Length == 0 ? string.Empty : args[0], refreshChart);
          break;
        case TypeControl.ComboBox:
          if (args.Length%2 != 0)
          {
            throw new ArgumentException("args");
          }
          control = CreateComboBox(args, refreshChart);
          break;
      }

      // Each label and input pair gets its own auto-sizing flow panel, so the pair wraps as one
      // unit inside the footer.
      var panel = new FlowLayoutPanel
                    {
                        Height = 20,
                        Width = label.Width + control.Width,
                        FlowDirection = FlowDirection.LeftToRight,
                        AutoSize = true,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink
                    };
      panel.Controls.Add(label);
      panel.Controls.Add(control);

      _panel.Controls.Add(panel);
      return control;
    }

    #region Vars

    private string _query = string.Empty;
    private List<Control> _parameters = new List<Control>();

    public List<Control> Parameters
    {
      get { return _parameters; }
      set { _parameters = value; }
    }

    public string Query
    {
      get { return _query; }
      set { _query = value; }
    }

    #endregion
    #region Delegates

    /// <summary>
    /// Raises OnRefreshReport if anyone subscribed; with no subscriber nothing happens.
    /// </summary>
    public void RefreshChart(bool isGlobalRefresh)
    {
      if (OnRefreshReport != null)
      {
        OnRefreshReport(isGlobalRefresh);
      }
    }

    #endregion

    #region Vars

    private readonly DataSet dsData = new DataSet();
    #endregion
    #region Interop

    #region Classes

    /// <summary>
    /// Combo entry pairing localized display text with a value; ToString returns Text, so the
    /// ComboBox shows Text.
    /// </summary>
    public class ComboBoxItem
    {
      #region Fields

      private string _text;
      private object _value;

      #endregion

      #region Members

      /// <summary>
      /// Gets or sets the text which will be shown in the <see cref="ComboBox"/>.
      /// </summary>
      public string Text
      {
        get { return _text; }
        set { _text = value; }
      }

      /// <summary>
      /// Gets or sets the corresponding value.
      /// </summary>
      public object Value
      {
        get { return _value; }
        set { _value = value; }
      }

      #endregion

      public override string ToString()
      {
        return Text;
      }
    }

    #endregion

    #region Enums

    /// <summary>
    /// Aliases share the numeric values of the main members, so a dashboard that passes TextBox or
    /// tcComboBox reaches the same switch case in AddControlToPanel.
    /// </summary>
    public enum TypeControl
    {
      TextBoxNumeric = 1,
      TextBoxAlaphaNumeric = 2,
      ComboBox = 3,
      // the names 015's dashboards use
      TextBox = TextBoxNumeric, TEXTBOX = TextBoxNumeric, tcTextBox = TextBoxNumeric, tcComboBox = ComboBox,
    }

    #endregion

    public void CreateFooterPanel()
    {
      CreateFooterPanel(null);
    }

    /// <summary>
    /// Creates the bottom-docked footer panel in the chart's parent and a small pin button in the
    /// chart's top-left corner. It also stores the legend for undocking. With no chart it does
    /// nothing, and AddControlToPanel will then throw.
    /// </summary>
    public void CreateFooterPanel(UserControl legend)
    {
      if (_chart != null)
      {
        _panel = new FlowLayoutPanel {AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Bottom, Height = 20};
        _chart.Parent.Controls.Add(_panel);
        _panel.FlowDirection = FlowDirection.LeftToRight;
        _dockButton = new Button
                        {
                            BackColor = Color.Transparent,
                            BackgroundImage = Resources.pinDashboard,
                            Width = 25,
                            FlatStyle = FlatStyle.Flat,
                            Left = 3,
                            Top = 3
                        };
        _chart.Controls.Add(_dockButton);
        var toolTip = new ToolTip();
        toolTip.SetToolTip(_dockButton, Messages.GetString("__rp_undock_dashboard__"));
        _dockButton.BackgroundImageLayout = ImageLayout.Stretch;
        _dockButton.Click += detailButton_Click;
        _legend = legend;
      }
    }

    /// <summary>
    /// Detaches itself first, so while undocked the button only triggers the window's close
    /// handler. The window takes the DashBoard three parent levels above the chart and uses the
    /// current top title as its caption.
    /// </summary>
    private void detailButton_Click(object sender, EventArgs e)
    {
      _dockButton.Click -= detailButton_Click;
      detailPanel = new ExtXPdetailDashBoard((DashBoard) _chart.Parent.Parent.Parent, _chart.Titles[0].Text, _dockButton, _legend);
      detailPanel.OnCloseDetail += detail_OnCloseDetail;
      detailPanel.Show();
    }

    /// <summary>
    /// Runs from the window's FormClosing after the dashboard has been returned. It re-arms the pin
    /// button and drops the window reference so SetTitle stops renaming it.
    /// </summary>
    private void detail_OnCloseDetail()
    {
      _dockButton.Click += detailButton_Click;
      detailPanel.Dispose();
      detailPanel = null;
    }

    /// <summary>
    /// Items come from consecutive arg pairs: the text is the localized first string and the value
    /// is the second. The width is the widest measured text plus 20 pixels. The first item is
    /// selected before the change handler is attached, so setting up the box never triggers a
    /// refresh.
    /// </summary>
    private Control CreateComboBox(string[] args, bool refreshChart)
    {
      var cbx = new ComboBox();
      cbx.DropDownStyle = ComboBoxStyle.DropDownList;
      cbx.FlatStyle = FlatStyle.Standard;
      cbx.Tag = refreshChart;
      var max = 0;
      for (var ind = 0; ind < args.Length; ind += 2)
      {
        var item = new ComboBoxItem {Text = Messages.GetString(args[ind])};
        max = Math.Max(TextRenderer.MeasureText(item.Text, cbx.Font).Width, max);
        item.Value = args[ind + 1];
        cbx.Items.Add(item);
      }
      cbx.Width = max + 20;
      cbx.SelectedIndex = 0;
      cbx.SelectedIndexChanged += cbx_SelectedIndexChanged;
      return cbx;
    }

    private void cbx_SelectedIndexChanged(object sender, EventArgs e)
    {
      var cbx = sender as ComboBox;
      // Tag holds the refreshChart flag set in CreateComboBox.
      var refreshChart = (bool)cbx.Tag;
      if (refreshChart)
      {
        RefreshChart(false);
      }
    }

    /// <summary>
    /// Only an initial text that parses as an integer gets the 40 pixel width, the key and text
    /// filters and the refresh flag. Any other text leaves an empty box with none of these handlers
    /// and no Tag.
    /// </summary>
    public Control CreateTextBoxNumeric(string initText, bool autoRefresh)
    {
      var txt = new TextBox
                  {
                      BorderStyle = BorderStyle.FixedSingle,
                      Margin = new Padding(0, 6, 0, 0)
                  };
      int value;
      if (int.TryParse(initText, out value))
      {
        txt.Width = 40;
        txt.Text = initText;
        txt.KeyPress += txtNumeric_KeyPress;
        txt.TextChanged += txtNumeric_TextChanged;
        txt.Validated += txtBox_Validated;
        txt.Tag = autoRefresh;
      }
      else
      {
        txt.Text = string.Empty;
      }

      return txt;
    }

    /// <summary>
    /// Normalizes the text on every change. Empty becomes "0", a value above TEXTBOX_MAX_VALUE or
    /// an unparsable value becomes "100000", and leading zeros are dropped, so "007" becomes "7".
    /// Setting Text raises this handler again, but the second pass leaves the text unchanged.
    /// </summary>
    private void txtNumeric_TextChanged(object sender, EventArgs e)
    {
      var txt = sender as TextBox;
      if (string.IsNullOrEmpty(txt.Text))
      {
        txt.Text = "0";
      }
      else
      {
        var value = 0;
        if (!int.TryParse(txt.Text, out value) || value > TEXTBOX_MAX_VALUE)
        {
          txt.Text = TEXTBOX_MAX_VALUE.ToString();
        }
        else
        {
          txt.Text = value.ToString();
        }
      }
    }

    /// <summary>
    /// Shared by both text box kinds; it refreshes only when the Tag flag from creation is true.
    /// </summary>
    private void txtBox_Validated(object sender, EventArgs e)
    {
      var txt = sender as TextBox;
      var refreshChart = (bool) txt.Tag;

      if (refreshChart)
      {
        RefreshChart(false);
      }
    }

    /// <summary>
    /// Blocks every non-digit key except Backspace. Return is blocked too, but it moves focus to
    /// the parent, which validates the box and so can trigger a refresh.
    /// </summary>
    private void txtNumeric_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!char.IsNumber(e.KeyChar))
      {
        e.Handled = (e.KeyChar != (char) Keys.Back);
      }
      if (e.KeyChar == (char) Keys.Return)
      {
        ((TextBox)sender).Parent.Focus();
      }
    }

    public Control CreateTextBoxAlphaNumeric(string initText, bool autoRefresh)
    {
      var txt = new TextBox
      {
          Width = 100,
          Text = initText
      };
      txt.KeyPress += txtAlphaNumeric_KeyPress;
      txt.Validated += txtBox_Validated;
      txt.Tag = autoRefresh;
      return txt;
    }

    /// <summary>
    /// Lets every key through; Return only moves focus to the parent so that Validated fires.
    /// </summary>
    private void txtAlphaNumeric_KeyPress(object sender, KeyPressEventArgs e)
    {

      if (e.KeyChar == (char)Keys.Return)
      {
        ((TextBox)sender).Parent.Focus();
      }
    }

    /// <summary>
    /// Static handler for period boxes. Empty text becomes "0" and values above MAX_DAYS become
    /// "500", so "750" becomes "500". int.Parse requires the text to hold an integer.
    /// </summary>
    public static void ClampTextBoxPeriodValue(object sender, EventArgs e)
    {
      var txt = sender as TextBox;
      if (string.IsNullOrEmpty(txt.Text))
      {
        txt.Text = "0";
      }
      else
      {
        if (int.Parse(txt.Text) > MAX_DAYS)
        {
          txt.Text = MAX_DAYS.ToString();
        }
      }
    }
    #endregion
    #endregion
  }
}
