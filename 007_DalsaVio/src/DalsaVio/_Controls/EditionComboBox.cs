/*
 * An internal combo box used as an in-place editor that reports through two events. ValidateField
 * fires on each selection change unless DisableValidation is set, and on Return unless Cancelled
 * is set; CancelInput fires on Escape. Return and Escape are consumed, so the parent form never
 * handles them.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
    [System.ComponentModel.ToolboxItem(false)]
    internal sealed class EditionComboBox : ComboBox
    {
        public event EventHandler ValidateField;
        public event EventHandler CancelInput;

        public Boolean Cancelled { get; set; }
        public Boolean DisableValidation { get; set; }

        public EditionComboBox()
        {
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (ValidateField != null && !DisableValidation)
            {
                ValidateField(this, EventArgs.Empty);
            }

            Invalidate();

            base.OnSelectedIndexChanged(e);
        }

        protected override Boolean ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Return:
                    if (ValidateField != null && !Cancelled)
                    {
                        ValidateField(this, EventArgs.Empty);
                        // Set after validating, so a further Return does nothing until the owner
                        // clears Cancelled; selection changes still validate.
                        Cancelled = true;
                    }
                    return (true);
                case Keys.Escape:
                    Cancelled = true;
                    if (CancelInput != null)
                        CancelInput(this, EventArgs.Empty);
                    return (true);
                default:
                    return base.ProcessDialogKey(key);
            }
        }
    }
}
