using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.Basics.Activation;
using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;
using Siemens.Automation.ComponentContracts;
using log4net;


namespace Siemens.Automation.Basics.Threading.CallScheduling.Api
{
    /// <summary>
    /// A configuration transfer object for <see cref="ICallSchedulerImplementation.CreateThread"/>
    /// </summary>
    [PublicUse]
    internal class CSThreadConfiguration
    {
        /// <summary>
        /// A delegate to be called when configuration has finished.
        /// </summary>
        public Action<IWorkingContext> Setup { get; set; }
        /// <summary>
        /// The thread name for debugging purposes (mandatory). 
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The working context scope name. All created CallSchedulerThread instances with a same scope name member 
        /// are aggregated in a new context, used especially to stop the upon the context a whole bunch of CallSchedulerThreads 
        /// at once. Attention: these context items can be stopped and started as often as wanted.
        /// </summary>
        public string WorkingContextScope { get; set; }
        /// <summary>
        /// Indicator if DLCs should be automatically loaded upon thread creation.
        /// The dll in which the <see cref="ThreadWorkingContext"/> is defined must be NOT otimized away!
        /// </summary>
        public bool CallAutoLoadDlc { get; set; }
    }

    /// <summary>
    /// A central class with service methods for accessing and creating <see cref="ICSThread"/> instances.
    /// </summary>
    [PublicUse]
    internal static class CallScheduler
    {
        /// <summary>
        /// Feature toggle ids; changing a string changes which toggle enables the feature.
        /// </summary>
        internal static class DiagnosticFeatureIds
        {
            public const string CallLogging = "CallScheduler-CallLogging";

            public const string ExceptionCallStack = "CallScheduler-ExceptionCallStack";
        }

        /// <summary>
        /// Set either by EnsureInitialized on first use or by ReplaceSchedulerForTest.
        /// </summary>
        private static ICallSchedulerImplementation s_CallScheduler;

        /// <summary>
        /// The public entry points go through this property, so the implementation is created on
        /// first use.
        /// </summary>
        private static ICallSchedulerImplementation Scheduler
        {
            get
            {
                // Skips the lazy initializer once the field is set; EnsureInitialized handles
                // several threads seeing null at once.
                if (s_CallScheduler == null)
                {
                    EnsureInitialized();
                }
                return s_CallScheduler;
            }
        }

        /// <summary>
        /// Use this method to create a new call scheduler thread. 
        /// </summary>
        /// <param name="config">The options for thread creation. Must be no null. Thread name is mandatory and used for debugging purpose.</param>
        /// <returns>A new thread instance</returns>
        public static ICSThread CreateThread(CSThreadConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            return Scheduler.CreateThread(config);
        }

        /// <summary>
        /// Gets a call scheduler context object which is attached to the current managed execution environment and inside the managed execution environment attached to the given ThreadWorkingContext .
        /// </summary>
        /// <param name="workingContext">The thread working context which is the implementation of IWorkingContext</param>
        /// <returns>The call scheduler context.</returns>
        public static ICSContext GetCallSchedulerContext(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            return Scheduler.GetCSContext(workingContext);
        }

        /// <summary>
        /// Gets a call scheduler context object which is attached to the current managed execution environment and inside the managed execution environment associated with the given thread.
        /// </summary>
        /// <param name="thread">An IThread instance. A call scheduler context is a property of WorkingContext members (all DLC instances taking part in some working context which has created this call scheduler context - here the given thread instance).</param>
        /// <returns>The call scheduler context.</returns>
        public static ICSContext GetCallSchedulerContext(IThread thread)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }

            return Scheduler.GetCSContext(thread);
        }

        /// <summary> 
        /// (PLATFORM internal) Generate a sync wrapper
        /// </summary> 
       internal static TSync GetSyncService<TAsync, TSync>(TAsync asyncService)
            where TAsync : class
            where TSync : class
        {
            if (asyncService == null)
            {
                throw new ArgumentNullException("asyncService");
            }

            return Scheduler.GetSyncService<TAsync, TSync>(asyncService);            
        }

        /// <summary>
        /// (PLATFORM internal) Generate a route/task bound service
        /// </summary>
        internal static T GetServiceForTask<T>(T proxy, Task task) where T : class
        {
            if (task == null)
            {                
                throw new ArgumentNullException("task");
            }

            return Scheduler.GetServiceForTask<T>(proxy, task);            
        }

        /// <summary>
        /// Overloaded version of <see cref="GetServiceForTask{T}"/> without <see cref="Task"/> parameter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="proxy">A service object instance</param>
        /// <returns>A service object (proxy) for executing in current or initial task</returns>
        internal static T GetServiceForCurrentTask<T>(T proxy) where T : class
        {
            // A null task here means the current or initial task. The overload taking a task
            // rejects null, so only this method carries that meaning.
            return Scheduler.GetServiceForTask<T>(proxy, null);
        }

        /// <summary>
        /// Before any file logging should happen. Instrumentation of .Net FX without log facility means worst CPU cost.
        /// Use this method if you are debugging your call scheduler aware software with Visual Studio, as the hash codes
        /// are not sufficient for understanding the new task and synchronization context relationships
        /// </summary>
        public static void EnableCallLogging()
        {
            // Defaults: no object ids, and iTrace as the channel.
            EnableCallLogging(false, null);
        }

        /// <summary>
        /// Public for DEBUG logging (diagnosis) or test purposes
        /// </summary>
        /// <param name="activateObjectIds">Switch object id creation on if debugging with Visual Studio (you see only hash instead of meaningful numbers otherwise).</param>
        /// <param name="customLogger">If this parameter is used and non null then log4net is use as log channel instead of iTrace</param>
        public static void EnableCallLogging(bool activateObjectIds, ILog customLogger = null)
        {
            // Only switches the logging channel; the scheduler instance is neither created nor
            // touched.
            LoggingChannelSettings.EnableLoggingChannel(activateObjectIds, customLogger);
        }

        /// <summary>
        /// Public for diagnosis/test purposes only. Allows to switch off instrumentation code of call scheduler
        /// </summary>
        public static void DisableCallLogging()
        {
            // Also discards all registered object ids.
            LoggingChannelSettings.DisableLoggingChannel();
        }

        /// <summary>
        /// (PLATFORM internal) replace the call scheduler with a user implementation for testing
        /// </summary>
        internal static void ReplaceSchedulerForTest(ICallSchedulerImplementation impl)
        {
            if (impl == null)
            {
                throw new ArgumentNullException("impl");
            }

            // Overwrites any existing instance. EnsureInitialized then leaves it in place, because
            // the field is non-null.
            s_CallScheduler = impl;
        }

        /// <summary>
        /// (PLATFORM internal) Creates a new call scheduler instance in a thread safe way. Normally called internaly, but can be called by tests to create a call scheduler instance or to test thread safety of accessing call scheduler instance.
        /// </summary>
        internal static void EnsureInitialized()
        {
            // The field is set only while it is null. If threads race, the activator can run more
            // than once, but only one instance is published.
            LazyInitializer.EnsureInitialized(ref s_CallScheduler, ImplementationActivator.CreateInstance<ICallSchedulerImplementation>);
        }
    }   
}
