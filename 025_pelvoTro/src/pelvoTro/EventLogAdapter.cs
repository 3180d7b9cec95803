using System;
using System.Diagnostics;

namespace DalsaVio.EventLogAdapter
{
    /// <summary>
    /// Writes errors to the Application event log; a log that can't be written is ignored.
    /// </summary>
    public static class EventLogWriter
    {
        public static void WriteEntry(string source, string message)
        {
            try
            {
                EventLog.WriteEntry(source, message, EventLogEntryType.Error);
            }
            catch (Exception)
            {
            }
        }
    }
}
