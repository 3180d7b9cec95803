using System;
using System.IO;
using DalsaVio.EventLogAdapter;

namespace pelvoTro
{
    /// <summary>
    /// Writes the wizard's exceptions to pelvoTro.log in the application folder, or to the event
    /// log when that folder can't be written.
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        public static void LogException(Exception ex)
        {
            try
            {
                lock (_lock)
                {
                    File.AppendAllText(Path.Combine(Miscelaneous.ApplicationPath, "pelvoTro.log"), DateTime.Now.ToString("s") + " " + ex + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                EventLogWriter.WriteEntry("pelvoTro", ex.ToString());
            }
        }
    }
}
