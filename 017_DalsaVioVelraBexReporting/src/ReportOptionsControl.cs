/*
 * A Windows Forms control where the user picks options and filters for one DashBoardBody report
 * and starts its generation. The options (realtime or historical type, end date, period, top
 * count) and the filters (user, host, device) live on two panels. Two arrow buttons swap either
 * panel into a shared hatched panel, and two summary panels show what the last generation used.
 * Filter lists are loaded on a BackgroundWorker, at most once per 900 DateUtils.DateTimeToUnixTime
 * units per list, and marshalled back to the UI thread into combo boxes whose Tag maps names to
 * ids. GenerateReport copies the current choices into Report, refreshes the summary labels and
 * asks the parent dashboard to update, so Report must be assigned before either panel or Enter key
 * is used.
 */
#region references

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Reporting.Controls;
using DalsaVio.VelraBex.Types;

#endregion

namespace DalsaVio.VelraBex.Reporting
{
    /// <summary>
    /// Most members read Report without a null check, so the control works only after the Report
    /// setter has run with a non-null value.
    /// </summary>
    public class ReportOptionsControl : SkyUserControl
    {
        /// <summary>
        /// Time of the last device, host and user list loads on the DateUtils.DateTimeToUnixTime
        /// scale; they start at zero, so the first load of each list always runs.
        /// </summary>
        private long lastTimeStampD;
        private long lastTimeStampH;
        private long lastTimeStampU;
        /// <summary>
        /// Set by control_Enter and by the two toggle buttons; SetFocusOnLastFocusedControl returns
        /// focus here, or to the hatched panel while it is still null.
        /// </summary>
        private Control _lastFocusedControl;
        private DashBoardBody _report;

        private IContainer components;
        private ButtonEx buttonEx1;
        private ButtonEx buttonEx2;
        private Panel panel1;
        private ClearTypeLabel clearTypeLabelDate;
        private ClearTypeLabel clearTypeLabelPeriod;
        private ClearTypeLabel clearTypeLabelType;
        private ClearTypeLabel clearTypeLabelOptions;
        private Panel panel2;
        private ClearTypeLabel clearTypeLabelDevice;
        private ClearTypeLabel clearTypeLabelHost;
        private ClearTypeLabel clearTypeLabelUser;
        private ClearTypeLabel clearTypeLabelFilters;
        private Label labelReportType;
        private Label labelReportPeriod;
        private ComboBox comboBoxReportType;
        private ComboBox comboBoxPeriod;
        private MyDateTimePicker dateTimePicker1;
        private Label labelReportDate;
        private ComboBox comboBoxTop;
        private Label labelTopValue;
        private Panel panel3;
        private HatchedPanel hatchedPanel1;
        private Panel panel4;
        private ComboBox comboBoxUserName;
        private ComboBox comboBoxHostName;
        private ComboBox comboBoxDevices;
        private CheckBox checkBoxByHost;
        private CheckBox checkBoxDevice;
        private CheckBox checkBoxByUser;
        private PictureBox pictureBoxUser;
        private PictureBox pictureBoxDevice;
        private PictureBox pictureBoxHost;

        /// <summary>
        /// These delegates let FillComboBox and ShowSpinner re-run themselves on the UI thread when
        /// a worker thread calls them.
        /// </summary>
        private delegate void FillComboDelegate(DataSet ds, ComboBox combo);
        private delegate void ShowSpinnerDelegate(PictureBox picBox, bool value);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DashBoardBody Report
        {
            get
            {
                return _report;
            }
            set
            {
                // The value must be non-null, because the next line reads ParentDashBoard from it.
                // After subscribing, the filter checkboxes and the option controls are synced from
                // the new report.
                _report = value;
                Report.ParentDashBoard.OnEndGenerate += new DashBoard.DashboardUpdatedEventHandler(ParentDashBoard_OnEndGenerate);
                UpdateFiltersMenu();
                UpdatePeriodSettings();
            }
        }

        public bool OptionsPanelVisible
        {
            get
            {
                // True only while the hatched panel is shown and hosts the options panel, not the
                // filters panel.
                return hatchedPanel1.Visible && hatchedPanel1.HatchedChart.Controls.Contains(panel3);
            }
        }

        public bool FilterPanelVisible
        {
            get
            {
                return hatchedPanel1.Visible && hatchedPanel1.HatchedChart.Controls.Contains(panel4);
            }
        }

        public ReportOptionsControl()
        {
            InitializeComponent();

            clearTypeLabelPeriod.Font = Fonts.Small;
            clearTypeLabelDate.Font = Fonts.Small;
            clearTypeLabelType.Font = Fonts.Small;
            clearTypeLabelDevice.Font = Fonts.Small;
            clearTypeLabelHost.Font = Fonts.Small;
            clearTypeLabelUser.Font = Fonts.Small;
            clearTypeLabelOptions.Font = Fonts.MediumBold;
            clearTypeLabelFilters.Font = Fonts.MediumBold;
            // The two input panels are taken out of the control's own Controls so the toggle
            // buttons can reparent them into hatchedPanel1.HatchedChart. Each is positioned at
            // (1,5) inside that host.
            Controls.Remove(panel3);
            Controls.Remove(panel4);
            panel3.Location = new Point(1, 5);
            panel3.Visible = true;
            panel3.BackColor = Color.Transparent;
            hatchedPanel1.Location = new Point(21, 3);
            hatchedPanel1.Visible = false;
            panel4.Location = new Point(1, 5);
            panel4.Visible = true;
            panel4.BackColor = Color.Transparent;
            hatchedPanel1.Location = new Point(21, 3);
            hatchedPanel1.Visible = false;

            checkBoxByUser.Text = Messages.GetString("user");
            checkBoxByHost.Text = Messages.GetString("hostname");
            checkBoxDevice.Text = Messages.GetString("device");
            labelReportDate.Text = Messages.GetString("__g_column_date__");
            labelReportPeriod.Text = Messages.GetString("__g_b_period__");
            labelReportType.Text = Messages.GetString("type");
            labelTopValue.Text = Messages.GetString("__g_b_top__");
            comboBoxPeriod.Items.Add(Messages.GetString("__rep_1d_period__"));
            comboBoxPeriod.Items.Add(Messages.GetString("__rep_1w_period__"));
            comboBoxPeriod.Items.Add(Messages.GetString("__rep_2w_period__"));
            comboBoxPeriod.Items.Add(Messages.GetString("__rep_1m_period__"));
            clearTypeLabelOptions.Text = Messages.GetString("options");
            clearTypeLabelFilters.Text = Messages.GetString("__rep_filters__");
            // Summary labels start empty; SetLabels fills them after the first generation.
            clearTypeLabelDevice.Text = string.Empty;
            clearTypeLabelHost.Text = string.Empty;
            clearTypeLabelPeriod.Text = string.Empty;
            clearTypeLabelDate.Text = string.Empty;
            clearTypeLabelType.Text = string.Empty;
            clearTypeLabelUser.Text = string.Empty;
            comboBoxReportType.Items.Add(Messages.GetString("__rep_realtime_reports__"));
            comboBoxReportType.Items.Add(Messages.GetString("__rep_histo_reports__"));

            comboBoxTop.Enabled = false;

            // Setting these indexes fires the SelectedIndexChanged handlers, but Report is still
            // null here, so each handler returns early and nothing is written to a report.
            comboBoxTop.SelectedIndex = 0;
            comboBoxPeriod.Enabled = false;
            comboBoxPeriod.SelectedIndex = 0;
            comboBoxReportType.SelectedIndex = 0;

            hatchedPanel1.HatchedChart.MouseMove += HatchedChart_MouseMove;

            buttonEx1.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;
            buttonEx2.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;

            buttonEx1.Update();

            dateTimePicker1.Enabled = false;
            // MaxDate is assigned before Value, so the picker starts at 23:59:59 today and cannot
            // move past today.
            dateTimePicker1.Value = dateTimePicker1.MaxDate = GetEndOfDay(DateTime.Today);
            dateTimePicker1.CalendarTitleBackColor = Colors.TitleBackground;

            BackColor = Color.Transparent;

        }

        /// <summary>
        /// Also wired to the MouseMove of both input panels. Moving the mouse over them clears the
        /// report's focus flag and pulls keyboard focus back into these options.
        /// </summary>
        void HatchedChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (Report != null)
            {
                Report.ReportFocused = false;
            }
            SetFocusOnLastFocusedControl();
        }

        public void SetFocusOnLastFocusedControl()
        {
            if (_lastFocusedControl != null)
            {
                _lastFocusedControl.Focus();
            }
            else
            {
                hatchedPanel1.Focus();
            }
        }

        void ParentDashBoard_OnEndGenerate(DashBoard dashBoard)
        {
            // After each generation the top combo follows the report's EnableTopValueInOptions.
            // This overrides the byTop-based state that UpdateFiltersMenu set.
            comboBoxTop.Enabled = Report.EnableTopValueInOptions;
        }
        /// <summary>
        /// Toggles the options panel. If the filters panel is showing, it is hidden and its arrow
        /// reset first. The next branch then sees a hidden host and swaps in the options panel.
        /// Example: filters open, click options: hide, clear, add panel3, left arrow, then the
        /// toggle below shows it.
        /// </summary>
        private void buttonEx1_Click(object sender, EventArgs e)
        {
            if (hatchedPanel1.Visible && hatchedPanel1.HatchedChart.Controls.Contains(panel4))
            {
                hatchedPanel1.Visible = false;
                buttonEx2.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;
            }
            if (!hatchedPanel1.Visible)
            {
                hatchedPanel1.HatchedChart.Controls.Clear();
                hatchedPanel1.HatchedChart.Controls.Add(panel3);
                buttonEx1.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_left;
            }
            else
            {
                buttonEx1.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;

            }
            // When the options panel was already showing, this toggle hides it and the right arrow
            // set above stays.
            hatchedPanel1.Visible = !hatchedPanel1.Visible;
            if (hatchedPanel1.Visible)
            {
                comboBoxReportType.Focus();
                _lastFocusedControl = comboBoxReportType;
            }

        }

        /// <summary>
        /// Mirror of buttonEx1_Click for the filters panel. Opening it also triggers FillCombos, so
        /// lists are refreshed only when the panel is shown.
        /// </summary>
        private void buttonEx2_Click(object sender, EventArgs e)
        {
            if (hatchedPanel1.Visible && hatchedPanel1.HatchedChart.Controls.Contains(panel3))
            {
                hatchedPanel1.Visible = false;
                buttonEx1.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;
            }
            if (!hatchedPanel1.Visible)
            {
                hatchedPanel1.HatchedChart.Controls.Clear();
                hatchedPanel1.HatchedChart.Controls.Add(panel4);
                FillCombos();
                buttonEx2.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_left;
            }
            else
            {
                buttonEx2.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;
            }
            hatchedPanel1.Visible = !hatchedPanel1.Visible;
            if (hatchedPanel1.Visible)
            {
                checkBoxByUser.Focus();
                _lastFocusedControl = checkBoxByUser;
            }
        }
        public string Type
        {
            get
            {
                return clearTypeLabelType.Text;
            }
        }

        /// <summary>
        /// Empty while the period label is hidden, which SetLabels does for realtime reports. Host,
        /// User and Device below likewise return empty when their filter is not part of
        /// ReportFilter.
        /// </summary>
        public string Period
        {
            get
            {
                if (!clearTypeLabelPeriod.Visible)
                {
                    return string.Empty;
                }
                else
                {
                    return clearTypeLabelPeriod.Text;
                }
            }
        }
        public string Date
        {
            get
            {
                return clearTypeLabelDate.Text;
            }
        }
        public string Host
        {
            get
            {
                if (!clearTypeLabelHost.Visible)
                {
                    return string.Empty;
                }
                else
                {
                    return clearTypeLabelHost.Text;
                }
            }
        }
        public string User
        {
            get
            {
                if (!clearTypeLabelUser.Visible)
                {
                    return string.Empty;
                }
                else
                {
                    return clearTypeLabelUser.Text;
                }
            }
        }
        public string Device
        {
            get
            {
                if (!clearTypeLabelDevice.Visible)
                {
                    return string.Empty;
                }
                else
                {
                    return clearTypeLabelDevice.Text;
                }
            }
        }

        /// <summary>
        /// True when none of the three filter summary lines is shown, which depends on
        /// ReportFilter, not on which checkboxes are ticked.
        /// </summary>
        public bool NoFilters
        {
            get
            {
                return !clearTypeLabelDevice.Visible && !clearTypeLabelUser.Visible && !clearTypeLabelHost.Visible;
            }
        }

        public bool NoOptions
        {
            get
            {
                return !clearTypeLabelType.Visible && !clearTypeLabelDate.Visible && !clearTypeLabelPeriod.Visible;
            }
        }
        /// <summary>
        /// Modifie les libellés
        /// </summary>
        public void SetLabels()
        {
            // Summary texts come ready-made from the parent dashboard; this control only decides
            // which lines are visible.
            clearTypeLabelHost.Text = Report.ParentDashBoard.HostLabelAndValue;
            clearTypeLabelUser.Text = Report.ParentDashBoard.UserLabelAndValue;
            clearTypeLabelDevice.Text = Report.ParentDashBoard.DeviceLabelAndValue;
            // The test (F | flag) == F holds only when every bit of flag is already set in
            // ReportFilter. Example: ReportFilter = byHostName | byDevice shows the host and
            // device lines and hides the user line.
            clearTypeLabelHost.Visible = (Report.ReportFilter | DashBoardBody.eReportFilter.byHostName) == Report.ReportFilter;
            clearTypeLabelUser.Visible = (Report.ReportFilter | DashBoardBody.eReportFilter.byUserName) == Report.ReportFilter;
            clearTypeLabelDevice.Visible = (Report.ReportFilter | DashBoardBody.eReportFilter.byDevice) == Report.ReportFilter;
            clearTypeLabelType.Text = Report.ParentDashBoard.TypeLabelAndValue;
            clearTypeLabelPeriod.Text = Report.ParentDashBoard.PeriodLabelAndValue;
            clearTypeLabelDate.Text = Report.ParentDashBoard.DateLabelAndValue;
            // Realtime reports hide the period line, so Period returns an empty string for them.
            clearTypeLabelPeriod.Visible = !Report.IsRealtime;

        }

        /// <summary>
        /// Pulls the report's settings into the option controls. Setting them fires their change
        /// handlers, which write back into Report. TopValue 5 maps to item "5" and any other value
        /// to "20". ReportPeriod's numeric value is used directly as the index into the four period
        /// items, so the enum order must match the 1-day, 1-week, 2-week, 1-month item order.
        /// DateTimePicker throws if EndDate lies outside its MinDate–MaxDate range.
        /// </summary>
        private void UpdatePeriodSettings()
        {
            if (Report == null)
            {
                return;
            }
            dateTimePicker1.Value = Report.EndDate;
            comboBoxTop.SelectedIndex = Report.TopValue == 5 ? 0 : 1;
            comboBoxPeriod.SelectedIndex = (int)Report.ReportPeriod;
            // If this index changes, its handler re-reads comboBoxPeriod, which the previous line
            // has already set.
            comboBoxReportType.SelectedIndex = Report.IsRealtime ? 0 : 1;
        }

        /// <summary>
        /// Drops the time of day, adds one day and steps back one second. Example: any time on a
        /// given day yields 23:59:59 of that same day.
        /// </summary>
        private DateTime GetEndOfDay(DateTime date)
        {
            DateTime dt = new DateTime(date.Year, date.Month, date.Day);
            dt = dt.AddDays(1);
            return dt.AddSeconds(-1);

        }
        /// <summary>
        /// A filter checkbox is enabled only when ReportFilter supports it. Each list combo is
        /// enabled only when its checkbox is both enabled and checked.
        /// </summary>
        private void UpdateFiltersMenu()
        {
            if (_report == null)
            {
                return;
            }
            checkBoxDevice.Enabled = (Report.ReportFilter | DashBoardBody.eReportFilter.byDevice) == Report.ReportFilter;
            checkBoxByHost.Enabled = (Report.ReportFilter | DashBoardBody.eReportFilter.byHostName) == Report.ReportFilter;
            checkBoxByUser.Enabled = (Report.ReportFilter | DashBoardBody.eReportFilter.byUserName) == Report.ReportFilter;
            comboBoxTop.Enabled = (Report.ReportFilter | DashBoardBody.eReportFilter.byTop) == Report.ReportFilter;

            if (!checkBoxDevice.Enabled)
            {
                comboBoxDevices.Enabled = false;
            }
            else
            {
                comboBoxDevices.Enabled = checkBoxDevice.Checked;
            }
            if (!checkBoxByHost.Enabled)
            {
                comboBoxHostName.Enabled = false;
            }
            else
            {
                comboBoxHostName.Enabled = checkBoxByHost.Checked;
            }

            if (!checkBoxByUser.Enabled)
            {
                comboBoxUserName.Enabled = false;
            }
            else
            {
                comboBoxUserName.Enabled = checkBoxByUser.Checked;
            }
        }

        private void comboBoxReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Report == null)
            {
                return;
            }
            // The period is copied before IsRealtime so SetReportDate computes the start from the
            // period currently shown.
            Report.ReportPeriod = (DashBoardBody.eReportPeriod)comboBoxPeriod.SelectedIndex;
            Report.IsRealtime = comboBoxReportType.SelectedIndex == 0;
            SetReportDate();
            // Period and date can only be edited for historical reports.
            comboBoxPeriod.Enabled = dateTimePicker1.Enabled = !Report.IsRealtime;
        }

        private void SetReportDate()
        {
            // MaxDate is refreshed first and even when Report is null, so a control left open
            // across midnight can select the new day.
            dateTimePicker1.MaxDate = GetEndOfDay(DateTime.Today);
            if (Report == null)
            {
                return;
            }

            // The end is always 23:59:59 of the picked day. The start is midnight of an earlier
            // day. Example with picked day D: Histo24H gives D itself, Histo1W D-6 (7 calendar
            // days), Histo2W D-14 (15 days), Histo1M D-30 (31 days). Any other period leaves
            // StartDate unchanged.
            Report.EndDate = GetEndOfDay(dateTimePicker1.Value.Date);
            switch (Report.ReportPeriod)
            {
                case DashBoardBody.eReportPeriod.Histo24H:
                    Report.StartDate = dateTimePicker1.Value.Date;
                    break;
                case DashBoardBody.eReportPeriod.Histo1W:
                    Report.StartDate = dateTimePicker1.Value.Date.AddDays(-6);
                    break;
                case DashBoardBody.eReportPeriod.Histo2W:
                    Report.StartDate = dateTimePicker1.Value.Date.AddDays(-14);
                    break;
                case DashBoardBody.eReportPeriod.Histo1M:
                    Report.StartDate = dateTimePicker1.Value.Date.AddDays(-30);
                    break;
            }
        }

        /// <summary>
        /// Wired to KeyDown of the option and filter inputs. Return starts generation with the
        /// stored connection unless one is already running.
        /// </summary>
        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (Report != null)
                {
                    if (!Report.ParentDashBoard.IsGenerating)
                    {
                        GenerateReport(ReportingConfiguration.ReportingConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Hides whichever panel is currently hosted but only resets the filters arrow.
        /// </summary>
        public void HideFiltersPanel()
        {
            hatchedPanel1.Visible = false;
            buttonEx2.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;

        }
        /// <summary>
        /// Report must be non-null, since it is read before any check. A running generation is
        /// aborted first. A null connection only logs an informational message. Otherwise the
        /// connection becomes the shared ReportingConnection, dates and filters are pushed into
        /// Report, labels are refreshed, and UpdateDashBoard runs. Any exception there is shown in
        /// a message dialog.
        /// </summary>
        public void GenerateReport(IDatabaseClient clientConnection)
        {
            if (Report.ParentDashBoard.IsGenerating)
            {
                Report.ParentDashBoard.Abort();
            }
            if (clientConnection == null)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("no database connectivity"), eMessageSeverity.informational);
                return;

            }
            if (ReportingConfiguration.ReportingConnection != clientConnection)
            {
                ReportingConfiguration.ReportingConnection = clientConnection;
            }

            try
            {
                ReportingConfiguration.CancelChartGeneration = false;
                // reset Start and End. This should be done in every case, updating filters should not change dates.
                if (Report.IsRealtime)
                {
                    Report.StartDate = DateTime.Today;
                    Report.EndDate = DateTime.Now;
                }
                else
                {
                    SetReportDate();
                }
                // A filter applies only when checked and enabled. A box left checked from a report
                // that lacks that filter is ignored, and the report gets UserId -1 or the literal
                // host and device placeholders.
                if (checkBoxByUser.Checked && checkBoxByUser.Enabled)
                {
                    Report.UserId = GetSelectedId(comboBoxUserName);
                    // With no selected user the previous UserName is kept, while UserId becomes -1
                    // through GetSelectedId.
                    Report.UserName = comboBoxUserName.SelectedItem != null ? comboBoxUserName.SelectedItem.ToString() : Report.UserName;
                }
                else
                {
                    Report.UserId = -1;
                }
                if (checkBoxByHost.Checked && checkBoxByHost.Enabled)
                {
                    Report.HostName = comboBoxHostName.SelectedItem != null ? comboBoxHostName.SelectedItem.ToString() : "@hostName";
                }
                else
                {
                    Report.HostName = "@hostName";
                }

                if (checkBoxDevice.Checked && checkBoxDevice.Enabled)
                {
                    Report.DeviceName = comboBoxDevices.SelectedItem != null ? comboBoxDevices.SelectedItem.ToString() : "@deviceName";
                }
                else
                {
                    Report.DeviceName = "@deviceName";
                }
                SetLabels();
                Report.ParentDashBoard.UpdateDashBoard();

            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.messageDialog);

            }
        }

        /// <summary>
        /// Looks up the selected name in the Tag dictionary built by FillComboBox and returns the
        /// first id stored for it. The result is -1 when nothing is selected, the Tag is not that
        /// dictionary, the name is not a key (such as typed text), or the id is not an int. For
        /// names that occur more than once, the first row's id wins.
        /// </summary>
        private int GetSelectedId(ComboBox combo)
        {
            if (combo.SelectedItem == null)
            {
                return -1;
            }
            Dictionary<string, List<string>> infos = combo.Tag as Dictionary<string, List<string>>;
            if (infos == null)
            {
                return -1;
            }
            string name = combo.SelectedItem.ToString();
            if (infos.ContainsKey(name))
            {
                string id = infos[name][0];
                int intId = -1;
                if (int.TryParse(id, out intId))
                {
                    return intId;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// The date picker is wired through KeyPress, so Enter arrives as '\r'. Unlike
        /// control_KeyDown, Report is not null-checked here.
        /// </summary>
        private void dateTimePicker1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // start generation on Enter Key
            if (e.KeyChar == '\r')
            {
                if (!Report.ParentDashBoard.IsGenerating)
                {
                    GenerateReport(ReportingConfiguration.ReportingConnection);
                }
            }
        }

        /// <summary>
        /// Each date change immediately recomputes the report's start and end.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            SetReportDate();
        }

        private void comboBoxPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Report == null)
            {
                return;
            }
            Report.ReportPeriod = (DashBoardBody.eReportPeriod)comboBoxPeriod.SelectedIndex;
            SetReportDate();
        }

        /// <summary>
        /// Change nbTop
        /// </summary>
        private void comboBoxTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Report == null)
            {
                return;
            }
            // Parses the chosen item text, "5" or "20" from the designer, into Report.TopValue.
            short top = 5;
            short.TryParse(comboBoxTop.SelectedItem.ToString(), out top);
            Report.TopValue = top;
        }

        /// <summary>
        /// User and host filters exclude each other. Checking one unchecks the other, whose own
        /// handler then disables its combo. The device filter is independent.
        /// </summary>
        private void radioButtonByUser_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxByUser.Checked)
            {
                checkBoxByHost.Checked = false;
            }
            comboBoxUserName.Enabled = checkBoxByUser.Checked;

        }

        private void radioButtonByHost_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxByHost.Checked)
            {
                checkBoxByUser.Checked = false;
            }
            comboBoxHostName.Enabled = checkBoxByHost.Checked;

        }

        private void checkBoxDevice_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxDevices.Enabled = checkBoxDevice.Checked;

        }

        #region fillerCombobox
        private void FillCombos()
        {
            if (Report == null)
            {
                return;
            }
            if ((Report.ReportFilter & DashBoardBody.eReportFilter.byDevice) == DashBoardBody.eReportFilter.byDevice)
            {
                if (DateUtils.DateTimeToUnixTime(DateTime.Now) - lastTimeStampD >= 900)
                {
                    FillComboFromDataBase(comboBoxDevices, ref lastTimeStampD,pictureBoxDevice, new SqlParameter("@type", "devices"));
                }
            }


            if ((Report.ReportFilter & DashBoardBody.eReportFilter.byHostName) == DashBoardBody.eReportFilter.byHostName)
            {
                if (DateUtils.DateTimeToUnixTime(DateTime.Now) - lastTimeStampH >= 900)
                {
                    FillComboFromDataBase(comboBoxHostName, ref lastTimeStampH, pictureBoxHost, new SqlParameter("@type", "hosts"));
                }
            }
            if ((Report.ReportFilter & DashBoardBody.eReportFilter.byUserName) == DashBoardBody.eReportFilter.byUserName)
            {
                if (DateUtils.DateTimeToUnixTime(DateTime.Now) - lastTimeStampU >= 900)
                {
                    FillComboFromDataBase(comboBoxUserName, ref lastTimeStampU, pictureBoxUser, new SqlParameter("@type", "users"));
                }
            }

        }

        /// <summary>
        /// Rebuilds a combo from the first table of ds. Each row with exactly two columns adds
        /// column 1 as the shown name, and column 0 as an id in the dictionary under that name. A
        /// duplicate name appends its id to the existing list and adds the name to the combo again.
        /// The earlier index is restored, or 0 is selected. The dictionary goes into Tag for
        /// GetSelectedId.
        /// </summary>
        public void FillComboBox(DataSet ds, ComboBox cb)
        {
            try
            {
                if (InvokeRequired)
                {
                    // The UI-thread call does the work and disposes ds in its own finally; the
                    // caller returns here.
                    Invoke(new FillComboDelegate(FillComboBox), new object[] { ds, cb });
                    return;
                }
                int earlierselected = cb.SelectedIndex;

                cb.Items.Clear();

                Dictionary<string, List<string>> items = new Dictionary<string, List<string>>();

                if (ChartManager.DataSetHasData(ds))
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow row = ds.Tables[0].Rows[i];
                        if (row.ItemArray.Length == 2)
                        {
                            string id = row.ItemArray[0].ToString();
                            string name = row.ItemArray[1].ToString();
                            if (!items.ContainsKey(name))
                            {
                                List<string> idList = new List<string>();
                                idList.Add(id);
                                items.Add(name, idList);
                            }
                            else
                            {
                                items[name].Add(id);
                            }
                            cb.Items.Add(name);
                        }
                    }

                }
                if (cb.Items.Count > 0)
                {
                    cb.SelectedIndex = earlierselected != -1 ? earlierselected : 0;
                }
                cb.Tag = items;
            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.messageDialog);
            }
            finally
            {
                // This method disposes ds in every path, so callers must not use the dataset
                // afterwards.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        private void FillComboFromDataBase(ComboBox combo, ref long timestamp, PictureBox picBox, params SqlParameter[] sqlParameters)
        {
            try
            {
                // The timestamp is stamped before the query starts, so even a failed or slow load
                // blocks another load of that list for the next 900.
                timestamp = DateUtils.DateTimeToUnixTime(DateTime.Now);
                // FillComboBox is handed over as the callback that receives the query's DataSet
                // for this combo.
                ThreadExecuteFillingComboBoxProc thread = new ThreadExecuteFillingComboBoxProc("rp_reporting_queries", combo, FillComboBox, sqlParameters);
                thread.PicBox = picBox;
                BackgroundWorker bgw = new BackgroundWorker();
                bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
                bgw.RunWorkerAsync(thread);

            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.messageDialog);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The spinner is shown before the query and hidden after it,
        /// both through ShowSpinner, which marshals to the UI thread.
        /// </summary>
        void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            ThreadExecuteFillingComboBoxProc tp = e.Argument as ThreadExecuteFillingComboBoxProc;
            ShowSpinner(tp.PicBox, true);
            tp.ExecuteQuery(null);
            ShowSpinner(tp.PicBox, false);
        }

        /// <summary>
        /// When called off the UI thread, it re-invokes itself through the control's Invoke, which
        /// waits for the UI thread, and then sets Visible there.
        /// </summary>
        private void ShowSpinner(PictureBox picBox, bool value)
        {
            if (picBox.InvokeRequired)
            {
                Invoke(new ShowSpinnerDelegate(ShowSpinner), new object[] { picBox, value });
            }
            else
            {
                picBox.Visible = value;
            }

        }
        #endregion
        /// <summary>
        /// Wired to Enter of every option and filter input, so focus can be restored to the last
        /// one used.
        /// </summary>
        private void control_Enter(object sender, EventArgs e)
        {
            _lastFocusedControl = sender as Control;
        }

        private void panel3_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Releases designer components when disposing, then lets the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The positions given here for panel3, panel4 and hatchedPanel1 are
        /// replaced in the constructor, which moves both input panels into the hatched panel's
        /// host.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            clearTypeLabelPeriod = new ClearTypeLabel();
            clearTypeLabelDate = new ClearTypeLabel();
            clearTypeLabelType = new ClearTypeLabel();
            clearTypeLabelOptions = new ClearTypeLabel();
            panel2 = new Panel();
            clearTypeLabelDevice = new ClearTypeLabel();
            clearTypeLabelHost = new ClearTypeLabel();
            clearTypeLabelUser = new ClearTypeLabel();
            clearTypeLabelFilters = new ClearTypeLabel();
            labelReportType = new Label();
            labelReportPeriod = new Label();
            comboBoxReportType = new ComboBox();
            comboBoxPeriod = new ComboBox();
            labelReportDate = new Label();
            comboBoxTop = new ComboBox();
            labelTopValue = new Label();
            panel3 = new Panel();
            dateTimePicker1 = new MyDateTimePicker();
            panel4 = new Panel();
            pictureBoxDevice = new PictureBox();
            pictureBoxHost = new PictureBox();
            pictureBoxUser = new PictureBox();
            comboBoxUserName = new ComboBox();
            comboBoxHostName = new ComboBox();
            comboBoxDevices = new ComboBox();
            checkBoxByHost = new CheckBox();
            checkBoxDevice = new CheckBox();
            checkBoxByUser = new CheckBox();
            buttonEx2 = new ButtonEx();
            buttonEx1 = new ButtonEx();
            hatchedPanel1 = new HatchedPanel();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            panel4.SuspendLayout();
            ((ISupportInitialize)pictureBoxDevice).BeginInit();
            ((ISupportInitialize)pictureBoxHost).BeginInit();
            ((ISupportInitialize)pictureBoxUser).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(clearTypeLabelPeriod);
            panel1.Controls.Add(clearTypeLabelDate);
            panel1.Controls.Add(clearTypeLabelType);
            panel1.Controls.Add(clearTypeLabelOptions);
            panel1.Location = new Point(24, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(265, 65);
            panel1.TabIndex = 6;
            // 
            // clearTypeLabelPeriod
            // 
            clearTypeLabelPeriod.Dock = DockStyle.Top;
            clearTypeLabelPeriod.Location = new Point(0, 45);
            clearTypeLabelPeriod.Name = "clearTypeLabelPeriod";
            clearTypeLabelPeriod.Size = new Size(265, 15);
            clearTypeLabelPeriod.TabIndex = 3;
            clearTypeLabelPeriod.Text = "Period";
            // 
            // clearTypeLabelDate
            // 
            clearTypeLabelDate.Dock = DockStyle.Top;
            clearTypeLabelDate.Location = new Point(0, 30);
            clearTypeLabelDate.Name = "clearTypeLabelDate";
            clearTypeLabelDate.Size = new Size(265, 15);
            clearTypeLabelDate.TabIndex = 2;
            clearTypeLabelDate.Text = "Date";
            // 
            // clearTypeLabelType
            // 
            clearTypeLabelType.Dock = DockStyle.Top;
            clearTypeLabelType.Location = new Point(0, 15);
            clearTypeLabelType.Name = "clearTypeLabelType";
            clearTypeLabelType.Size = new Size(265, 15);
            clearTypeLabelType.TabIndex = 1;
            clearTypeLabelType.Text = "Type";
            // 
            // clearTypeLabelOptions
            // 
            clearTypeLabelOptions.Dock = DockStyle.Top;
            clearTypeLabelOptions.ForeColor = Colors.HotTrack;
            clearTypeLabelOptions.Location = new Point(0, 0);
            clearTypeLabelOptions.Name = "clearTypeLabelOptions";
            clearTypeLabelOptions.Size = new Size(265, 15);
            clearTypeLabelOptions.TabIndex = 0;
            clearTypeLabelOptions.Text = "Options";
            // 
            // panel2
            // 
            panel2.Controls.Add(clearTypeLabelDevice);
            panel2.Controls.Add(clearTypeLabelHost);
            panel2.Controls.Add(clearTypeLabelUser);
            panel2.Controls.Add(clearTypeLabelFilters);
            panel2.Location = new Point(24, 75);
            panel2.Name = "panel2";
            panel2.Size = new Size(265, 65);
            panel2.TabIndex = 7;
            // 
            // clearTypeLabelDevice
            // 
            clearTypeLabelDevice.Dock = DockStyle.Top;
            clearTypeLabelDevice.Location = new Point(0, 45);
            clearTypeLabelDevice.Name = "clearTypeLabelDevice";
            clearTypeLabelDevice.Size = new Size(265, 15);
            clearTypeLabelDevice.TabIndex = 4;
            clearTypeLabelDevice.Text = "Device";
            // 
            // clearTypeLabelHost
            // 
            clearTypeLabelHost.Dock = DockStyle.Top;
            clearTypeLabelHost.Location = new Point(0, 30);
            clearTypeLabelHost.Name = "clearTypeLabelHost";
            clearTypeLabelHost.Size = new Size(265, 15);
            clearTypeLabelHost.TabIndex = 2;
            clearTypeLabelHost.Text = "Host";
            // 
            // clearTypeLabelUser
            // 
            clearTypeLabelUser.Dock = DockStyle.Top;
            clearTypeLabelUser.Location = new Point(0, 15);
            clearTypeLabelUser.Name = "clearTypeLabelUser";
            clearTypeLabelUser.Size = new Size(265, 15);
            clearTypeLabelUser.TabIndex = 1;
            clearTypeLabelUser.Text = "User";
            // 
            // clearTypeLabelFilters
            // 
            clearTypeLabelFilters.Dock = DockStyle.Top;
            clearTypeLabelFilters.ForeColor = Colors.HotTrack;
            clearTypeLabelFilters.Location = new Point(0, 0);
            clearTypeLabelFilters.Name = "clearTypeLabelFilters";
            clearTypeLabelFilters.Size = new Size(265, 15);
            clearTypeLabelFilters.TabIndex = 0;
            clearTypeLabelFilters.Text = "Filters";
            // 
            // labelReportType
            // 
            labelReportType.AutoSize = true;
            labelReportType.BackColor = Color.Transparent;
            labelReportType.Location = new Point(6, 6);
            labelReportType.Name = "labelReportType";
            labelReportType.Size = new Size(73, 15);
            labelReportType.TabIndex = 0;
            labelReportType.Text = "Report Type:";
            // 
            // labelReportPeriod
            // 
            labelReportPeriod.AutoSize = true;
            labelReportPeriod.BackColor = Color.Transparent;
            labelReportPeriod.Location = new Point(6, 70);
            labelReportPeriod.Name = "labelReportPeriod";
            labelReportPeriod.Size = new Size(82, 15);
            labelReportPeriod.TabIndex = 4;
            labelReportPeriod.Text = "Report Period:";
            // 
            // comboBoxReportType
            // 
            comboBoxReportType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxReportType.FormattingEnabled = true;
            comboBoxReportType.Location = new Point(107, 2);
            comboBoxReportType.Name = "comboBoxReportType";
            comboBoxReportType.Size = new Size(140, 23);
            comboBoxReportType.TabIndex = 1;
            comboBoxReportType.SelectedIndexChanged += new EventHandler(comboBoxReportType_SelectedIndexChanged);
            comboBoxReportType.Enter += new EventHandler(control_Enter);
            comboBoxReportType.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // comboBoxPeriod
            // 
            comboBoxPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPeriod.FormattingEnabled = true;
            comboBoxPeriod.Location = new Point(107, 66);
            comboBoxPeriod.Name = "comboBoxPeriod";
            comboBoxPeriod.Size = new Size(140, 23);
            comboBoxPeriod.TabIndex = 5;
            comboBoxPeriod.SelectedIndexChanged += new EventHandler(comboBoxPeriod_SelectedIndexChanged);
            comboBoxPeriod.Enter += new EventHandler(control_Enter);
            comboBoxPeriod.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // labelReportDate
            // 
            labelReportDate.AutoSize = true;
            labelReportDate.BackColor = Color.Transparent;
            labelReportDate.Location = new Point(6, 39);
            labelReportDate.Name = "labelReportDate";
            labelReportDate.Size = new Size(72, 15);
            labelReportDate.TabIndex = 2;
            labelReportDate.Text = "Report Date:";
            // 
            // comboBoxTop
            // 
            comboBoxTop.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxTop.FormattingEnabled = true;
            comboBoxTop.Items.AddRange(new object[] { "5", "20" });
            comboBoxTop.Location = new Point(107, 98);
            comboBoxTop.Name = "comboBoxTop";
            comboBoxTop.Size = new Size(140, 23);
            comboBoxTop.TabIndex = 7;
            comboBoxTop.SelectedIndexChanged += new EventHandler(comboBoxTop_SelectedIndexChanged);
            comboBoxTop.Enter += new EventHandler(control_Enter);
            comboBoxTop.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // labelTopValue
            // 
            labelTopValue.AutoSize = true;
            labelTopValue.BackColor = Color.Transparent;
            labelTopValue.Location = new Point(6, 101);
            labelTopValue.Name = "labelTopValue";
            labelTopValue.Size = new Size(69, 15);
            labelTopValue.TabIndex = 6;
            labelTopValue.Text = "__g_b_top__";
            // 
            // panel3
            // 
            panel3.Controls.Add(labelReportType);
            panel3.Controls.Add(labelReportPeriod);
            panel3.Controls.Add(labelTopValue);
            panel3.Controls.Add(comboBoxReportType);
            panel3.Controls.Add(comboBoxTop);
            panel3.Controls.Add(comboBoxPeriod);
            panel3.Controls.Add(labelReportDate);
            panel3.Controls.Add(dateTimePicker1);
            panel3.Location = new Point(300, 9);
            panel3.Name = "panel3";
            panel3.Size = new Size(257, 127);
            panel3.TabIndex = 1;
            panel3.Visible = false;
            panel3.MouseMove += new MouseEventHandler(HatchedChart_MouseMove);
            // 
            // dateTimePicker1
            // 
            dateTimePicker1.Format = DateTimePickerFormat.Custom;
            dateTimePicker1.Location = new Point(107, 35);
            dateTimePicker1.Name = "dateTimePicker1";
            dateTimePicker1.Size = new Size(140, 23);
            dateTimePicker1.TabIndex = 3;
            dateTimePicker1.ValueChanged += new EventHandler(dateTimePicker1_ValueChanged);
            dateTimePicker1.Enter += new EventHandler(control_Enter);
            dateTimePicker1.KeyPress += new KeyPressEventHandler(dateTimePicker1_KeyPress);
            // 
            // panel4
            // 
            panel4.Controls.Add(pictureBoxDevice);
            panel4.Controls.Add(pictureBoxHost);
            panel4.Controls.Add(pictureBoxUser);
            panel4.Controls.Add(comboBoxUserName);
            panel4.Controls.Add(comboBoxHostName);
            panel4.Controls.Add(comboBoxDevices);
            panel4.Controls.Add(checkBoxByHost);
            panel4.Controls.Add(checkBoxDevice);
            panel4.Controls.Add(checkBoxByUser);
            panel4.Location = new Point(563, 9);
            panel4.Name = "panel4";
            panel4.Size = new Size(297, 127);
            panel4.TabIndex = 3;
            panel4.MouseMove += new MouseEventHandler(HatchedChart_MouseMove);
            // 
            // pictureBoxDevice
            // 
            pictureBoxDevice.Image = DalsaVio._Resources.Shared.generic_navigation_spinner;
            pictureBoxDevice.Location = new Point(273, 69);
            pictureBoxDevice.Name = "pictureBoxDevice";
            pictureBoxDevice.Size = new Size(16, 16);
            pictureBoxDevice.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxDevice.TabIndex = 18;
            pictureBoxDevice.TabStop = false;
            pictureBoxDevice.Visible = false;
            // 
            // pictureBoxHost
            // 
            pictureBoxHost.Image = DalsaVio._Resources.Shared.generic_navigation_spinner;
            pictureBoxHost.Location = new Point(273, 37);
            pictureBoxHost.Name = "pictureBoxHost";
            pictureBoxHost.Size = new Size(16, 16);
            pictureBoxHost.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxHost.TabIndex = 17;
            pictureBoxHost.TabStop = false;
            pictureBoxHost.Visible = false;
            // 
            // pictureBoxUser
            // 
            pictureBoxUser.Image = DalsaVio._Resources.Shared.generic_navigation_spinner;
            pictureBoxUser.Location = new Point(273, 6);
            pictureBoxUser.Name = "pictureBoxUser";
            pictureBoxUser.Size = new Size(16, 16);
            pictureBoxUser.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxUser.TabIndex = 16;
            pictureBoxUser.TabStop = false;
            pictureBoxUser.Visible = false;
            // 
            // comboBoxUserName
            // 
            comboBoxUserName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            comboBoxUserName.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboBoxUserName.Enabled = false;
            comboBoxUserName.FormattingEnabled = true;
            comboBoxUserName.ItemHeight = 15;
            comboBoxUserName.Location = new Point(112, 3);
            comboBoxUserName.MaxLength = 500;
            comboBoxUserName.Name = "comboBoxUserName";
            comboBoxUserName.Size = new Size(159, 23);
            comboBoxUserName.TabIndex = 1;
            comboBoxUserName.Enter += new EventHandler(control_Enter);
            comboBoxUserName.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // comboBoxHostName
            // 
            comboBoxHostName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            comboBoxHostName.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboBoxHostName.Enabled = false;
            comboBoxHostName.FormattingEnabled = true;
            comboBoxHostName.Location = new Point(112, 35);
            comboBoxHostName.MaxLength = 500;
            comboBoxHostName.Name = "comboBoxHostName";
            comboBoxHostName.Size = new Size(159, 23);
            comboBoxHostName.TabIndex = 3;
            comboBoxHostName.Enter += new EventHandler(control_Enter);
            comboBoxHostName.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // comboBoxDevices
            // 
            comboBoxDevices.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            comboBoxDevices.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboBoxDevices.Enabled = false;
            comboBoxDevices.FormattingEnabled = true;
            comboBoxDevices.Location = new Point(112, 67);
            comboBoxDevices.MaxLength = 500;
            comboBoxDevices.Name = "comboBoxDevices";
            comboBoxDevices.Size = new Size(159, 23);
            comboBoxDevices.TabIndex = 5;
            comboBoxDevices.Enter += new EventHandler(control_Enter);
            comboBoxDevices.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // checkBoxByHost
            // 
            checkBoxByHost.AutoSize = true;
            checkBoxByHost.Location = new Point(3, 38);
            checkBoxByHost.Name = "checkBoxByHost";
            checkBoxByHost.Size = new Size(79, 19);
            checkBoxByHost.TabIndex = 2;
            checkBoxByHost.Text = "hostname";
            checkBoxByHost.UseVisualStyleBackColor = true;
            checkBoxByHost.CheckedChanged += new EventHandler(radioButtonByHost_CheckedChanged);
            checkBoxByHost.Enter += new EventHandler(control_Enter);
            checkBoxByHost.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // checkBoxDevice
            // 
            checkBoxDevice.AutoSize = true;
            checkBoxDevice.Location = new Point(3, 69);
            checkBoxDevice.Name = "checkBoxDevice";
            checkBoxDevice.Size = new Size(60, 19);
            checkBoxDevice.TabIndex = 4;
            checkBoxDevice.Text = "device";
            checkBoxDevice.UseVisualStyleBackColor = true;
            checkBoxDevice.CheckedChanged += new EventHandler(checkBoxDevice_CheckedChanged);
            checkBoxDevice.Enter += new EventHandler(control_Enter);
            checkBoxDevice.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // checkBoxByUser
            // 
            checkBoxByUser.AutoSize = true;
            checkBoxByUser.Location = new Point(3, 6);
            checkBoxByUser.Name = "checkBoxByUser";
            checkBoxByUser.Size = new Size(78, 19);
            checkBoxByUser.TabIndex = 0;
            checkBoxByUser.Text = "username";
            checkBoxByUser.UseVisualStyleBackColor = true;
            checkBoxByUser.CheckedChanged += new EventHandler(radioButtonByUser_CheckedChanged);
            checkBoxByUser.Enter += new EventHandler(control_Enter);
            checkBoxByUser.KeyDown += new KeyEventHandler(control_KeyDown);
            // 
            // buttonEx2
            // 
            buttonEx2.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;
            buttonEx2.Location = new Point(3, 75);
            buttonEx2.Name = "buttonEx2";
            buttonEx2.Size = new Size(14, 65);
            buttonEx2.TabIndex = 2;
            buttonEx2.UseVisualStyleBackColor = true;
            buttonEx2.Click += new EventHandler(buttonEx2_Click);
            // 
            // buttonEx1
            // 
            buttonEx1.Image = DalsaVio._Resources.Shared.generic_navigation_triangle_right;
            buttonEx1.Location = new Point(3, 3);
            buttonEx1.Name = "buttonEx1";
            buttonEx1.Size = new Size(14, 65);
            buttonEx1.TabIndex = 0;
            buttonEx1.UseVisualStyleBackColor = true;
            buttonEx1.Click += new EventHandler(buttonEx1_Click);
            // 
            // hatchedPanel1
            // 
            hatchedPanel1.Location = new Point(868, 3);
            hatchedPanel1.Name = "hatchedPanel1";
            hatchedPanel1.Size = new Size(297, 136);
            hatchedPanel1.TabIndex = 4;
            // 
            // ReportOptionsControl
            // 
            BackColor = Colors.Control;
            Controls.Add(panel4);
            Controls.Add(hatchedPanel1);
            Controls.Add(panel3);
            Controls.Add(panel1);
            Controls.Add(buttonEx2);
            Controls.Add(buttonEx1);
            Controls.Add(panel2);
            Name = "ReportOptionsControl";
            Size = new Size(1230, 145);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            ((ISupportInitialize)pictureBoxDevice).EndInit();
            ((ISupportInitialize)pictureBoxHost).EndInit();
            ((ISupportInitialize)pictureBoxUser).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
