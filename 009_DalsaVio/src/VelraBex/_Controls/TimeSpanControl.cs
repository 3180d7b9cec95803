/*
 * Lets the user pick a time window from preset radio buttons or, with the custom choice, from two
 * date-time pickers. Each radio button carries an ETimeSpan in its Tag. When one becomes checked,
 * the shared CheckedChanged handler stores that value, enables the pickers only for the custom
 * choice, and writes the computed start and end into them. The buttons fall into a relative group
 * and an absolute group. Hiding the absolute group disables those buttons, makes sure a relative
 * button is checked, and shrinks the control's height. Callers read the window through StartDate
 * and EndDate and can recompute it against the clock with RefreshTimeSpan.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex._Controls
{
    /// <summary>
    /// The pickers and their labels stay disabled unless the custom choice is selected.
    /// </summary>
    public class TimeSpanControl : SkyUserControl
    {
        public TimeSpanControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it writes to the controls that the
            // designer code creates.
            DalsaVioLoadComponent();
        }

        private void DalsaVioLoadComponent()
        {
            this.labelFrom.Text         = Messages.GetString("__g_label_from__", true);
            this.labelTo.Text           = Messages.GetString("__g_label_to__", true);

            this.Hour_radioButton.Text  = Messages.GetString("__g_rbutton_hour__", true);
            this.Yesterday_radioButton.Text = Messages.GetString("__g_rbutton_day__", true);
            this.Week_radioButton.Text  = Messages.GetString("__g_rbutton_week__", true);
            this.Month_radioButton.Text = Messages.GetString("__g_rbutton_month__", true);
            this.Year_radioButton.Text  = Messages.GetString("__g_rbutton_year__", true);
            this.Specify_radioButton.Text = Messages.GetString("__g_rbutton_custom__", true);
            this.Today_radioButton.Text = Messages.GetString("__g_rbutton_today__", true);
            this.LastTwelveHours_radioButton.Text = Messages.GetString("__g_rbutton_last12__", true);

            // Replaces the designer's fixed pattern with the current culture's short date and long
            // time patterns. The designer sets Format to Custom, so CustomFormat is what the
            // pickers display.
            System.Globalization.DateTimeFormatInfo format = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            string customDateFormat = format.ShortDatePattern + " " + format.LongTimePattern;
            this._StartDateTimePicker.CustomFormat = customDateFormat;
            this._EndDateTimePicker.CustomFormat = customDateFormat;

            // The CheckedChanged handler and UpdateRadioButtons cast Tag to ETimeSpan, so every
            // button gets its tag here.
            this.Hour_radioButton.Tag			= ETimeSpan.Hour;
            this.LastTwelveHours_radioButton.Tag = ETimeSpan.LastTwelveHours;
            this.Yesterday_radioButton.Tag      = ETimeSpan.Yesterday;
            this.Week_radioButton.Tag           = ETimeSpan.ThisWeek;
            this.Month_radioButton.Tag          = ETimeSpan.ThisMonth;
            this.Year_radioButton.Tag           = ETimeSpan.ThisYear;
            this.Today_radioButton.Tag          = ETimeSpan.Today;
            this.Specify_radioButton.Tag        = ETimeSpan.Custom;

            // Order matters here. Index 0 (Hour) is the fallback when absolutes are hidden, and
            // the last entry (Last 12 Hours) sets the shrunken height.
            _relativeTimeRadioButtons.Add(Hour_radioButton);
            _relativeTimeRadioButtons.Add(LastTwelveHours_radioButton);

            _absoluteTimeRadioButtons.Add(Today_radioButton);
            _absoluteTimeRadioButtons.Add(Yesterday_radioButton);
            _absoluteTimeRadioButtons.Add(Week_radioButton);
            _absoluteTimeRadioButtons.Add(Month_radioButton);
            _absoluteTimeRadioButtons.Add(Year_radioButton);
            _absoluteTimeRadioButtons.Add(Specify_radioButton);
        }

        
        /// <summary>
        /// Computes the window for a preset. The start is a midnight or a clock time, and the end
        /// is the next boundary; for example, Today gives midnight today to midnight tomorrow.
        /// Custom and any unlisted value leave both refs untouched, so the pickers keep what the
        /// user entered.
        /// </summary>
        private static void GetTimeSpan(ref DateTime start, ref DateTime end, ETimeSpan timespan)
        {
            switch (timespan)
            {
                case ETimeSpan.LastTwelveHours:
                    end = DateTime.Now;
                    start = end.AddHours(-12);
                    break;
                case ETimeSpan.Today:
                    start = DateTime.Today;
                    end = start.AddDays(1);
                    break;
                case ETimeSpan.Hour:
                    end = DateTime.Now;
                    start = DateTime.Now.AddHours(-1);
                    break;
                case ETimeSpan.Yesterday:
                    end = DateTime.Today; // First hour of the day
                    start = end.AddDays(-1);
                    break;
                case ETimeSpan.ThisWeek:
                    // DayOfWeek counts Sunday as 0, so weeks start on Sunday. On a Wednesday (3),
                    // start is three days back at midnight and end is the following Sunday at
                    // midnight.
                    start = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                    end = start.AddDays(7);
                    break;
                case ETimeSpan.ThisMonth:
                    start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // AddMonths rolls December over to January of the next year.
                    end = start.AddMonths(1);
                    break;
                case ETimeSpan.ThisYear:
                    start = new DateTime(DateTime.Today.Year, 1, 1);
                    end = new DateTime(start.Year + 1, 1, 1);
                    break;
                case ETimeSpan.Custom:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The CheckedChanged handler writes this field directly rather than through
        /// DalsaVioTimeSpan, so UpdateRadioButtons is not re-entered from inside a check change.
        /// </summary>
        private ETimeSpan _TimeSpan;
        public ETimeSpan DalsaVioTimeSpan
        {
            get { return _TimeSpan; }
            // When UpdateRadioButtons checks the matching button, CheckedChanged is raised, and
            // the handler refreshes the pickers for the new value.
            set
            {
                _TimeSpan = value;
                UpdateRadioButtons();
            }
        }

        private bool _HideAbsolutes;
        public bool HideAbsolutes
        {
            get { return _HideAbsolutes; }
            set
            {
                _HideAbsolutes = value;

                // All buttons share one parent, so they form a single radio group. If an absolute
                // button was checked, no relative one is; checking Hour then unchecks the absolute
                // button and, through the handler, switches _TimeSpan to Hour.
                if (_HideAbsolutes)
                {
                    var relativeButtonChecked = _relativeTimeRadioButtons.Find(rb => rb.Checked);
                    if (relativeButtonChecked == null)
                        _relativeTimeRadioButtons[0].Checked = true;
                }

                UpdateRadioButtons();
            }
        }

        public String PickedSpan
        {
            get
            {
                // Returns the label of the checked button, except that the custom choice returns a
                // separate localized string instead of its own text. Returns an empty string when
                // no button is checked.
                RadioButton pickedTimespanButton = _absoluteTimeRadioButtons.Find(rb => rb.Checked);
                if (pickedTimespanButton == null)
                    pickedTimespanButton = _relativeTimeRadioButtons.Find(rb => rb.Checked);

                if (pickedTimespanButton != null)
                {
                    if (pickedTimespanButton == Specify_radioButton) // Specific is selected
                        return Messages.GetString("__g_custom_timespan__", true);

                    return (pickedTimespanButton.Text);
                }

                return String.Empty;
            }
        }


        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // CheckedChanged fires both for the button losing the check and for the one gaining
            // it; only the newly checked one is handled.
            if (radioButton == null || radioButton.Checked != true)
                return;

            _TimeSpan = (ETimeSpan)radioButton.Tag;
            
            if (_TimeSpan == ETimeSpan.Custom)
            {
                this._StartDateTimePicker.Enabled = true;
                this._EndDateTimePicker.Enabled = true;
                this.labelFrom.Enabled = true;
                this.labelTo.Enabled = true;
            }
            else
            {
                this._StartDateTimePicker.Enabled = false;
                this._EndDateTimePicker.Enabled = false;
                this.labelFrom.Enabled = false;
                this.labelTo.Enabled = false;                
            }

            // Update datetimepicker's values according to the radio button selected.
            DateTime start = _StartDateTimePicker.Value;
            DateTime end = _EndDateTimePicker.Value;

            // Passing the current picker values in means Custom keeps them as they are, while
            // every preset overwrites both.
            GetTimeSpan(ref start, ref end, this._TimeSpan);
            _StartDateTimePicker.Value = start;
            _EndDateTimePicker.Value = end;
        }

        public DateTime StartDate
        {
            // DateTimePicker throws ArgumentOutOfRangeException for values outside its MinDate and
            // MaxDate, and the same holds for EndDate.
            set { this._StartDateTimePicker.Value = (DateTime)value; }
            get { return this._StartDateTimePicker.Value; }
        }
        public DateTime EndDate
        {
            set { this._EndDateTimePicker.Value = (DateTime)value; }
            get { return this._EndDateTimePicker.Value; }
        }

        /// <summary>
        /// Filled once in DalsaVioLoadComponent. Absolute buttons are disabled when HideAbsolutes
        /// is set; relative ones never are.
        /// </summary>
        private readonly List<RadioButton> _absoluteTimeRadioButtons = new List<RadioButton>();
        private readonly List<RadioButton> _relativeTimeRadioButtons = new List<RadioButton>();


        private void UpdateRadioButtons()
        {
            foreach (RadioButton button in _absoluteTimeRadioButtons)
            {
                // Disabling only greys the buttons out. They stay in the layout, and it is the
                // height change below that cuts them off.
                button.Enabled = !HideAbsolutes;

                if ((ETimeSpan)button.Tag == _TimeSpan)
                    button.Checked = true;
            }

            foreach (RadioButton button in _relativeTimeRadioButtons)
            {
                if ((ETimeSpan)button.Tag == _TimeSpan)
                    button.Checked = true;
            }

            // The height shrinks to the bottom of the last visible control. With the designer
            // layout, Specify ends at 157 + 19 = 176, so the pickers below it fall outside the
            // control when the absolute choices are hidden.
            Control lastVisibleControl = _EndDateTimePicker;
            // When hidden, Last 12 Hours ends at 31 + 19 = 50, so Height becomes 50 plus
            // Margin.Bottom. Otherwise the end picker ends at 207 + 23 = 230.
            if (HideAbsolutes)
                lastVisibleControl = _relativeTimeRadioButtons[_relativeTimeRadioButtons.Count - 1];

            Height = lastVisibleControl.Bottom + Margin.Bottom;
        }

        void TimeSpanControl_Load(object sender, EventArgs e)
        {
            // Re-applies the current _TimeSpan and HideAbsolutes to the button states and the
            // height when the control first loads.
            UpdateRadioButtons();
        }

        // Refresh start time and end time according to hour.
        public void RefreshTimeSpan()
        {
            // One Hour and Last 12 Hours are tied to DateTime.Now, and the other presets to
            // today's date, so calling this later moves the window to the current clock. Custom
            // leaves the pickers unchanged.
            DateTime start = _StartDateTimePicker.Value;
            DateTime end = _EndDateTimePicker.Value;

            GetTimeSpan(ref start, ref end, this._TimeSpan);
            _StartDateTimePicker.Value = start;
            _EndDateTimePicker.Value = end;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.Container components;
        private System.Windows.Forms.RadioButton Hour_radioButton;
        private System.Windows.Forms.RadioButton Yesterday_radioButton;
        private System.Windows.Forms.RadioButton Week_radioButton;
        private System.Windows.Forms.RadioButton Month_radioButton;
        private System.Windows.Forms.RadioButton Year_radioButton;
        private System.Windows.Forms.RadioButton Specify_radioButton;
        private System.Windows.Forms.RadioButton Today_radioButton;
        private System.Windows.Forms.DateTimePicker _StartDateTimePicker;
        private System.Windows.Forms.DateTimePicker _EndDateTimePicker;
        private System.Windows.Forms.RadioButton LastTwelveHours_radioButton;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label labelTo;

        /// <summary>
        /// Designer layout. One Hour starts checked, and its handler is attached after Checked is
        /// set, so that initial check does not run radioButton_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.Hour_radioButton = new System.Windows.Forms.RadioButton();
            this._StartDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.labelFrom = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this._EndDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.Yesterday_radioButton = new System.Windows.Forms.RadioButton();
            this.Week_radioButton = new System.Windows.Forms.RadioButton();
            this.Month_radioButton = new System.Windows.Forms.RadioButton();
            this.Year_radioButton = new System.Windows.Forms.RadioButton();
            this.Specify_radioButton = new System.Windows.Forms.RadioButton();
            this.Today_radioButton = new System.Windows.Forms.RadioButton();
            this.LastTwelveHours_radioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // Hour_radioButton
            // 
            this.Hour_radioButton.AutoSize = true;
            this.Hour_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Hour_radioButton.Checked = true;
            this.Hour_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Hour_radioButton.Location = new System.Drawing.Point(11, 9);
            this.Hour_radioButton.Name = "Hour_radioButton";
            this.Hour_radioButton.Size = new System.Drawing.Size(77, 19);
            this.Hour_radioButton.TabIndex = 0;
            this.Hour_radioButton.TabStop = true;
            this.Hour_radioButton.Text = "One Hour";
            this.Hour_radioButton.UseVisualStyleBackColor = false;
            this.Hour_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // _StartDateTimePicker
            // 
            this._StartDateTimePicker.CustomFormat = "dd/MM/yyyy HH:mm:ss";
            this._StartDateTimePicker.Enabled = false;
            this._StartDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._StartDateTimePicker.Location = new System.Drawing.Point(71, 181);
            this._StartDateTimePicker.Name = "_StartDateTimePicker";
            this._StartDateTimePicker.Size = new System.Drawing.Size(151, 23);
            this._StartDateTimePicker.TabIndex = 8;
            // 
            // labelFrom
            // 
            this.labelFrom.BackColor = System.Drawing.Color.Transparent;
            this.labelFrom.Enabled = false;
            this.labelFrom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelFrom.Location = new System.Drawing.Point(27, 185);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new System.Drawing.Size(40, 16);
            this.labelFrom.TabIndex = 3;
            this.labelFrom.Text = "From :";
            // 
            // labelTo
            // 
            this.labelTo.BackColor = System.Drawing.Color.Transparent;
            this.labelTo.Enabled = false;
            this.labelTo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTo.Location = new System.Drawing.Point(27, 211);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(40, 16);
            this.labelTo.TabIndex = 4;
            this.labelTo.Text = "To :";
            // 
            // _EndDateTimePicker
            // 
            this._EndDateTimePicker.CustomFormat = "dd/MM/yyyy HH:mm:ss";
            this._EndDateTimePicker.Enabled = false;
            this._EndDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._EndDateTimePicker.Location = new System.Drawing.Point(71, 207);
            this._EndDateTimePicker.Name = "_EndDateTimePicker";
            this._EndDateTimePicker.Size = new System.Drawing.Size(151, 23);
            this._EndDateTimePicker.TabIndex = 9;
            // 
            // Yesterday_radioButton
            // 
            this.Yesterday_radioButton.AutoSize = true;
            this.Yesterday_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Yesterday_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Yesterday_radioButton.Location = new System.Drawing.Point(11, 73);
            this.Yesterday_radioButton.Name = "Yesterday_radioButton";
            this.Yesterday_radioButton.Size = new System.Drawing.Size(75, 19);
            this.Yesterday_radioButton.TabIndex = 3;
            this.Yesterday_radioButton.Text = "Yesterday";
            this.Yesterday_radioButton.UseVisualStyleBackColor = false;
            this.Yesterday_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // Week_radioButton
            // 
            this.Week_radioButton.AutoSize = true;
            this.Week_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Week_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Week_radioButton.Location = new System.Drawing.Point(11, 94);
            this.Week_radioButton.Name = "Week_radioButton";
            this.Week_radioButton.Size = new System.Drawing.Size(79, 19);
            this.Week_radioButton.TabIndex = 4;
            this.Week_radioButton.Text = "This Week";
            this.Week_radioButton.UseVisualStyleBackColor = false;
            this.Week_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // Month_radioButton
            // 
            this.Month_radioButton.AutoSize = true;
            this.Month_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Month_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Month_radioButton.Location = new System.Drawing.Point(11, 115);
            this.Month_radioButton.Name = "Month_radioButton";
            this.Month_radioButton.Size = new System.Drawing.Size(86, 19);
            this.Month_radioButton.TabIndex = 5;
            this.Month_radioButton.Text = "This Month";
            this.Month_radioButton.UseVisualStyleBackColor = false;
            this.Month_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // Year_radioButton
            // 
            this.Year_radioButton.AutoSize = true;
            this.Year_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Year_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Year_radioButton.Location = new System.Drawing.Point(11, 136);
            this.Year_radioButton.Name = "Year_radioButton";
            this.Year_radioButton.Size = new System.Drawing.Size(72, 19);
            this.Year_radioButton.TabIndex = 6;
            this.Year_radioButton.Text = "This Year";
            this.Year_radioButton.UseVisualStyleBackColor = false;
            this.Year_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // Specify_radioButton
            // 
            this.Specify_radioButton.AutoSize = true;
            this.Specify_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Specify_radioButton.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.Specify_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Specify_radioButton.Location = new System.Drawing.Point(11, 157);
            this.Specify_radioButton.Name = "Specify_radioButton";
            this.Specify_radioButton.Size = new System.Drawing.Size(69, 19);
            this.Specify_radioButton.TabIndex = 7;
            this.Specify_radioButton.Text = "Specify :";
            this.Specify_radioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.Specify_radioButton.UseVisualStyleBackColor = false;
            this.Specify_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // Today_radioButton
            // 
            this.Today_radioButton.AutoSize = true;
            this.Today_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.Today_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Today_radioButton.Location = new System.Drawing.Point(11, 52);
            this.Today_radioButton.Name = "Today_radioButton";
            this.Today_radioButton.Size = new System.Drawing.Size(57, 19);
            this.Today_radioButton.TabIndex = 2;
            this.Today_radioButton.Text = "Today";
            this.Today_radioButton.UseVisualStyleBackColor = false;
            this.Today_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // LastTwelveHours_radioButton
            // 
            this.LastTwelveHours_radioButton.AutoSize = true;
            this.LastTwelveHours_radioButton.BackColor = System.Drawing.Color.Transparent;
            this.LastTwelveHours_radioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LastTwelveHours_radioButton.Location = new System.Drawing.Point(11, 31);
            this.LastTwelveHours_radioButton.Name = "LastTwelveHours_radioButton";
            this.LastTwelveHours_radioButton.Size = new System.Drawing.Size(96, 19);
            this.LastTwelveHours_radioButton.TabIndex = 1;
            this.LastTwelveHours_radioButton.Text = "Last 12 Hours";
            this.LastTwelveHours_radioButton.UseVisualStyleBackColor = false;
            this.LastTwelveHours_radioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // TimeSpanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this._EndDateTimePicker);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this._StartDateTimePicker);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.Specify_radioButton);
            this.Controls.Add(this.Year_radioButton);
            this.Controls.Add(this.Month_radioButton);
            this.Controls.Add(this.Week_radioButton);
            this.Controls.Add(this.Yesterday_radioButton);
            this.Controls.Add(this.Today_radioButton);
            this.Controls.Add(this.LastTwelveHours_radioButton);
            this.Controls.Add(this.Hour_radioButton);
            this.Name = "TimeSpanControl";
            this.Padding = new System.Windows.Forms.Padding(5, 3, 5, 5);
            this.Size = new System.Drawing.Size(235, 242);
            this.Load += new System.EventHandler(this.TimeSpanControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
