/*
 * External logging constants: two keys wrapped in underscores, one plain label text, and the none,
 * Syslog and SMTP choices as plain strings.
 */
namespace DalsaVio.VelraBex._Types
{
    internal struct sExternalLogging
    {
        public const string EXTERNALAPP_TITLE = "__label_external_application__";
        public const string EXTERNAL_LABEL = "__label_external_application_enable__";
        public const string REPORT_LABEL = "Reporting language";

        public const string eEXTERNAL_NONE = "none";
        public const string eEXTERNAL_SYSLOG = "Syslog";
        public const string eEXTERNAL_SMTP = "SMTP";
    }
}
