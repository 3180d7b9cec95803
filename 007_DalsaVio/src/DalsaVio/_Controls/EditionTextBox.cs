/*
 * An internal text box used as an in-place editor. Return raises ValidateField at most once per
 * edit, Escape sets Cancelled and raises CancelInput, and both keys are consumed. TextHasChanged
 * turns true on every text change, including text set from code, and this class never clears it,
 * so the owner must reset it before each edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    [ToolboxItem(false)]
    internal sealed class EditionTextBox : TextBox
    {
        public event EventHandler ValidateField;
        public event EventHandler CancelInput;

        public Boolean Cancelled { get; set; }

        public Boolean TextHasChanged { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            TextHasChanged = true;
            base.OnTextChanged(e);
        }

        protected override Boolean ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Return:
                    if (ValidateField != null && !Cancelled)
                    {
                        ValidateField(this, EventArgs.Empty);
                        Cancelled = true;
                    }
                    return true;
                case Keys.Escape:
                    Cancelled = true;
                    if (CancelInput != null)
                    {
                        CancelInput(this, EventArgs.Empty);
                    }
                    return true;
                default:
                    return base.ProcessDialogKey(key);
            }
        }
    }
}
