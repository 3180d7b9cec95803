/*
 * Wraps a password change on a chosen drive as an action. The constructor stores the recovery
 * record, drive and new password, and Start runs the change through the given NepRecoveryFile.
 * Progress values from the native layer are passed unchanged to OnActionStepPerformed subscribers.
 * OnActionFinished is raised only on success, and NativeErrorCode keeps the native result of the
 * last Start.
 */
namespace NepRecovery
{
    class NepChangeUserPasswordAction : INepAction
    {
        private OnActionFinishedHandler _onActionFinished = null;
        private OnActionStepPerformedHandler _onActionStepPerformed = null;

        private RecoveryInfo m_info;
        private Drive m_drive;
        private string m_newPassword;
        private NepRecoveryFile.ERecoveryFileResult _nativeErrorCode;

        public NepChangeUserPasswordAction(RecoveryInfo info, Drive drive, string newPassword)
        {
            m_info = info;
            m_drive = drive;
            m_newPassword = newPassword;
            // Starts at success so NativeErrorCode reads ESuccess before Start is ever called.
            _nativeErrorCode = NepRecoveryFile.ERecoveryFileResult.ESuccess;
        }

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

        public string ActionType
        {
            // A constant identifier that does not depend on the drive or record.
            get { return "__g_nep_performing_user_password_change__"; }
        }

        public NepRecoveryFile.ERecoveryFileResult NativeErrorCode
        {
            get
            {
                return _nativeErrorCode;
            }
        }

        public bool Start(NepRecoveryFile recoveryFile)
        {
            // The native result is written straight into _nativeErrorCode through the out
            // argument, so a failed Start leaves its code there for NativeErrorCode.
            if (!recoveryFile.PerformUserPasswordChange(m_info, m_drive, m_newPassword, out _nativeErrorCode, delegate(int perTenThousant)
                {
                        if (_onActionStepPerformed != null)
                        _onActionStepPerformed(perTenThousant);
                }))
                return false;

            // Skipped on failure, so listeners hear nothing then and the caller must check the
            // false return.
            if (_onActionFinished != null)
                _onActionFinished();

            return true;
        }

    }
}
