/*
 * Asks the user how to resolve a conflict over an identifier that already exists during a security
 * policy import: duplicate it, replace it or keep it. Each title button stores its choice in
 * ResultChoice and sets DialogResult to OK, which ends a modal ShowDialog call. The checkbox is
 * mirrored into ApplytoAll. The caller reads both properties after the dialog returns.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
    public partial class SecurityPolicyImportIdentifierDialog : SkyForm
    {

        public EImportIdentifierChoice ResultChoice { get ; private set; }

        public bool ApplytoAll { get; private set; }

        /// <summary>
        /// Set this after construction, because DalsaVioLoadComponent writes the unformatted
        /// description into lbDescription and would overwrite a formatted one.
        /// </summary>
        public string IdentifierName
        {
            set
            {
                lbDescription.Text = Messages.FormatString("__import_identifier_choice_desc__", value);
            }
        }

        public SecurityPolicyImportIdentifierDialog():base()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since it writes localized text into controls
            // created there.
            DalsaVioLoadComponent();

            DoubleBuffered = true;
        }

        private void DalsaVioLoadComponent()
        {
            this.lbDescription.Text = Messages.GetString("__import_identifier_choice_desc__", true);

            this.btDuplicateTitle.Text = Messages.GetString("__import_identifier_duplicate_title__", true);
            this.lbDuplicateDesc.Text = Messages.GetString("__import_identifier_duplicate_desc__", true);

            this.btReplaceTitle.Text = Messages.GetString("__import_identifier_replace_title__", true);
            this.lbReplaceDesc.Text = Messages.GetString("__import_identifier_replace_desc__", true);

            this.btKeepTitle.Text = Messages.GetString("__import_identifier_keep_title__", true);
            this.lbKeepDesc.Text = Messages.GetString("__import_identifier_keep_desc__", true);

            this.cbApplyForAll.Text = Messages.GetString("__import_identifier_cb_apply_all__", true);

            this.btCancel.Text = Messages.GetString("__g_button_cancel__", true);

            // None remains the result when the dialog closes through Cancel or Escape, because
            // btCancel is the CancelButton and sets no choice.
            ResultChoice = EImportIdentifierChoice.None;
        }

        private void cbApplyForAll_CheckStateChanged(object sender, EventArgs e)
        {
            ApplytoAll = cbApplyForAll.Checked;
        }

        private void lbDuplicateTitle_Click(object sender, EventArgs e)
        {
            ResultChoice = EImportIdentifierChoice.Duplicate;
            // On a modal form, setting DialogResult closes it, so the choice must be stored before
            // this line.
            this.DialogResult = DialogResult.OK;
        }

        private void lbReplaceTitle_Click(object sender, EventArgs e)
        {
            ResultChoice = EImportIdentifierChoice.Replace;
            this.DialogResult = DialogResult.OK;
        }

        private void lbKeepTitle_Click(object sender, EventArgs e)
        {
            ResultChoice = EImportIdentifierChoice.Keep;
            this.DialogResult = DialogResult.OK;
        }
    }
}
