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
            // Stores the CsvImportResult number, 0 to 3. Severity cannot tell this apart from an
            // int given to the other constructor; for example, Error gives 3, the value of
            // eMessageSeverity.Warning.
            severity = (int)severity_;
            message = message_;
        }

        public int Severity => severity;

        public string Message => message;
    }
}
