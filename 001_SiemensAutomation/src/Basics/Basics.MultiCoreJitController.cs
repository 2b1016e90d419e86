using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Controls the phases of multicore JIT startup profiling.
    /// </summary>
    /// <example>
    /// The following procedures call the
    /// <see cref="MultiCoreJitController"/> Class to initialize the
    /// multicore class library and start profiling.
    /// <code>
    /// 
    /// void Initialize()
    /// {
    /// 	MultiCoreJitController.Initialize(&quot;MultiCoreStartupApp&quot;);
    /// 	MultiCoreJitController.StartPhase(StartupPhases.Initialize);
    /// }
    /// 
    /// void LoadMainForm()
    /// {
    /// 	MultiCoreJitController.EndPhase();
    /// 	MultiCoreJitController.StartPhase(StartupPhases.MainFormStartup);
    /// }
    /// 
    /// void ShowMainForm()
    /// {
    /// 	MultiCoreJitController.EndPhase();
    /// }
    ///</code>
    ///
    ///This next example shows the custom profile names used to
    ///activate the code.
    ///<code>
    ///
    /// // Define arbitrary phase names.
    /// static class StartupPhases
    /// {
    /// 	public static readonly string Initialize = typeof(StartupPhases).Name + &quot;.Custom1&quot;;
    /// 	public static readonly string MainFormStartup = typeof(StartupPhases).Name + &quot;.Custom2&quot;;
    /// 	public static readonly string MainFormShown = typeof(StartupPhases).Name + &quot;.Custom3&quot;;
    /// }
    ///</code>
    /// </example>
    [PublicUse]
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public static class MultiCoreJitController
    {
        /// <summary>
        /// Stores the name that will be used to name the trace files.
        /// </summary>
        private static string s_ContextName;

        /// <summary>
        /// Initializes the Multicore JIT profiling control.
        /// </summary>
        /// <param name="moduleName">The name of the profiling file.</param>
        public static void Initialize(string moduleName)
        {
            // This must run before StartPhase; until it does, StartPhase profiles nothing and
            // returns false.
            s_ContextName = moduleName;
            // The profile root has to be set before StartProfile, or no profile is recorded.
            // Profile files go to the current user's application data folder.
            ProfileOptimization.SetProfileRoot(PlatformEnvironment.CurrentUserApplicationDataPath);
        }

        /// <summary>
        /// Starts the specified phase.
        /// </summary>
        /// <param name="phaseName">The phase to start.</param>
        /// <returns>
        /// The status of the method, returns true if profile
        /// configuration was successful; otherwise, false.
        /// </returns>
        public static bool StartPhase(string phaseName)
        {
            if (s_ContextName != null)
            {
                // For example, Initialize("App") followed by StartPhase("StartupPhases.Custom1")
                // writes "App.StartupPhases.Custom1.mcj".
                ProfileOptimization.StartProfile(s_ContextName + "." + phaseName + ".mcj");
            }

            // The result reports only whether Initialize was called, not whether the runtime
            // accepted the profile.
            return s_ContextName != null;
        }

        /// <summary>
        /// Ends a profiling phase.
        /// </summary>
        public static void EndPhase()
        {
            // No name will cause unavailability of the
            // Multicore JIT functionality. 
            ProfileOptimization.StartProfile(null);
        }
    }
}
