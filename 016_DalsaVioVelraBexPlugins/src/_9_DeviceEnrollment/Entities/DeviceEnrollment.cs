/*
 * Describes one device enrollment, linking owner, key, date, administrator, comment and state. It
 * derives display strings from these: the date in local time using the console time format, and
 * the state as a localized label.
 */
using System;
using System.Data;
using System.Text;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public sealed class DeviceEnrollment
    {
        public string OwnerId { get; set; }
        public string OwnerDisplayName { get; set; }
        public string KeyId { get; set; }
        public DateTime Date { get; set; }

        public string DateString
        {
            get
            {
                // The default DateTime means no date was set and shows as null. Any other value
                // goes through ToLocalTime, which treats a value of Unspecified kind as UTC.
                if (Date != default(DateTime))
                {
                    return Date.ToLocalTime().ToString(_Types.ConsoleConfiguration.sTimeFormat, System.Globalization.CultureInfo.CurrentCulture);
                }
                return null;
            }
        }

        public string AdministratorId { get; set; }
        public string AdministratorDisplayName { get; set; }
        public string Comment { get; set; }
        public DeviceEnrollmentStates State { get; set; }

        public string StateString
        {
            get
            {
                string id = null;
                // The current and past forms of a state share one localization key; for example,
                // Enrolled and WasEnrolled both show the enrolled label. Any other state shows an
                // empty string.
                switch (this.State)
                {
                    case DeviceEnrollmentStates.Enrolled:
                    case DeviceEnrollmentStates.WasEnrolled:
                        id = "__g_checkbox_enroll_enrolled";
                        break;
                    case DeviceEnrollmentStates.Revoked:
                    case DeviceEnrollmentStates.WasRevoked:
                        id = "__g_checkbox_enroll_revoked";
                        break;
                    case DeviceEnrollmentStates.PreEnrolled:
                    case DeviceEnrollmentStates.WasPreEnrolled:
                        id = "__g_checkbox_enroll_preenrolled";
                        break;
                }
                if (id == null)
                {
                    return "";
                }
                return Messages.GetString(id, true);
            }
        }

        /// <summary>
        /// Formats with the invariant culture and prints Date as stored, not the local-time
        /// DateString.
        /// </summary>
        public override string ToString()
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "OwnerId = {0}, OwnerDisplayName = {1}, KeyId = {2}, Date = {3}, AdministratorId = {4}, AdministratorDisplayName = {5}, Comment = {6}, State = {7}",
                this.OwnerId, this.OwnerDisplayName, this.KeyId, this.Date, this.AdministratorId, this.AdministratorDisplayName, this.Comment, this.State);
        }
    }
}
