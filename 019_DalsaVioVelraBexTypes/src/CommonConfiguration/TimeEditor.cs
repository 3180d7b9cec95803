/*
 * A fixed-size dialog lets the user edit the time held by the DateValue passed to the constructor,
 * and it writes the result back into that same object instead of returning one. On load the stored
 * UTC time is shown in local time. OK converts the picker value back to UTC, stores it and closes.
 * Cancel closes without touching the value. The small # button resets the picker to the start of
 * today.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Classe descriptive du composant TimeEditor.
	/// </summary>
	public sealed class TimeEditor : SkyForm
	{
		private readonly Container components;

		private ButtonEx				buttonExCancel;
		private ButtonEx				buttonExOK;
		private DateTimePicker			dateTimePicker1;
		private ButtonEx				buttonEx1;
		/// <summary>
		/// Shared with the caller: buttonExOK_Click changes this same object, so the caller sees
		/// the new time once the dialog has closed.
		/// </summary>
		private readonly DateValue		_Time;
		private GroupBoxContainer		groupBoxContainer1;
		private GroupBox				groupBox1;
		private Panel					buttomPanel;

		public TimeEditor(DateValue time)
		{
			InitializeComponent();

			_Time = time;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Evenements

		/// <summary>
		/// Runs after the base loading and replaces the literal English texts set in
		/// InitializeComponent with localized ones.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);

			buttonExOK.Text = Messages.GetString("__g_button_ok__", true);
			buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);
			this.groupBox1.Label = Messages.GetString("__g_groupbox_timeeditor__", true);
		}

		private void buttonExCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void buttonExOK_Click(object sender, EventArgs e)
		{
			// The picker works in local time, so the value is converted back to UTC before it is
			// stored, the reverse of TimeEditor_Load.
			_Time.Time = DateUtils.DateTimeLocalToUtc(dateTimePicker1.Value);
			
			Close();
		}

		private void TimeEditor_Load(object sender, EventArgs e)
		{
			// Replaces the designer's default date with the stored time converted from UTC to
			// local, so the user always edits local time.
			dateTimePicker1.Value = DateUtils.DateTimeUtcToLocal(_Time.Time);
		}

		private void buttonEx1_Click(object sender, EventArgs e)
		{
			// DateTime.Today has a zero time part, so this sets the picker to midnight of the
			// current local date.
			dateTimePicker1.Value = System.DateTime.Today;
		}
#endregion // Evenements

		/// <summary>
		/// The literal texts set here are replaced by localized strings in DalsavioLoadComponent.
		/// The picker format always shows the seconds as 00, whatever they hold.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.DateTimePicker.set_CustomFormat(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "yyyy")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "dddd")]
		private void InitializeComponent()
		{
			buttonExCancel = new ButtonEx();
			buttonExOK = new ButtonEx();
			dateTimePicker1 = new DateTimePicker();
			buttonEx1 = new ButtonEx();
			groupBoxContainer1 = new GroupBoxContainer();
			groupBox1 = new GroupBox();
			buttomPanel = new Panel();
			groupBoxContainer1.SuspendLayout();
			buttomPanel.SuspendLayout();
			SuspendLayout();
			buttonExCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonExCancel.DialogResult = DialogResult.Cancel;
			buttonExCancel.Location = new Point(198, 1);
			buttonExCancel.Name = "buttonExCancel";
			buttonExCancel.TabIndex = 1;
			buttonExCancel.Text = "Cancel";
			buttonExCancel.Click += buttonExCancel_Click;
			buttonExOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonExOK.Location = new Point(122, 1);
			buttonExOK.Name = "buttonExOK";
			buttonExOK.TabIndex = 1;
			buttonExOK.Text = "OK";
			buttonExOK.Click += buttonExOK_Click;
			dateTimePicker1.CustomFormat = "dddd dd MMMM yyyy     H:mm:00";
			dateTimePicker1.Format = DateTimePickerFormat.Custom;
			dateTimePicker1.Location = new Point(18, 31);
			dateTimePicker1.Name = "dateTimePicker1";
			dateTimePicker1.RightToLeft = RightToLeft.No;
			dateTimePicker1.Size = new Size(234, 20);
			dateTimePicker1.TabIndex = 2;
			dateTimePicker1.Value = new DateTime(2004, 8, 31, 0, 0, 0, 0);
			buttonEx1.Location = new Point(255, 31);
			buttonEx1.Name = "buttonEx1";
			buttonEx1.Size = new Size(16, 20);
			buttonEx1.TabIndex = 3;
			buttonEx1.Text = "#";
			buttonEx1.Click += buttonEx1_Click;
			groupBoxContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxContainer1.Controls.Add(buttonEx1);
			groupBoxContainer1.Controls.Add(dateTimePicker1);
			groupBoxContainer1.Controls.Add(groupBox1);
			groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			groupBoxContainer1.GroupBoxes.AddRange(new GroupBox[] { groupBox1 });
			groupBoxContainer1.Location = new Point(0, 0);
			groupBoxContainer1.Name = "groupBoxContainer1";
			groupBoxContainer1.Size = new Size(277, 59);
			groupBoxContainer1.TabIndex = 4;
			groupBox1.Control = null;
			groupBox1.HeaderHeight = 20;
			groupBox1.ImageId = StaticImageList.eImages.ImageList_31;
			groupBox1.Label = "Time Selection";
			groupBox1.Location = new Point(0, 0);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(277, 59);
			groupBox1.TabIndex = 1;
			buttomPanel.Controls.Add(buttonExOK);
			buttomPanel.Controls.Add(buttonExCancel);
			buttomPanel.Dock = DockStyle.Bottom;
			buttomPanel.Location = new Point(0, 60);
			buttomPanel.Name = "buttomPanel";
			buttomPanel.Size = new Size(278, 25);
			buttomPanel.TabIndex = 6;
			AcceptButton = buttonExOK;
			AutoScaleBaseSize = new Size(5, 13);
			CancelButton = buttonExCancel;
			ClientSize = new Size(278, 85);
			Controls.Add(buttomPanel);
			Controls.Add(groupBoxContainer1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TimeEditor";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Load += TimeEditor_Load;
			groupBoxContainer1.ResumeLayout(false);
			buttomPanel.ResumeLayout(false);
			ResumeLayout(false);

		}
	}
}
