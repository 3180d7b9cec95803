using System.ComponentModel;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Passed to a page when the wizard shows it, leaves it or asks its action: IsNextButton tells
    /// the direction, Cancel (set by HideForm) refuses the move, Skip asks the wizard to pass the page.
    /// </summary>
    public class WizardFormArgs : CancelEventArgs
    {
        public WizardFormArgs(bool isNextButton)
        {
            this.IsNextButton = isNextButton;
        }

        public bool IsNextButton { get; private set; }

        public bool Skip { get; set; }
    }
}
