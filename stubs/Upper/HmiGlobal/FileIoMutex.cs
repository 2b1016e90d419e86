// Stand-in for the HMI file mutex (Siemens.Welrator.Hmi.Utah.Common.Base.Threading.FileIoMutex): serialises
// the reads and writes of files below a folder across threads and processes, by a named system mutex per
// name and folder.
using System;
using System.Threading;
using Siemens.Automation.Basics.FileService;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Threading
{
    public class FileIoMutex
    {
        private readonly string m_name;
        private readonly int m_timeout;

        /// <param name="name">Name of the mutex; callers that use the same name exclude each other.</param>
        /// <param name="timeout">Milliseconds to wait for the mutex.</param>
        /// <param name="throwOnTimeout">True: a timeout throws; false: the action runs without the mutex.</param>
        /// <param name="perUser">True: the mutex is per user session; false: per machine.</param>
        public FileIoMutex(string name, int timeout, bool throwOnTimeout, bool perUser)
        {
            if (string.IsNullOrEmpty(name)) { throw new ArgumentNullException("name"); }
            m_name = name;
            m_timeout = timeout;
            ThrowOnTimeout = throwOnTimeout;
            PerUser = perUser;
        }

        public bool ThrowOnTimeout { get; private set; }

        public bool PerUser { get; private set; }

        /// <summary>Runs the action while holding the mutex of this name and folder.</summary>
        public void ExecuteSynchronized(FilePath directory, Action action)
        {
            if (action == null) { throw new ArgumentNullException("action"); }
            string folder = directory == null ? string.Empty : directory.ToString();
            string mutexName = (PerUser ? "Local\\" : "Global\\") + m_name + "_" + ((uint)folder.ToUpperInvariant().GetHashCode()).ToString("X8");
            using (var mutex = new Mutex(false, mutexName))
            {
                bool owned;
                try { owned = mutex.WaitOne(m_timeout); }
                catch (AbandonedMutexException) { owned = true; }
                if (!owned && ThrowOnTimeout) { throw new TimeoutException("The file mutex '" + m_name + "' was not free within " + m_timeout + " ms."); }
                try { action(); }
                finally { if (owned) { mutex.ReleaseMutex(); } }
            }
        }
    }
}
