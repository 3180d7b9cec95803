/*
 * Lets the user edit an ApplicationIdentifierHashEntry through an
 * ApplicationIdentifierEntryHashEditionPanel hosted in a modal dialog. The constructor loads the
 * entry's hash if it is not loaded yet and passes the entry to the panel. The panel's ValueChanged
 * event then enables or disables OK. After the dialog returns, the caller reads the result back
 * with ApplyChanges.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    /// <summary>
    /// Boite de dialogue pour l'édition d'un ApplicationIdentifierHashEntry.
    /// </summary>
    public partial class ApplicationIdentifierEntryHashDialog : SkyForm
    {
        public ApplicationIdentifierEntryHashDialog(ApplicationIdentifierHashEntry hashEntry)
        {
            if (hashEntry == null)
                throw new ArgumentNullException("hashEntry");

            // The controls must exist before DalsavioLoadComponent sets their localized text.
            InitializeComponent();
            DalsavioLoadComponent();

            // The animation is disposed at the end of the using block, after the hash is loaded
            // and the panel is filled.
            using (LoadingAnimationHandler handler = VelraBex.Core.Instance.GetLoadingAnimationHandler())
            {
                handler.Show(Messages.GetString("__g_application_identifier_loading_hash__"));



                // obtenir le hash seulement s'il n'a pas encore été chargé (éviter la 2nd fullscale)
                if (!hashEntry.HashLoaded)
                {
                    ApplicationIdentifier.GetHashForSingleEntry(hashEntry);
                }
                
                HashEditionPanel.InitPanel(hashEntry);

            }
        }
        protected override void OnActivated(EventArgs e)
        {
            // Focus moves to the panel every time the form is activated, not only when it is first
            // shown.
            HashEditionPanel.Focus();
            base.OnActivated(e);
        }


        /// <summary>
        /// Fixe les chaines de caractères (cohérence du swith with SR.Locs).
        /// </summary>
        private void DalsavioLoadComponent()
        {
            btOK.Text = Messages.GetString("__g_button_ok__");
            btCancel.Text = Messages.GetString("__g_button_cancel__");
        }



        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components, including errorProvider, are disposed only on an explicit
            // Dispose, never from a finalizer.
            if (disposing)
            {
                //si on a des composants.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region accesseurs

        /// <summary>
        /// Assigne les valeurs sélectionnées à l'entrée passée en paramètre.
        /// </summary>
        public void ApplyChanges(ApplicationIdentifierHashEntry entry)
        {
            // A null target is ignored; otherwise the panel's Entry values are copied into the
            // given entry.
            if (entry != null)
                entry.Copy(HashEditionPanel.Entry);
        }
        #endregion

 
        private void OnValueChanged(object sender, EventArgs args)
        {
            // OK stays disabled as long as the panel reports errors.
            btOK.Enabled = !HashEditionPanel.HasErrors;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // ValidateEntries runs on the panel's ValidLines under a wait cursor. Because btOK has
            // DialogResult OK, the dialog closes with OK after this handler.
            this.UseWaitCursor = true;
            HashEditionPanel.Entry.ValidateEntries(HashEditionPanel.ValidLines);
            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Initialisation des contrôles graphiques appeler par le designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btCancel = new DalsaVio._Controls.ButtonEx();
            this.btOK = new DalsaVio._Controls.ButtonEx();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.plButtons = new System.Windows.Forms.Panel();
            this.HashEditionPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers.ApplicationIdentifierEntryHashEditionPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.plButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(553, 11);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(472, 11);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOk_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // plButtons
            // 
            this.plButtons.Controls.Add(this.btOK);
            this.plButtons.Controls.Add(this.btCancel);
            this.plButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plButtons.Location = new System.Drawing.Point(0, 391);
            this.plButtons.Name = "plButtons";
            this.plButtons.Size = new System.Drawing.Size(640, 46);
            this.plButtons.TabIndex = 2;
            // 
            // HashEditionPanel
            // 
            this.HashEditionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HashEditionPanel.Location = new System.Drawing.Point(0, 0);
            this.HashEditionPanel.Name = "HashEditionPanel";
            this.HashEditionPanel.ShowHelp = true;
            this.HashEditionPanel.Size = new System.Drawing.Size(640, 391);
            this.HashEditionPanel.TabIndex = 4;
            this.HashEditionPanel.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // ApplicationIdentifierEntryHashDialog
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(640, 437);
            this.Controls.Add(this.HashEditionPanel);
            this.Controls.Add(this.plButtons);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 475);
            this.Name = "ApplicationIdentifierEntryHashDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.plButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
