/*
 * Supervises application resources as a DLC that keeps registries of strategies and handlers.
 * PostAttach loads the settings service and creates four registries. Registrations add supervision
 * strategies, reaction strategies and notification handlers by identifier, each with a threshold
 * from 1 to 100. PerformSupervisionStrategies measures every loaded supervision and fires each
 * reaction or handler whose threshold the result meets. Attach must run first because it creates
 * the thread check that every registration and pass enters. The class also forwards GUI resource
 * queries and raises a virtual memory alert event.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics.Performance.ApplicationResourceLimits;
    using Siemens.Automation.Basics.Threading;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.SettingsService;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.CommonServices.ApplicationLifeCycle;
    using Siemens.Automation.CommonServices.ApplicationResourceLimits;

    [PublicUse]
    public sealed class ResourceManagerDlc : IResourceManagerDlcInternal, IResourceManagerDlc, IDlc
    {
        /// <summary>
        /// Holds loaded supervision strategies keyed by identifier. Each identifier is loaded once
        /// and then shared by internal and external registrations.
        /// </summary>
        private Dictionary<string, ISupervisionStrategy> m_SupervisionsDictionary;
        /// <summary>
        /// Holds loaded reaction strategies keyed by identifier; a pass looks them up here when an
        /// internal threshold is met.
        /// </summary>
        private Dictionary<string, IReactionStrategy> m_ReactionsDictionary;
        /// <summary>
        /// Maps each supervision identifier to its reaction identifiers and thresholds. Duplicates
        /// are kept, so registering the same pair twice runs that reaction twice per pass.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<string, int>>> m_InternalSupervisionReactionsStrategies;
        /// <summary>
        /// Maps each supervision identifier to its external notification handlers and their
        /// thresholds.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<INotificationHandler, int>>> m_ExternalSupervisionAndNotificationHandlers;
        private bool IsBackgroundProcess
        {
            get { return  BackgroundDetection.Instance.IsApplicationRunnningAsBackgroundProcess ;}
        }

        /// <summary>
        /// Created in Attach. Registrations, supervision passes and event subscriptions all enter
        /// it, so it must exist before any of them.
        /// </summary>
        private ThreadCheck m_threadCheck;
        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// Holds only the most recently loaded strategy; the dictionaries keep the lasting
        /// references.
        /// </summary>
        private ISupervisionStrategy m_SupervisionStrategyDlc;
        private IReactionStrategy m_ReactionStrategyDlc;
        private ISettingsService m_SettingsService;
        private IFeedbackServiceExt m_FeedbackService;
        /// <summary>
        /// Set once in PostAttach and returned unchanged by GetInstalledRAMType. If the settings
        /// service fails to load, it keeps its default value.
        /// </summary>
        private InstalledRAMType m_InstalledRamType;

        /// <summary>
        /// Matches the full type name of GDIUserHandlesSupervisionStrategy.
        /// PerformSupervisionStrategies compares dictionary keys with it so it can skip that
        /// strategy in a background process.
        /// </summary>
        const string m_GdiUserHandlesSupervisionStrategy = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.GDIUserHandlesSupervisionStrategy";

        private VirtualMemoryLimitEventHandler m_VirtualMemoryLimitEvent;
        /// <summary>
        /// Serializes adding and removing subscribers of m_VirtualMemoryLimitEvent.
        /// </summary>
        private readonly object m_EventLock = new object();

        private ResourceManagerDlc()
        {
            //Empty.
        }

        /// <summary>
        /// Forwards directly to SystemResourceManager without entering the thread check.
        /// </summary>
        public GUIResourceUtilizationData GetCurrentGUIResourceUtilizationData()
        {
            return SystemResourceManager.GetCurrentGUIResourceUtilizationData();
        }

        public bool IsGuiResourceCriticalLimitReached()
        {
            return SystemResourceManager.IsGuiResourceCriticalLimitReached();
        }

        #region IDlc Members

        public InstalledRAMType GetInstalledRAMType()
        {
            return m_InstalledRamType;
        }

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_threadCheck = new ThreadCheck();
            m_threadCheck.Initialize();

            m_WorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// Returns before creating the registries when the settings service cannot be loaded. The
        /// registration and supervision methods read these registries, so they depend on this step
        /// completing.
        /// </summary>
        void IDlc.PostAttach()
        {
            m_SettingsService = (ISettingsService)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            if (m_SettingsService == null)
            {
                return;
            }

            m_InstalledRamType = InstalledRAMInfo.GetInstalledRAMType();

            m_InternalSupervisionReactionsStrategies = new Dictionary<string, List<KeyValuePair<string, int>>>();
            m_ExternalSupervisionAndNotificationHandlers = new Dictionary<string, List<KeyValuePair<INotificationHandler, int>>>();
            m_SupervisionsDictionary = new Dictionary<string, ISupervisionStrategy>();
            m_ReactionsDictionary = new Dictionary<string, IReactionStrategy>();
            m_FeedbackService = SystemResourceManager.GetFeedbackService(m_WorkingContext);
        }

        void IDlc.PreDetach()
        {
            // Empty
        }

        void IDlc.Detach()
        {
            if (m_WorkingContext == null)
            {
                return;
            }
            if ((false == m_WorkingContext.IsDetached) && (false == m_WorkingContext.IsDetaching))
            {
                m_WorkingContext.Close();
            }

            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return null;
        }

        PreDetachResults IDlc.CanUnload
        {
            get
            {
                return PreDetachResults.CanClose;
            }
        }

        string IDlc.ClassName
        {
            get
            {
                return "ResourceManagerLimitsDlc";
            }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get
            {
                return m_WorkingContext;
            }
        }

        #endregion

        #region IResourceManagerDlc Members

        /// <summary>
        /// Returns false without changes for a null identifier or a ratio outside 1 to 100, such as
        /// 0 or 101. Each strategy is loaded only if its identifier is unknown, and a null load
        /// returns false. A supervision strategy loaded before a failed reaction load stays in
        /// m_SupervisionsDictionary.
        /// </summary>
        bool IResourceManagerDlcInternal.AddSupervisionReactionStrategy(
                         string supervisionStrategyIdentifier,
                         string reactionStrategyIdentifier,
                         int ratio)
        {
            using(m_threadCheck.Enter())
            {
                if ((supervisionStrategyIdentifier != null && reactionStrategyIdentifier != null) &&
                    (ratio > 0 && ratio <= 100))
                {
                    if (m_SupervisionsDictionary.ContainsKey(supervisionStrategyIdentifier) == false)
                    {
                        m_SupervisionStrategyDlc = (ISupervisionStrategy)m_WorkingContext.DlcManager.Load(supervisionStrategyIdentifier);
                        if (m_SupervisionStrategyDlc == null)
                        {
                            return false;
                        }
                        m_SupervisionsDictionary.Add(supervisionStrategyIdentifier, m_SupervisionStrategyDlc);
                    }

                    if (m_ReactionsDictionary.ContainsKey(reactionStrategyIdentifier) == false)
                    {
                        m_ReactionStrategyDlc = (IReactionStrategy)m_WorkingContext.DlcManager.Load(reactionStrategyIdentifier);
                        if (m_ReactionStrategyDlc == null)
                        {
                            return false;
                        }
                        m_ReactionsDictionary.Add(reactionStrategyIdentifier, m_ReactionStrategyDlc);
                    }

                    // add internal SupervisionReaction for current DLC

                    if (m_InternalSupervisionReactionsStrategies.ContainsKey(supervisionStrategyIdentifier) == false)
                    {
                        m_InternalSupervisionReactionsStrategies.Add(supervisionStrategyIdentifier,
                            new List<KeyValuePair<string, int>>());
                    }

                    // The pair is appended, not replaced, so one supervision can drive several
                    // reactions, or the same reaction at different thresholds.
                    m_InternalSupervisionReactionsStrategies[supervisionStrategyIdentifier].Add(new KeyValuePair<string, int>(reactionStrategyIdentifier,
                        ratio));

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

       /// <summary>
       /// Method enables other software components to add the own supervision strategy.
       /// </summary>
       /// <returns>the result whether the supervision strategy is added successfully</returns>
        public bool AddSupervisionStrategyAndNotificationHandler(string supervisionStrategyIdentifier,
                                                              INotificationHandler notificationHandler,
                                                              int ratio)
        {
            // Validates like the internal variant: a null identifier or handler, or a ratio
            // outside 1 to 100, returns false. The handler is stored as given.
            // PerformSupervisionStrategies calls it synchronously during the pass.
            using (m_threadCheck.Enter())
            {
                if (supervisionStrategyIdentifier != null && (notificationHandler != null) &&
                    (ratio > 0 && ratio <= 100))
                {
                    if (false == m_SupervisionsDictionary.ContainsKey(supervisionStrategyIdentifier))
                    {
                        m_SupervisionStrategyDlc = (ISupervisionStrategy) 
                            m_WorkingContext.DlcManager.Load(supervisionStrategyIdentifier);
                        if (m_SupervisionStrategyDlc == null)
                        {
                            return false;
                        }
                        m_SupervisionsDictionary.Add(supervisionStrategyIdentifier, m_SupervisionStrategyDlc);
                    }

                    // add external SupervisionReaction for the current component
                    if (m_ExternalSupervisionAndNotificationHandlers.ContainsKey(supervisionStrategyIdentifier) == false)
                    {
                        m_ExternalSupervisionAndNotificationHandlers.Add(supervisionStrategyIdentifier,
                            new List<KeyValuePair<INotificationHandler, int>>());
                    }

                    m_ExternalSupervisionAndNotificationHandlers[supervisionStrategyIdentifier].Add(new KeyValuePair<INotificationHandler, int>(notificationHandler,
                            ratio));
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Runs each loaded supervision once and compares its ratio with every threshold using
        /// &gt;=. For example, a ratio of 85 fires entries registered at 80 and 85 but not one at
        /// 90. External handlers run before internal reactions of the same strategy.
        /// </summary>
        void IResourceManagerDlcInternal.PerformSupervisionStrategies()
        {
            using (m_threadCheck.Enter())
            {
                foreach (KeyValuePair<string, ISupervisionStrategy> entry in m_SupervisionsDictionary)
                {
                    // Due to background processing constraints, reaction on GDI handle reaches per second is not allowed.
                    // In background, user cannot follow the reaction
                    if (IsBackgroundProcess && entry.Key == m_GdiUserHandlesSupervisionStrategy)
                    {
                        // In this case the skipped strategy is not even measured, and none of its
                        // handlers or reactions run.
                        continue;
                    }

                    int ratio = entry.Value.PerformSupervisionStrategy();

                    List<KeyValuePair<INotificationHandler, int>> notificationHandlers;
                    List<KeyValuePair<string, int>> reactionsStrategies;

                    //Only if for the current supervision strategy a notification handler is registered
                    if (m_ExternalSupervisionAndNotificationHandlers.Count != 0 &&
                        m_ExternalSupervisionAndNotificationHandlers.TryGetValue(entry.Key, out notificationHandlers))
                    {
                        foreach (KeyValuePair<INotificationHandler, int> notificationHandler in notificationHandlers)
                        {
                            if (ratio >= notificationHandler.Value)
                            {
                                notificationHandler.Key.PerformNotificationHandler();
                            }
                        }
                    }

                    //Only, if for the current supervision strategy an internal reaction is registered
                    if (m_InternalSupervisionReactionsStrategies.Count != 0 &&
                        m_InternalSupervisionReactionsStrategies.TryGetValue(entry.Key, out reactionsStrategies))
                    {
                        foreach (KeyValuePair<string, int> pair in reactionsStrategies)
                        {
                            if (ratio >= pair.Value)
                            {
                                // A pair is added only after its reaction identifier has been
                                // loaded into m_ReactionsDictionary, so this lookup finds it.
                                m_ReactionsDictionary[pair.Key].PerformReactionStrategy();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the alert on the calling thread with IsCriticalWarning set to true; without
        /// subscribers nothing happens.
        /// </summary>
        private void OnMemoryLimitExceeded()
        {
            if (m_VirtualMemoryLimitEvent != null)
            {
                m_VirtualMemoryLimitEvent(this, new VirtualMemoryLimitEventArgs(true));
            }
        }

        /// <summary>
        /// Null handlers are ignored. Adding a handler enters the thread check and then takes
        /// m_EventLock.
        /// </summary>
        event VirtualMemoryLimitEventHandler IResourceManagerDlc.VirtualMemoryLimitAlert
        {
            add
            {
                using (m_threadCheck.Enter())
                {
                    if (value != null)
                    {
                        lock (m_EventLock)
                        {
                            m_VirtualMemoryLimitEvent += value;
                        }
                    }
                }
            }
            remove
            {
                if (value != null)
                {
                    lock (m_EventLock)
                    {
                        m_VirtualMemoryLimitEvent -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the private bytes limit on every call. The alert is raised each time the limit is
        /// exceeded, so repeated calls while over the limit notify subscribers repeatedly.
        /// </summary>
        bool IResourceManagerDlc.IsVirtualMemoryLimitExeeded()
        {
            if (SystemResourceManager.IsPrivateBytesLimitExceeded())
            {
                OnMemoryLimitExceeded();
                return true;
            }

            return false;
        }
        #endregion
    }
}
