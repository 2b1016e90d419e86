using System;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Used where progress cannot go to a foreground process (the main process, or a thread that
    /// is not the UI thread): a background progress scope changes nothing.
    /// </summary>
    internal sealed class BackgroundProgressEnablerDummy : IBackgroundProgressEnabler
    {
        private readonly RootProgressScope m_RootProgressScope;
        private bool m_IsEnabled;

        public BackgroundProgressEnablerDummy(RootProgressScope rootProgressScope)
        {
            if (rootProgressScope == null)
            {
                throw new ArgumentNullException("rootProgressScope");
            }

            m_RootProgressScope = rootProgressScope;
        }

        public IDisposable CreateBackgroundProgressScope()
        {
            m_IsEnabled = true;
            return new EnabledProgressScope(() => m_IsEnabled = false);
        }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
        }

        public bool IsProgressRunning
        {
            get { return m_RootProgressScope.IsProgressRunning; }
        }
    }
}
