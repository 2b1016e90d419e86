using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Synchronizer;

namespace Siemens.Welrator.Hmi.Tests
{
    /// <summary>
    /// Runs a call on the thread synchronizer of a working context, as the host's UI thread runs it
    /// (the calling thread runs the synchronizer until the call is done). Needed where the code hands
    /// work to that thread, e.g. LicenseChecker showing a licensing error.
    /// </summary>
    internal static class HostUiThread
    {
        public static void Run(IWorkingContext workingContext, Action call)
        {
            object synchronizer = workingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer", true);
            Exception failure = null;
            ((ISynchronizeInvoke)synchronizer).BeginInvoke(new Action(() =>
            {
                try { call(); }
                catch (Exception e) { failure = e; }
                finally { ((ISynchronizer)synchronizer).Exit(); }
            }), null);
            ((ISynchronizer)synchronizer).Run();
            if (failure != null) { ExceptionDispatchInfo.Capture(failure).Throw(); }
        }
    }
}
