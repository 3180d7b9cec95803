/*
 * Carries one import diagnostic: a severity, its text and, when the message concerns a specific
 * input line, that line number; the two-argument constructor leaves LineNumber null.
 */
using System;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities
{
    public class ImportMessage
    {
        public enum EType
        {
            Information,
            Warning,
            Error,
        }

        public ImportMessage()
        {
        }

        public ImportMessage(EType type, string message, int lineNumber)
        {
            Type = type;
            LineNumber = lineNumber;
            Message = message;
        }

        public ImportMessage(EType type, string message)
        {
            Type = type;
            LineNumber = null;
            Message = message;
        }

        public EType Type { get; set; }
        public String Message { get; set; }
        public int? LineNumber { get; set; }
    }
}
