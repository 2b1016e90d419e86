/*
 * Manages the lifetime of DLC service objects across three caches: global singletons, singletons
 * per working context, and non-singletons. Loading checks the cache chosen by the meta info's
 * mode. On a miss it clones the given DLC or creates, activates and attaches a new instance, then
 * caches it and runs PostAttach. Unloading runs in two phases across all caches: every DLC gets
 * PreDetach before any gets Detach. Steps slower than half a millisecond are reported to the event
 * source when its open-project logging is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Siemens.Automation.Diagnostics.Client;
using DiagnosticServices = Siemens.Automation.Diagnostics.Client.DiagnosticServices;

namespace Siemens.Automation.Basics
{
  internal sealed class DlcLifetimeManager : IDlcLifetimeManager, IDisposable, IDlcContainer
  {
    /// <summary>
    /// Holds DLCs whose mode is SingletonGlobal; GetDlcCache is the single place that maps modes to
    /// these three caches.
    /// </summary>
    private readonly IDlcCache m_GlobalSingletonCache;
    private readonly IDlcCache m_SingletonCache;
    private readonly IDlcCache m_NonSingletonCache;

    /// <summary>
    /// Shared by all instances; wraps activated objects that do not implement IDlc.
    /// </summary>
    private static readonly DlcAdapterFactory s_DlcAdapterFactory = new DlcAdapterFactory();

    /// <summary>
    /// Milliseconds a timed step must exceed before it is logged. For example, a 0.4 ms PreDetach
    /// is not logged, but a 1.23 ms one is logged as "1.2".
    /// </summary>
    private const double durationThreshold = 0.5;

    private readonly IActivationStrategyProvider m_ActivationStrategyProvider;

    public DlcLifetimeManager( IDlcCache globalSingletonCache, IDlcCache singletonCache,
      IDlcCache nonSingletonCache, IActivationStrategyProvider activationStrategyProvider )
    {
      m_GlobalSingletonCache = globalSingletonCache;
      m_SingletonCache = singletonCache;
      m_NonSingletonCache = nonSingletonCache;
      m_ActivationStrategyProvider = activationStrategyProvider;
    }

    /// <summary>
    /// Turns a false result from TryGetDlc (the new instance's Attach returned false) into a
    /// DlcManagerException; failures inside TryGetDlc already throw on their own.
    /// </summary>
    IDlc IDlcLifetimeManager.Load( IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning )
    {
      IDlc dlc;
      if ( !TryGetDlc( workingContext, dlcMetaInfo, dlcForCloning, out dlc ) )
      {
        throw new DlcManagerException( string.Format( "Attach of service {0} returned false.", dlcMetaInfo ) );
      }
      return dlc;
    }

    bool IDlcLifetimeManager.TryLoad( IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning, out IDlc dlc )
    {
      return TryGetDlc( workingContext, dlcMetaInfo, dlcForCloning, out dlc );
    }

    /// <summary>
    /// Returns false only when the lookup throws a DlcManagerException. Otherwise it returns true,
    /// and dlc may be null when nothing is cached, including for every SingletonNever meta info.
    /// </summary>
    bool IDlcLifetimeManager.TryGetCached( IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, out IDlc dlc )
    {
      try
      {
        IDlcCache dlcCache;
        dlc = GetCachedDlc( dlcMetaInfo, out dlcCache );
      }
      catch ( DlcManagerException )
      {
        dlc = null;
        return false;
      }
      return true;
    }

    bool IDlcLifetimeManager.CanUnload( IDlc dlc )
    {
      if ( dlc == null )
      {
        throw new ArgumentNullException( "dlc" );
      }
      return CanUnload( dlc );
    }

    /// <summary>
    /// Checks non-singletons, then context singletons, then global singletons, and stops at the
    /// first DLC that refuses. Empty caches give true.
    /// </summary>
    bool IDlcLifetimeManager.CanUnload()
    {
      foreach ( var dlc in SafeConcat(
        m_NonSingletonCache.Dlcs,
        m_SingletonCache.Dlcs,
        m_GlobalSingletonCache.Dlcs ) )
      {
        if ( !CanUnload( dlc ) )
        {
          return false;
        }
      }
      return true;
    }

    void IDlcLifetimeManager.Unload( IWorkingContext workingContext )
    {
      if ( workingContext == null )
      {
        throw new ArgumentNullException( "workingContext" );
      }

      // Unload of a whole working context: every cache is predetached before any is detached, so
      // DLCs can still reach each other during PreDetach.
      DateTime startTime = DateTime.UtcNow;

      try
      {
        // non-singletons
        m_NonSingletonCache.PredetachAll();
        // singletons
        m_SingletonCache.PredetachAll();
        // global singletons
        if ( workingContext.ParentWorkingContext == null )
        {
          m_GlobalSingletonCache.PredetachAll();
        }

        // detach persistence DLCs
        if ( ( DlcManagerEnvironment.GetEnvironmentVariableBool( "PE_DlcManagerClosePersistence", true ) ) &&
          ( workingContext.WorkingContextEnvironment == WorkingContextEnvironment.Persistence ) &&
          ( !workingContext.IsViewContext ) )
        {
          // The matches are copied into a list first, so removing entries from the cache cannot
          // disturb the loop.
          foreach ( var metaInfo in new List<IDlcMetaInfo>( m_SingletonCache.FindDlcMetaInfos( "Siemens.Automation.ObjectFrame.CorePersistence" ) ) )
          {
            var dlc = m_SingletonCache.GetDlcFromCache( metaInfo );
            DetachDlc( dlc );
            m_SingletonCache.RemoveDlcFromCache( metaInfo, dlc );
          }
        }

        // non-singletons
        m_NonSingletonCache.DetachAll();
        // singletons
        m_SingletonCache.DetachAll();
        // global singletons
        if ( workingContext.ParentWorkingContext == null )
        {
          m_GlobalSingletonCache.DetachAll();
        }
        else
        {
          m_GlobalSingletonCache.Clear();
        }
      }
      catch ( Exception exception )
      {
        // When the diagnostics client is set up, the failure becomes a crash report and Unload
        // returns normally. Otherwise it is rethrown as an InvalidOperationException that wraps
        // the DLC error.
        if ( DiagnosticServices.IsClientHandlerInitialized() )
        {
          DiagnosticServices.GenerateCrashReport( new DlcManagerException( "A Dlc has thrown an exception during PreDetach or Detach.",
            exception ) );
        }
        else
        {
          var message = "A Dlc has thrown an exception during PreDetach or Detach: " + exception.Message;
          var innerException = new DlcManagerException( message, exception );
          throw new InvalidOperationException( "ADIAG not initialized: " + message, innerException );
        }
      }

      DateTime endTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Unloads one non-singleton DLC. It returns false without touching a DLC that the
    /// non-singleton cache does not know.
    /// </summary>
    bool IDlcLifetimeManager.Unload( IDlc nonSingletonDlc )
    {
      if ( nonSingletonDlc == null )
      {
        throw new ArgumentNullException( "nonSingletonDlc" );
      }

      var dlcMetaInfo = m_NonSingletonCache.FindDlcMetaInfo( nonSingletonDlc );
      if ( dlcMetaInfo == null )
      {
        return false;
      }

      string serviceId = dlcMetaInfo.ServiceId;

      // One stopwatch is reused: it times PreDetach here and is restarted below to time Detach.
      var dlcPreDetachStopWatch = new Stopwatch();
      DateTime? dlcPreDetachStartTime = null;
      DateTime? dlcPreDetachEndTime = null;
      // PreDetach runs only when the cache says it is still needed. Detach runs either way.
      if ( m_NonSingletonCache.ShouldBePredetached( nonSingletonDlc ) )
      {
        try
        {
          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            dlcPreDetachStopWatch.Start();
            dlcPreDetachStartTime = DateTime.UtcNow;
          }
          nonSingletonDlc.PreDetach();
          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            dlcPreDetachEndTime = DateTime.UtcNow;
            dlcPreDetachStopWatch.Stop();
          }
        }
        catch ( Exception exception )
        {
          throw new DlcManagerInitException( "Dlc " + nonSingletonDlc.ClassName + " has thrown an exception during PreDetach.",
            exception );
        }

        if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
        {
          if ( dlcPreDetachStopWatch.Elapsed.TotalMilliseconds > durationThreshold )
          {
            DlcInfoEventSource.Logger.DlcPredetached(
                                                      serviceId,
                                                      dlcPreDetachStopWatch.Elapsed.TotalMilliseconds.ToString(
                                                        "F1", CultureInfo.InvariantCulture ),
                                                      dlcPreDetachStartTime.HasValue ? dlcPreDetachStartTime.GetValueOrDefault().ToString( "o" ) : null,
                                                      dlcPreDetachEndTime.HasValue ? dlcPreDetachEndTime.GetValueOrDefault().ToString( "o" ) : null,
                                                      Thread.CurrentThread.ManagedThreadId );
          }
        }
      }

      DateTime? dlcDetachStartTime = null;
      DateTime? dlcDetachEndTime = null;
      if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
      {
        dlcPreDetachStopWatch.Restart();
        dlcDetachStartTime = DateTime.UtcNow;
      }
      // If Detach throws, DetachDlc raises DlcManagerInitException and the DLC stays in the cache,
      // because removal happens only after this point.
      DetachDlc( nonSingletonDlc );

      if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
      {
        dlcDetachEndTime = DateTime.UtcNow;
        dlcPreDetachStopWatch.Stop();
        if ( dlcPreDetachStopWatch.Elapsed.TotalMilliseconds > durationThreshold )
        {
          DlcInfoEventSource.Logger.DlcDetached(
                                                 serviceId,
                                                 dlcPreDetachStopWatch.Elapsed.TotalMilliseconds.ToString(
                                                   "F1", CultureInfo.InvariantCulture ),
                                                 dlcDetachStartTime.HasValue ? dlcDetachStartTime.GetValueOrDefault().ToString( "o" ) : null,
                                                 dlcDetachEndTime.HasValue ? dlcDetachEndTime.GetValueOrDefault().ToString( "o" ) : null,
                                                 Thread.CurrentThread.ManagedThreadId );
        }
      }

      m_NonSingletonCache.RemoveDlcFromCache( dlcMetaInfo, nonSingletonDlc );
      return true;
    }

    /// <summary>
    /// Returns the cached instance for the meta info's mode, or null when the mode maps to no cache
    /// or nothing is cached.
    /// </summary>
    IDlc IDlcLifetimeManager.FindDlcForCloning( IDlcMetaInfo dlcMetaInfo )
    {
      if ( dlcMetaInfo == null )
      {
        throw new ArgumentNullException( "dlcMetaInfo" );
      }

      var dlcCache = GetDlcCache( dlcMetaInfo );
      return ( dlcCache != null ) ? dlcCache.GetDlcFromCache( dlcMetaInfo ) : null;
    }

    /// <summary>
    /// For each meta info, results are appended in global, context, non-singleton order. A DLC
    /// matched by several meta infos appears once per match.
    /// </summary>
    IEnumerable<IDlc> IDlcLifetimeManager.FindCachedDlcs( IEnumerable<IDlcMetaInfo> dlcMetaInfos )
    {
      if ( dlcMetaInfos == null )
      {
        throw new ArgumentNullException( "dlcMetaInfos" );
      }

      var dlcs = new List<IDlc>();
      foreach ( var dlcMetaInfo in dlcMetaInfos )
      {
        dlcs.AddRange(
                       m_GlobalSingletonCache.GetDlcsFromCache( dlcMetaInfo )
                           .Concat( m_SingletonCache.GetDlcsFromCache( dlcMetaInfo ) )
                           .Concat( m_NonSingletonCache.GetDlcsFromCache( dlcMetaInfo ) ) );
      }

      return dlcs;
    }

    IDlcMetaInfo IDlcLifetimeManager.FindDlcMetaInfo( IDlc dlc )
    {
      if ( dlc == null )
      {
        throw new ArgumentNullException( "dlc" );
      }

      return FindDlcMetaInfo( dlc );
    }

    /// <summary>
    /// The clone starts with fresh, empty caches. It takes its activation strategy from the new
    /// context when that context provides one, and otherwise from this manager.
    /// </summary>
    IDlcLifetimeManager IDlcLifetimeManager.Clone( IWorkingContext originalWorkingContext, IWorkingContext newWorkingContext )
    {
      DateTime startTime = DateTime.UtcNow;

      IActivationStrategyProvider activationStrategyProvider =
        ( newWorkingContext as IActivationStrategyProvider ) ?? m_ActivationStrategyProvider;

      var cloneLifetimeManager = new DlcLifetimeManager(
         new DlcSingletonCache(),
         new DlcSingletonCache(),
         new DlcNonSingletonCache(),
        activationStrategyProvider );

      DateTime endTime = DateTime.UtcNow;

      return cloneLifetimeManager;
    }

    IEnumerable<DlcInfo> IDlcContainer.NonSingletons
    {
      get
      {
        return GetDlcInfos( m_NonSingletonCache );
      }
    }

    IEnumerable<DlcInfo> IDlcContainer.WorkingContextSingletons
    {
      get
      {
        return GetDlcInfos( m_SingletonCache );
      }
    }

    IEnumerable<DlcInfo> IDlcContainer.GlobalSingletons
    {
      get
      {
        return GetDlcInfos( m_GlobalSingletonCache );
      }
    }

    /// <summary>
    /// Disposes the caches in global, context, non-singleton order. No DLC is detached here.
    /// </summary>
    void IDisposable.Dispose()
    {
      m_GlobalSingletonCache.Dispose();
      m_SingletonCache.Dispose();
      m_NonSingletonCache.Dispose();
    }

    /// <summary>
    /// A cache hit is returned as-is, with no second PostAttach. A new DLC is cached before
    /// PostAttach runs, and is removed again if PostAttach throws, so a failed DLC is never left in
    /// the cache. SingletonNever DLCs miss every time but are still added to the non-singleton
    /// cache, which Unload(IDlc) depends on.
    /// </summary>
    private bool TryGetDlc( IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning, out IDlc dlc )
    {
      IDlcCache dlcCache;
      var cachedDlc = GetCachedDlc( dlcMetaInfo, out dlcCache );
      if ( cachedDlc != null )
      {
        dlc = cachedDlc;
        return true;
      }

      // False here means a freshly created instance's Attach returned false; nothing is cached in
      // that case.
      if ( TryCloneOrCreateDlc( dlcMetaInfo, workingContext, dlcForCloning, out dlc ) )
      {
        if ( dlcCache != null )
        {
          dlcCache.AddDlcToCache( dlcMetaInfo, dlc );
        }

        try
        {
          DateTime? dlcPostAttachStartTime = null;

          var dlcPostAttachStopWatch = new Stopwatch();
          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            dlcPostAttachStopWatch.Start();
            dlcPostAttachStartTime = DateTime.UtcNow;
          }
          dlc.PostAttach();

          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            var dlcPostAttachEndTime = DateTime.UtcNow;
            dlcPostAttachStopWatch.Stop();

            if ( dlcPostAttachStopWatch.Elapsed.TotalMilliseconds > durationThreshold )
            {
              DlcInfoEventSource.Logger.DlcPostAttached(
                                                         dlcMetaInfo,
                                                         workingContext,
                                                         dlcPostAttachStopWatch.Elapsed.TotalMilliseconds.ToString(
                                                           "F1", CultureInfo.InvariantCulture ),
                                                         dlcPostAttachStartTime.HasValue
                                                           ? dlcPostAttachStartTime.GetValueOrDefault().ToString( "o" )
                                                           : null,
                                                         dlcPostAttachEndTime.ToString( "o" ),
                                                         Thread.CurrentThread.ManagedThreadId );
            }
          }
          return true;
        }
        catch ( Exception exception )
        {
          if ( dlcCache != null )
          {
            dlcCache.RemoveDlcFromCache( dlcMetaInfo, dlc );
          }
          throw new DlcManagerInitException( string.Format( "PostAttach of service {0} has thrown an exception.", dlcMetaInfo ), exception );
        }
      }
      return false;
    }

    /// <summary>
    /// Cloning is tried only when a source DLC is given and the meta info asks for cloning
    /// behaviour. A cloned DLC is returned without Attach. If Clone returns null, the code falls
    /// through to creating and attaching a new instance.
    /// </summary>
    private bool TryCloneOrCreateDlc( IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, IDlc dlcForCloning,
      out IDlc clonedOrCreatedDlc )
    {
      var cloneInstantiationStopwatch = new Stopwatch();
      if ( ( dlcForCloning != null ) && dlcMetaInfo.NeedsCloningBehavior )
      {
        try
        {
          DateTime? cloneInstantiationStartTime = null;
          DateTime? cloneInstantiationEndTime = null;
          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            cloneInstantiationStopwatch.Start();
            cloneInstantiationStartTime = DateTime.UtcNow;
          }
          var clonedDlc = dlcForCloning.Clone( workingContext );
          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            cloneInstantiationEndTime = DateTime.UtcNow;
            cloneInstantiationStopwatch.Stop();
          }

          if ( clonedDlc != null )
          {
            if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
            {
              if ( cloneInstantiationStopwatch.Elapsed.TotalMilliseconds > durationThreshold )
              {
                DlcInfoEventSource.Logger.DlcClonedTo(
                                                       dlcMetaInfo,
                                                       workingContext,
                                                       cloneInstantiationStopwatch.Elapsed.TotalMilliseconds.ToString(
                                                         "F1", CultureInfo.InvariantCulture ),
                                                       cloneInstantiationStartTime.HasValue
                                                         ? cloneInstantiationStartTime.GetValueOrDefault().ToString( "o" )
                                                         : null,
                                                       cloneInstantiationEndTime.HasValue
                                                         ? cloneInstantiationEndTime.GetValueOrDefault().ToString( "o" )
                                                         : null,
                                                       Thread.CurrentThread.ManagedThreadId );
              }
            }
            clonedOrCreatedDlc = clonedDlc;
            return true;
          }
        }
        catch ( Exception exception )
        {
          throw new DlcManagerInitException( string.Format( "Cloning of service {0} failed", dlcMetaInfo ), exception );
        }
      }

      // Generic type arguments are passed only when the meta info is an IDlcMetaInfoGeneric;
      // otherwise null is passed.
      var dlcMetaInfoGeneric = dlcMetaInfo as IDlcMetaInfoGeneric;
      DateTime? dlcInstanceCreationStartTime = null;
      if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
      {
        cloneInstantiationStopwatch.Restart();
        dlcInstanceCreationStartTime = DateTime.UtcNow;
      }
      // Sits outside the try below, so load and activation errors reach the caller as thrown by
      // CreateDlcInstance and are not re-wrapped as Attach failures.
      var createdDlc = CreateDlcInstance(
                                          dlcMetaInfo.ClassName,
                                          dlcMetaInfo.FilePath,
                                          dlcMetaInfoGeneric != null ? dlcMetaInfoGeneric.TypeArguments : null );

      if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
      {
        var dlcInstanceCreationEndTime = DateTime.UtcNow;
        cloneInstantiationStopwatch.Stop();
        if ( cloneInstantiationStopwatch.Elapsed.TotalMilliseconds > durationThreshold )
        {
          DlcInfoEventSource.Logger.DlcInstanceCreated(
                                                        dlcMetaInfo,
                                                        workingContext,
                                                        cloneInstantiationStopwatch.Elapsed.TotalMilliseconds.ToString(
                                                          "F1", CultureInfo.InvariantCulture ),
                                                        dlcInstanceCreationStartTime.HasValue
                                                          ? dlcInstanceCreationStartTime.GetValueOrDefault().ToString( "o" )
                                                          : null,
                                                        dlcInstanceCreationEndTime.ToString( "o" ),
                                                        Thread.CurrentThread.ManagedThreadId );
        }
      }

      try
      {
        DateTime? dlcAttachStartTime = null;
        if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
        {
          cloneInstantiationStopwatch.Restart();
          dlcAttachStartTime = DateTime.UtcNow;
        }

        if ( createdDlc.Attach( workingContext ) )
        {
          if ( DlcInfoEventSource.Logger.IsEnabledOpenProject )
          {
            var dlcAttachEndTime = DateTime.UtcNow;
            cloneInstantiationStopwatch.Stop();
            if ( cloneInstantiationStopwatch.Elapsed.TotalMilliseconds > durationThreshold )
            {
              DlcInfoEventSource.Logger.DlcAttached(
                                                     dlcMetaInfo,
                                                     workingContext,
                                                     cloneInstantiationStopwatch.Elapsed.TotalMilliseconds.ToString(
                                                       "F1", CultureInfo.InvariantCulture ),
                                                     dlcAttachStartTime.HasValue ? dlcAttachStartTime.GetValueOrDefault().ToString( "o" ) : null,
                                                     dlcAttachEndTime.ToString( "o" ),
                                                     Thread.CurrentThread.ManagedThreadId );
            }
          }
          clonedOrCreatedDlc = createdDlc;
          return true;
        }
      }
      catch ( Exception exception )
      {
        throw new DlcManagerInitException( string.Format( "Attach of service {0} has thrown an exception.", dlcMetaInfo ), exception );
      }

      // Attach returned false: no DLC is produced and nothing has been cached.
      clonedOrCreatedDlc = null;
      return false;
    }

    /// <summary>
    /// Picks the cache from the mode. For SingletonNever it never looks the DLC up, so every load
    /// of such a service yields a new instance. The chosen cache is returned through dlcCache even
    /// on a miss, so the caller can add to it.
    /// </summary>
    private IDlc GetCachedDlc( IDlcMetaInfo dlcMetaInfo, out IDlcCache dlcCache )
    {
      if ( dlcMetaInfo == null )
      {
        throw new ArgumentNullException( "dlcMetaInfo" );
      }
      dlcCache = GetDlcCache( dlcMetaInfo );

      if ( dlcMetaInfo.Mode != DlcMode.SingletonNever )
      {
        var dlc = dlcCache.GetDlcFromCache( dlcMetaInfo );
        if ( dlc != null )
        {
          return dlc;
        }
      }

      return null;
    }

    /// <summary>
    /// Creates a new instance of a DLC based on the given information.
    /// Such an instance <b>must not</b> be attached or treated in any other way,
    /// because this job is handled by <see cref="TryGetDlc"/>.
    /// </summary>
    /// <param name="typeName">Name of the type (including namespace).</param>
    /// <param name="assemblyPath">Path of the assembly.</param>
    /// <param name="typeArguments">Array of generic type arguments if the type is generic.</param>
    /// <returns>A newly created but not further initialized DLC.</returns>
    private IDlc CreateDlcInstance( string typeName, string assemblyPath, Type[] typeArguments )
    {
      var assembly = LoadAssembly( typeName, assemblyPath );
      return CreateDlcInstance( typeName, assembly, typeArguments );
    }

    /// <summary>
    /// Any failure loading the assembly becomes DlcManagerInitException naming both the path and
    /// the type.
    /// </summary>
    private static Assembly LoadAssembly( string typeName, string assemblyPath )
    {
      try
      {
        return AssemblyFinder.Instance.LoadAssemblyByPath( assemblyPath );
      }
      catch ( Exception exception )
      {
        throw new DlcManagerInitException(
          string.Concat(
            "Cannot load assembly '", assemblyPath, "' for instantiating type '", typeName, "'." ), exception );
      }
    }

    private IDlc CreateDlcInstance( string typeName, Assembly assembly, Type[] typeArguments )
    {
      try
      {
        // The type lookup throws on a missing type and ignores case. A generic type definition is
        // closed with the supplied arguments; a null array makes MakeGenericType throw, which is
        // wrapped below.
        var type = assembly.GetType( typeName, true, true );
        if ( type.IsGenericTypeDefinition )
        {
          type = type.MakeGenericType( typeArguments );
        }

        // The provider's current strategy creates the object. Objects that are not IDlc are
        // adapted by ToIdlc.
        var dlcCandidate = m_ActivationStrategyProvider.ActivationStrategy.Activate( type );
        return ToIdlc( dlcCandidate );
      }
      catch ( DlcManagerInitException )
      {
        throw;
      }
      catch ( Exception exception )
      {
        throw new DlcManagerInitException( "Instantiating type '" + typeName + "' failed: " + exception.Message, exception );
      }
    }

    private IDlc ToIdlc( object dlcCandidate )
    {
      var dlc = dlcCandidate as IDlc;
      return dlc ?? s_DlcAdapterFactory.Create( dlcCandidate );
    }

    /// <summary>
    /// Unrecognised modes yield null, which callers check before using the cache.
    /// </summary>
    private IDlcCache GetDlcCache( IDlcMetaInfo dlcMetaInfo )
    {
      switch ( dlcMetaInfo.Mode )
      {
      case DlcMode.SingletonGlobal:
        return m_GlobalSingletonCache;
      case DlcMode.SingletonContext:
        return m_SingletonCache;
      case DlcMode.SingletonNever:
        return m_NonSingletonCache;
      default:
        return null;
      }
    }

    /// <summary>
    /// Only PreDetachResults.CanClose counts as unloadable; every other result blocks unloading.
    /// </summary>
    private static bool CanUnload( IDlc dlc )
    {
      return ( dlc.CanUnload == PreDetachResults.CanClose );
    }

    // takes a snapshot of each enumerable before yielding its items
    private static IEnumerable<T> SafeConcat<T>( params IEnumerable<T>[] enumerables )
    {
      foreach( var enumerable in enumerables )
      {
        foreach ( var item in enumerable.ToList() )
        {
          yield return item;
        }
      }
    }

    /// <summary>
    /// The error message uses the meta info's text when some cache knows the DLC, and falls back to
    /// the DLC's class name otherwise.
    /// </summary>
    private void DetachDlc( IDlc dlc )
    {
      try
      {
        dlc.Detach();
      }
      catch ( Exception exception )
      {
        var metaInfo = FindDlcMetaInfo( dlc );
        throw new DlcManagerInitException(
          "Service " + ( ( ( metaInfo != null ) ? metaInfo.ToString() : null ) ?? dlc.ClassName ) + " has thrown an exception during Detach.",
          exception );
      }
    }

    /// <summary>
    /// Searches global, then context, then non-singleton caches. The first match wins, and null
    /// means no cache holds the DLC.
    /// </summary>
    private IDlcMetaInfo FindDlcMetaInfo( IDlc dlc )
    {
      return
        m_GlobalSingletonCache.FindDlcMetaInfo( dlc ) ??
        m_SingletonCache.FindDlcMetaInfo( dlc ) ??
        m_NonSingletonCache.FindDlcMetaInfo( dlc );
    }

    /// <summary>
    /// The iterator is lazy, so the snapshot of the cache is taken on first enumeration rather than
    /// when the property is read.
    /// </summary>
    private static IEnumerable<DlcInfo> GetDlcInfos( IDlcCache dlcCache )
    {
      foreach ( var dlc in dlcCache.Dlcs.ToList() )
      {
        yield return new DlcInfo( dlcCache.FindDlcMetaInfo( dlc ), dlc );
      }
    }
  }
}
