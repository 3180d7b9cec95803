/*
 * Message box form whose text, details, icon and lock time are set through properties before it is
 * shown. Layout happens in the Shown handler, which sizes the window around the message and the
 * optional details using margins captured in the constructor, then centers it. A nonzero lock time
 * disables OK and blocks closing while a one-second timer counts down. Any close reports
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Resources;
using System.Globalization;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Controls
{
    internal partial class MessageForm : SkyForm
    {
        private string _message;
        private string _additionalMessage;
        /// <summary>
        /// Space outside the message panel, measured once from the designer layout and added when
        /// fitting the window to its content.
        /// </summary>
        private int _margin_horizontal;
        private int _margin_vertical;
        /// <summary>
        /// Lower bounds the Shown handler applies to the window width and height.
        /// </summary>
        private int _minWidth = 370;
        private int _minHeight = 130;
        private int _lockTime = 0;
        private MessageFormType type = MessageFormType.Info;
        /// <summary>
        /// False while the lock countdown runs, and OnClosing cancels every close attempt during
        /// that time.
        /// </summary>
        private bool _canClose = true;

        #region Properties
        public String Message
        {
            set
            {
                this._message = value;
            }
            get
            {
                return this._message;
            }
        }

        public String AdditionalMessage
        {
            set
            {
                this._additionalMessage = value;
            }
            get
            {
                return this._additionalMessage;
            }
        }

        /// <summary>
        /// Seconds the OK button stays disabled. Negative values are ignored, which keeps the
        /// previous value.
        /// </summary>
        public Int32 LockTime
        {
            set
            {
                if (value >= 0)
                {
                    this._lockTime = value;
                }
            }
            get
            {
                return this._lockTime;
            }
        }

        public MessageFormType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        #endregion

        public MessageForm()
        {
            InitializeComponent();
            DalsavioLoadComponent();

            // Override some colors.
            this.toolStrip1.BackColor = this.BackColor;
            this.textBoxAdditionalMessage.BackColor = this.BackColor;

            // Reduces to the form width minus the message panel width, plus 40. It must be taken
            // here, before the Shown handler resizes the form.
            _margin_horizontal = ((panel4.Width + this.Width - (panel4.Width + panel2.Width)) + 40);
            // Likewise, this is the form height minus the message panel height, plus 30, which
            // covers the button strip, title bar and borders.
            _margin_vertical = (panel1.Height + this.Height - (panel2.Height + panel1.Height) + 30);
        }

        private void DalsavioLoadComponent()
        {
            labelAdditionalMessage.Font = Fonts.MediumBold;
            labelMessage.Font = Fonts.Big;

            buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
            labelAdditionalMessage.Text = Messages.GetString("additional_information", true);
        }

        /// <summary>
        /// Error, Warn and What each get their own icon. Info and any other value fall back to the
        /// information icon.
        /// </summary>
        internal Bitmap ImageFromType()
        {
            switch (this.type)
            {
                case MessageFormType.Error:
                    return Shared.generic_notification_denied;

                case MessageFormType.Warn:
                    return Shared.generic_notification_warning;

                case MessageFormType.What:
                    return Shared.generic_notification_question;

                default:
                    // Info
                    return Shared.generic_notification_circled_information;
            }
        }

        /// <summary>
        /// Resize the message box to fit its content.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            pictureBox1.Image = this.ImageFromType();
            // The copy-to-clipboard button appears only when there are details to copy.
            this.toolStrip1.Visible = (!string.IsNullOrEmpty(this._additionalMessage));
            labelMessage.Text = this._message;

            // Recompute width
            if (labelMessage.Left + labelMessage.Width + _margin_horizontal > this._minWidth)
            {
                // For example, a message label at left 3 and 500 wide gives a width of 503 plus
                // the horizontal margin. When that sum is below 370, the width stays at 370.
                this.Width = labelMessage.Left + labelMessage.Width + _margin_horizontal;
            }
            else
            {
                this.Width = _minWidth;
            }

            if (!String.IsNullOrEmpty(this._additionalMessage))
            {
                labelAdditionalMessage.Visible = true;
                textBoxAdditionalMessage.Visible = true;

                // Converting CRLF to LF and then every LF to CRLF turns lone LFs into CRLF without
                // doubling existing pairs, so "a\nb\r\n" becomes "a\r\nb\r\n". The multiline text
                // box breaks lines on CRLF.
                this._additionalMessage = this._additionalMessage.Replace("\r\n", "\n");
                this._additionalMessage = this._additionalMessage.Replace("\n", "\r\n");
                // One trailing line break is dropped, so the example above ends as "a\r\nb".
                if (this._additionalMessage.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    this._additionalMessage = this._additionalMessage.Substring(0, this._additionalMessage.Length - 2);
                }
                textBoxAdditionalMessage.Text = this._additionalMessage;
                // The hidden auto-sizing label measures the text at up to 782 pixels wide. The
                // text box then takes that size, within its own 782 by 400 maximum.
                labelMaskedAdditionalMessage.Text = this._additionalMessage;
                textBoxAdditionalMessage.Size = labelMaskedAdditionalMessage.Size;
                // Text taller than the text box's 400-pixel maximum height gets a vertical scroll
                // bar instead of a taller box.
                if (labelMaskedAdditionalMessage.Size.Height > textBoxAdditionalMessage.MaximumSize.Height)
                {
                    textBoxAdditionalMessage.ScrollBars = ScrollBars.Vertical;
                }

                // Details are stacked below the message: the caption sits 13 pixels under the
                // message, and the text box 4 pixels under the caption.
                labelAdditionalMessage.Top = labelMessage.Bottom + 13;
                textBoxAdditionalMessage.Top = labelAdditionalMessage.Bottom + 4;

                // Widen the window if necessary
                if (textBoxAdditionalMessage.Left + textBoxAdditionalMessage.Width + _margin_horizontal > this.Width)
                {
                    this.Width = textBoxAdditionalMessage.Left + textBoxAdditionalMessage.Width + _margin_horizontal;
                }

                if (textBoxAdditionalMessage.Bottom + _margin_vertical > _minHeight)
                {
                    // Height follows the bottom edge of the details box, or of the message when
                    // there are no details, plus the vertical margin. It never drops below 130.
                    this.Height = textBoxAdditionalMessage.Bottom + _margin_vertical;
                }
                else
                {
                    this.Height = _minHeight;
                }
            }
            else
            {
                if (labelMessage.Bottom + _margin_vertical > _minHeight)
                {
                    this.Height = labelMessage.Bottom + _margin_vertical;
                }
                else
                {
                    this.Height = _minHeight;
                }

                labelAdditionalMessage.Visible = false;
                textBoxAdditionalMessage.Visible = false;
            }

            // Centering runs after the resizing so the final size is what gets centered.
            this.CenterToScreen();

            // With a lock time, OK starts disabled and closing is blocked. The button keeps its
            // plain caption until the first tick, one second later.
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
            // Counts down once per second. With LockTime 3, the button reads "OK (2)", then "OK
            // (1)", and on the third tick it is re-enabled, closing is allowed and the timer
            // stops.
            if (--this._lockTime == 0)
            {
                buttonExOk.Enabled = true;
                this._canClose = true;
                this.timerLockButtonOk.Stop();
                buttonExOk.Text = Messages.GetString("__g_button_ok__", true);
            }
            else
            {
                buttonExOk.Text = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", Messages.GetString("__g_button_ok__", true), this._lockTime);
            }
        }

        /// <summary>
        /// Every close path, including Esc through the cancel button and the title-bar close box,
        /// comes through here. The close is cancelled during the lock, and the result is set to OK
        /// each time.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // A null argument is replaced so the Cancel flag can still be set before the base
            // call.
            if (e == null)
            {
                e = new CancelEventArgs();
            }
            e.Cancel = !this._canClose;
            this.DialogResult = DialogResult.OK;
            base.OnClosing(e);
        }

        private void buttonExOk_Click(object sender, EventArgs e)
        {
            // Sets the result to OK, which closes the modal form. OnClosing then applies the same
            // value.
            this.DialogResult = DialogResult.OK;
        }

        private void toolStripButtonCopyToClipBoard_Click(object sender, EventArgs e)
        {
            // The second argument keeps the copied text on the clipboard after the application
            // exits.
            Clipboard.SetDataObject(this.textBoxAdditionalMessage.Text, true);
        }
    }
}
