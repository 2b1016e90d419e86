/*
 * Creates dedicated STA threads that each own a working context. The new thread installs the
 * context, optionally auto-loads DLCs, runs a setup action, signals its creator, runs the main
 * action and then a shutdown action. The creator blocks until setup has finished and rethrows a
 * setup failure, while later failures are stored and rethrown when the thread is stopped. When no
 * main action is given, the thread runs a synchronizer loaded during setup, and the returned
 * wrapper routes ISynchronizeInvoke calls to it and exits it on stop. Waits time out after five
 * minutes, or never while a debugger is attached.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Threading;
using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Threading
{
    /// <summary>
    /// Factory to use when creating a Thread.
    /// </summary>
    [PublicUse]
    public static class ThreadFactory
    {
        /// <summary>
        /// Id passed to the DLC manager to load the synchronizer for threads created without a main
        /// action.
        /// </summary>
        private const string ThreadSyncronizerId = "Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer";
        /// <summary>
        /// 5 * 60 * 1000 = 300000 ms, five minutes.
        /// </summary>
        private const int ThreadTimeout = 5 * 60 * 1000;

        /// <summary>
        /// Create the thread factory.
        /// </summary>
        public static IThreadFactory Create()
        {
            // The container can be disposed on return because the ThreadFactoryImpl constructor
            // reads the factory from it immediately and keeps only the factory.
            using (ServiceContainer serviceContainer = new ServiceContainer())
            {
                serviceContainer.AddService(typeof(IWorkingContextFactory), new WorkingContextFactory());
                return new ThreadFactoryImpl(serviceContainer);
            }
        }

        /// <summary>
        /// Create the thread factory.
        /// </summary>
        internal static IThreadFactory Create(IServiceProvider serviceProvider)
        {
            return new ThreadFactoryImpl(serviceProvider);
        }

        private sealed class ThreadFactoryImpl : IThreadFactory
        {
            public ThreadFactoryImpl(IServiceProvider serviceProvider)
            {
                // The factory is resolved once here, so a provider without it fails when the
                // factory is constructed, not when a thread is created.
                var wcFactory = (IWorkingContextFactory)serviceProvider.GetService(typeof(IWorkingContextFactory));
                if (wcFactory == null)
                {
                    throw new ArgumentException("IWorkingContextFactory missing in servicecontainer", "serviceProvider");
                }
                m_WcFactory = wcFactory;
            }

            /// <summary>
            /// Create a thread with the given confoguration.
            /// </summary>
            /// <param name="config">Config for the thread.</param>
            IThread IThreadFactory.Create(ThreadConfiguration config)
            {
                // Without a main action the thread runs a loaded synchronizer instead, and the
                // returned IThread then supports ISynchronizeInvoke.
                if (config.Run == null)
                {
                    return CreateThreadWithThreadSynchronizer(config, m_WcFactory);
                }

                return CreateThreadAndWaitUntilStarted(new ThreadData(config, m_WcFactory));
            }

            private readonly IWorkingContextFactory m_WcFactory;
        }

        /// <summary>
        /// Factors out the installation of a WorkingContext and disposes it when not needed anymore.
        /// </summary>
        internal interface IWorkingContextAccess : IDisposable
        {
            /// <summary>
            /// Get working context.
            /// </summary>
            IWorkingContext WorkingContext { get; }
        }

        internal static class WorkingContextInstaller
        {
            /// <summary>
            /// The WorkingContextFactory is not to be served by clients. 
            /// Thus, the implementation class and this installer is not exposed.
            /// </summary>
            public static IWorkingContextAccess Install(string wcScope)
            {
                IWorkingContextFactory wcFactory = new WorkingContextFactory();
                return Install(wcFactory, wcScope);
            }

            /// <summary>
            /// Get the working context access part using the injected WorkingContextFactor.
            /// </summary>
            public static IWorkingContextAccess Install(IWorkingContextFactory wcFactory, string wcScope)
            {
                // Every installed context is an application context, not a view context, with the
                // fixed application id and the caller's scope.
                return new WorkingContextAccess(wcFactory.Create(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", wcScope));
            }

            private sealed class WorkingContextAccess : IWorkingContextAccess
            {
                private readonly IWorkingContext m_WorkingContext;
                public WorkingContextAccess(IWorkingContext wc)
                {
                    m_WorkingContext = wc;
                }

                IWorkingContext IWorkingContextAccess.WorkingContext
                {
                    get { return m_WorkingContext; }
                }

                void IDisposable.Dispose()
                {
                    // Close is skipped when the context is already detaching or detached, so a
                    // dispose after the context's own teardown does nothing.
                    if (!m_WorkingContext.IsDetaching && !m_WorkingContext.IsDetached)
                    {
                        m_WorkingContext.Close();
                    }
                }
            }
        }

        private sealed class ThreadSynchronizerState
        {
            private ISynchronizer m_threadSynchronizer;

            public void Setup(IWorkingContext wcBusiness)
            {
                // Called on the new thread during setup, so the synchronizer is loaded in that
                // thread's working context.
                var ss = (ISynchronizer)wcBusiness.DlcManager.Load(ThreadSyncronizerId, true);
                m_threadSynchronizer = ss;
            }

            public void Run()
            {
                // This call is the thread's main action; ThreadWrapperSychronizer.Stop calls Exit
                // on the synchronizer before it joins the thread.
                m_threadSynchronizer.Run();
            }

            public ISynchronizer ThreadSynchronizer
            {
                get { return m_threadSynchronizer; }
            } 
        }

        private static IThread CreateThreadWithThreadSynchronizer(ThreadConfiguration config, IWorkingContextFactory wcFactory)
        {
            // A new configuration is built so the caller's configuration is left unchanged; its
            // null Run is replaced below.
            var newConfig = new ThreadConfiguration
            {
                Name = config.Name,
                WorkingContextScope = config.WorkingContextScope,
                CallAutoLoadDlcs = config.CallAutoLoadDlcs
            };

            var state = new ThreadSynchronizerState();

            // The caller's setup runs before the synchronizer is loaded, so a failure there ends
            // creation before any synchronizer exists.
            newConfig.Setup = wc =>
            {
                if (config.Setup != null)
                {
                    config.Setup(wc);
                }
                state.Setup(wc);
            };

            newConfig.Run = _ => state.Run();
            newConfig.Shutdown = config.Shutdown;

            IThread thread = CreateThreadAndWaitUntilStarted(new ThreadData(newConfig, wcFactory));

            // Started only means that setup has finished; this second wait makes sure the
            // synchronizer is running before the wrapper accepts invocations.
            if (!state.ThreadSynchronizer.WaitForRun(ThreadWaitTimeout))
            {
                throw new TimeoutException("thread synchronizer did not start up");
            }

            return new ThreadWrapperSychronizer(thread, state.ThreadSynchronizer);
        }

        private sealed class ThreadData : IDisposable
        {
            private readonly ThreadConfiguration m_Config;
            
            private readonly IWorkingContextFactory m_WcFactory;

            public ThreadData(ThreadConfiguration config, IWorkingContextFactory wcFactory)
            {
                m_Config = config;
                m_WcFactory = wcFactory;
                // Started is set once by Run after setup, whether setup succeeded or failed;
                // Terminated is manual-reset, so Stopped stays signaled once the thread has ended.
                m_Started = new AutoResetEvent(false);
                m_Terminated = new ManualResetEvent(false);
            }

            public ThreadConfiguration Config
            {
                get { return m_Config; }
            }

            public AutoResetEvent Started
            {
                get { return m_Started; }
            }

            public ManualResetEvent Terminated
            {
                get { return m_Terminated; }
            }

            public IWorkingContextFactory WorkingContextFactory
            {
                get { return m_WcFactory; }
            }

            /// <summary>
            /// The exception which may be thrown in the setup phase.
            /// </summary>
            public Exception StartException
            {
                get { return m_StartException; }
                set { m_StartException = value; }
            }

            /// <summary>
            /// The exception which may be thrown after the setup phase.
            /// </summary>
            public Exception Exception
            {
                get { return m_Exception; }
                set { m_Exception = value; }
            }
            
            /// <summary>
            /// The events are set to null after disposal, so a second Dispose does nothing.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (m_Started != null)
                {
                    m_Started.Dispose();
                    m_Started = null;
                }

                if (m_Terminated != null)
                {
                    m_Terminated.Dispose();
                    m_Terminated = null;
                }
            }

            private AutoResetEvent m_Started;
            private ManualResetEvent m_Terminated;
            private Exception m_StartException;
            private Exception m_Exception;
        }

        /// <summary>
        /// Thread entry point; receives its ThreadData through Thread.Start.
        /// </summary>
        private static void Run(object para)
        {
            var threadData = (ThreadData)para;
            Action<IWorkingContext> setup = threadData.Config.Setup;
            Action<IWorkingContext> run = threadData.Config.Run;
            Action<IWorkingContext> shutdown = threadData.Config.Shutdown;
            try
            {
                IWorkingContextFactory wcFactory = threadData.WorkingContextFactory;
                ThreadConfiguration config = threadData.Config;
                // The working context is closed when the thread leaves this block, after shutdown
                // has run.
                using (IWorkingContextAccess wcAccess = WorkingContextInstaller.Install(wcFactory, config.WorkingContextScope))
                {
                    IWorkingContext wc = wcAccess.WorkingContext;
                    try
                    {
                        if (threadData.Config.CallAutoLoadDlcs)
                        {
                            wc.AutoLoadDlcs();
                        }

                        if (setup != null)
                        {
                            setup(wc);
                        }
                    }
                    catch (Exception e)
                    {
                        // The setup failure is recorded for the creator; returning here skips run,
                        // shutdown and the Terminated signal, and the creator joins the thread
                        // instead.
                        threadData.StartException = e;
                        return;
                    }
                    finally
                    {
                        // Set in finally so the creator wakes both on success and on a setup
                        // failure, after StartException has been written.
                        threadData.Started.Set();
                    }

                    try
                    {
                        run(wc);
                    }
                    finally
                    {
                        // Shutdown runs even when the main action throws; that exception then
                        // reaches the outer catch.
                        if (shutdown != null)
                        {
                            shutdown(wc);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in run or shutdown is stored for ThreadWrapper.Stop to rethrow, and
                // the thread itself ends normally.
                threadData.Exception = e;
            }
            threadData.Terminated.Set();
        }

        /// <summary>
        /// Take appropriate time for thread to start up.
        /// </summary>
        private static int ThreadWaitTimeout
        {
            // -1 makes WaitOne and Join wait without limit, so pausing in the debugger does not
            // trip the timeout.
            get { return System.Diagnostics.Debugger.IsAttached ? -1 : ThreadTimeout; }
        }

        private static IThread CreateThreadAndWaitUntilStarted(ThreadData data)
        {
            if (data.Config.Run == null)
            {
                throw new ArgumentOutOfRangeException("data", "config must have run method set");
            }

            var thread = new Thread(Run);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Name = data.Config.Name ?? "ThreadFactory Thread";
            thread.Start(data);

            //wait for thread to setup
            if (!data.Started.WaitOne(ThreadWaitTimeout))
            {
                // On timeout the new thread keeps running and no wrapper is returned.
                throw new TimeoutException("thread factory thread did not start in time");
            }
            if (data.StartException != null)
            {
                // The failed thread is joined before the failure is reported, so it has ended by
                // the time the exception reaches the caller.
                if (!thread.Join(ThreadWaitTimeout))
                {
                    throw new TimeoutException("thread did not terminate in time, after throwing exception in setup");
                }
                throw new ThreadActionException("thread threw exception in start action", data.StartException);
            }

            return new ThreadWrapper(thread, data);
        }

        private sealed class ThreadWrapper : IThread
        {
            public ThreadWrapper(Thread thread, ThreadData threadData)
            {
                m_Thread = thread;
                m_ThreadData = threadData;
            }

            void IThread.Stop()
            {
                Stop();
            }

            WaitHandle IThread.Stopped
            {
                get { return m_ThreadData.Terminated; }
            }

            IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
            {
                // A plain thread has no synchronizer, so every ISynchronizeInvoke member throws.
                throw new InvalidOperationException("no thread synchronizer available");
            }

            object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
            {
                throw new InvalidOperationException("no thread synchronizer available");
            }

            object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
            {
                throw new InvalidOperationException("no thread synchronizer available");
            }

            bool ISynchronizeInvoke.InvokeRequired
            {
                get { throw new InvalidOperationException("no thread synchronizer available"); }
            }

            void IDisposable.Dispose()
            {
                if (m_Disposed)
                {
                    return;
                }

                if (m_Thread != null)
                {
                    // Skipped when the thread was already stopped, because Stop clears m_Thread.
                    Stop();
                }

                if (m_ThreadData != null)
                {
                    ((IDisposable)m_ThreadData).Dispose();
                }

                m_ThreadData = null;
                m_Disposed = true;
            }

            public override string ToString()
            {
                var name = m_Thread != null ? m_Thread.Name : "m_thread is disposed";
                return string.Format("Thread name='{0}', Thread wrapper type='{1}'.", name, GetType());
            }

            private void CheckValidState()
            {
                if (m_Disposed)
                {
                    throw new ObjectDisposedException("ThreadWrapper");
                }

                if (m_Thread == null)
                {
                    throw new InvalidOperationException("not attached to a thread");
                }
            }

            /// <summary>
            /// Blocks until the main action returns; for a plain thread nothing here asks the
            /// action to end.
            /// </summary>
            private void Stop()
            {
                CheckValidState();

                const int TenMinuteTimeout = 10 * 60 * 1000;
                // 10 * 60 * 1000 = 600000 ms, or no limit while a debugger is attached.
                var timeout = System.Diagnostics.Debugger.IsAttached ? -1 : TenMinuteTimeout;

                if (!m_Thread.Join(timeout))
                {
                    throw new TimeoutException(string.Format("Could not join with thread {0} in time", m_Thread.Name));
                }

                //passiert nur wenn eine exception in run auftritt, die run selbst nicht behandelt
                if (m_ThreadData.Exception != null)
                {
                    throw new ThreadActionException("thread threw exception", m_ThreadData.Exception);
                }
                
                // Clearing the thread makes a second Stop throw InvalidOperationException through
                // CheckValidState.
                m_Thread = null;
            }

            private bool m_Disposed;
            private Thread m_Thread;
            private ThreadData m_ThreadData;
        }

        private sealed class ThreadWrapperSychronizer : IThread, ISynchronizerProvider
        {
            public ThreadWrapperSychronizer(IThread thread, ISynchronizer synchronizer)
            {
                if (thread == null)
                {
                    throw new ArgumentNullException("thread");
                }

                if (synchronizer == null)
                {
                    throw new ArgumentNullException("synchronizer");
                }

                m_Thread = thread;
                m_Synchronizer = synchronizer;
                // The synchronizer must also implement ISynchronizeInvoke; otherwise this cast
                // throws.
                m_SynchronizeInvoke = (ISynchronizeInvoke) synchronizer;
            }

            void IThread.Stop()
            {
                Stop();
            }

            /// <summary>
            /// A wait handle that indicates that the thread main action has been terminated.
            /// </summary>
            public WaitHandle Stopped
            {
                get {
                    CheckValidState();
                    return m_Thread.Stopped;
                }
            }

            IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
            {
                CheckValidState();
                return m_SynchronizeInvoke.BeginInvoke(method, args);
            }

            object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
            {
                CheckValidState();
                return m_SynchronizeInvoke.EndInvoke(result);
            }

            object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
            {
                CheckValidState();
                return m_SynchronizeInvoke.Invoke(method, args);
            }

            bool ISynchronizeInvoke.InvokeRequired
            {
                get
                {
                    CheckValidState();
                    return m_SynchronizeInvoke.InvokeRequired;
                }
            }

            WaitHandle IThread.Stopped
            {
                get
                {
                    CheckValidState();
                    return m_Thread.Stopped;
                }
            }
            
            void IDisposable.Dispose()
            {
                if (m_Disposed)
                {
                    return;
                }

                // Stop runs before the inner wrapper is disposed, so the inner wrapper finds its
                // thread already stopped and only releases its events.
                Stop();

                if (m_Thread != null)
                {
                    m_Thread.Dispose();
                }

                m_Thread = null;
                m_Synchronizer = null;
                m_SynchronizeInvoke = null;
                m_Disposed = true;
            }

            public override string ToString()
            {
                var name = m_Thread != null ? m_Thread.ToString() : "m_thread is disposed";
                return string.Format("ThreadFactory created thread. Thread name='{0}', Thread wrapper type='{1}'.",
                                     name, GetType());
            }

            private void Stop()
            {
                CheckValidState();

                // m_Stopped makes repeated stops do nothing, unlike the plain wrapper, whose
                // second Stop throws.
                if (m_Stopped)
                {
                    return;
                }

                // Exit comes first so the synchronizer's Run can return and the join in the inner
                // Stop can complete.
                m_Synchronizer.Exit();

                m_Thread.Stop();
                m_Stopped = true;
            }

            private void CheckValidState()
            {
                if (m_Disposed)
                {
                    throw new ObjectDisposedException("ThreadWrapper");
                }

                if (m_Thread == null)
                {
                    throw new InvalidOperationException("not attached to a thread");
                }
            }

            /// <summary>
            /// Get ThreadSynchronizer.
            /// </summary>
            public ISynchronizer ThreadSynchronizer
            {
                get { return m_Synchronizer; }
            }

            private bool m_Disposed;
            private bool m_Stopped;
            private IThread m_Thread;
            private ISynchronizer m_Synchronizer;
            private ISynchronizeInvoke m_SynchronizeInvoke;
        }
    }
}
