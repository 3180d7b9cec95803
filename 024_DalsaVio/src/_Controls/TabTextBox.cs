/*
 * Text box that keeps the Tab key instead of moving focus, raising TabPressed with a null sender
 * and null arguments.
 */
using System;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    public sealed class TabTextBox : TextBox
    {
        public event EventHandler TabPressed;

        protected override bool ProcessDialogKey(Keys key)
        {
            if (key == Keys.Tab)
            {
                TabPressed?.Invoke(null, null);
                return true;
            }
            return base.ProcessDialogKey(key);
        }
    }
}
