/*
 * Edits an ApplicationIdentifierPathCertEntry, which holds a file path and/or a certificate plus a
 * description. InitPanel builds a working copy of the given entry and fills the controls. Every
 * later edit (typing, picking or removing a certificate) goes through OnValueChanged. That method
 * revalidates all fields, writes them into the copy only when none has an error, toggles the
 * certificate buttons and raises ValueChanged. The host then reads Entry and HasErrors.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
    /// <summary>
    /// Editeur de contenu pour un ApplicationIdentifierPathCertEntry.
    /// </summary>
    public partial class ApplicationIdentifierEntryPathCertEditionPanel : SkyUserControl
    {
        private SKCertificateStore _certificateStore = null;
        /// <summary>
        /// This is the working copy exposed through Entry. OnValueChanged and UpdateUserInterface
        /// dereference it, so InitPanel must run before any edit reaches them.
        /// </summary>
        private ApplicationIdentifierPathCertEntry _entry = null;


        public ApplicationIdentifierEntryPathCertEditionPanel()
        {
            InitializeComponent();
            DalsaVioLoadComponent();
        }

        private void DalsaVioLoadComponent()
        {
            labelDescription.Text = Messages.GetString("__g_label_description__");
            gbHelp2.Label = Messages.GetString("__g_groupbox_hosteditor2__");
            gbParameters.Label = Messages.GetString("parameters");
            lbPath.Text = Messages.GetString("__g_label_path__");
            lbCertificate.Text = Messages.GetString("__g_label_certificate__");
            lbHelp.Text = Messages.GetString("__identify_path_cert_desc__");
            gbHelp2.Label = Messages.GetString("__g_groupbox_hosteditor2__");
            gbParameters.Label = Messages.GetString("parameters");
            ttCertButtons.SetToolTip(btPickCertificate, Messages.GetString("__bt_choose_certificate__"));
            ttCertButtons.SetToolTip(btRemoveCertificate, Messages.GetString("__bt_remove_certificate__"));
        }


        #region Gestionnaires d'évènements

        /// <summary>
        /// Raised after every revalidation, whether or not the values passed.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion


        #region Proriétés publiques

        /// <summary>
        /// Renvoit True si une erreur critique empeche l'enregistrement des modifications.
        /// </summary>
        public bool HasErrors { get; protected set; }

        /// <summary>
        /// Si vrai, la zone d'aide est visible.
        /// </summary>
        public bool ShowHelp
        {
            // Hiding the bottom-docked help area lets the fill-docked parameters group take the
            // whole panel.
            get { return gbcHelp.Visible; }
            set { gbcHelp.Visible = value; }
        }

        #endregion


        #region Méthodes spécifiques

        public void SetFocus()
        {
            UpdateUserInterface();
        }

        /// <summary>
        /// Vérifie que la description entrée ne dépasse pas 100 caractères.
        /// </summary>
        protected void CheckDescriptionValidity()
        {
            string errorMessage = null;

            // The limit is inclusive: 100 characters pass, while 101 set HasErrors and show the
            // message.
            if (tbDescription.Text.Length > 100)
            {
                HasErrors = true;
                errorMessage = Messages.FormatString("__g_description_too_long", 100);
            }
            errorProvider.SetErrorAndPadding(tbDescription, errorMessage);
        }

        public ApplicationIdentifierPathCertEntry Entry
        {
            get { return _entry; }
        }

        /// <summary>
        /// Initialise un entry de type Path+Certificat
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="store"></param>
        public void InitPanel(ApplicationIdentifierPathCertEntry entry, SKCertificateStore store)
        {
            // Edits go to this new object, not to the caller's entry.
            _entry = new ApplicationIdentifierPathCertEntry();
            _certificateStore = store;

            _entry.Copy(entry);
            LoadEntry(entry);
        }

        private void LoadEntry(ApplicationIdentifierPathCertEntry entry)
        {
            // A null entry leaves the controls as they are; InitPanel has already created _entry.
            if (entry == null)
                return;

            tbPath.Text = entry.Path;
            tbDescription.Text = entry.Description;
            // The certificate object is kept in the read-only box's Tag; its Text is only the
            // display string.
            tbCertificate.Tag = entry.Certificate;
            if (entry.Certificate == null)
                tbCertificate.Text = string.Empty;
            else
                tbCertificate.Text = entry.Certificate.ToString();

            // Setting Text raises TextChanged only when the text differs. This explicit call makes
            // sure validation, the buttons and ValueChanged still run when nothing changed, for
            // example for an entry with an empty path and description.
            OnValueChanged();
        }

        /// <summary>
        /// Conserve les modifications saisies dans un ApplicationIdentifierPathCertEntry
        /// et déclenche le ValueChanged.
        /// </summary>
        protected void OnValueChanged()
        {
            SetErrorProvider();
            // On errors the copy keeps its last valid values, but ValueChanged still fires so the
            // host can read HasErrors.
            if (!HasErrors)
            {
                _entry.Certificate = tbCertificate.Tag as SKCertificate;
                // The copy stores the normalized path, while the box keeps the raw text until
                // tbPath_Leave.
                _entry.Path = SystemUtils.FixDalsavioPath(tbPath.Text, SystemUtils.DalsavioWildcardPathType.WildcardAllowed);
                _entry.Description = tbDescription.Text;
            }
            UpdateUserInterface();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }


        protected void UpdateUserInterface()
        {
            // Exactly one of the two buttons is shown, driven by the copy rather than by the Tag.
            btRemoveCertificate.Visible = _entry.HasCertificate;                
            btPickCertificate.Visible = !(_entry.HasCertificate);
        }

        /// <summary>
        /// Vérifie les données entrées et affiche une erreur si besoin
        /// </summary>
        protected void SetErrorProvider()
        {
            // HasErrors must be reset first, because the checks below only ever set it to true.
            errorProvider.Clear();
            HasErrors = false;

            CheckDescriptionValidity();
            CheckPathCertValidity();
        }

        private void CheckPathCertValidity()
        {
            string pathError = null;
            string certErr = null;

            if (tbPath.Text != string.Empty)
            {
                // Length is checked before IsValidDalsavioPath, so a 261-character path reports
                // "too long" rather than "invalid".
                if (tbPath.Text.Length > 260)
                {
                    pathError = Messages.FormatString("__g_path_too_long__", 260);
                    HasErrors = true;
                }
                else if (!SystemUtils.IsValidDalsavioPath(tbPath.Text,
                    SystemUtils.DalsavioWildcardPathType.WildcardAllowed,
                    260, true))
                {
                    pathError = Messages.FormatString("invalid filename : {0}\\r\\nyou must type a filename", tbPath.Text);
                    HasErrors = true;
                }
            }
            else if (!(tbCertificate.Tag is SKCertificate)) 
            {
                // An empty path is accepted only together with a certificate; with neither, the
                // same message marks both the path box and the certificate panel. For example, an
                // empty path with no certificate gives HasErrors true, while an empty path with a
                // picked certificate gives no error.
                pathError = certErr = Messages.GetString("__g_empty_identifier__");
                HasErrors = true;
            }
            errorProvider.SetErrorAndPadding(tbPath, pathError);
            errorProvider.SetErrorAndPadding(panCertEdit, certErr);
        }

        #endregion


        #region Gestionnaires d'événements

        private void pickCertificate_Click(object sender, EventArgs e)
        {
            // The picker works on the working copy and this panel's store; any result other than
            // OK leaves everything unchanged.
            using (CertificatePickerDialog form = new CertificatePickerDialog(_entry, _certificateStore))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                // ApplyChanges writes the chosen certificate into _entry, and the Tag is then
                // synced from it before revalidating.
                form.ApplyChanges(_entry);

                tbCertificate.Tag = _entry.Certificate;
                tbCertificate.Text = _entry.Certificate.ToString();
                OnValueChanged();
            }
        }

        private void tb_TextChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void removeCertButton_Click(object sender, EventArgs e)
        {
            // Tag and copy are cleared together so that the certificate buttons and the validation
            // agree.
            tbCertificate.Tag = _entry.Certificate = null;
            tbCertificate.Text = string.Empty;
            OnValueChanged();
        }

        private void tbPath_Leave(object sender, EventArgs e)
        {
            // When the path is valid, the text is replaced by its normalized form.
            // This raises TextChanged and runs validation again.
            if (string.IsNullOrEmpty(errorProvider.GetError(tbPath)))
            {
                tbPath.Text = SystemUtils.FixDalsavioPath(tbPath.Text, SystemUtils.DalsavioWildcardPathType.WildcardAllowed);
            }
        }

        #endregion
    }
}
