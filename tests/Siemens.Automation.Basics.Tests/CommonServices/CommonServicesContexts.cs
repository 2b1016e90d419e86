using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    /// <summary>
    /// The contexts as the start creates them: the root context with its autoloads and a
    /// persistence context below it, in which the command services are loaded.
    /// </summary>
    internal sealed class CommonServicesContexts : IDisposable
    {
        internal CommonServicesContexts()
        {
            Root = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            Root.AutoLoadDlcs();
            Context = new WorkingContext(Root, WorkingContextEnvironment.Persistence, null);
        }

        internal WorkingContext Root { get; }

        internal WorkingContext Context { get; }

        /// <summary>
        /// Loads the service; if that fails the contexts are closed at once, because xunit does not
        /// dispose a test class whose constructor throws.
        /// </summary>
        internal T Load<T>(string serviceId) where T : class
        {
            try
            {
                return (T)(object)Context.DlcManager.Load(serviceId, true);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            Context.Close();
            Root.Close();
        }

        private bool m_Disposed;
    }
}
