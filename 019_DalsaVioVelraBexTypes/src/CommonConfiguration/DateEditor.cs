/*
 * Modal dialog that edits a DateValue in place. On load it converts the stored UTC time to local
 * time for the picker. OK converts the picker's local value back to UTC and writes it into the
 * same DateValue the caller passed in. Cancel closes without writing, so the caller's object keeps
 * its old time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Controls;
using System.Windows.Forms;
using DalsaVio._Resources;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Provide a UI to edit a date.
	/// </summary>
	/// <seealso cref="T:DalsaVio._Controls.SkyForm" />
	public class DateEditor : SkyForm
	{
		private System.ComponentModel.Container components;

		private ButtonEx buttonExCancel;
		private ButtonEx buttonExOK;
		private DateTimePicker dateTimePicker1;
		private ButtonEx buttonToday;
		private GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private Panel bottomPanel;

		/// <summary>
		/// This is the caller's object, not a copy, so the write in the OK handler is what makes
		/// the edit visible to the caller after the dialog closes.
		/// </summary>
		private DateValue _Time;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="time"></param>
		public DateEditor(DateValue time)
		{
			InitializeComponent();
			// The picker is filled from this only in the Load handler, which replaces the
			// designer's default date.
			_Time = time;
		}
		/// <summary>
		/// Dispose method
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Load method
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);
			// Localized texts replace the designer's literal texts at load time.
			buttonToday.Text = Messages.GetString("__g_rbutton_today__", true);
			buttonExOK.Text = Messages.GetString("__g_button_ok__", true);
			buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
			groupBox1.Label = Messages.GetString("__g_groupbox_timeeditor__", true);
		}

		private void buttonExCancel_Click(object sender, EventArgs e)
		{
			// Nothing is written back, so _Time keeps its previous value.
			Close();
		}

		private void buttonExOK_Click(object sender, EventArgs e)
		{
			// The picker holds local time, so it is converted to UTC before storing. The DateValue
			// setter replaces any value before the Unix epoch with the epoch itself.
			_Time.Time = DateUtils.DateTimeLocalToUtc(dateTimePicker1.Value);
			Close();
		}
		private void TimeEditor_Load(object sender, EventArgs e)
		{
			// _Time is kept in UTC and shown in local time.
			dateTimePicker1.Value = DateUtils.DateTimeUtcToLocal(_Time.Time);
		}

		private void buttonEx1_Click(object sender, EventArgs e)
		{
			// DateTime.Today is midnight of the current local date, so the time part resets to
			// 0:00.
			dateTimePicker1.Value = DateTime.Today;
		}

		/// <summary>
		/// In the picker's custom format, 00 in the seconds place is literal text, so the seconds
		/// always show as 00.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.DateTimePicker.set_CustomFormat(System.String)")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "yyyy")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "dddd")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "Aujourd'hui")]
		private void InitializeComponent()
		{
			this.buttonExCancel = new ButtonEx();
			this.buttonExOK = new ButtonEx();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.buttonToday = new ButtonEx();
			this.groupBoxContainer1 = new GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.groupBoxContainer1.SuspendLayout();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonExCancel
			// 
			this.buttonExCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonExCancel.DialogResult = DialogResult.Cancel;
			this.buttonExCancel.Location = new System.Drawing.Point(295, 7);
			this.buttonExCancel.Name = "buttonExCancel";
			this.buttonExCancel.Size = new System.Drawing.Size(90, 29);
			this.buttonExCancel.TabIndex = 2;
			this.buttonExCancel.Text = "Cancel";
			this.buttonExCancel.Click += new System.EventHandler(this.buttonExCancel_Click);
			// 
			// buttonExOK
			// 
			this.buttonExOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonExOK.Location = new System.Drawing.Point(199, 7);
			this.buttonExOK.Name = "buttonExOK";
			this.buttonExOK.Size = new System.Drawing.Size(90, 29);
			this.buttonExOK.TabIndex = 1;
			this.buttonExOK.Text = "OK";
			this.buttonExOK.Click += new System.EventHandler(this.buttonExOK_Click);
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.CustomFormat = "dddd dd MMMM yyyy     H:mm:00";
			this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
			this.dateTimePicker1.Location = new System.Drawing.Point(22, 38);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.RightToLeft = RightToLeft.No;
			this.dateTimePicker1.Size = new System.Drawing.Size(278, 23);
			this.dateTimePicker1.TabIndex = 2;
			this.dateTimePicker1.Value = new DateTime(2004, 8, 31, 0, 0, 0, 0);
			// 
			// buttonToday
			// 
			this.buttonToday.Location = new System.Drawing.Point(306, 37);
			this.buttonToday.Name = "buttonToday";
			this.buttonToday.Size = new System.Drawing.Size(79, 25);
			this.buttonToday.TabIndex = 3;
			this.buttonToday.Text = "Aujourd\'hui";
			this.buttonToday.Click += new System.EventHandler(this.buttonEx1_Click);
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
																| AnchorStyles.Left)
															   | AnchorStyles.Right))));
			this.groupBoxContainer1.Controls.Add(this.buttonToday);
			this.groupBoxContainer1.Controls.Add(this.dateTimePicker1);
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
			this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(395, 96);
			this.groupBoxContainer1.TabIndex = 4;
			// 
			// groupBox1
			// 
			this.groupBox1.Image = Shared.generic_notification_time;
			this.groupBox1.Label = "Time selection";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(395, 96);
			this.groupBox1.TabIndex = 1;
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.buttonExOK);
			this.bottomPanel.Controls.Add(this.buttonExCancel);
			this.bottomPanel.Dock = DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 80);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(397, 48);
			this.bottomPanel.TabIndex = 6;
			// 
			// DateEditor
			// 
			this.AcceptButton = this.buttonExOK;
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.CancelButton = this.buttonExCancel;
			this.ClientSize = new Size(397, 128);
			this.Controls.Add(this.bottomPanel);
			this.Controls.Add(this.groupBoxContainer1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DateEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.TimeEditor_Load);
			this.groupBoxContainer1.ResumeLayout(false);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
