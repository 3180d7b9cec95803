/*
 * A digit-only text box for a network port. Key presses are filtered as they arrive, and each
 * accepted digit is applied by hand at the caret or selection. The result is re-parsed, so leading
 * zeros are stripped and values above 65535 are clamped. On focus loss the text is normalized once
 * more, so the box ends holding a number.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    internal class PortTextBox : TextBox
    {
        /// <summary>
        /// Used by OnLeave when the box is left empty or holding text that does not parse as an
        /// integer.
        /// </summary>
        private const string _default = "80";

        public PortTextBox()
            : base()
        {
            // KeyPress does the per-key filtering and Leave does the final clean-up, so the text
            // can be briefly invalid only while focus stays in the box.
            this.KeyPress += new KeyPressEventHandler(OnKeyPress);
            this.Leave += new EventHandler(OnLeave);
        }

        /// <summary>
        /// Returns the text that results from applying the key, and sets selectStart to the caret
        /// position it should end at. A mid-text insertion, a start-of-text insertion or any
        /// selection replacement is written to Text and marks the key handled. A caret at the end
        /// only returns Text plus the character, leaving OnKeyPress to write it. For example, "80"
        /// with the caret at 1 and key '5' gives "850" and a caret of 2.
        /// </summary>
        private string UpdateText(KeyPressEventArgs e, int len, ref int selectStart)
        {
            selectStart = this.SelectionStart;
            int selectlen = this.SelectionLength;

            if (selectlen > 0)
            {
                string st;
                st = this.Text.Remove(selectStart, selectlen);
                this.Text = e.KeyChar == 8 ? st : st.Insert(selectStart, e.KeyChar.ToString());
                e.Handled = true;
                if (e.KeyChar != 8)
                    ++selectStart;
            }
            else
            {
                // A backspace at position 0 with no selection changes nothing here.
                if (selectlen == 0 && this.SelectionStart == 0)
                {
                    if (e.KeyChar != 8)
                    {
                        this.Text = e.KeyChar.ToString() + this.Text;
                        e.Handled = true;
                        ++selectStart;
                    }
                }
                else
                {
                    if (selectlen == 0 && (this.SelectionStart > 0 && this.SelectionStart < len))
                    {
                        string st = this.Text;

                        if (e.KeyChar == 8)
                        {
                            this.Text = st.Remove(selectStart - 1, 1);
                            this.SelectionStart = selectStart - 1;
                        }
                        else
                        {
                            this.Text = st.Insert(selectStart, e.KeyChar.ToString());
                            ++selectStart;
                        }

                        e.Handled = true;

                    }
                    else
                    {
                        ++selectStart;
                        return this.Text + e.KeyChar.ToString();
                    }
                }
            }

            return this.Text;
        }

        private void OnLeave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = _default;
                return;
            }

            // Text that is not a number (pasted) restores the default. For example, "70000"
            // becomes "65535".
            int port;
            if (!int.TryParse(this.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out port))
                this.Text = _default;
            else if (port > 65535)
            {
                this.Text = ((ushort)65535).ToString(CultureInfo.CurrentCulture);
                this.SelectionStart = this.Text.Length;
            }
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            int len = this.Text.Length;
            string fullstr = string.Empty;
            int selstart = 1;
            int sellen = this.SelectionLength;

            // Ctrl+C, Ctrl+V, Ctrl+X and Ctrl+Z keep their default handling, which is why pasted
            // text can hold anything until OnLeave runs.
            if (e.KeyChar == 3 || e.KeyChar == 22 || e.KeyChar == 24 || e.KeyChar == 26)
            {
                e.Handled = false;
                return;
            }

            // A backspace in an empty box is swallowed.
            if (e.KeyChar == 8 && this.Text.Length == 0)
            {
                e.Handled = true;
                return;
            }

            if (char.IsDigit(e.KeyChar) || e.KeyChar == 8)
            {
                if (char.IsDigit(e.KeyChar))
                    fullstr = e.KeyChar.ToString();

                // Typing over a fully selected box replaces the whole text with the digit. A
                // backspace here clears it to empty.
                if (sellen == len)
                {
                    this.Text = fullstr;
                    selstart = this.Text.Length;
                    e.Handled = true;
                }
                else
                {
                    fullstr = UpdateText(e, len, ref selstart);
                }

                // Digits are re-parsed, so "80" with '0' typed at position 0 becomes "080" and
                // then "80". If "6553" gets a '9' at the end, "65539" is clamped to "65535".
                if (e.KeyChar != 8)
                {
                    e.Handled = true;
                    int val;
                    if (!int.TryParse(fullstr, NumberStyles.Integer, CultureInfo.CurrentCulture, out val))
                        this.Text = fullstr;
                    else if (val > 65535)
                    {
                        this.Text = ((ushort)65535).ToString(CultureInfo.CurrentCulture);
                        this.SelectionStart = this.Text.Length;
                    }
                    else this.Text = val.ToString(CultureInfo.CurrentCulture);

                }

                // The final caret position always comes from selstart, which overrides the caret
                // set in the clamp branch.
                this.SelectionStart = selstart;
            }
            else
            {
                // Any other key, such as a letter or a minus sign, is discarded.
                e.Handled = true;
            }
            
            Trace.WriteLine(sender, "[:::CONSOLE:::]");
        }
    }
}
