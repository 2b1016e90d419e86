/*
 * Runs the finalization step after an HMI import. Attach registers a callback on the import
 * finalizer. That callback sets up progress, clears the object factory's prototype cache, and
 * raises ImportEnd, first on registered distributor contexts and then on the project context. For
 * a single distributor context, its managers and then its environment root handle import end,
 * followed by a consistency check in external application mode. Progress is kept as a stack of
 * levels in m_ProgressLevelList, where each OpenSubLevel nests under the last entry. The stack
 * only exists inside the finalizer callback, so opening a level outside it throws. Shutdown clears
 * all per-run state.
 */
using Siemens.Automation.Basics.Multilingual;
using System.Collections.Generic;
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.Openness.State;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.Modules.ScreenModules;
using Siemens.Welrator.Hmi.Utah.Tag;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
  public class HmiImportService : IHmiImportService, IImportEventDistributor, ILoadable
  {
    private IEngineeringState m_EngineeringState = null;
    private IMapperState m_mapperState;

    private const string s_ImportEnd = "ImportEnd";
    /// <summary>
    /// Bit flag tested against each manager's "CallOnImport" information value to decide whether
    /// that manager receives import end.
    /// </summary>
    private const int s_ImportEndEvent = 2;
    /// <summary>
    /// Environment root ids of distributor contexts, grouped under an integer key. The set is
    /// cleared after every finalizer run.
    /// </summary>
    private IDictionary<int, IList<ObjectId>> m_ImportEventDistributors;
    /// <summary>
    /// Set to False only while the finalizer is raising ImportEnd. The Is*Active properties report
    /// false during that window, while Undefined leaves them unaffected.
    /// </summary>
    private BoolOrUndefined m_IsNotHandlingImportEnd = BoolOrUndefined.Undefined;

    private IContext m_PersistenceContext;
    private IImportDataAccess m_ImportDataAccess;

    /// <summary>
    /// Divisor that HandleImportEventOnRegisteredContexts uses to split its range evenly between
    /// distributors. Only Shutdown resets it.
    /// </summary>
    private int m_DistributorCount = 0;
    private IHmiImportProgressInternal m_Progress;
    /// <summary>
    /// Stack of open progress levels, with the root at index 0. OpenSubLevel always nests under the
    /// last entry.
    /// </summary>
    private List<IHmiImportProgressInternal> m_ProgressLevelList;

    /// <summary>
    /// Null when the core project context or its environment root is missing; otherwise the HMI
    /// context obtained for that root.
    /// </summary>
    private IContext ProjectContext
    {
      get
      {
        var coreProjectContext = m_PersistenceContext.PeCorePersistence.ProjectContext;
        if (coreProjectContext == null || coreProjectContext.EnvironmentRootObject == null)
        {
          return null;
        }

        return m_PersistenceContext.HmiHelperService.GetHmiContextFromCoreObject(coreProjectContext.EnvironmentRootObject);
      }
    }

    #region IHmiImportService Members

    public bool IsInMigrationMode
    {
      get { return EngineeringState.MigrationMode; }
    }

    public bool IsInExternalApplicationMode
    {
      get { return EngineeringState.ExternalApplicationMode; }
    }

    public bool IsInImportMode
    {
      get { return EngineeringState.ImportMode; }
    }

    public bool IsInInternalMacroMode
    {
      get { return EngineeringState.InternalMacroMode; }
    }

    /// <summary>
    /// Loaded lazily on first use. Shutdown clears it, so the next run loads it again.
    /// </summary>
    public IEngineeringState EngineeringState
    {
      get
      {
        if (m_EngineeringState == null)
        {
          m_EngineeringState = m_PersistenceContext.LoadDlc("Siemens.Automation.Openness.State") as IEngineeringState;
        }

        return m_EngineeringState;
      }
    }

    /// <summary>
    /// True only in import mode with internal macro mode, and not while the finalizer is raising
    /// ImportEnd. The same pattern applies to the other Is*Active properties.
    /// </summary>
    public bool IsScriptActive
    {
      get
      {
        bool result = EngineeringState.ImportMode && EngineeringState.InternalMacroMode;
        if (result)
        {
          result = m_IsNotHandlingImportEnd != BoolOrUndefined.False;
        }

        return result;
      }
    }

    public bool IsImportActive
    {
      get
      {
        bool result = EngineeringState.ImportMode;
        if (result)
        {
          result = m_IsNotHandlingImportEnd != BoolOrUndefined.False;
        }

        return result;
      }
    }

    public bool IsMigrationActive
    {
      get
      {
        bool result = EngineeringState.ImportMode && EngineeringState.MigrationMode;
        if (result)
        {
          result = m_IsNotHandlingImportEnd != BoolOrUndefined.False;
        }

        return result;
      }
    }

    private IMapperState MapperState
    {
      get
      {
        if (m_mapperState == null)
        {
          // Created on first use and kept across runs, because Shutdown does not clear it.
          m_mapperState = StateFactory.CreateMapperStateInstance(m_PersistenceContext.PeWorkingContext, false);
        }
        return m_mapperState;
      }
    }

    public bool IsExternalApplicationActive
    {
      get
      {
        bool result = EngineeringState.ExternalApplicationMode;
        if (result)
        {
          result = m_IsNotHandlingImportEnd != BoolOrUndefined.False;
        }
        return result;
      }
    }

    public bool IsInAnyDeviceOpennessOperation
    {
      get
      {
        bool result = MapperState.IsCustomActionActive || MapperState.IsCreateActionActive || MapperState.IsDeleteActionActive;

        // True during any import or export. External application mode counts only when no custom,
        // create or delete mapper action is running.
        if (IsImportActive || EngineeringState.ExportMode || (IsExternalApplicationActive && !result))
        {
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Invokes the given import event for the managers and the environment root of the given distributor context.
    /// </summary>
    /// <param name="eventName">The name of the event wich should be called</param>
    /// <param name="distributorContext">The context of the registered distributor</param>
    public void HandleImportEvent(string eventName, IContext distributorContext)
    {
      if (string.IsNullOrEmpty(eventName))
      {
        throw new ArgumentNullException("eventName");
      }

      // Only "ImportEnd" is accepted, and the comparison is ordinal and case-sensitive.
      if (!eventName.Equals(s_ImportEnd))
      {
        throw new ArgumentException("The given eventName is not defined!");
      }

      if (distributorContext == null)
      {
        throw new ArgumentNullException("distributorContext");
      }

      // The level is split 95% for import-end handlers and 5% for the consistency check. The check
      // reports no progress of its own, so its share completes only when its level is closed.
      IHmiImportProgressInternal currentProgressLevel = OpenSubLevel(95);

      CallImportEndEventHandler(distributorContext, currentProgressLevel);

      CloseSubLevel(currentProgressLevel);

      currentProgressLevel = OpenSubLevel(5);
      CallConsistencyCheckHandler(distributorContext);
      CloseSubLevel(currentProgressLevel);
    }

    /// <summary>
    /// Invokes the given import event for all registered import event distributors and the project context.
    /// </summary>
    public void HandleImportEvent(string eventName)
    {
      // Without a project context, the event is dropped silently and no progress level is opened.
      var projectContext = ProjectContext;
      if (projectContext == null)
      {
        return;
      }

      // 40% of the current level goes to registered distributor contexts and 60% to the project
      // context.
      IHmiImportProgressInternal currentProgressLevel = OpenSubLevel(40);

      HandleImportEventOnRegisteredContexts(eventName, projectContext);

      CloseSubLevel(currentProgressLevel);

      currentProgressLevel = OpenSubLevel(60);
      projectContext.HandleImportEvent(eventName); //call it globally because if the desired event was descended from one of the parent, we would not get the event
      CloseSubLevel(currentProgressLevel);
    }

    /// <summary>
    /// Adds the given <paramref name="eventDistributor"/> as an import event distributor.
    /// </summary>
    /// <param name="eventDistributor"> An instance of an event distributor.</param>
    public void AddImportEventDistributor(IContext eventDistributor)
    {
      if (eventDistributor == null)
      {
        throw new ArgumentNullException("eventDistributor");
      }

      // Contexts without a core context or environment root are ignored rather than rejected.
      if (eventDistributor.PeCoreContext == null || eventDistributor.PeCoreContext.EnvironmentRootObject == null)
      {
        return;
      }

      AddContextAsDistributor(eventDistributor);
    }

    #endregion

    #region ILoadable Members

    /// <summary>
    /// Stores the context first, because the registered callback relies on it. The finalizer is
    /// loaded by its type name and is only hooked up if it implements IHmiImportFinalizer.
    /// </summary>
    bool ILoadable.Attach(IContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      m_PersistenceContext = context;
      var finalizer = context.LoadDlc(typeof(HmiImportFinalizer).FullName) as IHmiImportFinalizer;
      if(finalizer != null)
        finalizer.Process = HandleProcessOfImportFinalizer;

      return true;
    }

    void ILoadable.PostAttach()
    {
    }

    PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
    {
      return PreDetachResult.CanClose;
    }

    void ILoadable.Detach()
    {
      m_PersistenceContext = null;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Closes the level through its parent's CloseSubLevel, which pushes it to 100. Only levels
    /// recorded by OpenSubLevel are accepted, and the entry is removed wherever it sits in the
    /// stack.
    /// </summary>
    private void CloseSubLevel(IHmiImportProgressInternal levelToClose)
    {
      if (levelToClose == null || !m_ProgressLevelList.Contains(levelToClose))
        throw new InvalidOperationException("The progress level to close is unknown!");

      levelToClose.ParentProgressLevel.CloseSubLevel();
      m_ProgressLevelList.Remove(levelToClose);
    }

    /// <summary>
    /// The share is a part of the parent's 0–100 range. The stack must have been initialised by
    /// InitializeHmiProgress, which happens only inside the finalizer callback.
    /// </summary>
    private IHmiImportProgressInternal OpenSubLevel(int progressForSubLevel)
    {
      if (m_ProgressLevelList == null || m_ProgressLevelList.Count <= 0)
        throw new InvalidOperationException("HmiImportProgress is not initialized! SetProgressCallback() of IImportFinalizer was not called before!");

      IHmiImportProgressInternal myNewSubLevel = m_ProgressLevelList[m_ProgressLevelList.Count - 1].OpenSubLevel(progressForSubLevel);
      m_ProgressLevelList.Add(myNewSubLevel);

      return myNewSubLevel;
    }

    private void InitializeHmiProgress(IProgress progress)
    {
      // try to avoid initializing the progress call several times, because this method will be called by CallAfterUpdateImportFinalizerProcess,
			// and in the case that you call ExecuteImportFinalizerProcess several times for the same DeviceItem will initialize the progress several times
      if (m_Progress == null)
      {
        m_Progress = new HmiImportProgress(progress);
      }

      // The stack is always rebuilt with only the root, even when the root object is reused.
      m_ProgressLevelList = new List<IHmiImportProgressInternal>();
      m_ProgressLevelList.Add(m_Progress);

    }

    private void HandleImportEventOnRegisteredContexts(string eventName, IContext projectContext)
    {
      if (m_ImportEventDistributors != null)
      {
        foreach (var kvp in m_ImportEventDistributors)
        {
          foreach (var id in kvp.Value)
          {
            IContext hmiContext = GetHmiContext(projectContext, id);
            if(hmiContext != null)
            {
              // Each resolved context gets 100 / m_DistributorCount; with 3 distributors that is
              // 33 each, giving 99 in total. Ids that do not resolve to a context are skipped,
              // leaving their share unused until the outer level closes.
              IHmiImportProgressInternal currentProgressLevel = OpenSubLevel(100 / m_DistributorCount);
              hmiContext.HandleImportEvent(eventName);
              CloseSubLevel(currentProgressLevel);
            }
          }
        }
      }
    }

    /// <summary>
    /// Example: 3 managers give div = 4 and a stepWidth of 25. The managers take the level to 75,
    /// the environment root covers the next 25, and Update(100) finishes it. With 6 managers,
    /// stepWidth is 14 and the jump is to 84; the final Update(100) absorbs the rounding loss.
    /// Update only ever moves forward.
    /// </summary>
    private void CallImportEndEventHandler(IContext distributorContext, IHmiImportProgressInternal currentProgressLevel)
    {
      //The DeviceItem is updated first by the managers and then by the environment root
      //Therefore we need to determine how many elements there are to process so we can get the correct progress step widths.
      IDictionary<string, object> dict = InfoPool.Instance.GetAllManagerInformation("CallOnImport");

      int div = dict.Count + 1; //+1 because of Environment Root
      int stepWidth = 100 / div;

      CallImportEndEventHandlerForManagers(distributorContext, dict, stepWidth);
      currentProgressLevel.Update(stepWidth * dict.Count);

      CallImportEndEventHandlerForEnvRoot(distributorContext, stepWidth);
      currentProgressLevel.Update(100);
    }

    private void CallImportEndEventHandlerForEnvRoot(IContext distributorContext, int stepWidth)
    {
      IImportEventHandler environmentRootHandler = GetEnvironmentRootAsIImportEventHandler(distributorContext);
      if (environmentRootHandler != null)
      {
        // No sublevel is opened when the environment root does not handle import events, so its
        // share is covered by the final Update(100).
        IHmiImportProgressInternal currentProgressLevel = OpenSubLevel(stepWidth);
        environmentRootHandler.HandleImportEnd(m_ImportDataAccess, currentProgressLevel);
        CloseSubLevel(currentProgressLevel);
      }
    }

    private void CallImportEndEventHandlerForManagers(IContext distributorContext, IDictionary<string, object> dict, int stepWidth)
    {
      foreach (var kvp in dict)
      {
        // A level is opened for every manager entry, even if its flag lacks the import-end bit or
        // it has no handler. This keeps progress advancing by one step per manager.
        IHmiImportProgressInternal currentProgressLevel = OpenSubLevel(stepWidth);
        if (((int)kvp.Value & s_ImportEndEvent) != 0)
        {
          IImportEventHandler currentHandler = distributorContext.ManagerHost[kvp.Key] as IImportEventHandler;
          if (currentHandler != null)
          {
            currentHandler.HandleImportEnd(m_ImportDataAccess, currentProgressLevel);
          }
        }

        CloseSubLevel(currentProgressLevel);
      }
    }

    private void CallConsistencyCheckHandler(IContext distributorContext)
    {
      // Consistency checks run only in external application mode: managers listed under
      // "CallConsistencyCheckOnImport" first, then the environment root.
      if (!EngineeringState.ExternalApplicationMode)
      {
        return;
      }

      //handle managers
      IDictionary<string, object> info = InfoPool.Instance.GetAllManagerInformation("CallConsistencyCheckOnImport");
      foreach (KeyValuePair<string, object> kvp in info)
      {
        IImportEventHandler currentHandler = distributorContext.ManagerHost[kvp.Key] as IImportEventHandler;
        if (currentHandler != null)
        {
          CheckConsistencyUsingHandler(currentHandler, distributorContext);
        }
      }

      //handle environment root
      var handler = GetEnvironmentRootAsIImportEventHandler(distributorContext);
      if (handler != null)
      {
        CheckConsistencyUsingHandler(handler, distributorContext);
      }
    }

    private void CheckConsistencyUsingHandler(IImportEventHandler currentHandler, IContext distributorContext)
    {
      HmiMultiLanguageString invalidReason;
      // A failed check raises a non-recoverable exception through the HMI helper. When no reason
      // is returned, a generic message is used, and an InvalidOperationException follows if the
      // helper call returns.
      if (!currentHandler.CheckConsistency(m_ImportDataAccess, out invalidReason))
      {
        if(invalidReason == null)
        {
          distributorContext.HmiHelperService.ThrowNonRecoverableException(new HmiMultiLanguageString("Consitency check failed without returning a invalid reason"));
          throw new InvalidOperationException("Consistency check failed without returning a invalid reason!");
        }
        distributorContext.HmiHelperService.ThrowNonRecoverableException(invalidReason);
      }
    }

    private static IImportEventHandler GetEnvironmentRootAsIImportEventHandler(IContext distributorContext)
    {
      if (distributorContext.PeCoreContext == null || distributorContext.PeCoreContext.EnvironmentRootObject == null)
        return null;

      ICoreObject coreObject = distributorContext.PeCoreContext.EnvironmentRootObject;
      // Returns null unless the HMI object for the environment root implements
      // IImportEventHandler.
      return distributorContext.GetHmiBaseObject<IHmiObject>(coreObject, null) as IImportEventHandler;
    }

    private bool AddContextAsDistributor(IContext eventDistributor)
    {
      // Project contexts are not stored, because HandleImportEvent(string) calls the project
      // context directly.
      if (IsProjectContext(eventDistributor))
      {
        return true;
      }

      if (eventDistributor.IsImportActive && eventDistributor.PeWorkingContext.WorkingContextEnvironment == WorkingContextEnvironment.Project)
      {
        if (m_ImportEventDistributors == null)
        {
          m_ImportEventDistributors = new Dictionary<int, IList<ObjectId>>();
        }

        string fullName = eventDistributor.PeCoreContext.EnvironmentRootObject.GetObjectType().FullName;
        int key;

        if (IsUdt(fullName))
        {
          key = 99;
        }
        else if (IsFaceplate(fullName))
        {
          key = 100;
        }
        else
        {
          key = 101;
        }

        IList<ObjectId> ids;
        if (!m_ImportEventDistributors.TryGetValue(key, out ids))
        {
          ids = new List<ObjectId>();
          m_ImportEventDistributors.Add(key, ids);
        }


        ObjectId idOfEnvRoot = eventDistributor.PeCoreContext.EnvironmentRootObject.Id;
        if (!ids.Contains(idOfEnvRoot))
        {
          ids.Add(idOfEnvRoot);
          m_DistributorCount++;

          return true;
        }
      }

      return false;
    }

    private static bool IsUdt(string fullName)
    {
      return (fullName == HmiUdtVersionData.FullName);
    }

    private static bool IsFaceplate(string fullName)
    {
      return (fullName == HmiScreenModuleVersionData.FullName);
    }

    private static bool IsProjectContext(IContext context)
    {
      return context.PeWorkingContext.WorkingContextEnvironment == WorkingContextEnvironment.Project;
    }

    /// <summary>
    /// Looks up the id in the project's core context, loads the HMI object factory in that object's
    /// working context, and returns the factory's manager context. Any missing step yields null,
    /// and HandleImportEventOnRegisteredContexts then skips the id.
    /// </summary>
    private static IContext GetHmiContext(IContext projectContext, ObjectId id)
    {
      ICoreObject distributorCO = projectContext.PeCoreContext.LookupInstance(id);
      if (distributorCO == null)
      {
        return null;
      }

      IWorkingContext currentWorkingContext = distributorCO.WorkingContext;
      if (currentWorkingContext == null)
      {
        return null;
      }

      IHmiObjectFactory factory = currentWorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory") as IHmiObjectFactory;
      if (factory == null)
      {
        return null;
      }

      return factory.ManagerContext;
    }

    private void HandleProcessOfImportFinalizer()
    {
      // Nesting order: a cascaded progress with a single 100% phase, then an inner 100-step
      // progress whose object becomes the root of the HMI progress stack.
      IProgressService progressService = ProgressServiceAccess.GetFromWorkingContext(m_PersistenceContext.PeWorkingContext);

      BeginCascadedProgressParameters beginCascadedProgessParameters = new BeginCascadedProgressParameters
      {
        Cancelable = true,
        Caption = (MultilingualText)(string)new MultiLanguageString("Finalizing...."),
        ProgressType = ProgressType.Finite
      };

      try
      {
        using (ICascadedProgress cascadedProgress = progressService.BeginCascadedProgress(beginCascadedProgessParameters))
        {
          using (cascadedProgress.ExecutePhase(new ProgressPhase() { Percent = 100 }))
          {
            using (IProgress progress = progressService.BeginProgress(new BeginProgressParameters { Cancelable = true, ProgressType = ProgressType.Finite, Steps = 100, }))
            {
              InitializeHmiProgress(progress);
            
              progress.Update(new UpdateParameters { Step = 0 });
              // A new data access object is created for each run, stamped with the persistence
              // timestamp and shared by every handler.
              m_ImportDataAccess = new ImportDataAccess(m_PersistenceContext.PeCorePersistence.GetTimestamp());

              // the object factory may have stale references to hmi types referencing core types that have been removed in the restore session
              var context = ProjectContext;
              if(context != null)
              {
                var hmiObjectFactory = context.HmiObjectFactory;
                if(hmiObjectFactory != null)
                  hmiObjectFactory.ResetPrototypeCache();
              }

              try
              {
                // Set before raising ImportEnd and reset in the finally block, so the flag cannot
                // stay at False if a handler throws.
                m_IsNotHandlingImportEnd = BoolOrUndefined.False;
                HandleImportEvent(s_ImportEnd);
              }
              finally
              {
                m_IsNotHandlingImportEnd = BoolOrUndefined.Undefined;
              }

              // Distributor registrations apply to a single run and are dropped once ImportEnd has
              // been handled.
              m_ImportDataAccess = null;
              m_ImportEventDistributors = null;

              progress.Update(new UpdateParameters { Step = 100 });
            }
          }
        }
      }
      finally
      {
        // Runs after the progress scopes end, whether normally or through an exception, so the
        // root progress level is always closed.
        Shutdown();
      }
    }

    /// <summary>
    /// Closes the root level if one exists and clears all per-run state, so the next finalizer run
    /// starts over. The mapper state and the persistence context are kept.
    /// </summary>
    private void Shutdown()
    {
      if (m_Progress != null)
        m_Progress.Close();
      m_Progress = null;
      m_ProgressLevelList = null;
      
      m_IsNotHandlingImportEnd = BoolOrUndefined.Undefined;
      m_ImportEventDistributors = null;
      m_ImportDataAccess = null;
      m_EngineeringState = null;
      m_DistributorCount = 0; // finalizers will not be detached but the restarted project will get a new HmiImportService
    }

    #endregion
  }
}
