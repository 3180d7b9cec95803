using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    /// <summary>
    /// Boite de dialogue pour l'édition d'un ApplicationIdentifierPathCertEntry.
    /// </summary>
    public class ApplicationIdentifierEntryPathCertDialog : SkyForm
    {
        private ButtonEx btCancel = new ButtonEx();
        private ButtonEx btOK = new ButtonEx();
        private Panel plButtons = new Panel();
        private ApplicationIdentifierEntryPathCertEditionPanel PathCertEditionPanel = new ApplicationIdentifierEntryPathCertEditionPanel();

        public ApplicationIdentifierEntryPathCertDialog(ApplicationIdentifierPathCertEntry pathEntry, SKCertificateStore store)
        {
            // A null entry is rejected before any control is built.
            if (pathEntry == null)
                throw new ArgumentNullException("pathEntry");

            btOK.DialogResult = DialogResult.OK;
            btOK.Text = Messages.GetString("__g_button_ok__");
            // OK sits at 472..547 and Cancel at 553..628 in the 640-wide client, 6 px apart with a
            // 12 px right margin. The bottom-right anchors keep them there on resize.
            btOK.SetBounds(472, 11, 75, 23);
            btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Text = Messages.GetString("__g_button_cancel__");
            btCancel.SetBounds(553, 11, 75, 23);
            btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            plButtons.Controls.Add(btOK);
            plButtons.Controls.Add(btCancel);
            plButtons.Dock = DockStyle.Bottom;
            plButtons.Height = 46;
            PathCertEditionPanel.Dock = DockStyle.Fill;
            PathCertEditionPanel.ShowHelp = true;
            PathCertEditionPanel.ValueChanged += OnValueChanged;
            // The Fill panel is added before the bottom-docked one. Docking lays out the
            // later-added control first, so the buttons keep their 46 px strip and the editor
            // fills the rest.
            Controls.Add(PathCertEditionPanel);
            Controls.Add(plButtons);
            AcceptButton = btOK;
            CancelButton = btCancel;
            ClientSize = new System.Drawing.Size(640, 437);
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // Called last, after ValueChanged is hooked, so any change raised during init already
            // updates OK.
            PathCertEditionPanel.InitPanel(pathEntry, store);
        }

        protected override void OnActivated(EventArgs e)
        {
            PathCertEditionPanel.Focus();
            base.OnActivated(e);
        }

        /// <summary>
        /// Assigne les valeurs saisies à l'entrée passée en paramètre.
        /// </summary>
        public void ApplyChanges(ApplicationIdentifierPathCertEntry entry)
        {
            // A null entry is ignored.
            if (entry != null)
                entry.Copy(PathCertEditionPanel.Entry);
        }

        private void OnValueChanged(object sender, EventArgs args)
        {
            // OK stays disabled while the panel reports errors, so Enter cannot accept an invalid
            // entry.
            btOK.Enabled = !PathCertEditionPanel.HasErrors;
        }
    }
}
