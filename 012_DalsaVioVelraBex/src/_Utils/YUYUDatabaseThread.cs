using System.Data;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Utils
{
    /// <summary>
    /// Thread class for executing database queries
    /// </summary>
    public sealed class YUYUDatabaseThread
    {
        private ThreadCallBackDataSet callback_;
        private IDatabaseClient client_;
        private string queryString_;

        /// <summary>
        /// Constructor for YUYUDatabaseThread
        /// </summary>
        /// <param name="callback">Callback to invoke with result</param>
        /// <param name="client">Database client to execute query</param>
        /// <param name="queryString">SQL query to execute</param>
        public YUYUDatabaseThread(ThreadCallBackDataSet callback, IDatabaseClient client, string queryString)
        {
            callback_ = callback;
            client_ = client;
            queryString_ = queryString;
        }

        /// <summary>
        /// Thread procedure to execute database query
        /// </summary>
        public void ThreadProc()
        {
            // A new DataSet on each run, so every callback receives its own set.
            DataSet req = new DataSet("Request");
            // With a null client the callback is never invoked, so the caller receives no result.
            if (client_ != null)
            {
                // The callback runs on this same thread only after ExecuteSelect returns. If the
                // select throws, the callback is skipped.
                client_.ExecuteSelect(req, queryString_);
                callback_(req);
            }
        }
    }
}
