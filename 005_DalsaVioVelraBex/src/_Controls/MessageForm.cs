/*
 * Shows a modal notice with an icon picked from Type, a main message and, when present, a
 * read-only additional message with a copy-to-clipboard button. The caller sets Message,
 * AdditionalMessage, LockTime and Type before showing. All layout happens in the Shown handler,
 * which sizes the window from the auto-sized labels plus the margins computed in the constructor.
 * A nonzero LockTime disables OK and blocks closing while a one-second timer counts down on the
 * button text. Whenever OnClosing runs, it sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio._Resources;
using DalsaVio._Localization;
using static DalsaVio._Controls.Drawing;
using System.Drawing;
using DalsaVio._Controls;


namespace DalsaVio.VelraBex._Controls
{
	internal class MessageForm : SkyForm
	{
		/// <summary>
		/// Lower bounds for the window; the Shown handler never sets a smaller size.
		/// </summary>
		private int _minWidth = 370;
		private int _minHeight = 130;

		string _message;			// default message
		string _additionalMessage;	// additional message, shown in a readonly textbox

		MessageFormType type = MessageFormType.Info;

		/// <summary>
		/// Space outside the content panel, computed once in the constructor and added to the label
		/// extents when sizing the window.
		/// </summary>
		int _margin_horizontal;
		int _margin_vertical;

		/// <summary>
		/// Seconds left before OK is enabled; _canClose stays false until the countdown ends.
		/// </summary>
		int _lockTime;
		bool _canClose = true;

		IContainer components;

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private DalsaVio._Controls.ButtonEx buttonExOk;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label labelAdditionalMessage;
		private System.Windows.Forms.Timer timerLockButtonOk;
		private System.Windows.Forms.TextBox textBoxAdditionalMessage;
		private System.Windows.Forms.Label labelMaskedAdditionalMessage;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButton1;

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public string AdditionalMessage
		{
			get { return _additionalMessage; }
			set { _additionalMessage = value; }
		}

		public int LockTime
		{
			get { return _lockTime; }
			set
			{
				// Negative values are ignored and the previous value stays; zero means no lock.
				if (value >= 0)
					_lockTime = value;
			}
		}

		public MessageFormType Type
		{
			get { return type; }
			set { type = value; }
		}

		public MessageForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the localized text and fonts replace the designer
			// values.
			DalsavioLoadComponent();

			// Color management
			this.toolStrip1.BackColor = this.BackColor;
			this.textBoxAdditionalMessage.BackColor = this.BackColor;

			// Reduces to Width - panel2.Width + 40, covering the icon panel, borders and a 40 px
			// spare.
			_margin_horizontal = this.panel4.Width + Width - (this.panel4.Width + this.panel2.Width) + 40;
			// Reduces to Height - panel2.Height + 30, covering the button panel, caption, borders
			// and a 30 px spare.
			_margin_vertical = this.panel1.Height + Height - (this.panel2.Height + this.panel1.Height) + 30;
		}

		void DalsavioLoadComponent()
		{
			//font
			labelAdditionalMessage.Font = Fonts.MediumBold;
			labelMessage.Font = Fonts.Big;

			//string
			this.buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
			labelAdditionalMessage.Text = Messages.GetString("additional_information", true);
		}

		internal System.Drawing.Bitmap ImageFromType()
		{
			switch (this.type)
			{
				case MessageFormType.Error:
					return Shared.generic_notification_denied;
				case MessageFormType.Warn:
					return Shared.generic_notification_warning;
				case MessageFormType.What:
					return Shared.generic_notification_question;
				// Info and any other value fall back to the information icon.
				default:
					return Shared.generic_notification_circled_information;
			}
		}

		/// <summary>
		/// Building the form with no smooth window, we need to count approxymatives sizes of controls
		/// so windows size always fit with message
		/// </summary>
		private void Form1_Shown(object sender, EventArgs e)
		{
			pictureBox1.Image = ImageFromType();

			toolStrip1.Visible = !String.IsNullOrEmpty(_additionalMessage); // if we don't need to copy the message, don't display the toolstrip

			labelMessage.Text = _message;

			if ((labelMessage.Left + labelMessage.Width + _margin_horizontal) > _minWidth)
				this.Width = labelMessage.Left + labelMessage.Width + _margin_horizontal;
			else
				this.Width = this._minWidth;

			if (!String.IsNullOrEmpty(_additionalMessage))
			{

				labelAdditionalMessage.Visible = true;
				textBoxAdditionalMessage.Visible = true;

				// Collapsing \r\n first stops lone \n and \r\n from becoming \r\r\n; e.g.
				// "a\r\nb\n" becomes "a\nb\n", then "a\r\nb\r\n", then "a\r\nb" after the trim.
				_additionalMessage = _additionalMessage.Replace("\r\n", "\n");
				_additionalMessage = _additionalMessage.Replace("\n", "\r\n"); // make sure line breaks are always \r\n
				if (_additionalMessage.EndsWith("\r\n", StringComparison.Ordinal)) // cut \r\n at end or we got a blank line at end
					_additionalMessage = _additionalMessage.Substring(0, _additionalMessage.Length - 2);

				this.textBoxAdditionalMessage.Text = _additionalMessage;
				// The hidden auto-size label measures the text, wrapping at 782 px; the textbox
				// takes its size, clamped to 782x400, and scrolls when the text is taller.
				this.labelMaskedAdditionalMessage.Text = _additionalMessage;
				this.textBoxAdditionalMessage.Size = this.labelMaskedAdditionalMessage.Size;

				if (this.labelMaskedAdditionalMessage.Size.Height > this.textBoxAdditionalMessage.MaximumSize.Height)
					this.textBoxAdditionalMessage.ScrollBars = ScrollBars.Vertical;


				// Stacks the caption 13 px below the main message and the text 4 px below the
				// caption.
				labelAdditionalMessage.Top = labelMessage.Bottom + 13;
				textBoxAdditionalMessage.Top = labelAdditionalMessage.Bottom + 4;

				// try to adjust width
				if ((textBoxAdditionalMessage.Left + textBoxAdditionalMessage.Width + _margin_horizontal) > this.Width)
					this.Width = textBoxAdditionalMessage.Left + textBoxAdditionalMessage.Width + _margin_horizontal;

				if ((textBoxAdditionalMessage.Bottom + _margin_vertical) > _minHeight)
					this.Height = textBoxAdditionalMessage.Bottom + _margin_vertical;
				else
					this.Height = _minHeight;
			}
			else
			{
				if ((labelMessage.Bottom + _margin_vertical) > this._minHeight)
					this.Height = labelMessage.Bottom + _margin_vertical;
				else
					this.Height = this._minHeight;

				labelAdditionalMessage.Visible = false;
				textBoxAdditionalMessage.Visible = false;
			}

			// Re-centres because the size changed after the form was placed.
			this.CenterToScreen();

			if (this._lockTime != 0)
			{
				this.buttonExOk.Enabled = false;
				this._canClose = false;

				this.timerLockButtonOk.Interval = 1000;
				this.timerLockButtonOk.Start();
			}
			else
			{
				this.buttonExOk.Enabled = true;
			}
		}

		private void timerLockButtonOk_Tick(object sender, EventArgs e)
		{
			// Decrements before comparing, so LockTime 3 shows "OK (2)" and "OK (1)", then enables
			// OK on the third tick, three seconds after Shown.
			if (--this._lockTime == 0)
			{
				this.buttonExOk.Enabled = true;
				this._canClose = true;
				this.timerLockButtonOk.Stop();
				this.buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
			}
			else
				this.buttonExOk.Text =
					String.Format(
					System.Globalization.CultureInfo.InvariantCulture,
					"{0} ({1})",
					Messages.GetString("__g_button_ok__", true),
					_lockTime);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if (e == null)
				e = new CancelEventArgs();

			// Cancels every close attempt, including the window's close box, while the countdown
			// runs.
			e.Cancel = !this._canClose;

			// Escape and the close box also end with OK.
			DialogResult = DialogResult.OK;

			base.OnClosing(e);
		}

		private void buttonExOk_Click(object sender, EventArgs e)
		{
			// Replaces the button's designer DialogResult of Cancel. The button is both
			// AcceptButton and CancelButton, so Enter and Escape click it too.
			DialogResult = DialogResult.OK;
		}

		private void toolStripButtonCopyToClipBoard_Click(object sender, EventArgs e)
		{
			// Passing true keeps the text on the clipboard after the application exits.
			Clipboard.SetDataObject(this.textBoxAdditionalMessage.Text, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// The container owns the countdown timer.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelMessage = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.buttonExOk = new DalsaVio._Controls.ButtonEx();
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelMaskedAdditionalMessage = new System.Windows.Forms.Label();
			this.textBoxAdditionalMessage = new System.Windows.Forms.TextBox();
			this.labelAdditionalMessage = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.timerLockButtonOk = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(18, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(362, 2);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			// 
			// labelMessage
			// 
			this.labelMessage.AutoSize = true;
			this.labelMessage.Location = new System.Drawing.Point(3, 16);
			this.labelMessage.MaximumSize = new System.Drawing.Size(600, 200);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(0, 15);
			this.labelMessage.TabIndex = 6;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolStrip1);
			this.panel1.Controls.Add(this.buttonExOk);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 75);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(362, 36);
			this.panel1.TabIndex = 7;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
			this.toolStrip1.Location = new System.Drawing.Point(26, 6);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(26, 25);
			this.toolStrip1.TabIndex = 8;
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Image = Shared.generic_notification_notification;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton1.Text = "Copy to clipboard";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButtonCopyToClipBoard_Click);
			// 
			// buttonExOk
			// 
			this.buttonExOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExOk.Location = new System.Drawing.Point(275, 7);
			this.buttonExOk.Name = "buttonExOk";
			this.buttonExOk.Size = new System.Drawing.Size(75, 23);
			this.buttonExOk.TabIndex = 6;
			this.buttonExOk.Text = "OK";
			this.buttonExOk.UseVisualStyleBackColor = true;
			this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.labelMaskedAdditionalMessage);
			this.panel2.Controls.Add(this.textBoxAdditionalMessage);
			this.panel2.Controls.Add(this.labelAdditionalMessage);
			this.panel2.Controls.Add(this.labelMessage);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(62, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(300, 75);
			this.panel2.TabIndex = 8;
			// 
			// labelMaskedAdditionalMessage
			// 
			this.labelMaskedAdditionalMessage.AutoSize = true;
			this.labelMaskedAdditionalMessage.Location = new System.Drawing.Point(21, 61);
			this.labelMaskedAdditionalMessage.MaximumSize = new System.Drawing.Size(782, 0);
			this.labelMaskedAdditionalMessage.Name = "labelMaskedAdditionalMessage";
			this.labelMaskedAdditionalMessage.Size = new System.Drawing.Size(0, 15);
			this.labelMaskedAdditionalMessage.TabIndex = 10;
			this.labelMaskedAdditionalMessage.Visible = false;
			// 
			// textBoxAdditionalMessage
			// 
			this.textBoxAdditionalMessage.BackColor = DalsaVio._Controls.Drawing.Colors.ScrollBar;
			this.textBoxAdditionalMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxAdditionalMessage.Location = new System.Drawing.Point(21, 38);
			this.textBoxAdditionalMessage.MaximumSize = new System.Drawing.Size(782, 400);
			this.textBoxAdditionalMessage.Multiline = true;
			this.textBoxAdditionalMessage.Name = "textBoxAdditionalMessage";
			this.textBoxAdditionalMessage.ReadOnly = true;
			this.textBoxAdditionalMessage.Size = new System.Drawing.Size(138, 36);
			this.textBoxAdditionalMessage.TabIndex = 9;
			// 
			// labelAdditionalMessage
			// 
			this.labelAdditionalMessage.AutoSize = true;
			this.labelAdditionalMessage.Location = new System.Drawing.Point(3, 38);
			this.labelAdditionalMessage.Name = "labelAdditionalMessage";
			this.labelAdditionalMessage.Size = new System.Drawing.Size(131, 15);
			this.labelAdditionalMessage.TabIndex = 7;
			this.labelAdditionalMessage.Text = "Additional information:";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.pictureBox1);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(62, 75);
			this.panel4.TabIndex = 7;
			// 
			// timerLockButtonOk
			// 
			this.timerLockButtonOk.Tick += new System.EventHandler(this.timerLockButtonOk_Tick);
			// 
			// MessageForm
			// 
			this.AcceptButton = this.buttonExOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExOk;
			this.ClientSize = new System.Drawing.Size(362, 111);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Shown += new System.EventHandler(this.Form1_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
