using DalsaVio._Utils.Csv;
using System;

namespace DalsaVio._Utils
{
    public delegate void UserMessageEventHandler(UserMessageEventArgs args);

    ///////////////////////////////////////////
    // UserMessageEventArgs
    // contains data about a user message
    ///////////////////////////////////////////

    public class UserMessageEventArgs : EventArgs
    {
        private int severity;
        private string message;

        public UserMessageEventArgs(int severity_, string message_)
        {
            severity = severity_;
            message = message_;
        }

        public UserMessageEventArgs(CsvImportResult severity_, string message_)
        {
            // Stores the eMessageSeverity that matches the import result: Success is a Notification,
            // Warning a Warning, Abort (too many line errors) and Error an Error.
            switch (severity_)
            {
                case CsvImportResult.Success: severity = (int)eMessageSeverity.Notification; break;
                case CsvImportResult.Warning: severity = (int)eMessageSeverity.Warning; break;
                default: severity = (int)eMessageSeverity.Error; break;
            }
            message = message_;
        }

        public int Severity => severity;

        public string Message => message;
    }
}
