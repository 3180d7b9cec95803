/*
 * Carries a toolbar button's checked state to event handlers; it is set once at construction and
 * is read-only afterwards.
 */
using System;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Summary description for ToolbarButtonExCheckEventArgs.
    /// </summary>
    public sealed class ToolbarButtonExCheckEventArgs : EventArgs
    {
        public bool Checked { get; private set; }

        public ToolbarButtonExCheckEventArgs(bool check)
        {
            Checked = check;
        }
    }
}
