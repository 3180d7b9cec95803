using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    /// <summary>
    /// Edits the name and description of an application identifier; the name must be set and not
    /// used by another identifier of the collection.
    /// </summary>
    public class IdentifierEditor : SkyForm
    {
        private readonly SKApplicationIdentifier _identifier;
        private readonly SKApplicationIdentifierCollection _collection;
        private TextBox tbName = new TextBox();
        private TextBox tbDescription = new TextBox();
        private ButtonEx btOK = new ButtonEx();
        private ButtonEx btCancel = new ButtonEx();

        public IdentifierEditor(SKApplicationIdentifier identifier, SKApplicationIdentifierCollection collection)
        {
            if (identifier == null)
                throw new ArgumentNullException("identifier");
            _identifier = identifier;
            // collection may be null, and then the name is not checked for uniqueness.
            _collection = collection;

            Label lbName = new Label { Text = Messages.GetString("__g_label_name__"), Left = 10, Top = 15, Width = 100 };
            Label lbDescription = new Label { Text = Messages.GetString("__g_label_description__"), Left = 10, Top = 45, Width = 100 };
            tbName.SetBounds(115, 12, 260, 23);
            tbName.MaxLength = SKApplicationIdentifier.MaxNameLength;
            tbName.Text = identifier.Name;
            tbDescription.SetBounds(115, 42, 260, 23);
            tbDescription.MaxLength = SKApplicationIdentifier.MaxDescriptionLength;
            tbDescription.Text = identifier.Description;
            btOK.Text = Messages.GetString("__g_button_ok__");
            btOK.SetBounds(207, 80, 80, 28);
            // OK has no DialogResult of its own. The click handler sets it, so the form closes
            // only when the name passes.
            btOK.Click += btOK_Click;
            btCancel.Text = Messages.GetString("__g_button_cancel__");
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.SetBounds(295, 80, 80, 28);
            Controls.AddRange(new Control[] { lbName, tbName, lbDescription, tbDescription, btOK, btCancel });
            // Enter runs the same check through btOK_Click.
            AcceptButton = btOK;
            CancelButton = btCancel;
            ClientSize = new System.Drawing.Size(390, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Copies the entered name and description to the identifier.
        /// </summary>
        public void ApplyChanges()
        {
            // Trimmed as in the check, so the stored name is the one that was validated; for
            // example "  App1 " is stored as "App1". The description is stored as typed.
            _identifier.Name = tbName.Text.Trim();
            _identifier.Description = tbDescription.Text;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            string name = tbName.Text.Trim();
            // Finding the identifier itself counts as unique, so keeping the current name is
            // allowed.
            SKApplicationIdentifier other = (_collection == null || name.Length == 0) ? null : _collection.FindByName(name);
            // None keeps the dialog open with no message when the name is empty or already taken.
            DialogResult = (name.Length != 0 && (other == null || other == _identifier)) ? DialogResult.OK : DialogResult.None;
        }
    }
}
