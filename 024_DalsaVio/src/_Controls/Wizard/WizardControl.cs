using System;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    /// <summary>
    /// A page of a WizardForm. The host calls ShowForm when it shows the page, HideForm when it
    /// leaves it, and ComputeAction to know which buttons the page allows.
    /// </summary>
    public class WizardControl : UserControl
    {
        /// <summary>
        /// Makes the host ask ComputeAction again; pages hook it to their inputs in InitializeCallback.
        /// </summary>
        protected readonly EventHandler _UpdateFormState;

        internal WizardForm Host;

        public WizardControl()
        {
            this._UpdateFormState = delegate
            {
                if (this.Host != null)
                {
                    this.Host.UpdateState();
                }
            };
        }

        protected internal virtual eWizardAction ComputeAction(object sender, WizardFormArgs args)
        {
            return eWizardAction.Next;
        }

        protected internal virtual void ShowForm(object sender, WizardFormArgs args)
        {
        }

        protected internal virtual void HideForm(object sender, WizardFormArgs args)
        {
        }

        protected internal virtual void InitializeCallback()
        {
        }
    }
}
