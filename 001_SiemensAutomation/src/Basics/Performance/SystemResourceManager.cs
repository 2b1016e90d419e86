using System;
using System.Threading;
using Siemens.Automation.Basics.BasicsConfig;
using Siemens.Automation.Basics.Performance.ApplicationResourceLimits;
using Siemens.Automation.CommonServices.ApplicationResourceLimits;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance
{   
    /// <summary>
    /// This static class provides a set of API-functions to keep control on utilized memory resources
    /// by the running programm. It enables the developer to observe the current status of the memory
    /// usage and provides data for comparisons. Additionally there are some functions to react on
    /// different thresholds. 
    /// </summary>
    [PublicUse]
    public static class SystemResourceManager
    {
        static SystemResourceManager()
        {
            // read settings
            s_MaxMemoryVolume = BasicsConfigurationAccess.Instance.ThresholdLimit / 100.0 * InstalledRAMInfo.InstalledRAM;
            // The threshold sits 300 MB below the hard limit.
            s_MaxThreshholdMemoryVolume = s_MaxMemoryVolume - s_MemoryDiffToReachLimit;
            // This creates its own GUIResourceUtilization instance, separate from the one in the
            // event source, so the registry is read twice.
            s_GUIResourceUtilization = new GUIResourceUtilization(BasicsConfigurationAccess.Instance.GUIResourceLimits);
        }

        private const double s_MemoryDiffToReachLimit = 300*1048576;    //300MB = 300*1048576  
        private static event VirtualMemoryLimitEventHandler s_PrivateBytesLimitAlert;
        private static event GUIResourcesLimitEventHandler s_GUIResourcesLimitAlert;
        private static double s_MaxMemoryVolume;
        private static double s_MaxThreshholdMemoryVolume; 
        private static GUIResourceUtilization s_GUIResourceUtilization;

        /// <summary>
        /// Returns the ratio of estimated memory usage plus <paramref name="estimatedOverHead"/> and current limit.
        /// </summary>
        /// <param name="estimatedOverHead">The additional private bytes so we can check in advanced.</param>
        /// <returns>Ratio of the current limited memory.</returns>
        public static Double GetMemoryPressureRatio(Double estimatedOverHead)
        {
            // Example: 900 MB used plus 100 MB overhead against a 2000 MB limit gives 0.5.
            return (GetPrivateMemorySize() + estimatedOverHead) / GetPrivateBytesLimit();
        }

        /// <summary>
        /// Returns the ratio of estimated memory usage and current limit.
        /// </summary>
        /// <returns>The memory pressure ratio.</returns>
        public static Double GetMemoryPressureRatio()
        {
            return MemoryPressureRatio(SystemResourceManagerEventSource.Log);
        }

        private static Double MemoryPressureRatio(ISystemResourceManagerLogger systemResourceManagerLogger)
        {
            UInt64 privateMemorySize = GetPrivateMemorySize();
            // UInt64 divided by double gives a floating ratio, so there is no integer truncation.
            var ratio = privateMemorySize / GetPrivateBytesLimit();

            // The cast to long is assumed to be within range for a process's private bytes.
            systemResourceManagerLogger.ObserveMemoryUtilization((long) privateMemorySize);

            return ratio;
        }

        internal static Double GetMemoryPressureRatio(ISystemResourceManagerLogger systemResourceManagerLogger)
        {
            return MemoryPressureRatio(systemResourceManagerLogger);
        }

        internal static int GetGUIResourceRatio(ISystemResourceManagerLogger systemResourceManagerLogger)
        {
            ApplicationResourceLimits.GUIResourceUtilizationData guiResourceData = s_GUIResourceUtilization.GetCurrentGUIResourceUtilizationInfo();

            systemResourceManagerLogger.ObserveGUIResourceUtilization(guiResourceData);

            // The larger of the two quota percentages, truncated toward zero. Example: 45.9
            // becomes 45.
            return (int)Math.Max(guiResourceData.GDIProcessHandleRate, guiResourceData.UserProcessHandleRate);
        }

        /// <summary>
        /// Checks the current memory usage and checks for limit exceedings.
        /// If the current memory usage is beyond limit, an alert event will be triggered.
        /// </summary>
        public static void CheckPrivateBytes()
        {
            // only start background thread, if main application (UI) thread ran.
            // Because subscriber of triggered event end in non-UI thread - restart of host application 
            // or even restart (reboot) system will be end up in strange cases.
            if (IsPrivateBytesLimitExceeded() &&                
                Thread.CurrentThread.Name == "Application")
            {
                    OnPrivateBytesLimitExceededAlert(new VirtualMemoryLimitEventArgs());
            }
        }

        /// <summary>
        /// Raises the notification on exceeding private bytes.
        /// </summary>
		internal static void RaiseNotificationOnExceedingPrivateBytes() 
		{
            // only start background thread, if main application (UI) thread ran.
            // Because subscriber of triggered event end in non-UI thread - restart of host application 
            // or even restart (reboot) system will be end up in strange cases.
			if (IsPrivateBytesLimitExceeded() &&
                Thread.CurrentThread.Name == "Application")
			{
                OnPrivateBytesLimitExceededAlert(new VirtualMemoryLimitEventArgs());
			}
		}

        /// <summary>
        /// Returns whether the current limit is exceeded.
        /// </summary>
        /// <returns>True if the memory limit is exceeded.</returns>
        public static bool IsPrivateBytesLimitExceeded()
        {
            // The comparison is against the hard limit, not the lower threshold from
            // GetPrivateBytesLoadTreshold.
            return (GetPrivateMemorySize() > s_MaxMemoryVolume);
        }

        /// <summary>
        /// Returns whether memory utilization is high.
        /// </summary>
        /// <returns>True if the memory is higher utilized</returns>
        public static bool IsGuiResourceWarningLimitReached()
        {
            return (s_GUIResourceUtilization.GetUtilizationState() == GUIResourceUtilization.UtilizationState.Warning);
        }

        /// <summary>
        /// Returns whether memory utilization is critical.
        /// </summary>
        /// <returns>True if the memory is critical utilized</returns>
        public static bool IsGuiResourceCriticalLimitReached()
        {
            return (s_GUIResourceUtilization.GetUtilizationState() == GUIResourceUtilization.UtilizationState.Critical);
        }

 
        /// <summary>
        /// Checks the current memory usage of the GUI resources.
        /// If the GUI resource memory listed above lies beyond a predefined limit, an alert event will be triggered.
        /// </summary>        
        public static void CheckGDIUsage()
        {
            // Each call computes the utilization state again. Both Warning and Critical lead to
            // the same alert arguments.
            if (
                // GDI Utilization 
                (IsGuiResourceCriticalLimitReached() || IsGuiResourceWarningLimitReached()) 
               )
            {
                // only start background thread, if main application (UI) thread ran.
                // Because subscriber of triggered event end in non-UI thread - restart of host application 
                // or even restart (reboot) system will be end up in strange cases.
                if (Thread.CurrentThread.Name == "Application")
                {
                    OnGUIResourcesLimitExceededAlert(new GUIResourcesLimitEventArgs(true, false));
                }
            }
        }

        /// <summary>
        /// Returns current GUI resource utilization data.
        /// </summary>
        /// <returns></returns>
        internal static GUIResourceUtilizationData GetCurrentGUIResourceUtilizationData()
        {
            return s_GUIResourceUtilization.GetCurrentGUIResourceUtilizationInfo();
        }

        /// <summary>
        /// Returns the heap size of the current process.
        /// </summary>
        /// <returns>Private bytes used by this process.</returns>
        private static UInt64 GetPrivateMemorySize()
        {
            return PlatformUtilities.GetPrivateMemorySize();
        }

        /// <summary>
        /// Returns the threshold which will be used to raise the event <see cref="VirtualMemoryLimitEvent"/>
        /// </summary>
        /// <returns>Treshold for reacting to a new memory volume</returns>
        private static double GetPrivateBytesLoadTreshold()
        {
            return s_MaxThreshholdMemoryVolume;
        }

        /// <summary>
        /// Returns the maximum private bytes volume of the current process as percentage of installed RAM.
        /// </summary>
        /// <returns>Maximum private bytes volume in percent</returns>
        private static double GetPrivateBytesLimit()
        {
            return s_MaxMemoryVolume;
        }

        /// <summary>
        /// Raise a private bytes limit exceeded event.
        /// </summary>
        /// <param name="virtualMemoryLimitEventArgs">event data</param>
        private static void OnPrivateBytesLimitExceededAlert(VirtualMemoryLimitEventArgs virtualMemoryLimitEventArgs)
        {
            // The static delegate field is read twice. Null is passed as the sender because the
            // class is static.
            if (s_PrivateBytesLimitAlert != null)
            {
                s_PrivateBytesLimitAlert(null, virtualMemoryLimitEventArgs);
            }
        }  

        /// <summary>
        /// Raise a GUI resource utilization limit exceeded event.
        /// </summary>
        /// <param name="guiResourcesLimitEventArgs">event data</param>
        private static void OnGUIResourcesLimitExceededAlert(GUIResourcesLimitEventArgs guiResourcesLimitEventArgs)
        {
            if (s_GUIResourcesLimitAlert != null)
            {
                s_GUIResourcesLimitAlert(null, guiResourcesLimitEventArgs);
            }
        }     

        /// <summary>
        /// Gets feedback service for getting UI language
        /// </summary>
        internal static CommonServices.IFeedbackServiceExt GetFeedbackService(IWorkingContext workingContext)
        {
            // Null or detached contexts give null instead of loading the service.
            if (workingContext == null || workingContext.IsDetached)
            {
                return null;
            }
            return GetRootWorkingContext(workingContext).DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as Siemens.Automation.CommonServices.IFeedbackServiceExt;
        }

        /// <summary>
        /// Gets root working context from current
        /// </summary>
        private static IWorkingContext GetRootWorkingContext(IWorkingContext currentContext)
        {
            // This walks up to the topmost context, where the parentless one is the root.
            IWorkingContext parentContext = currentContext.ParentWorkingContext;
            while (parentContext != null)
            {
                currentContext = parentContext;
                parentContext = currentContext.ParentWorkingContext;
            }

            return currentContext;
        }
    }
}
