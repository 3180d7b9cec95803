using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    /// <summary>
    /// Host of a wizard: shows the pages added by AddForm in turn, moves on Previous and Next as
    /// far as the current page allows, and closes on Finish (DialogResult.OK) or Cancel.
    /// </summary>
    public class WizardForm : Form
    {
        private readonly List<WizardControl> _pages = new List<WizardControl>();
        /// <summary>
        /// -1 means no page is shown yet.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// The direction of the last move; UpdateState passes a skipped page in this direction.
        /// </summary>
        private bool _forward = true;
        /// <summary>
        /// True while a page's ShowForm or HideForm runs. Step and UpdateState return meanwhile, so
        /// a page cannot trigger a move from inside those calls.
        /// </summary>
        private bool _moving;
        private string _caption;
        private Panel _pagePanel;
        private FlowLayoutPanel _buttonPanel;
        private Button _previousButton;
        private Button _nextButton;
        private Button _finishButton;
        private Button _cancelButton;

        public WizardForm()
        {
            this.InitializeComponent();
        }

        public WizardControl CurrentForm
        {
            get { return this._index < 0 ? null : this._pages[this._index]; }
        }

        public void AddForm(WizardControl form)
        {
            form.Host = this;
            form.Visible = false;
            form.Dock = DockStyle.Fill;
            this._pagePanel.Controls.Add(form);
            this._pages.Add(form);
            // The form only grows, to fit the largest page plus the button row.
            this.ClientSize = new Size(
                Math.Max(this.ClientSize.Width, form.Width),
                Math.Max(this.ClientSize.Height, form.Height + this._buttonPanel.Height));
            // Called once Host is set and the page is in the panel.
            form.InitializeCallback();
        }

        /// <summary>
        /// Removes and disposes the pages after the given one, so that it can add those it leads to.
        /// </summary>
        public void RemoveForms(WizardControl form)
        {
            // A page that is not in the list gives -1, which removes every page.
            int index = this._pages.IndexOf(form);
            while (this._pages.Count > index + 1)
            {
                WizardControl last = this._pages[this._pages.Count - 1];
                this._pages.RemoveAt(this._pages.Count - 1);
                this._pagePanel.Controls.Remove(last);
                last.Dispose();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The caption is taken at load, so page titles are appended to the form's own title
            // instead of piling up.
            this._caption = this.Text;
            if (this._pages.Count > 0)
            {
                this.ShowPage(0, true);
            }
        }

        private void Step(bool forward)
        {
            WizardControl page = this.CurrentForm;
            if (page == null || this._moving)
            {
                return;
            }
            this.LeavePage(page, new WizardFormArgs(forward));
        }

        private void LeavePage(WizardControl page, WizardFormArgs args)
        {
            this._moving = true;
            try
            {
                // The page may veto the move with args.Cancel. _moving is reset even if HideForm
                // throws.
                page.HideForm(this, args);
            }
            finally
            {
                this._moving = false;
            }
            if (args.Cancel)
            {
                this.UpdateState();
                return;
            }
            // Next past the last page closes with OK. Previous before the first page does nothing.
            int index = this._index + (args.IsNextButton ? 1 : -1);
            if (index >= this._pages.Count)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (index >= 0)
            {
                this.ShowPage(index, args.IsNextButton);
            }
        }

        private void ShowPage(int index, bool forward)
        {
            if (this._index >= 0)
            {
                this._pages[this._index].Visible = false;
            }
            this._index = index;
            this._forward = forward;
            WizardControl page = this._pages[index];
            page.Visible = true;
            // For example, caption "Setup" and page "Options" give "Setup - Options"; with no
            // caption, only the page title is shown.
            this.Text = string.IsNullOrEmpty(this._caption) ? page.Text : this._caption + " - " + page.Text;
            WizardFormArgs args = new WizardFormArgs(forward);
            this._moving = true;
            try
            {
                page.ShowForm(this, args);
            }
            finally
            {
                this._moving = false;
            }
            // A page may ask to be skipped in ShowForm. Moving backward onto the first page, there
            // is nowhere to go, so it is shown instead.
            if (args.Skip && (forward || index > 0))
            {
                // The same args are reused, so the page is left in the direction it was entered.
                this.LeavePage(page, args);
                return;
            }
            this.UpdateState();
        }

        /// <summary>
        /// Sets the buttons from the current page's action; a page asking to be skipped is passed
        /// in the direction of travel once it allows it.
        /// </summary>
        internal void UpdateState()
        {
            WizardControl page = this.CurrentForm;
            if (page == null || this._moving)
            {
                return;
            }
            WizardFormArgs args = new WizardFormArgs(this._forward);
            eWizardAction action = page.ComputeAction(this, args);
            // Disable overrides every other action bit.
            bool locked = (action & eWizardAction.Disable) != 0;
            bool next = !locked && (action & eWizardAction.Next) != 0;
            bool finish = !locked && (action & eWizardAction.Finish) != 0;
            bool last = this._index == this._pages.Count - 1;
            // On the last page, a Next action enables Finish instead of Next.
            this._nextButton.Enabled = next && !last;
            this._finishButton.Enabled = finish || (next && last);
            // Back is refused on the first page, for NoPrevious, when locked, or when the page
            // offers only Finish.
            this._previousButton.Enabled = !locked && this._index > 0
                && (action & eWizardAction.NoPrevious) == 0 && (next || !finish);
            // A skip found here runs after the current call returns. It needs a window handle, and
            // it applies only if the page offers a way on.
            if (args.Skip && (next || finish) && this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(delegate
                {
                    // If another move has shown a different page in the meantime, the deferred
                    // skip is dropped.
                    if (this.CurrentForm == page)
                    {
                        if (finish && !next)
                        {
                            this.Finish();
                        }
                        else
                        {
                            this.Step(this._forward);
                        }
                    }
                }));
            }
        }

        private void Finish()
        {
            WizardControl page = this.CurrentForm;
            WizardFormArgs args = new WizardFormArgs(true);
            // The page may veto finishing; its buttons are then refreshed.
            page.HideForm(this, args);
            if (args.Cancel)
            {
                this.UpdateState();
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            this.Step(false);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            this.Step(true);
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            this.Finish();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel asks the page with backward args, and the page can veto closing.
            WizardFormArgs args = new WizardFormArgs(false);
            if (this.CurrentForm != null)
            {
                this.CurrentForm.HideForm(this, args);
            }
            if (!args.Cancel)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// With FlowDirection.RightToLeft the first added button, Cancel, sits at the right, giving
        /// Back, Next, Finish, Cancel from left to right. All but Cancel start disabled until
        /// UpdateState sets them.
        /// </summary>
        private void InitializeComponent()
        {
            this._pagePanel = new Panel();
            this._buttonPanel = new FlowLayoutPanel();
            this._previousButton = new Button();
            this._nextButton = new Button();
            this._finishButton = new Button();
            this._cancelButton = new Button();
            this._buttonPanel.SuspendLayout();
            this.SuspendLayout();
            this._pagePanel.Dock = DockStyle.Fill;
            this._pagePanel.Name = "_pagePanel";
            this._buttonPanel.Dock = DockStyle.Bottom;
            this._buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            this._buttonPanel.Padding = new Padding(6);
            this._buttonPanel.Height = 42;
            this._buttonPanel.Name = "_buttonPanel";
            Button[] buttons = { this._cancelButton, this._finishButton, this._nextButton, this._previousButton };
            string[] texts = { "Cancel", "Finish", "Next >", "< Back" };
            string[] names = { "_cancelButton", "_finishButton", "_nextButton", "_previousButton" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Name = names[i];
                buttons[i].Size = new Size(80, 25);
                buttons[i].Text = texts[i];
                buttons[i].Enabled = false;
                this._buttonPanel.Controls.Add(buttons[i]);
            }
            this._cancelButton.Enabled = true;
            this._previousButton.Click += new EventHandler(this.previousButton_Click);
            this._nextButton.Click += new EventHandler(this.nextButton_Click);
            this._finishButton.Click += new EventHandler(this.finishButton_Click);
            this._cancelButton.Click += new EventHandler(this.cancelButton_Click);
            this.Controls.Add(this._pagePanel);
            this.Controls.Add(this._buttonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(360, 42);
            this.Name = "WizardForm";
            this._buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
