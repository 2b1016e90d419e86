using System;
using System.Runtime;
using System.Threading;

using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.Basics.Performance;
using Siemens.Automation.ComponentContracts;
//Suppress documentation warnings in "Internal" or "Private" code    
#pragma warning disable 419, 1584, 1587, 1591

namespace Siemens.Automation.Basics.GCModeController
{    
    /// <summary>
    /// Represents a thread based GCModeController dynamic link component (DLC).
    /// </summary>
    [Private]
    [Obsolete("GCModeControllerThreadDlc is deprecated. Please do not use it anymore.")]
    public class GCModeControllerThreadDlc : IDlc, IGCModeController
    {
        /// <summary>
        /// Cached for ClassName and for the ObjectDisposedException messages.
        /// </summary>
        private static readonly string s_TypeName = typeof(GCModeControllerThreadDlc).FullName;

        /// <summary>
        /// Indicates Detach was called on the DLC.
        /// </summary>
        private volatile bool m_DetachCalled = false;
        
        /// <summary>
        /// Set by PreDetach. After that, Clone, ClassName and WorkingContext throw, but the worker
        /// thread keeps running until Detach.
        /// </summary>
        private volatile bool m_PreDetachCalled = false;

        /// <summary>
        /// Indicates a garbage collection was scheduled or was requested to be scheduled.
        /// </summary>
        private volatile bool m_GCScheduled = false;

        /// <summary>
        /// The working context to which this DLC is attached.
        /// </summary>
        private IWorkingContext m_WorkingContext;

        /// <summary>
        /// The cycle time for the GC thread.
        /// </summary>
        private int m_CycleTime;
        #region IDLC Members

        /// <summary>
        /// Attaches this dynamic link component to a WorkingContext
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>true - for successful attach</returns>
        public bool Attach(IWorkingContext workingContext)
        {
            // Error check
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Attach only stores the context. Settings and other DLCs are read in PostAttach, once
            // all DLCs are loaded.
            m_WorkingContext = workingContext;

            return true; // no exception - no failure
        }


        private Thread gcForcerThread;

        /// <summary>
        /// Performs post initialization steps e.g. after the runtime has been completely loaded.
        /// This method is called after ALL DLCs have been loaded. 
        /// Thus, services of all other DLCs are accessible including those that need to be obtained
        /// by its property.
        /// </summary>
        public void PostAttach()
        {
            // The cycle time, in milliseconds as passed to Thread.Sleep, is read once here.
            // Changing the setting later has no effect on the running thread.
            ISettingsService settingsService = (ISettingsService)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");

            m_CycleTime = settingsService.GetValue<int>("_PREDEFINED/APPLICATION/GCModeController/CycleTime");

            m_GCScheduled = false;
           
            //Next statement is to ensure that the DLC is loaded to prevent a deadlock when the private bytes limit is reached.
            m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ApplicationResourceLimits", true);

            // 100 * 1024 = 102400 bytes of stack. As a background thread it does not keep the
            // process alive on exit.
            gcForcerThread = new Thread(ForceGarbageCollectionThreadProc, 100 * 1024)  //Initial thread stack size is definite much smaller than the default value 
                                    { IsBackground = true, Name = "GCModeController thread" };
            
            // Avoid that two different GC modes are used at the same time.
            // Automatic GC has to be switched off, as this GCModeControllerThread wants to control the GC mode. 
            this.AutonomousGarbageCollection = false;
            // Started only after the cycle time is read, because each pass of the loop sleeps for
            // m_CycleTime.
            gcForcerThread.Start();

            m_DetachCalled = false;
            m_PreDetachCalled = false;
        }

        /// <summary>
        /// Performs preparation steps for unloading DLCs.
        /// </summary>
        public void PreDetach()
        {
            m_PreDetachCalled = true;
        }

        /// <summary>
        /// De-attaches this dynamic link component from a WorkingContext
        /// </summary>
        public void Detach()
        {
            m_DetachCalled = true;

            // Join returns only after the loop sees m_DetachCalled. This can take up to a full
            // cycle time plus any collection in progress.
            gcForcerThread.Join();
            m_WorkingContext = null;
        }

        /// <summary>
        /// Creates a new DLC instance and attaches the newly created DLC instance
        /// to the given WorkingContext. Returns the newly created DLC instance.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        public IDlc Clone(IWorkingContext workingContext)
        {
            // Cloning is refused once unloading has begun. Otherwise null is returned, as this DLC
            // offers no clones.
            if (m_DetachCalled || m_PreDetachCalled)
            {
                throw new ObjectDisposedException(s_TypeName, "PreDetach or Detach already called");
            }
            
            return null; // no clone available
        }
        
        /// <summary>
        /// Gets a value indicating whether closing the WorkingContext is possible or requires user consent.
        /// </summary>
        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.CanClose; } // always allow closing without a msg box
        }

        /// <summary>
        /// Gets the full type name (namespace, class name) of this DLC.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (m_DetachCalled || m_PreDetachCalled)
                {
                    throw new ObjectDisposedException(s_TypeName, "PreDetach or Detach already called");
                } 

                return s_TypeName;
            }
        }


        #endregion

        #region IGCModeController Members

        /// <summary>
        /// Force garbage collection the next time the garbarge collection thread does its work.
        /// </summary>
        public void ScheduleGarbageCollection()
        {
            // Only sets a flag. The full collection runs on the worker thread after its current
            // sleep, so several requests within one cycle give a single collection.
            m_GCScheduled = true;
        }

        /// <summary>
        /// Gets the working context attached to this DLC instance.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get 
            {
                if (m_DetachCalled || m_PreDetachCalled)
                {
                    throw new ObjectDisposedException(s_TypeName, "PreDetach or Detach already called"); 
                } 
                return m_WorkingContext;
            }
        }

        /// <summary>
        /// Gets or sets a value which indicates whether a garbage collection is forced
        /// each cycle while the private bytes limit is exceeded.
        /// </summary>       
        public bool AutonomousGarbageCollection { get; set; }

        #endregion

        /// <summary>
        /// Each pass sleeps one cycle, runs the requested collections, then adjusts the latency
        /// mode. m_DetachCalled is checked once per pass.
        /// </summary>
        private void ForceGarbageCollectionThreadProc()
        {
            // Starts at the current time, so a limit breach within the first 10 seconds switches
            // the mode without forcing a full collection.
            DateTime lastInteractiveGcTriggered = DateTime.UtcNow;
            while (!m_DetachCalled)
            {
                Thread.Sleep(m_CycleTime);
                // GC.Collect() without arguments also collects all generations. It repeats every
                // cycle while the limit stays exceeded, but only when autonomous collection is on,
                // and PostAttach switches it off.
                if (AutonomousGarbageCollection && SystemResourceManager.IsPrivateBytesLimitExceeded())
                { 
                    GC.Collect();
                }

                if (m_GCScheduled)
                {
                    GC.Collect(GC.MaxGeneration);
                    m_GCScheduled = false;
                }
                // Modes other than the three handled below, such as SustainedLowLatency, are left
                // as they are.
                switch (GCSettings.LatencyMode)
                {
                    case GCLatencyMode.LowLatency:
                    case GCLatencyMode.Interactive:
                        // In both latency modes, we automatically switch to Batch mode if 
                        // our private bytes limit is reached. We check this every cycle 
                        // because other code might switch back the the latency modes.
                        if (SystemResourceManager.IsPrivateBytesLimitExceeded())
                        {
                            GCSettings.LatencyMode = GCLatencyMode.Batch;

                            // And now, because it might have been a while until the GC did 
                            // a full GC the last time, we trigger a full GC directly.
                            // But to make sure that this change-mode-trigger-Gen2-GC-dance
                            // cannot happen too often, we only trigger the full GC if the
                            // last interactive GC trigger was at least 10 seconds ago.
                            TimeSpan sinceLastTrigger = DateTime.UtcNow.Subtract(lastInteractiveGcTriggered);
                            // Example: a breach 8 s after the last forced collection switches to
                            // Batch but skips the collection. A breach at 12 s collects and
                            // restarts the 10-second window.
                            if (sinceLastTrigger.TotalSeconds > 10)
                            {
                                // This will trigger a Gen2 collection.
                                GC.Collect(GC.MaxGeneration);
                                lastInteractiveGcTriggered = DateTime.UtcNow;
                            }
                        }
                        break;

                    // The ratio is compared as a percentage. A ratio of 0.92 gives 92 > 90 and
                    // switches back to Interactive; exactly 0.90 stays in Batch.
                    case GCLatencyMode.Batch:
                        // Switch from batch back to interactive mode depending on the memory pressure ratio.
                        if (SystemResourceManager.GetMemoryPressureRatio() * 100.0 > 90.0)
                        {
                            GCSettings.LatencyMode = GCLatencyMode.Interactive;
                        }

                        break;
                }
            }
        }
     }    
}
