/*
 * Runs a disk recovery through a NepRecoveryFile and relays its progress and completion to
 * subscribers. Start hands the stored RecoveryInfo and Drive to PerformDiskRecovery together with
 * an anonymous callback that forwards each perTenThousant value to OnActionStepPerformed. The
 * native result code is written straight into the field read by NativeErrorCode, and
 * OnActionFinished fires only when PerformDiskRecovery returns true.
 */
namespace NepRecovery
{
   /// <summary>
   /// Recovery our event from a drive.
   /// </summary>
   internal class NepRecoveryAction : INepAction
   {
      #region events and attributes
      private OnActionFinishedHandler _onActionFinished;
      private OnActionStepPerformedHandler _onActionStepPerformed;

      private RecoveryInfo m_info;
      private Drive m_drive;
      /// <summary>
      /// Holds ESuccess until Start runs, then whatever PerformDiskRecovery writes through its out
      /// parameter.
      /// </summary>
      private NepRecoveryFile.ERecoveryFileResult _nativeErrorCode;
      #endregion

      #region events and attributes handling
      public event OnActionFinishedHandler OnActionFinished
      {
         add { _onActionFinished += value; }
         remove { _onActionFinished -= value; }
      }

      public event OnActionStepPerformedHandler OnActionStepPerformed
      {
         add { _onActionStepPerformed += value; }
         remove { _onActionStepPerformed -= value; }
      }
      #endregion

      #region ctor and dtor
      ///<summary>
      ///Constructor.
      ///</summary>
      public NepRecoveryAction(RecoveryInfo info, Drive drive)
      {
         m_info = info;
         m_drive = drive;
         _nativeErrorCode = NepRecoveryFile.ERecoveryFileResult.ESuccess;
      }
      #endregion

      #region accessors
      public string ActionType
      {
         get
         {
            return "__g_nep_performing_recovery__";
         }
      }
      #endregion

      #region methods
      public NepRecoveryFile.ERecoveryFileResult NativeErrorCode
      {
          get
          {
              return _nativeErrorCode;
          }
      }

      /// <summary>
      /// Perform the recovery of the drive.
      /// </summary>
      public bool Start(NepRecoveryFile recoveryFile)
      {
          // The step event is checked for null on every callback, so the action runs with or
          // without subscribers. A false return skips OnActionFinished entirely.
          if (!recoveryFile.PerformDiskRecovery(m_info, m_drive, out _nativeErrorCode, delegate(int perTenThousant)
          {
              if (_onActionStepPerformed != null)
                  _onActionStepPerformed(perTenThousant);
          }))
              return false;

         // So, our work is finished.
         if (_onActionFinished != null)
            _onActionFinished();
         // We're done.
         return true;
      }
      #endregion
   }
}
