/*
 * Appends timestamped lines to a text file in the user's temp folder through a lazily created
 * single instance. Each call opens the file in append mode, writes its lines and closes it again,
 * so no writer stays open between calls. The exception overload writes the message line first,
 * then one line for each exception in the inner-exception chain.
 */
using System;
using System.IO;

namespace Lanberia.Common
{
    class Log
    {
        private Log()
        {
        }

        public enum Level
        {
            Info,
            Warning,
            Error
        }

        private static Log _instance = null;
        
        public static Log Instance
        {
            get
            {
                if(_instance==null)
                {
                    _instance = new Log();
                }

                return _instance;
            }
         
        }

        public static readonly string LogFileName = "LanberiaLog.txt";
        public static readonly string LogFilePath = Path.Combine(Path.GetTempPath(), LogFileName);

        public void Add(string message, Level level)
        {
            using (StreamWriter writer = File.AppendText(LogFilePath))
            {
                writer.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] : {2}", DateTime.Now, level, message));
            }
        }

        public void Add(string message, Exception exc)
        {
            using (StreamWriter writer = File.AppendText(LogFilePath))
            {
                writer.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] : {2}", DateTime.Now, Level.Error, message));

                var excForPrint = exc;

                // The do-while prints the outer exception before it tests anything, so exc must
                // not be null, or reading InnerException throws.
                do
                {
                    writer.WriteLine(String.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] : {2}", DateTime.Now, Level.Error, excForPrint));
                    excForPrint = excForPrint.InnerException;
                } while (excForPrint != null);
            }
        }
    }
}
