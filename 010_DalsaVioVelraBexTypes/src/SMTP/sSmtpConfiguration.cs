/*
 * Constant string keys for the SMTP configuration, e-mail and server editor group boxes and their
 * labels, on an internal struct so only this assembly sees them.
 */
namespace DalsaVio.VelraBex._Types.SMTP
{
    internal struct sSmtpConfiguration
    {
        /// <summary>
        /// Each key is wrapped in double underscores; the _TITLE keys name group boxes and the
        /// _LABEL keys name field labels, as their text shows.
        /// </summary>
        public const string SMTP_TITLE = "__g_groupbox_smtpconfiguration__";
        public const string MAILEDITOR_TITLE = "__g_groupbox_email__";
        public const string SERVEREDITOR_TITLE = "__g_groupbox_smtpservereditor__";

        public const string MAIL_LABEL = "__g_label_smtpmail__";
        public const string NAME_LABEL = "__g_label_smtpname__";
        public const string SERVER_LABEL = "__g_label_smtpserver__";
        public const string LOGIN_LABEL = "__g_label_smtplogin__";
        public const string AUTH_LABEL = "__g_label_authentication__";

        public const string PASSWORD_LABEL = "__g_label_smtppassword__";
        public const string PORT_LABEL = "__g_label_smtpport__";
        public const string SENDER_LABEL = "__g_label_smtpsender__";
        public const string RECIPIENT_LABEL = "__g_label_smtprecipient__";
        public const string SUBJECT_LABEL = "__g_label_smtpsubject__";
        public const string FREQUENCY_LABEL = "__g_label_smtpfrequency__";
    }
}
