namespace DalsaVio.VelraBex.Types.ServerConfiguration
      {

   /// <summary>
   /// Labels for external report applications. REPORT_LABEL is literal text, unlike the two
   /// resource keys above it.
   /// </summary>
   internal struct sExternalLogging
      {
      #region Constants

      // Title for the section which configures external applications used for report
      public const string EXTERNALAPP_TITLE = "__label_external_application__";

      // Check box for the "enable use of external application for report"
      public const string EXTERNAL_LABEL = "__label_external_application_enable__";

      // Label for the report language
      public const string REPORT_LABEL = "Reporting language";

      #endregion
      }
}
