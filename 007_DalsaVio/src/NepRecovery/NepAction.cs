namespace NepRecovery
{
   #region delegate declarations
   public delegate void OnActionFinishedHandler();
   /// <summary>
   /// Progress is given in ten-thousandths, from 0 to 10000.
   /// </summary>
   public delegate void OnActionStepPerformedHandler(int perTenThousant);
   #endregion

   #region interface declarations
   /// <summary>
   /// Represent the capacity of performing an action, such as performing a recovery.
   /// </summary>
   internal interface INepAction
   {
      /// <summary>
      /// Triggered when the action is finished.
      /// </summary>
      event OnActionFinishedHandler OnActionFinished;

      /// <summary>
      /// Triggered when a single step of the action is performed.
      /// </summary>
      event OnActionStepPerformedHandler OnActionStepPerformed;

      /// <summary>
      /// The type of the action.
      /// Can be:
      /// <div class="copyCode">
      ///  __g_nep_performing_recovery__ : For a recovery.<br />
      /// </div>.
      /// </summary>
      string ActionType { get; }

      /// <summary>
      /// Result of the native library after Start.
      /// </summary>
      NepRecoveryFile.ERecoveryFileResult NativeErrorCode { get; }

      /// <summary>
      /// Start the action
      /// </summary>
      bool Start(NepRecoveryFile recoveryFile);
   }
   #endregion
}
