/*
 * Builds a root Application working context and loads its DLCs the way the start does. Tests can
 * open children beneath it, and Dispose closes the root.
 */
using System;

namespace Siemens.Automation.Basics.Tests.Start
{
    // The root working context as the start creates it (DlcManager from out/Meta/DlcManager), closed on Dispose.
    internal sealed class StartedContext : IDisposable
    {
        public StartedContext()
        {
            // Set up before any context is created or any DLC is loaded.
            AssemblyHelper.InitializeAssemblyResolver();
            Root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            Root.AutoLoadDlcs();
        }

        public WorkingContext Root { get; }

        public WorkingContext OpenChild(WorkingContextEnvironment environment)
        {
            // Children are not tracked here, so the caller must close them before disposing.
            var child = new WorkingContext(Root, environment, null);
            child.AutoLoadDlcs();
            return child;
        }

        public void Dispose()
        {
            Root.Close();
        }
    }
}
