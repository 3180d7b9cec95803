   namespace DalsaVio.VelraBex.Types.ServerConfiguration
{


   /// <summary>
   /// Resource keys for the SMTP configuration screen, resolved through the localization strings.
   /// </summary>
   internal struct SmtpLabels
      {
      //! \brief Title for the SMTP configuration group
      public const string SMTP_TITLE = "__g_groupbox_smtpconfiguration__";

      //! \brief Title for the email parameter group
      public const string MAILEDITOR_TITLE = "__g_groupbox_email__";

      //! \brief Title for the SMTP server editor group
      public const string SERVEREDITOR_TITLE = "__g_groupbox_smtpservereditor__";

      //! Label for the mail parameter
      public const string MAIL_LABEL = "__g_label_smtpmail__";

      //! Label for the name parameter
      public const string NAME_LABEL = "__g_label_smtpname__";

      //! Label for the SMTP server parameter
      public const string SERVER_LABEL = "__g_label_smtpserver__";

      //! Label for the login parameter
      public const string LOGIN_LABEL = "__g_label_smtplogin__";

      //! Label for the authentication method parameter
      public const string AUTH_LABEL = "__g_label_authentication__";

      //! Label for the password parameter
      public const string PASSWORD_LABEL = "__g_label_smtppassword__";

      //! Label for the port parameter
      public const string PORT_LABEL = "__g_label_smtpport__";

      //! Label for the mail sender parameter
      public const string SENDER_LABEL = "__g_label_smtpsender__";

      //! Label for the mail recipient(s) parameter
      public const string RECIPIENT_LABEL = "__g_label_smtprecipient__";

      //! Label for the mail subject parameter
      public const string SUBJECT_LABEL = "__g_label_smtpsubject__";

      //! Label for the SMTP message delivery frequency
      public const string FREQUENCY_LABEL = "__g_label_smtpfrequency__";

      }

}
