/*
 * Defines event argument types for editing a property list, plus three in-place editor controls.
 * Each editor turns Enter into a ValidateField event and Escape into a CancelInput event, and
 * swallows both keys. Cancelled works as a latch. Once Enter has validated, or Escape has been
 * pressed, further Enter presses raise nothing until Cancelled is set back to false. The changing
 * arguments add a writable Cancel flag to the changed arguments.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Utils;

namespace DalsaVio._Controls
{
    public sealed class PropertyListViewChangingEventArgs : PropertyListViewChangedEventArgs
    {
        /// <summary>
        /// Starts false; a handler can set it, and the code that raised the event reads it after
        /// the handlers return.
        /// </summary>
        public bool Cancel { get; set; }

        public PropertyListViewChangingEventArgs(ListViewItemEx item, PropertyHandlerInfo handler, string newtext) : base(item, handler, newtext) { }
    }

    public class PropertyListViewBeginEditEventArgs : EventArgs
    {
        public ListViewItemEx Item { get; private set; }
        public int CellIndex { get; private set; }

        public PropertyListViewBeginEditEventArgs(ListViewItemEx item, int cellIndex)
        {
            CellIndex = cellIndex;
            Item = item;
        }
    }

    public class PropertyListViewChangedEventArgs : EventArgs
    {
        public ListViewItemEx Item { get; set; }
        public PropertyHandlerInfo Handler { get; set; }
        /// <summary>
        /// Unlike Item and Handler, the new text is fixed once the arguments are constructed.
        /// </summary>
        public string NewText { get; private set; }

        public PropertyListViewChangedEventArgs(ListViewItemEx item, PropertyHandlerInfo handler, string newtext)
        {
            Handler = handler;
            Item = item;
            NewText = newtext;
        }
    }

#region EditField controls

    [ToolboxItem(false)]
    sealed class EditionTextBox : TextBox
    {
        public event EventHandler ValidateField;
        public event EventHandler CancelInput;
        public bool Cancelled { get; set; }
        public bool TextHasChanged { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            // Set on every text change, including changes made by code, and never cleared here;
            // resetting it is up to whoever reads it.
            TextHasChanged = true;
            base.OnTextChanged(e);
        }
        protected override bool ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Enter:

                    // Latching Cancelled after the first validation stops a repeated Enter from
                    // raising ValidateField twice; with no subscriber the latch stays untouched.
                    if (ValidateField != null && !Cancelled) 
                    {
                        ValidateField(this, EventArgs.Empty);
                        Cancelled = true;
                    }
                    // Returning true marks the key as handled, so the form's own dialog-key
                    // handling never sees it.
                    return true;
                case Keys.Escape:
                    // The latch is set before CancelInput is raised, so an Enter pressed
                    // afterwards cannot validate the abandoned input.
                    Cancelled = true;

                    if (CancelInput != null) 
                    {
                        CancelInput(this, EventArgs.Empty);
                    }
                    return true;
            }
            return base.ProcessDialogKey(key);
        }
    }

    /// <summary>
    /// Same Enter/Escape latch as the text box, built on the image list editor base.
    /// </summary>
    public sealed class EditionListBox : ImageListExTypeEditorControl
    {
        public event EventHandler ValidateField;
        public event EventHandler CancelInput;
        public bool Cancelled { get; set; }
        public bool DisableValidation { get; set; }

        protected override bool ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Enter:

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
            }
            return base.ProcessDialogKey(key);
        }
    }

    [ToolboxItem(false)]
    sealed class EditionComboBox : ComboBox
    {
        public event EventHandler ValidateField;
        public event EventHandler CancelInput;

        public bool Cancelled { get; set; }

        public bool DisableValidation { get; set; }

        public EditionComboBox()
        {
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Every selection change validates at once unless DisableValidation is set, including
            // a change made by code; Cancelled is not consulted here.
            if (ValidateField != null && !DisableValidation) 
            {
                ValidateField(this, EventArgs.Empty);
            }
            // The repaint request and the validation both happen before the base raises
            // SelectedIndexChanged to outside subscribers.
            Invalidate();

            base.OnSelectedIndexChanged(e);
        }
        protected override bool ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Enter:

                    // Same one-shot Enter latch as the other editors, separate from the
                    // selection-change validation above.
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
            }
            return base.ProcessDialogKey(key);
        }
    }
#endregion
}
