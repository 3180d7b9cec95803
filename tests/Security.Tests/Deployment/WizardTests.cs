using System.Windows.Forms;
using DalsaVio._Controls;
using Xunit;

namespace Security.Tests.Deployment
{
    [Collection("WinForms")]
    public class WizardTests
    {
        // A page whose answers the test sets.
        class Page : WizardControl
        {
            /// <summary>
            /// By default a page lets the user go on, never refuses to leave and is shown without
            /// skipping.
            /// </summary>
            public eWizardAction Action = eWizardAction.Next;
            public bool Refuse, SkipOnShow;
            public int Shown;

            /// <summary>
            /// This makes the wizard call ComputeAction again, as a page does when its input
            /// changes.
            /// </summary>
            public void Changed() { _UpdateFormState(this, null); }

            protected override eWizardAction ComputeAction(object sender, WizardFormArgs args) { return Action; }

            protected override void ShowForm(object sender, WizardFormArgs args)
            {
                Shown++;
                args.Skip = SkipOnShow;
            }

            /// <summary>
            /// Only moving forward can be refused; going back is never cancelled.
            /// </summary>
            protected override void HideForm(object sender, WizardFormArgs args) { args.Cancel = Refuse && args.IsNextButton; }
        }

        static Button Button(Form form, string name) { return (Button)form.Controls.Find(name, true)[0]; }

        [Fact]
        public void MovesThroughThePagesAsTheyAnswer()
        {
            var pages = new[] { new Page(), new Page { Action = eWizardAction.Stay }, new Page { SkipOnShow = true }, new Page { Action = eWizardAction.Finish } };
            using (var wizard = new WizardForm())
            {
                foreach (var page in pages)
                    wizard.AddForm(page);
                wizard.Show();
                Assert.Same(pages[0], wizard.CurrentForm);
                Assert.False(Button(wizard, "_previousButton").Enabled);

                Button(wizard, "_nextButton").PerformClick();
                Assert.Same(pages[1], wizard.CurrentForm);
                // On a Stay page Next is disabled while Previous stays available.
                Assert.False(Button(wizard, "_nextButton").Enabled);
                Assert.True(Button(wizard, "_previousButton").Enabled);

                pages[1].Action = eWizardAction.Next;
                pages[1].Refuse = true;
                pages[1].Changed();
                Button(wizard, "_nextButton").PerformClick();
                // HideForm cancelled the move, so the wizard stays on the same page.
                Assert.Same(pages[1], wizard.CurrentForm);

                // The page that asks to be skipped is passed both ways.
                pages[1].Refuse = false;
                Button(wizard, "_nextButton").PerformClick();
                Assert.Same(pages[3], wizard.CurrentForm);
                Assert.Equal(1, pages[2].Shown);
                // Previous is off on the Finish page until its action changes below.
                Assert.False(Button(wizard, "_previousButton").Enabled);
                Assert.True(Button(wizard, "_finishButton").Enabled);

                pages[3].Action = eWizardAction.Next;
                pages[3].Changed();
                Button(wizard, "_previousButton").PerformClick();
                Assert.Same(pages[1], wizard.CurrentForm);
                // Going back lands on the page before the skipped one, and the skipped page is
                // shown a second time.
                Assert.Equal(2, pages[2].Shown);

                Button(wizard, "_nextButton").PerformClick();
                Button(wizard, "_finishButton").PerformClick();
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }
    }
}
