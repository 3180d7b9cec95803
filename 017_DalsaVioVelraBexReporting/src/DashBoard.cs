using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Reporting
{
	/// <summary>
	/// The frame of a report: a header with the title, the description and the report options above
	/// the body that holds the charts. It starts the body's generation and tells when it is done.
	/// </summary>
	public class DashBoard : SkyUserControl
	{
		public delegate void DashboardUpdatedEventHandler(DashBoard dashBoard);

		public event DashboardUpdatedEventHandler OnBeginGenerate;
		public event DashboardUpdatedEventHandler OnEndGenerate;

		public static Color ChartBorderColor = Color.Silver;

		// pictures shown by an empty chart (no data / error); none is shipped, so the charts show their text only
		public string _columnPngFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "column.png");
		public string _columnErrPngFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "column_err.png");

		private readonly Panel _headerPanel;
		private readonly ClearTypeLabel _titleLabel;
		private readonly ClearTypeLabel _descLabel;
		private readonly ReportOptionsControl _reportOptions;
		private DashBoardBody _body;

		public DashBoard() : this(false)
		{
		}

		/// <summary>
		/// Without the user interface (reports drawn by the service) the header is hidden and has no
		/// report options.
		/// </summary>
		public DashBoard(bool fromService)
		{
			_titleLabel = new ClearTypeLabel { Dock = DockStyle.Top, Font = new Font("Trebuchet MS", 14f, FontStyle.Bold), Height = 28 };
			_descLabel = new ClearTypeLabel { Dock = DockStyle.Top, Height = 20 };
			_headerPanel = new Panel { Dock = DockStyle.Top, Height = 120, Padding = new Padding(5), Visible = !fromService };
			if (!fromService)
			{
				_reportOptions = new ReportOptionsControl { Dock = DockStyle.Top };
				_headerPanel.Controls.Add(_reportOptions);
				// tall enough for the title, the description and the whole options control (filters, period, top)
				_headerPanel.Height = _titleLabel.Height + _descLabel.Height + _reportOptions.Height + _headerPanel.Padding.Vertical;
			}
			_headerPanel.Controls.Add(_descLabel);
			_headerPanel.Controls.Add(_titleLabel);
			Controls.Add(_headerPanel);
		}

		public Panel HeaderPanel { get { return _headerPanel; } }

		public DashBoardBody Body { get { return _body; } }

		public bool ShowReportOptions { get; set; } = true;

		public bool IsGenerating { get; private set; }

		public void SetBody(DashBoardBody body)
		{
			if (_body != null)
				Controls.Remove(_body);
			_body = body;
			_body.ParentDashBoard = this;
			_body.Dock = DockStyle.Fill;
			Controls.Add(_body);
			_body.BringToFront();
			if (_reportOptions != null)
				_reportOptions.Report = _body;
			SetHeaderLabels();
		}

		public void SetHeaderLabels()
		{
			if (_body == null)
				return;
			_titleLabel.Text = _body.DashBoardTitle;
			_descLabel.Text = _body.DashboardDesc;
			if (_reportOptions != null)
				_reportOptions.SetLabels();
		}

		public void ShowHeader()
		{
			_headerPanel.Visible = true;
			if (_reportOptions != null)
				_reportOptions.Visible = ShowReportOptions;
		}

		public void HideFiltersOptions()
		{
			if (_reportOptions != null)
				_reportOptions.HideFiltersPanel();
		}

		/// <summary>
		/// Generates with the values chosen in the report options.
		/// </summary>
		public void GenerateReport()
		{
			if (_reportOptions != null)
				_reportOptions.GenerateReport(ReportingConfiguration.ReportingConnection);
			else
				UpdateDashBoard();
		}

		/// <summary>
		/// Runs the body's queries; OnEndGenerate is raised once every chart is filled.
		/// </summary>
		public void UpdateDashBoard()
		{
			if (_body == null)
				return;
			ReportingConfiguration.CancelChartGeneration = false;
			IsGenerating = true;
			if (OnBeginGenerate != null)
				OnBeginGenerate(this);
			_body.SetTimeStamps();
			_body.DashboardDate = DateTime.Now.ToString(_Types.ConsoleConfiguration.sTimeFormat);
			SetHeaderLabels();
			_body.FillCharts();
		}

		public void Abort()
		{
			if (_body != null)
				_body.AbortFillingThread();
			FireDashboardUpdated();
		}

		public void FireDashboardUpdated()
		{
			IsGenerating = false;
			if (_body != null)
				_body.ReportGenerated = true;
			if (OnEndGenerate != null)
				OnEndGenerate(this);
		}

		public string HostLabelAndValue { get { return Messages.GetString("host", true) + ": " + FilterValue(_body.HostName); } }
		public string UserLabelAndValue { get { return Messages.GetString("user", true) + ": " + FilterValue(_body.UserId == -1 ? null : _body.UserName); } }
		public string DeviceLabelAndValue { get { return Messages.GetString("device", true) + ": " + FilterValue(_body.DeviceName); } }
		public string TypeLabelAndValue { get { return Messages.GetString("type", true) + ": " + _body.ReportTypeString; } }
		public string PeriodLabelAndValue { get { return _body.IsRealtime ? string.Empty : Messages.GetString("__rep_period__", true) + ": " + _body.ReportPeriodString; } }
		public string DateLabelAndValue { get { return Messages.GetString("__g_column_date__", true) + ": " + _body.DashboardDate; } }

		// an unset filter keeps its query keyword (@hostName...): all values
		private static string FilterValue(string value)
		{
			return string.IsNullOrEmpty(value) || value.StartsWith("@") ? "*" : value;
		}

		/// <summary>
		/// Draws the title and every visible chart of the body, scrolled out of view or not, into a
		/// PNG file.
		/// </summary>
		public void SaveDashBoardAsImage(string fileName)
		{
			Rectangle area = _body.DisplayRectangle;
			int top = string.IsNullOrEmpty(_body.DashBoardTitle) ? 0 : _titleLabel.Font.Height + 10;
			using (Bitmap bitmap = new Bitmap(Math.Max(1, area.Width), Math.Max(1, area.Height + top)))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(_body.BackColor);
				if (top > 0)
					g.DrawString(_body.DashBoardTitle, _titleLabel.Font, Brushes.Black, 5, 5);
				DrawCharts(_body, g, new Point(-area.X, top - area.Y));
				bitmap.Save(fileName, ImageFormat.Png);
			}
		}

		private static void DrawCharts(Control parent, Graphics g, Point offset)
		{
			foreach (Control control in parent.Controls)
			{
				if (!control.Visible)
					continue;
				Point location = new Point(offset.X + control.Left, offset.Y + control.Top);
				if (control is Chart)
					(control as Chart).Draw(g, new Rectangle(location, control.Size));
				else
					DrawCharts(control, g, location);
			}
		}
	}
}
