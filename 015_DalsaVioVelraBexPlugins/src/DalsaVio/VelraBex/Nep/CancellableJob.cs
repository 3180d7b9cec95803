using System;
using System.Threading;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Nep
{
    /// <summary>
    /// Represents a Job that can be canceled.
    /// Please a take regards that we are not killing any thread!!
    /// e.g. the method, which is started from Start(), has still to handle 
    /// IsStopping!! The caller can only set Is Stopping. The callee has to 
    /// react on it!
    /// 
    /// The class uses delegates to handle threads.
    /// </summary>
    public class CancellableJob
    {
        /// <summary>
        /// This represents the thread in which we are processing the job
        /// </summary>
        Thread m_workingThread;

        OnJobEventHandler m_onFinished;
        OnJobEventHandler m_onWantToCancelJob;

        Delegate m_method;
        object[] m_args;
        bool m_isStopping;

        /// <summary>
        /// Flag to indicate if the caller wants to stop this job
        /// </summary>
        public bool IsStopping
        {
            get { return m_isStopping; }
        }

        /// <summary>
        /// Notification if this job is finished yeah!
        /// </summary>
        public event OnJobEventHandler OnFinished
        {
            add { this.m_onFinished += value; }
            remove { this.m_onFinished -= value; }
        }

        /// <summary>
        /// Notification to tell the "callee" to cancel
        /// this job (but is NOT guaranteed). Please see
        /// remarks for CancellableJob
        /// </summary>
        public event OnJobEventHandler OnWantToCancelJob
        {
            add { this.m_onWantToCancelJob += value; }
            remove { this.m_onWantToCancelJob -= value; }
        }

        /// <summary>
        /// A job is a delegate with set arguments!
        /// </summary>
        /// <param name="start"></param>

        public CancellableJob(ThreadStart start)
        {
            m_method = start;
        }

        /// <summary>
        /// A job is a delegate with set arguments!
        /// </summary>
        /// <param name="method"></param>
        public CancellableJob(Delegate method)
        {
            m_method = method;
        }

        /// <summary>
        /// A job is a delegate with set arguments!
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        public CancellableJob(Delegate method, params object[] args)
        {
            m_method = method;
            m_args = args;
        }

        /// <summary>
        /// Starts a job! 
        /// </summary>
        public void Start()
        {
            // Lock makes Start idempotent: once a thread was created it is never started again,
            // even after it finished.
            lock (this)
            {
                if (m_workingThread != null)
                    return;

                m_workingThread = new Thread(new ThreadStart(Worker));

                m_isStopping = false;
                m_workingThread.Start();
            }
        }

        /// <summary>
        /// Tell this job to stop! Please see remarks for CancellableJob.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                if (m_workingThread == null)
                    return;

                // Only raises a flag; the running method must poll IsStopping to end early.
                m_isStopping = true;

                // Notify the callee (the method invoked on Start) 
                // that this job is going to be canceled, but this
                // method couldn't do anything on this
                // notification!
                if (m_onWantToCancelJob != null)
                    m_onWantToCancelJob();
            }
        }

        /// <summary>
        /// blocks until a job finished. 
        /// </summary>
        public void Join()
        {
            Thread workingThread;
            lock (this)
            {
                workingThread = m_workingThread;
            }

            if (workingThread == null)
                return;

            // Waits without holding the lock, so Start and Stop from other threads are not blocked
            // while the job runs.
            workingThread.Join();
        }

        void Worker()
        {
            // An exception thrown by the method is logged, so it neither ends the process nor
            // skips OnFinished.
            try
            {
                m_method.DynamicInvoke(m_args);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Dev);
            }

            // Determine if we have to fire the OnFinished event!
            if (m_onFinished != null)
                m_onFinished();
        }
    }

    // the notifications that we need
    // to the message pump of the callee!
    public delegate void OnJobEventHandler();
}
