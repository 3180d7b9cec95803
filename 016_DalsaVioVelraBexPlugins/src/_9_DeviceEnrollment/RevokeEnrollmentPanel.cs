/*
 * Shows one device enrollment's key id, owner, enroll date and enrolling administrator in
 * read-only boxes with localized captions, and collects an optional comment. The Revoke and Cancel
 * buttons close the form with DialogResult OK or Cancel. The caller then reads Comment.
 */
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using System;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    public partial class RevokeEnrollmentPanel : DalsaVio._Controls.SkyForm
    {

        public RevokeEnrollmentPanel(DeviceEnrollment enrollment)
        {
            InitializeComponent();

            labelDevice.Text = _Localization.Messages.GetString("__g_label_enroll_device", true);
            labelOwner.Text = _Localization.Messages.GetString("__g_label_enroll_owner", true);
            labelDate.Text = _Localization.Messages.GetString("__g_label_enroll_date", true);
            labelAdministrator.Text = _Localization.Messages.GetString("__g_label_enroll_administrator", true);
            labelComment.Text = _Localization.Messages.GetString("__g_label_enroll_comment", true);

            buttonRevoke.Text = _Localization.Messages.GetString("__g_button_enroll_revoke", true);
            buttonCancel.Text = _Localization.Messages.GetString("__g_button_cancel__", true);

            this.Text = _Localization.Messages.GetString("__g_title_enroll_revoke", true);

            // The enrollment is dereferenced directly, so it must not be null.
            textDeviceId.Text = enrollment.KeyId;
            textOwnerDisplayName.Text = enrollment.OwnerDisplayName;
            textDate.Text = enrollment.DateString;
            textAdministratorDisplayName.Text = enrollment.AdministratorDisplayName;
        }

        public String Comment
        {
            get
            {
                // An empty comment box yields null rather than an empty string, so a caller only
                // needs a null check; the designer caps the text at 2048 characters.
                return !string.IsNullOrEmpty(this.textComment.Text) ? this.textComment.Text : null;
            }
        }
    }
}
