using System;
using System.Net;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider;
using Siemens.Welrator.HwConfiguration.Hmi.Model;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Provides methods for paste operations.
    /// </summary>
    public abstract partial class ProjectMerger : IProjectMerger
    {
        #region Inner Types

        /// <summary>
        /// Entry for a <see cref="IFormatterCache"/>, contains a reference counter.
        /// </summary>
        internal class FormatterCacheEntry
        {
            /// <summary>
            /// Shared by every caller that opened this cache for the same data object and target
            /// context.
            /// </summary>
            internal IFormatterCache FormatterCache;
            /// <summary>
            /// Incremented by CreateFormatterCache and decremented by ReleaseFormatterCache; at
            /// zero or below the cache is closed and removed.
            /// </summary>
            internal int ReferenceCounter;
        }

        #endregion Inner Types

        #region Private Fields         
        
        /// <summary>
        /// <see cref="IDataObject"/> cache for data objects containing single cells.
        /// </summary>
        private Dictionary<IDataObject, bool> m_singleCellDataObjectCache;

        /// <summary>
        /// <see cref="IDataObject"/> cache for data objects containing custom data.
        /// </summary>
        private Dictionary<IDataObject, IDictionary> m_customDataCache;
            
            
            /// <summary>
        /// Contains the <see cref="IFormatterCache"/> instances cached for their current 
        /// <see cref="IDataObject"/>
        /// </summary>        
        /// <remarks>
        /// <para>
        /// This is rather an optimization than a feature.
        /// After the introduction of custom formatters, the whole merging infrastructure has to support
        /// a single data object that might feed its data into multiple parts of the application. These 
        /// parts may work simultaneously as is the case with the DockWindow content and its preview.
        /// Following the idea that a data object doesn't serve more than one target context, its
        /// <see cref="IFormatterCache"/> are wrapped within <see cref="FormatterCacheEntry"/> objects 
        /// to provide access by the data object as means to control the life cycle of its compatible
        /// custom formatters.
        /// </para>
        /// <para>
        /// In detail:
        /// For an paste/merge context which is indicated by its data object and a target context there is 
        /// exactly one cache for formatters.
        /// </para>
        /// <para>
        /// This cache is stored in a hashtable 
        /// with the data object as key. Another hashtable contained in this is used to 
        /// hash up the formatter caches for different target contextes because multi instancing makes a 
        /// target context comparison by reference impossible. 
        ///        
        /// All <see cref="IFormatterCache"/> instances within the latter should have the same target context 
        /// and contain all the formatters that can be acquired from the data object.
        /// </para>
        /// </remarks>
        private static Dictionary<IDataObject, IDictionary<IContext, FormatterCacheEntry>> s_FormatterCaches = 
              new Dictionary<IDataObject,IDictionary<IContext,FormatterCacheEntry>>();
               
        /// <summary>
        /// Scanned in order by SelectPlugin; the first selector that returns a plugin wins.
        /// </summary>
        private IList                   m_pluginSelectors;
        private IContext                m_targetContext;
        private IDataObject             m_dataObject;
        private IMergerPlugin           m_currentPlugin;
        /// <summary>
        /// Lazily filled by EnsureRootObjectInfosCached; null means not read yet or empty, never an
        /// empty list.
        /// </summary>
        private IList                   m_rootObjectInfos;
        /// <summary>
        /// Index into a root object info list of the entry used for reference pastes; it is not
        /// range checked here, so callers must keep it below the list count.
        /// </summary>
        private int                     m_rootObjectIndex;
        private IClipboardService       m_clipboardService;

        // Yes, if the user intends to paste the current selection of rootObjects of
        // this XML document: Build and store a list of local core object handles.
        private bool                    m_addCoreObjectsToRootObjectInfos;

        /// <summary>
        /// Handed to the plugin on a paste by reference.
        /// </summary>
        private bool                    m_pasteInDefaultRow;
        private bool                    m_inUpdateUI;
        /// <summary>
        /// Set from the target handle on every device-specific query and passed into new
        /// RootObjectInfo instances.
        /// </summary>
        private IHmiObject              m_targetDevice;

        #endregion Private Fields

        /// <summary>
        /// Accepts either a RootObjectInfo or a bare HmiObjectHandle, because root object lists
        /// hold both; anything else, including null, yields HmiObjectHandle.Empty.
        /// </summary>
        internal static HmiObjectHandle GetHandle(object o)
        {
            HmiObjectHandle handle = HmiObjectHandle.Empty;
            if(o is RootObjectInfo)
            {
                handle = ((RootObjectInfo)o).Handle;
            }
            else if(o is HmiObjectHandle)
            {
                handle = (HmiObjectHandle)o;
            }
            return handle;
        }

        /// <summary>
        /// Determines whether the data object contains a single-cell representation (contains 'ObjectIds').
        /// </summary>
        /// <param name="dataObject">The data object to check.</param>
        /// <returns>True if the given data object contains a single-cell representation (contains 'ObjectIds').</returns>
        internal bool GetIsSingleCellDataObject(IDataObject dataObject)
        {
            // A null data object also drops the cache so no stale entry survives into the next
            // paste.
            if (dataObject == null)
            {
                m_singleCellDataObjectCache = null;
                return false;
            }

            var formatterService = GetFormatterService(m_targetContext);
            // With a shared formatter the result is not cached: the cache is dropped and the
            // format is queried on each call.
            if (formatterService?.SharedFormatter != null)
            {//if the SharedFormatter is available, it is guaranteed that the Formatter is NOT a mergable data
                m_singleCellDataObjectCache = null;
                return dataObject.GetDataPresent("ObjectIds");
            }

            // Init cache.
            if (m_singleCellDataObjectCache == null)
            {
                // The cache is created on first use only.
                m_singleCellDataObjectCache = new Dictionary<IDataObject, bool>();
            }

            // Query cache.
            bool isSingleCellDataObject;
            // The cache holds at most one data object. A miss clears it first, so asking about a
            // new data object discards the previous result.
            if (!m_singleCellDataObjectCache.TryGetValue(dataObject, out isSingleCellDataObject))
            {
                // Prepare cache for next data object.
                m_singleCellDataObjectCache.Clear();

                // Evaluate and store.
                isSingleCellDataObject = dataObject.GetDataPresent("ObjectIds");
                // False results are stored as well, so a data object without 'ObjectIds' is not
                // queried again.
                m_singleCellDataObjectCache.Add(dataObject, isSingleCellDataObject);
            }

            return isSingleCellDataObject;
        }
        
        
        /// <summary>
        /// Returns the per-object custom data dictionary stored under "utah_root_objectdata", or
        /// null when the data object is null or the entry is missing or not a dictionary. It is
        /// cached for one data object at a time, like GetIsSingleCellDataObject.
        /// </summary>
        internal IDictionary GetCustomDataFromDataObject(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                m_customDataCache = null;
                return null;
            }

            var formatterService = GetFormatterService(m_targetContext);
            // With a shared formatter the lookup is not cached.
            if (formatterService?.SharedFormatter != null)
            {//if the SharedFormatter is available, it is guaranteed that the Formatter is NOT a mergable data
                m_customDataCache = null;
                return dataObject.GetData("utah_root_objectdata", false) as IDictionary;
            }

            // Init cache.
            if (m_customDataCache == null)
            {
                m_customDataCache = new Dictionary<IDataObject, IDictionary>();
            }

            // Query cache.
            IDictionary customData;
            // A null result is cached too, so a data object without custom data is read only once.
            if (!m_customDataCache.TryGetValue(dataObject, out customData))
            {
                // Prepare cache for next data object.
                m_customDataCache.Clear();

                // Evaluate and store.
                customData = dataObject.GetData("utah_root_objectdata", false) as IDictionary;
                // Only the latest data object is kept, because the dictionary is cleared on every
                // miss.
                m_customDataCache.Add(dataObject, customData);
            }

            return customData;
        }

        /// <summary>
        /// Gets the <see cref="IFormatterCache"/> matching the data object and target context
        /// as indicated to create.
        /// </summary>
        /// <param name="dataObject"><see cref="IDataObject"/> providing formatters.</param>
        /// <param name="targetContext"><see cref="IContext"/> to indicate the target.</param>
        /// <returns>
        /// The <see cref="IFormatterCache"/> matching the data object and target context
        /// as indicated, or <see langword="null"/> if one of the parameters is <see langword="null"/>
        /// or no formatters could be acquired. A reference counter is provided, to 
        /// release it, use <see cref="ReleaseFormatterCache">ReleaseFormatterCache</see>.
        /// </returns>
        /// <remarks>
        /// During a <see cref="DragDropEffects.Move">move</see> operation, it is assumed that 
        /// <see cref="IDataObject"/> instances don't survive more than one target context.
        /// </remarks>
        public static IFormatterCache CreateFormatterCache( IDataObject dataObject,
                                                            IContext targetContext)
        {
            // validate
            if (dataObject == null  ||
                targetContext == null)
            {
                // Nothing is counted here, so callers must release only when they received a
                // non-null cache.
                return null;
            }

            // Holds the entry for this data object and target context; on a hit its counter is
            // raised instead of creating a new cache.
            FormatterCacheEntry cacheEntry;

            // locate formatter cache holder for this data object
            // and create a new one if not found
            IDictionary<IContext, FormatterCacheEntry> compatibilityCaches;
            // The static dictionary is keyed by data object, then by target context. It is not
            // synchronized, so it is used from one thread only.
            if (!s_FormatterCaches.TryGetValue( dataObject, out compatibilityCaches))
            {
                compatibilityCaches = new Dictionary<IContext, FormatterCacheEntry>();
                // An empty holder is removed again below when no formatter cache can be created.
                s_FormatterCaches.Add( dataObject, compatibilityCaches);
            }

            // locate formatter entry for compatibility
            if (!compatibilityCaches.TryGetValue(targetContext, out cacheEntry))
            {
                // create cache:

                // - formatter service internal cache
                IFormatterCache internalCache = null;

                // - clipboard service
                IClipboardService clipboardService =  CopyPasteUtility.LoadClipboardService(targetContext);
                // Without a clipboard service no cache can be built, and the method returns null
                // below.
                if (clipboardService != null)
                {
                    internalCache = clipboardService.CreateFormatterCache(dataObject);
                }

                // create formatter entry holder
                if (internalCache == null)
                {
                    if (compatibilityCaches.Count == 0)
                    {
                        s_FormatterCaches.Remove(dataObject);
                    }
                    // return null if no formatters could be accquired
                    return null;
                }

                // The entry is added only after a non-null cache exists, so every stored entry has
                // a cache to close.
                cacheEntry = new FormatterCacheEntry();
                compatibilityCaches.Add(targetContext, cacheEntry);
                cacheEntry.FormatterCache = internalCache;
            }
            // Each successful call must be matched by exactly one ReleaseFormatterCache with the
            // same data object and context. Example: two callers give count 2; the first release
            // leaves 1 and keeps the cache open.
            cacheEntry.ReferenceCounter++;

            return cacheEntry.FormatterCache;
        }

        /// <summary>
        /// Releases the <see cref="IFormatterCache"/> matching the data object and target context.
        /// </summary>
        /// <param name="dataObject"><see cref="IDataObject"/> providing formatters.</param>
        /// <param name="targetContext"><see cref="IContext"/> to indicate the target.</param>
        public static void ReleaseFormatterCache( IDataObject dataObject,
                                                    IContext targetContext)
        {
            // validate
            if (dataObject == null  ||
                targetContext == null)
            {
                // Tolerates null so finally blocks can call it unconditionally.
                return;
            }

            FormatterCacheEntry cacheEntry;

            IDictionary<IContext, FormatterCacheEntry> compatibilityCaches;
            if ( s_FormatterCaches.TryGetValue( dataObject, out compatibilityCaches) && 
                 compatibilityCaches.TryGetValue(targetContext, out cacheEntry))
            {
                // Pre-decrement: the cache is closed only when the last holder releases it. An
                // extra release on an entry that is already gone does nothing, because the lookup
                // fails.
                if(--cacheEntry.ReferenceCounter <= 0)
                {
                    // close internal cache
                    if(cacheEntry.FormatterCache != null)
                        cacheEntry.FormatterCache.Close();

                    // release cache and finish
                    compatibilityCaches.Remove(targetContext);

                    // Removes the data object key once no target context uses it, so the static
                    // dictionary does not keep old data objects alive.
                    if (compatibilityCaches.Count == 0)
                    {
                        s_FormatterCaches.Remove(dataObject);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the merger.
        /// </summary>
        /// <param name="pluginSelectors">List of <see cref="IMergerPluginSelector"/>.</param>
        /// <param name="targetContext">Context of the project being pasted into.</param>
        protected ProjectMerger(
            IList pluginSelectors,
            IContext targetContext)
        {
            // Both values are kept as given; a null selector list simply means no plugin is ever
            // selected.
            m_pluginSelectors = pluginSelectors;
            m_targetContext = targetContext;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Clear()
        {
            // Also forgets the cached root object infos and the device, so the next query re-reads
            // from the new data object.
            m_dataObject = null;

            if (m_currentPlugin != null)
            {
                // The plugin is reset before it is dropped, so it can release what it holds for
                // the old data object.
                m_currentPlugin.Reset();
                m_currentPlugin = null;
            }

            m_rootObjectInfos = null;

            m_targetDevice = null;
        }

        /// <summary>
        /// Gets a value indicating if a readable formatter has been found.
        /// </summary>
        public bool HasHmiObjects
        {
            get
            {
                // Single-cell objects and attached plugins count as pasteable without opening a
                // formatter cache.
                if (this.IsSingleCellDataObject(m_dataObject))
                {
                    return true;
                }
                else if (m_currentPlugin != null)
                {
                    return true;
                }
                else
                {
                    // Otherwise pasteable only when an IIndependentFormatter can be read from a
                    // temporary cache.
                    bool hasHmiObjects = false;
                    // open a local cache manually because it closes manually
                    IFormatterCache formatterCache = null;
                    // The cache is released in finally only when it was created, so the reference
                    // count stays balanced if GetReadOnlyFormatter throws.
                    try
                    {
                        formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                        if (formatterCache != null)
                        {
                            hasHmiObjects = formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) != null;
                        }
                    }
                    finally
                    {
                        if (formatterCache != null)
                        {
                            ReleaseFormatterCache(m_dataObject, m_targetContext);
                        }
                    }
                    return hasHmiObjects;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether we are in the process of changing the UI.
        /// </summary>
        /// <value>
        ///   <c>true</c> if we are in the process of changing the UI; otherwise, <c>false</c>.
        /// </value>
        public bool InUpdateUI
        {
            get { return m_inUpdateUI; }
            set { m_inUpdateUI = value; }
        }

       /// <summary>
		/// Gets or sets the data object whose content is to be pasted.
		/// </summary>
		public virtual IDataObject DataObject
		{
			get { return m_dataObject; }
			set
            {
                // Assigning the same instance again is a no-op and keeps the plugin and caches.
                // Any other value, including null, clears state first.
                if (! object.ReferenceEquals(m_dataObject, value))
                {
                    Clear();
                    bool canAttachDataObject = true;

                    // Do not select a plugin when the data object contains a single cell.
                    if (!IsSingleCellDataObject(value))
                    {
                        m_currentPlugin = SelectPlugin(value, m_targetContext, null);

                        // With no plugin, the data object is kept only if a formatter cache can be
                        // built for it.
                        if (m_currentPlugin == null)
                        {
                            // Check if either the old or our custom clipboard is present
                            IFormatterCache formatterCache = null;
                            // The cache is opened only as a probe and released at once.
                            try
                            {
                                formatterCache = CreateFormatterCache(value, m_targetContext);
                                canAttachDataObject = formatterCache != null;
                            }
                            finally
                            {
                                if (formatterCache != null)
                                {
                                    // Redundant with the assignment in try, but it keeps the
                                    // result true even if an exception follows the creation.
                                    canAttachDataObject = true;
                                    ReleaseFormatterCache(value, m_targetContext);
                                }
                            }
                        }
                    }
                    // A rejected data object leaves m_dataObject null, because Clear already ran.
                    if (canAttachDataObject)
                    {
                        m_dataObject = value;
                    }
                }
            }
		}

        /// <summary>
        /// Tries to get the current data object from clipboard and stores it as the current data object.
        /// </summary>
        /// <returns>
        /// True if a <see cref="DataObject"/> is available after this method. False otherwise.
        /// </returns>
        public bool AttachToClipboard()
        {
			// Without a clipboard service the current data object is kept unchanged.
			if(EnsureClipboardServiceLoaded())
            {
                DataObject = m_clipboardService.GetClipboardData();
            }

            // The setter may reject the clipboard content, so the stored field is checked rather
            // than the clipboard result.
            return m_dataObject != null;
        }

        /// <summary>
        /// Returns true, when the source project differs from the current project
        /// otherwise false.
        /// </summary>
        public bool IsDifferentTargetProject()
        {
            // With no plugin and no clipboard service, the data object is treated as coming from
            // another project.
            bool isDifferent = true;
            if(m_currentPlugin != null)
            {
                isDifferent = m_currentPlugin.IsDifferentTargetProject();
            }
            else
            {
                EnsureClipboardServiceLoaded();
                if(m_clipboardService != null)
                {
					isDifferent = m_clipboardService.IsRemoteDataObject(m_dataObject);
                }
            }
            return isDifferent;
        }

        /// <summary>
        /// Determines whether the given data object stems from a different target project.
        /// </summary>
        /// <param name="dataObject">The data object to check.</param>
        /// <param name="targetContext">Context of the project being pasted into.</param>
        /// <returns>
        ///   <c>true</c> if the given data object stems from a different target project; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">targetContext is null.</exception>
        public static bool IsDifferentTargetProject(IDataObject dataObject,  IContext targetContext)
        {
            // A null data object is tolerated: IsSingleCellDataObjectStatic returns false for it.
            if (targetContext == null)
            {
                throw new ArgumentNullException("targetContext", "Parameter IContext targetContext is null");
            }

            IClipboardService clipboardService = CopyPasteUtility.LoadClipboardService(targetContext);
            if ((clipboardService != null) && clipboardService.IsRemoteDataObject(dataObject))
            {
                return true;
            }

            // Single-cell data is checked again through the formatter service's shared data
            // object. This recurses only if that object is also single-cell.
            if (IsSingleCellDataObjectStatic(dataObject))
            {
                return IsDifferentTargetProject(GetFormatterService(targetContext).SharedDataObject, targetContext);
            }
            else
            {
                // open a local cache manually because it closes manually
                IFormatterCache formatterCache = CreateFormatterCache(dataObject, targetContext);
                // If no formatter cache can be built, the origin is unknown and the paste is
                // treated as same-project.
                if (formatterCache == null)
                {
                    return false;
                }

                // The cache was created above, so the finally below releases it unconditionally.
                bool bIsDifferent = false;
                try
                {
                    // ReSharper disable once PossibleNullReferenceException
                    IIndependentFormatter formatter = formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
                    if (formatter != null)
                    {
                        // detect cross project reference
                        bIsDifferent = SourceAndTargetInSameProject(formatter, targetContext);

                        // detect new target project
                        if (bIsDifferent && SourceScopeIsProject(formatter))
                        {
                           bIsDifferent = !GetSourcePathFromUrl(formatter).Contains(targetContext.CurrentProjectPath);
                        }
                    }
                }
                finally
                {
                    ReleaseFormatterCache(dataObject, targetContext);
                }

                return bIsDifferent;
            }
        }

        /// <summary>
        /// True when the formatter's project id differs from the target's core context id.
        /// </summary>
        private static bool SourceAndTargetInSameProject(IIndependentFormatter formatter, IContext targetContext)
        {
            return formatter.ProjectId != targetContext.PeCoreContext.Id.ToString();
        }

        private static bool SourceScopeIsProject(IIndependentFormatter formatter)
        {
            // Reads the second scope path element; a path with fewer than two elements throws.
            return formatter.SourceScopePath[1].ScopeTypeName == "Project";
        }

        private static string GetSourcePathFromUrl(IIndependentFormatter formatter)
        {
            // The first scope element's id is URL-encoded and is decoded before the substring test
            // against the project path.
            return WebUtility.UrlDecode(formatter.SourceScopePath[0].ScopeId);
        }

        /// <summary>
        /// Determines whether source and target belong to a different target project.
        /// </summary>
        /// <param name="sourceHandle">The source handle.</param>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if source and target belong to a different target project; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDifferentTargetProject(HmiObjectHandle sourceHandle, IHmiObject target)
        {
            // Single-cell pastes are answered by the shared merger; this assumes it exists.
            if(IsSingleCellDataObject(m_dataObject))
                return SharedMerger.IsDifferentTargetProject(sourceHandle, target);

            bool isDifferent = IsDifferentTargetProject(); // Check whole source document.
            
            // A per-object check follows only when the whole document is from the same project.
            if(!isDifferent && 
                sourceHandle  != null &&
                target        != null)
            {
                if(sourceHandle.CoreObject != null)
                {
                    // A handle with a target compares core contexts directly; otherwise the
                    // library and persistence rules below apply.
                    if(sourceHandle.Target != null)
                    {
                        isDifferent = sourceHandle.CoreObject.Context != target.Context.PeCoreContext;
                    }
                    else
                    {
                        isDifferent = SourceHasToBePastedToTarget(sourceHandle, target);
                    }
                }
            }

            return isDifferent;
        }

        /// <summary>
        /// Decides whether the source object must be copied into the target before use, meaning it
        /// is treated as coming from another project.
        /// </summary>
        private bool SourceHasToBePastedToTarget(HmiObjectHandle sourceHandle, IHmiObject target)
        {
            bool isDifferent = false;
            ICoreObject envRootObject = sourceHandle.EnvironmentRootObject;
            // A handle without an environment root object is rejected by throwing, not by
            // returning false.
            if (envRootObject == null)
            {
                throw new InvalidOperationException("Cannot get EnvironmentRootObject from the sourceHandle");
            }
            //direct disabled copy from the LibraryObject to TARGET is possible
            if (envRootObject.GetObjectType().IsTypeOf(CoreLibraryMasterCopy.FullName))
            {
                isDifferent = true;
            }
            else if (ContextBase.IsLibraryType(sourceHandle.CoreObject) && target != null)
            {
                // Library types compare persistence, not context, so the same storage counts as
                // the same project.
                isDifferent = sourceHandle.CoreObject.Context.Persistence != target.Context.PeCoreContext.Persistence;
            }
            else if (target != null)
            {
                isDifferent = sourceHandle.CoreObject.Context != target.Context.PeCoreContext;
            }
            return isDifferent;
        }

        /// <summary>
        /// Determines whether source and target are different.
        /// </summary>
        /// <param name="sourceHandle">Handle of source.</param>
        /// <param name="targetDevice">Target device, may be null.</param>
        /// <returns>True if source resides on a different hardware, false otherwise.</returns>
        public bool IsDifferentDevice(HmiObjectHandle sourceHandle, IHmiObject targetDevice)
        {
            // Null throws ArgumentNullException and an empty handle throws ArgumentException, so
            // callers must validate both.
            if (sourceHandle == null)
            {
                throw new ArgumentNullException("sourceHandle");
            }
            else if (sourceHandle.IsEmpty)
            {
                throw new ArgumentException("No source object specified.");
            }

            if(IsSingleCellDataObject(m_dataObject))
                return SharedMerger.IsDifferentDevice(sourceHandle, targetDevice);
            else if (m_currentPlugin != null)
            {
                return m_currentPlugin.IsDifferentDevice(sourceHandle, targetDevice);
            }

            IHmiObject source = sourceHandle.GetHmiBaseObject();
            // A source that cannot be resolved counts as a different device.
            if (source == null)
            {
                return true;
            }

            // A null targetDevice matches only sources that have no device.
            return source.Device != targetDevice;
        }

        /// <summary>
        /// Returns false only when both sides resolve and exactly one of them is
        /// WebCombinedSystemAccess; every case that cannot be resolved passes.
        /// </summary>
        public bool IsMatchingDeviceGroup(object target, IEnumerable rootObjects)
        {
            IHmiObject sourceHmiObject = null;
            // For a non-IList enumerable the null-conditional yields null, the comparison is
            // false, and the check goes on.
            if (rootObjects == null || (rootObjects as IList)?.Count <= 0)
            {
                return true;
            }
            HmiObjectHandle handle = target as HmiObjectHandle;
            sourceHmiObject = GetSourceHmiBaseObject(rootObjects, handle);

            if (sourceHmiObject == null || sourceHmiObject.Device == null)
            {
                return true;
            }
            // A non-empty handle is resolved to its object; otherwise the target itself is used
            // when it is an IHmiObject.
            IHmiObject targetDevice = (!HmiObjectHandle.IsNullOrEmpty(handle)) ? handle?.GetHmiObject() : (target as IHmiObject);
            if (targetDevice == null)
            {
                return true;
            }
            bool isSourceWCS = sourceHmiObject?.GetRuntime() == HmiApplicationRtId.WebCombinedSystemAccess;
            bool isTargetWCS = targetDevice.BaseHmiObject.GetRuntime() == HmiApplicationRtId.WebCombinedSystemAccess;
            return isSourceWCS == isTargetWCS;
        }

        /// <summary>
        /// Get a value indicating, whether this is a move operation from library type.
        /// </summary>
        public bool IsMoveFromLibrary
        {
            get
            {
                if (IsSingleCellDataObject(m_dataObject))
                {
                    return SharedMerger.IsMoveFromLibrary;
                }

                bool isMoveFromLibrary = false;

                // Only a Move operation can be a move from a library; copies always return false.
                if (m_dataObject != null && EnsureClipboardServiceLoaded())
                {
                    switch(m_clipboardService.GetSourceOperation(m_dataObject))
                    { 
                        case Operation.Move:

                            // A Move counts as from a library unless a formatter with a scope path
                            // shows otherwise.
                            isMoveFromLibrary = true;

                            IFormatterCache formatterCache = null;
                            try
                            {
                                // open a local cache manually because it closes manually
                                formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                                if (formatterCache != null)
                                {
                                    IIndependentFormatter formatter = formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
                                    if (formatter != null)
                                    {
                                        ObjectScopePath sourceScopePath = formatter.SourceScopePath;
                                        if (sourceScopePath != null)
                                        {
                                            // The source scope path must end in a LibraryElement
                                            // or Library scope.
                                            isMoveFromLibrary = sourceScopePath.EndsWithScopeType("LibraryElement") ||
                                                                               sourceScopePath.EndsWithScopeType("Library");
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Released only if created, which keeps the shared reference count
                                // balanced.
                                if (formatterCache != null)
                                {
                                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                                }
                            }

                            break;
                    }
                }
                return isMoveFromLibrary;
            }
        }

        /// <summary>
        /// Gets the root object infos which support paste in the specific device.
        /// </summary>
        /// <param name="targetHandle">The root object or edit object handle, which is used to get the matching device</param>
        /// <param name="hmiType">Filter for HMI types, may be <c>null</c> to select all objects.</param>
        /// <returns>
        /// List with <see cref="RootObjectInfo"/> objects for accepted rootobjects.
        /// </returns>
        public IList GetRootObjectInfosDeviceSpecific(HmiObjectHandle targetHandle = null, Type hmiType = null)
        {
            HmiObjectHandle targetDeviceHandle = targetHandle;
            // A null type becomes an empty filter list, which FilterRootObjectInfos treats as no
            // filter.
            List<Type> rootObjectTypes = hmiType != null ? new List<Type>() { hmiType } : new List<Type>();

            return GetRootObjectInfosDeviceSpecific(targetDeviceHandle, rootObjectTypes);
        }

        /// <summary>
        /// Gets the root object infos which support paste in the specific device.
        /// </summary>
        /// <param name="targetHandle">The root object or edit object handle, which is used to get the matching device</param>
        /// <param name="hmiTypes">Filter for HMI types, may be <c>null</c> to select all objects.</param>
        /// <returns>
        /// List with <see cref="RootObjectInfo"/> objects for accepted rootobjects.
        /// </returns>
        public IList GetRootObjectInfosDeviceSpecific(HmiObjectHandle targetHandle, List<Type> hmiTypes)
        {
            // Stored for use when root object infos are built, so it must be set before
            // EnsureRootObjectInfosCached runs.
            m_targetDevice = HmiObjectConstants.GetHmiDeviceFromHandle(targetHandle);
            if (IsSingleCellDataObject(m_dataObject))
            {
                // 'ObjectIds' holds the positions to keep from the shared merger's list. Example:
                // ids {0,2} over five infos return items 0 and 2.
                List<int> indexes = m_dataObject.GetData("ObjectIds") as List<int>;
                IList returnRootObject = new List<RootObjectInfo>();
                IList rootObjects = SharedMerger.GetRootObjectInfosDeviceSpecific(targetHandle,hmiTypes);

                for (int index = 0; index < rootObjects.Count; index++)
                {
                    // A missing or mistyped id list yields an empty result, not all objects.
                    if (indexes != null && indexes.Contains(index))
                        returnRootObject.Add(rootObjects[index]);
                }
                return returnRootObject;
            }
            
            IList result;
            if (m_currentPlugin != null)
            {
                // The type filter is not passed to the plugin.
                result = m_currentPlugin.GetRootObjectInfosDeviceSpecific(targetHandle, null);
            }
            else
            {
                result = InternalGetRootObjectInfos(hmiTypes);

                // Compatibility: Make the caller happy in case of 'not found'
                if (result == null)
                {
                    // Callers always receive a list, never null.
                    result = new RootObjectInfo[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a specific rootobjectinfo matching the source handle.
        /// </summary>
        /// <param name="sourceHandle">Handle of rootobject to get the info for.</param>
        /// <returns>RootObjectInfo matching the given source handle.</returns>
        public RootObjectInfo GetRootObjectInfo(HmiObjectHandle sourceHandle)
        {
            RootObjectInfo result = null;
            if (sourceHandle == null)
            {
                throw new ArgumentNullException("sourceHandle");
            }
                
                // Only infos of the handle's own type are searched.
                IList rootObjects = GetRootObjectInfosDeviceSpecific(null, sourceHandle.HmiType);
            if (rootObjects != null)
            {
                for (int i=0; i< rootObjects.Count; i++)
                {
                    RootObjectInfo info = rootObjects[i] as RootObjectInfo;
                    // Handles are compared with ==; the last match wins if several are equal.
                    if (info != null && info.Handle == sourceHandle)
                    {
                        result = info;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the target object or handle supports.
        /// property being paste.
        /// </summary>
        /// <param name="targetObjectOrHandle">
        /// <para>HmiObjectHandle representing the object being target.</para>
        /// <para>If hmi object is null, it returns false.</para>
        /// </param>
        /// <param name="propertyName">Name of the property which the data are to be pasted (by reference), otherwise <c>null</c>.</param>
        /// <param name="rootObjectInfos">List with RootObjectInfo objects.</param>
        /// <returns>
        /// The value indicates how the root objects can be inserted in respect to the
        /// target objects or handle.
        /// </returns>
        public CanPasteResults CanPasteObjects(object targetObjectOrHandle, string propertyName, IList rootObjectInfos)
        {
            IFormatterCache formatterCache = null;

            // Keep this definition for assignment in case of ReadableFormatter interacting plugins.
            IEnumerable rootObjects = rootObjectInfos;

            CanPasteResults returnValue;
            // A true result returns Impossible early: for a move from a library, an empty list or
            // a device group mismatch. The validation may open a formatter cache, which is passed
            // back by ref and released on every return path.
            if(ValidateRootObjectInfoForCanPaste(targetObjectOrHandle, rootObjectInfos, rootObjects, ref formatterCache, out returnValue))
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
                return returnValue;
            }

            // This check comes after the validation, which may already have opened a cache; that
            // cache is released before the early return here.
            if (IsSingleCellDataObject(m_dataObject))
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
                return SharedMerger.CanPasteObjects(targetObjectOrHandle, propertyName, rootObjectInfos);
            }

            HmiObjectHandle targetHandle = targetObjectOrHandle as HmiObjectHandle;
            CanPasteResults canPaste = CanPasteResults.Impossible;
            try
            {

                // A non-empty handle is resolved to its object; otherwise the argument is used as
                // the target itself.
                object targetObject = (!HmiObjectHandle.IsNullOrEmpty(targetHandle)) ? targetHandle.GetHmiObject() : targetObjectOrHandle;

                if (targetHandle != null && m_currentPlugin != null)
                {
                    if (targetObject == null || !m_currentPlugin.CanPaste(targetHandle, propertyName))
                    {
                        return canPaste;
                    }
                    // "Icon" is handled like no property, so it gives a child paste instead of a
                    // reference paste.
                    if (!string.IsNullOrEmpty(propertyName) && propertyName != "Icon")
                    {
                        // Only a paste by reference can be supported on a specific (non-null) property.
                        if (m_currentPlugin.CanPasteAsReference(targetHandle, propertyName))
                        {
                            canPaste = CanPasteResults.AsReference;
                            return canPaste;
                        }
                        // When the plugin declines a reference paste, the merger's own property
                        // check decides.
                        canPaste = CanPasteAsReference(targetObject, propertyName, rootObjectInfos);
                        return canPaste;
                    }
                    else
                    {
                        // Only a paste as child is supported on the object level.
                        if (!m_currentPlugin.CanPasteAsChild(targetHandle))
                        {
                            return canPaste;
                        }

                        canPaste = CanPasteResults.AsChild;
                        return canPaste;
                    }
                }
                else
                {
                    // Only paste to a block is to be supported at this time (of writing this).
                    if (formatterCache == null)
                    {
                        // open a local cache manually because it closes manually
                        formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                    }

                    // Also fills m_rootObjectInfos, which the reference and child checks index
                    // into.
                    if (EnsureRootObjectInfosCached(formatterCache) && m_targetContext != null && targetObject != null)
                    {
                        // "Icon" is handled as no property here as well.
                        if (!string.IsNullOrEmpty(propertyName) && propertyName != "Icon")
                        {
                            canPaste = CanPasteAsReference(targetObject, propertyName, rootObjectInfos);
                            return canPaste;
                        }

                        IHmiObject iHmiObject = targetObject as IHmiObject;
                        if (iHmiObject != null)
                        {
                            // Targets that are not IHmiObject stay Impossible.
                            canPaste = CanPasteAsChild(iHmiObject, rootObjectInfos);
                        }
                    }
                }
            }
            finally
            {
                // The cache may come from the validation or from the lazy creation above; one
                // release covers either.
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
            }

            return canPaste;
        }

        /// <summary>
        /// Determines whether the target object or handle supports.
        /// property being paste.
        /// </summary>
        /// <param name="hmiType"><see cref="Type"/> representing the target HMI object/handle.</param>
        /// <param name="targetObjectOrHandle">
        /// <para>HmiObjectHandle representing the object being target.</para>
        /// <para>If hmi object is null, it returns false.</para>
        /// </param>
        /// <param name="pd"><see cref="PropertyDescriptor"/> representing the property being pasted.</param>
        /// <param name="rootObjectInfos">List with RootObjectInfo objects.</param>
        /// <returns>
        /// The value indicates how the root objects can be inserted in respect to the
        /// target objects or handle.
        /// </returns>
        public CanPasteResults CanPasteObjects(Type hmiType, object targetObjectOrHandle, PropertyDescriptor pd, IList rootObjectInfos)
        {
            IFormatterCache formatterCache = null;

            // Keep this definition for assignment in case of ReadableFormatter interacting plugins.
            IEnumerable rootObjects = rootObjectInfos;

            CanPasteResults returnValue;
            // Same flow as the overload taking a property name, but based on a PropertyDescriptor
            // and the target type, so the check also works when no target instance exists.
            if(ValidateRootObjectInfoForCanPaste(targetObjectOrHandle, rootObjectInfos, rootObjects, ref formatterCache, out returnValue))
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
                return returnValue;
            }

            if (IsSingleCellDataObject(m_dataObject))
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
                return SharedMerger.CanPasteObjects(hmiType, targetObjectOrHandle, pd, rootObjectInfos);
            }

            HmiObjectHandle targetHandle = targetObjectOrHandle as HmiObjectHandle;
            CanPasteResults canPaste = CanPasteResults.Impossible;
            try
            {
                object targetObject = (!HmiObjectHandle.IsNullOrEmpty(targetHandle)) ? targetHandle.GetHmiObject() : targetObjectOrHandle;

                if (targetHandle != null && m_currentPlugin != null)
                {
                    // A null descriptor is passed to the plugin as an empty name.
                    if (targetObject == null || !m_currentPlugin.CanPaste(targetHandle, pd != null ? pd.Name : ""))
                    {
                        return canPaste;
                    }
                    if (pd != null && !string.IsNullOrEmpty(pd.Name) && pd.Name != "Icon")
                    {
                        // Only a paste by reference can be supported on a specific (non-null) property.
                        if (m_currentPlugin.CanPasteAsReference(targetHandle, pd.Name))
                        {
                            canPaste = CanPasteResults.AsReference;
                            return canPaste;
                        }
                        canPaste = CanPasteAsReference(hmiType, targetObject, pd, rootObjectInfos);
                        return canPaste;
                    }
                    else
                    {
                        // Only a paste as child is supported on the object level.
                        if (!m_currentPlugin.CanPasteAsChild(targetHandle))
                        {
                            return canPaste;
                        }

                        canPaste = CanPasteResults.AsChild;
                        return canPaste;
                    }
                }
                else
                {
                    // Only paste to a block is to be supported at this time (of writing this).
                    if (formatterCache == null)
                    {
                        // open a local cache manually because it closes manually
                        formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                    }

                    if (EnsureRootObjectInfosCached(formatterCache) && m_targetContext != null && targetObject != null)
                    {
                        if (pd != null && !string.IsNullOrEmpty(pd.Name) && pd.Name != "Icon")
                        {
                            canPaste = CanPasteAsReference(hmiType, targetObject, pd, rootObjectInfos);
                            return canPaste;
                        }

                        IHmiObject iHmiObject = targetObject as IHmiObject;
                        if (iHmiObject != null)
                        {
                            canPaste = CanPasteAsChild(iHmiObject, rootObjectInfos);
                        }
                    }
                }
            }
            finally
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
            }
            return canPaste;
        }

        /// <summary>
        /// Pastes the root objects as given.
        /// </summary>
        /// <param name="targetHandle">
        /// Handle of the target object, one of HmiObjectHandle or the core object (synonyms)</param>
        /// <param name="referencingObject">
        /// It is the global object list entry to be replaced by reference (as a global object).
        /// It shall be the target object or holds the object type of the target object.
        /// </param>
        /// <param name="propertyName">Name of the property which the data are to be pasted (by reference), otherwise <c>null</c>.</param>
        /// <param name="rootObjectInfos">List with RootObjectInfo objects.</param>
        /// <param name="canPaste"><see cref="CanPasteResults">Result of <c>CanPasteObjects</c></see> method.</param>
        /// <param name="forceCopy">Enable forced copy instead of link or reuse object.</param>
        /// <returns>List with handles.</returns>
        public IList PasteObjects(HmiObjectHandle targetHandle, object referencingObject, string propertyName, IList rootObjectInfos, CanPasteResults canPaste, bool forceCopy)
        {
            IList nonReusableList = null;

            // An empty or null list returns an empty array without checking the target.
            if (rootObjectInfos != null && rootObjectInfos.Count > 0)
            {
                if (targetHandle == null)
                {
                    throw new ArgumentNullException("targetHandle");
                }
                if (IsSingleCellDataObject(m_dataObject))
                {
                    return SharedMerger.PasteObjects(targetHandle, referencingObject, propertyName, rootObjectInfos, canPaste, forceCopy);
                }

                IFormatterCache formatterCache = null;
                try
                {
                    // open a local cache manually because it closes manually
                    formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);

                    IHmiObject targetObject = targetHandle.GetHmiObject();
                    // A referencing handle equal to the target means a child paste, so its
                    // instance proxy is used; any other value is replaced by the target object.
                    if (referencingObject is HmiObjectHandle)
                    {
                        HmiObjectHandle referencingObjectHandle = (HmiObjectHandle)referencingObject;
                        if (referencingObjectHandle == targetHandle)
                        {
                            referencingObject = targetObject.InstanceProxy; // This is being pasted as child
                        }
                        else
                        {
                            referencingObject = referencingObjectHandle.GetHmiObject();
                        }
                    }
                    else
                    {
                        referencingObject = targetObject;
                    }

                    // Root object infos taken from the formatter cache are mapped back to
                    // core-object infos. The flag is set only during that call, because its setter
                    // drops the cached infos.
                    if (!this.AddCoreObjectsToRootObjectInfos)
                    {// If rootObjectInfo is not a copy of the internal IIndependentFormatter 
                        // The Count check is always true here, since an empty list was excluded
                        // above.
                        if (m_currentPlugin == null || rootObjectInfos.Count != 0)
                        {// rootObjectInfo is NOT from a plugin-interacting IIndependantFormatter --> it contains handles 
                         // with a core object and a hmi type
                            this.AddCoreObjectsToRootObjectInfos = true;
                            rootObjectInfos = AttachRootObjects(rootObjectInfos);
                            this.AddCoreObjectsToRootObjectInfos = false;
                        }
                    }

                    // AttachRootObjects may return null when nothing matches, which skips the
                    // paste.
                    if (rootObjectInfos != null
                        && rootObjectInfos.Count > 0
                        && canPaste != CanPasteResults.Impossible)
                    {
                        if (canPaste == CanPasteResults.AsReference)
                        {
                            // Only the entry at RootObjectIndex is pasted by reference.
                            nonReusableList = PasteAsReference(rootObjectInfos, rootObjectInfos[m_rootObjectIndex] as RootObjectInfo,
                                                                referencingObject, targetHandle, propertyName);
                        }
                        else
                        {
                            if (CanPasteResults.AsSibling == canPaste)
                            {
                                // Sibling paste becomes a child paste into the parent; a target
                                // without a parent throws here.
                                targetObject = targetObject.Parent.GetHmiObject();
                            }

                            if (targetObject != null)
                            {
                                nonReusableList = PasteAsChild(rootObjectInfos, targetObject, forceCopy);
                            }
                        }
                    }
                }
                finally
                {
                    if (formatterCache != null)
                    {
                        ReleaseFormatterCache(m_dataObject, m_targetContext);
                    }
                }
            }

            // Always returns a list; an empty array means nothing was pasted.
            return nonReusableList ?? (IList)new HmiObjectHandle[0];
        }

        /// <summary>
        /// Pastes the root objects as given.
        /// Where appropriate, the pasted objects are added below the given target object.
        /// </summary>
        /// <param name="targetHandle">
        /// Handle of the target object, one of HmiObjectHandle or the core object (synonyms)</param>
        /// <param name="propertyName">Name of the property which the data are to be pasted (by reference), otherwise <c>null</c>.</param>
        /// <param name="rootObjectInfos">List with RootObjectInfo objects.</param>
        /// <param name="canPaste"><see cref="CanPasteResults">Result of <c>CanPasteObjects</c></see> method.</param>
        /// <param name="forceCopy">Enable forced copy instead of link or reuse object.</param>
        /// <returns>List with handles.</returns>
        public IList PasteObjects(HmiObjectHandle targetHandle, string propertyName, IList rootObjectInfos, CanPasteResults canPaste, bool forceCopy)
        {
            return PasteObjects(targetHandle, null, propertyName, rootObjectInfos, canPaste, forceCopy);
        }

        /// <summary>
        /// Paste the root objects as given.
        /// Where appropriate, the pasted objects becomes sibling of the given target object.
        /// </summary>
        /// <param name="targetHandle">
        /// Handle of the target object, one of HmiObjectHandle or the core object (synonyms)</param>
        /// <param name="rootObjectInfos">List with RootObjectInfo objects.</param>
        /// <param name="forceCopy">Enable forced copy instead of link or reuse object.</param>
        /// <param name="copyMode">Copy mode ( Normal, Edit, PlugIn ).</param>
        /// <returns>List with handles.</returns>
        public IList PasteObjects(HmiObjectHandle targetHandle, IList rootObjectInfos, bool forceCopy, CopyModes copyMode)
        {
            if (targetHandle == null)
            {
                throw new ArgumentNullException("targetHandle");
            }
            if (IsSingleCellDataObject(m_dataObject))
            {
                return SharedMerger.PasteObjects(targetHandle, rootObjectInfos, forceCopy, copyMode);
            }

            IList nonReusableList;
            // open a local cache manually because it closes manually
            IFormatterCache formatterCache = null;
            try
            {
                formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                // No property descriptor is given, so the result is a child or sibling paste,
                // never a reference paste.
                CanPasteResults canPaste = CanPasteObjects(targetHandle.HmiType, targetHandle, null, rootObjectInfos);
                if (canPaste != CanPasteResults.Impossible)
                {
                    // The nested calls open their own caches; the one held here keeps the
                    // formatter alive between them. copyMode is not used.
                    nonReusableList = PasteObjects(targetHandle, null, null, rootObjectInfos, canPaste, forceCopy);
                }
                else
                {
                    nonReusableList = new HmiObjectHandle[0];
                }
            }
            finally
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
            }

            return nonReusableList;
        }

        /// <summary>
        /// Pastes the root objects as given.
        /// Where appropriate, the pasted objects becomes sibling of the given target object.
        /// </summary>
        /// <param name="targetHandle">
        /// Handle of the target object, one of HmiObjectHandle or the core object (synonyms)
        /// </param>        
        /// <param name="rootObjectInfos">List with RootObjectInfo objects.</param>
        /// <returns>List with handles.</returns>
        public IList PasteObjects(HmiObjectHandle targetHandle, IList rootObjectInfos)
        {
            if (targetHandle == null)
            {
                throw new ArgumentNullException("targetHandle");
            }
            if (IsSingleCellDataObject(m_dataObject))
            {
                return SharedMerger.PasteObjects(targetHandle, rootObjectInfos);
            }

            IList nonReusableList;

            IFormatterCache formatterCache = null;
            try
            {
                // open a local cache manually because it closes manually
                formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);

                CanPasteResults canPaste = CanPasteObjects(targetHandle.HmiType, targetHandle, null, rootObjectInfos);
                if (canPaste != CanPasteResults.Impossible)
                {
                    // Unlike the overload taking copyMode, this one always forces a copy.
                    nonReusableList = PasteObjects(targetHandle, null, null, rootObjectInfos, canPaste, true);
                }
                else
                {
                    nonReusableList = new HmiObjectHandle[0];
                }
            }
            finally
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
            }
            return nonReusableList;
        }

        /// <summary>
        ///  If possible, clones the source object and attaches the (cloned) root object to the target object.
        /// </summary>
        /// <param name="targetHandle">Handle of target.</param>
        /// <param name="sourceHandle">Handle of source.</param>
        /// <returns>
        /// Handle of the target object or HmiObjectHandle.Empty in case the paste operation could not be performed.
        /// </returns>
        public HmiObjectHandle PasteObject(HmiObjectHandle targetHandle, HmiObjectHandle sourceHandle)
        {
            IList resultHandles = PasteObjects(
                targetHandle, new HmiObjectHandle[] { sourceHandle });
            // An empty or non-handle result gives Empty.
            if (resultHandles != null && resultHandles.Count > 0 &&
                resultHandles[0] is HmiObjectHandle)
            {
                return (HmiObjectHandle)resultHandles[0];
            }

            return HmiObjectHandle.Empty;
        }

        /// <summary>
        /// Return a value indicating, whether by value or by reference
        /// </summary>
        /// <returns></returns>
        public CopyModes CopyMode
        {
            get
            {
                // Local custom formatter support: Although not used, it is required in 
                //      SimaticHmi.Utah.Common.Base.IProjectMerger
                return CopyModes.Undefined;
            }
        }
        #region Protected Properties

        /// <summary>
        /// Gets or sets the target context, i.e. the project being pasted into.
        /// </summary>
        protected IContext TargetContext
        {
            get { return m_targetContext; }
            set { m_targetContext = value; }
        }

        /// <summary>
        /// Gets or sets the current plugin, i.e. the selected plugin for the current paste operation.
        /// </summary>
        protected IMergerPlugin CurrentPlugin
        {
            get { return m_currentPlugin; }
            set { m_currentPlugin = value; }
        }

        #endregion Protected Properties

        #region Private Methods

        /// <summary>
        /// Determines whether the root objects can be pasted as references for the desired target property.
        /// </summary>
        /// <param name="target">Target HMI object, might be <c>null</c> in case of library selection.</param>
        /// <param name="propertyName">Name of the property which the data are to be pasted (by reference), otherwise <c>null</c>.</param>
        /// <param name="rootObjectInfos">Root objects to be pasted.</param>
        /// <param name="suppressUserInteraction">If set to <c>true</c> all language validations will be suppressed to avoid a complex MessageBox flow from which some are even not avoidable. Only when the scenario asks for language validation no validation will be skipped. This applies especially for the new scenario "CanPasteAsReference" where the handle from source will be checked and a decision will be returned of this handle can be pasted to the target or not.</param>
        /// <returns>True, when the objects can be inserted as references; otherwise false.</returns>
        private CanPasteResults CanPasteAsReference(object target, string propertyName, IList rootObjectInfos, bool suppressUserInteraction = true)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

                // Takes the element at RootObjectIndex without a bounds check; callers make sure
                // the list is non-empty.
                RootObjectInfo info = rootObjectInfos[m_rootObjectIndex] as RootObjectInfo;

            // An unknown property name gives a null descriptor and Impossible.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(target)[propertyName];
            if (pd == null)
            {
                return CanPasteResults.Impossible;
            }

            if (pd.IsReadOnly)
            {
                return CanPasteResults.Impossible;
            }

            if(pd.PropertyType != null && pd.PropertyType == typeof(HmiUnknown))
            {
                return CanPasteResults.Impossible;
            }

            var hmiObj = target as IHmiObject;
            var context = hmiObj != null ? hmiObj.Context : m_targetContext;
            // An empty or null applicable-type list allows every type.
            var applicableTypes = ApplicableTypesHandler.GetApplicableTypes(target, context, pd.Name);

            if (info != null)
            {
                if (IsNotApplicableType(applicableTypes, info.Handle.HmiType))
                {
                    return CanPasteResults.Impossible;
                }

                // A handle that cannot be converted to the property's type cannot be pasted.
                object obj = ConvertHandleToPropertyType(target, pd, info.Handle);
                if (obj == null)
                {
                    return CanPasteResults.Impossible;
                }

                // The device and relation checks apply only to sources whose manager is an
                // instance proxy.
                if ((!HmiObjectHandle.IsNullOrEmpty(info.Handle) && info.Handle.GetHmiBaseObject() != null)
                    && (info.Handle.GetHmiBaseObject().Manager != null && info.Handle.GetHmiBaseObject().Manager.ManagerInfo.ProxyType == ProxyTypes.Instance))
                {
                    IObjectTypeInfo typeInfo = info.Handle.CoreObject.GetObjectType();
                    if (typeInfo != null)
                    {
                        var devService = TargetContext.GetService(typeof(IDeviceProxyService)) as IDeviceProxyService;
                        if (devService != null && !devService.IsCoreTypeValidOnDevice(target as IHmiObject, typeInfo.FullName))
                        {
                            return CanPasteResults.Impossible;
                        }

                        // If the source would first have to be copied into the target, that copy
                        // must also be possible.
                        if (!CanPasteAsChildBeforeLinkAsReference(hmiObj, info.Handle, typeInfo))
                        {
                            return CanPasteResults.Impossible;
                        }
                    }
                }
                // clipboard data cannot be set to the data object (when pasting)
                if (pd.PropertyType != null && !pd.PropertyType.IsAssignableFrom(obj.GetType()) && pd.PropertyType != typeof(HmiObjectHandle))
                {
                    HandleAsAttribute handleAsAttribute = pd.Attributes[typeof(HandleAsAttribute)] as HandleAsAttribute;
                    if (handleAsAttribute != null &&
                        handleAsAttribute.Type.Equals(typeof(HmiObjectHandle)))
                    {
                        foreach (string objectTypeString in handleAsAttribute.GetHmiObjectTypeNames())
                        {
                            if (!string.IsNullOrEmpty(objectTypeString))
                            {
                                Type objectType = TypeResolver.Resolve(objectTypeString);
                                if (objectType != null && objectType == ((HmiObjectHandle)obj).HmiType)
                                {
                                    return CanPasteResults.AsReference;
                                }
                            }
                        }

                        return CanPasteResults.Impossible;
                    }
                }
                // check the text or number for IPropertyValid, formatted or unformatted
                else
                {
                    // Targets without IPropertyValid accept any assignable value.
                    IPropertyValid propValid = target as IPropertyValid;
                    if (propValid == null)
                    {
                        return CanPasteResults.AsReference;
                    }

                    HmiMultiLanguageString errorMessage;
                    // Dialogs are suppressed by default; PasteAsReference passes false so the user
                    // sees validation messages.
                    if (!propValid.CanWrite(pd.Name, obj, suppressUserInteraction, out errorMessage, ValidationScenario.HandleUnsecure))
                    {
                        return CanPasteResults.Impossible;
                    }
                }
            }
            // Also returned when the selected entry is not a RootObjectInfo.
            return CanPasteResults.AsReference;
        }

        /// <summary>
        /// True when no preliminary copy is needed, or when the source can be copied into the
        /// target along the best matching child relation.
        /// </summary>
        private bool CanPasteAsChildBeforeLinkAsReference(IHmiObject hmiObject, HmiObjectHandle sourceHandle, IObjectTypeInfo childTypeInfo)
        {
            if (hmiObject == null || HmiObjectHandle.IsNullOrEmpty(sourceHandle) || childTypeInfo == null)
            {
                return false;
            }

            IHmiObject source = sourceHandle.GetHmiBaseObject();

            // Cross-project sources are copied only when no plugin is active; global sources and
            // sources from another device are copied regardless.
            if ((IsDifferentTargetProject(sourceHandle, hmiObject) && m_currentPlugin == null) ||
                (GlobalObjectHasToBePasted(hmiObject, source, sourceHandle) || DeviceDependentObjectHasToBePasted(hmiObject, source)))
            {
                ICoreObject coreTarget = hmiObject.CoreObject;
                // Instance-specific wrappers are unwrapped so that relations and copies use the
                // real core instance.
                if (coreTarget is IInstanceSpecificCoreObject)
                {
                    coreTarget = ((ISimulatedCoreObject)(IInstanceSpecificCoreObject)coreTarget).CoreInstance;
                }

                IRelationInfo relation = coreTarget.GetObjectType().GetBestMatchingRelation(childTypeInfo, RelationRole.ChildOrFile);
                if (relation == null)
                {
                    return false;
                }

                return CanCopyCoreObjectsWithRelation(coreTarget, sourceHandle.CoreObject, relation);
            }

            return true;
        }

        private static bool DeviceDependentObjectHasToBePasted(IHmiObject hmiObject, IHmiObject source)
        {
            // A source without a device is never treated as device dependent.
            return (source.Device != null) && source.Device != hmiObject.Device;
        }

        private bool GlobalObjectHasToBePasted(IHmiObject hmiObject, IHmiObject source, HmiObjectHandle sourceHandle)
        {
            return source.Device == null && SourceHasToBePastedToTarget(sourceHandle, hmiObject);
        }

        /// <summary>
        /// Determines whether the root objects can be pasted as references for the desired target property.
        /// </summary>
        /// <param name="hmiType">Type of the target HMI object.</param>
        /// <param name="target">Target HMI object, might be <c>null</c> in case of library selection.</param>
        /// <param name="pd"><see cref="PropertyDescriptor"/> of the property which the data are to be pasted (by reference), otherwise <c>null</c>.</param>
        /// <param name="rootObjectInfos">Root objects to be pasted.</param>
        /// <param name="suppressUserInteraction">If set to <c>true</c> all language validations will be suppressed to avoid a complex MessageBox flow from which some are even not avoidable. Only when the scenario asks for language validation no validation will be skipped. This applies especially for the new scenario "CanPasteAsReference" where the handle from source will be checked and a decision will be returned of this handle can be pasted to the target or not.</param>
        /// <returns>True, when the objects can be inserted as references; otherwise false.</returns>
        private CanPasteResults CanPasteAsReference(Type hmiType, object target, PropertyDescriptor pd, IList rootObjectInfos, bool suppressUserInteraction = true)
        {
            // Same rules as the overload taking a property name, but the applicable types come
            // from hmiType when the target is not an IHmiObject.
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            RootObjectInfo info = rootObjectInfos[m_rootObjectIndex] as RootObjectInfo;


            if (pd == null)
            {
                return CanPasteResults.Impossible;
            }

            if (pd.IsReadOnly)
            {
                return CanPasteResults.Impossible;
            }

            if (pd.PropertyType != null && pd.PropertyType == typeof(HmiUnknown))
            {
                return CanPasteResults.Impossible;
            }

            var hmiObj = target as IHmiObject;
            var context = hmiObj != null ? hmiObj.Context : m_targetContext;
            var applicableTypes = ApplicableTypesHandler.GetApplicableTypes(hmiObj != null ? target : hmiType, context, pd.Name);
            if (info != null)
            {
                if (IsNotApplicableType(applicableTypes, info.Handle.HmiType))
                {
                    return CanPasteResults.Impossible;
                }

                object obj = ConvertHandleToPropertyType(target, pd, info.Handle);
                if (obj == null)
                {
                    return CanPasteResults.Impossible;
                }

                if ((!HmiObjectHandle.IsNullOrEmpty(info.Handle) && info.Handle.GetHmiBaseObject() != null)
                    && (info.Handle.GetHmiBaseObject().Manager != null && info.Handle.GetHmiBaseObject().Manager.ManagerInfo.ProxyType == ProxyTypes.Instance))
                {
                    IObjectTypeInfo typeInfo = info.Handle.CoreObject.GetObjectType();
                    if (typeInfo != null)
                    {
                        var devService = TargetContext.GetService(typeof(IDeviceProxyService)) as IDeviceProxyService;
                        if (devService != null && !devService.IsCoreTypeValidOnDevice(target as IHmiObject, typeInfo.FullName))
                        {
                            return CanPasteResults.Impossible;
                        }

                        if (!CanPasteAsChildBeforeLinkAsReference(hmiObj, info.Handle, typeInfo))
                        {
                            return CanPasteResults.Impossible;
                        }
                    }
                }
                // clipboard data cannot be set to the data object (when pasting)
                if (pd.PropertyType != null && !pd.PropertyType.IsAssignableFrom(obj.GetType()) && pd.PropertyType != typeof(HmiObjectHandle))
                {
                    HandleAsAttribute handleAsAttribute = pd.Attributes[typeof(HandleAsAttribute)] as HandleAsAttribute;
                    if (handleAsAttribute != null && handleAsAttribute.Type.Equals(typeof(HmiObjectHandle)))
                    {
                        foreach (string objectTypeString in handleAsAttribute.GetHmiObjectTypeNames())
                        {
                            if (!string.IsNullOrEmpty(objectTypeString))
                            {
                                Type objectType = TypeResolver.Resolve(objectTypeString);
                                if (objectType != null && objectType == ((HmiObjectHandle)obj).HmiType)
                                {
                                    return CanPasteResults.AsReference;
                                }
                            }
                        }

                        return CanPasteResults.Impossible;
                    }
                }
                // check the text or number for IPropertyValid, formatted or unformatted
                else
                {
                    IPropertyValid propValid = target as IPropertyValid;
                    if (propValid == null)
                    {
                        return CanPasteResults.AsReference;
                    }

                    HmiMultiLanguageString errorMessage;
                    if (!propValid.CanWrite(pd.Name, obj, suppressUserInteraction, out errorMessage, ValidationScenario.HandleUnsecure))
                    {
                        return CanPasteResults.Impossible;
                    }
                }
            }
            return CanPasteResults.AsReference;
        }

        private bool IsNotApplicableType(IList<Type> applicableTypes, Type hmiType)
        {
            // An empty or null applicable list means no restriction.
            return applicableTypes != null && applicableTypes.Any() && !IsApplicableType(applicableTypes, hmiType);
       }

        /// <summary>
        /// Determines whether the root objects can be pasted as children for the given target object.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="rootObjectInfos">Root objects to be pasted.</param>
        /// <returns>
        ///   <c>CanPasteResults.AsChild</c> if all root objects can be pasted as children; otherwise, <c>CanPasteResults.Impossible</c>.
        /// </returns>
        private CanPasteResults CanPasteAsChild(IHmiObject target, IList rootObjectInfos)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            CanPasteResults canPaste = CanPasteResults.AsChild;

            // Stops at the first root object that cannot be pasted; an empty list gives AsChild.
            for (int i = 0; i < rootObjectInfos.Count && canPaste == CanPasteResults.AsChild; i++)
            {
                HmiObjectHandle handle = GetHandle(rootObjectInfos[i]);
                IObjectTypeInfo childTypeInfo = null;
                if (handle != null && handle.CoreObject != null)
                {
                    childTypeInfo = handle.CoreObject.GetObjectType();
                }
                else if ((handle is CrossProcessHandle) && (((CrossProcessHandle)handle).PeCoreType != null))
                {
                    childTypeInfo = TargetContext.PeCoreContext.Meta.GetObjectType(((CrossProcessHandle)handle).PeCoreType);
                }

                // System tag data can never be pasted as a child.
                if (childTypeInfo != null && childTypeInfo.IsTypeOf("Siemens.Simatic.Hmi.Utah.Tag.HmiSystemTagData"))
                {
                    canPaste = CanPasteResults.Impossible;
                }
                else if (childTypeInfo == null || !((IHmiBaseInfo)target).MayHaveChildren(childTypeInfo))
                {
                    canPaste = CanPasteResults.Impossible;
                }

                if (canPaste != CanPasteResults.Impossible)
                {
                    // ME: If the root object is not editable, any type must be accepted. For example PLC data types.
                    if (handle != null && handle.CoreObject != null)
                    {
                        ICoreObject coreTarget = target.CoreObject;
                        if (coreTarget is IInstanceSpecificCoreObject)
                        {
                            coreTarget = ((ISimulatedCoreObject)(IInstanceSpecificCoreObject)coreTarget).CoreInstance;
                        }

                        // A deleted source, or one the core context cannot copy, blocks the whole
                        // paste.
                        if (handle.CoreObject.IsDeleted ||
                            !CanCopyCoreObjectsWithoutRelation(coreTarget, handle.CoreObject))
                        {
                            canPaste = CanPasteResults.Impossible;
                        }
                    }
                }
            }
            return canPaste;
        }

        /// <summary>
        /// Pastes the root object as reference into the given property of the referencing object.
        /// </summary>
        /// <param name="rootObjectInfos">Root objects to be pasted from <seealso cref="IList"/> with <seealso cref="RootObjectInfo"/> object.</param>
        /// <param name="info">The rootObjectInfo to be copied.</param>
        /// <param name="referencingObject">
        /// It is the global object, list or a node to be replaced by reference (as a global object).
        /// </param>
        /// <param name="targetHandle">Handle of the target object.</param>
        /// <param name="propertyName">Name of the property which the data are to be pasted (by reference), otherwise <c>null</c>.</param>
        /// <returns>List with HmiObjectHandles.</returns>
        protected IList PasteAsReference(IList rootObjectInfos, RootObjectInfo info, object referencingObject, HmiObjectHandle targetHandle, string propertyName)
        {
            if (HmiObjectHandle.IsNullOrEmpty(targetHandle))
            {
                throw new ArgumentNullException("targetHandle", "Parameter object targetHandle is null");
            }
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }
            if (info == null)
            {
                throw new ArgumentNullException("info", "Parameter RootObjectInfo info is null");
            }

            HmiObjectHandle sourceHandle = info.Handle;
            if (HmiObjectHandle.IsNullOrEmpty(sourceHandle))
            {
                return null;
            }

            PropertyDescriptor pd = TypeDescriptor.GetProperties(referencingObject)[propertyName];
            // A plugin that accepts the target handles the paste. If it produced a copy without
            // linking, that copy is then assigned as the reference.
            if (m_currentPlugin != null && m_currentPlugin.CanPaste(targetHandle, propertyName))
            {
                bool pasteAsReference = m_currentPlugin.CanPasteAsReference(targetHandle, propertyName);
                IList nonReusableList = m_currentPlugin.PasteAsReference(rootObjectInfos, targetHandle, propertyName, m_rootObjectIndex, m_pasteInDefaultRow);
                if (nonReusableList != null && nonReusableList.Count > 0 && !pasteAsReference)
                {
                    return PasteReusableAsReference(pd, referencingObject, nonReusableList[0] as HmiObjectHandle);
                }

                return nonReusableList;
            }
            // This check runs with user interaction enabled, so validation messages may appear.
            if ((this.CanPasteAsReference(targetHandle.HmiType, referencingObject, pd, rootObjectInfos, suppressUserInteraction:false) & CanPasteResults.AsReference) == CanPasteResults.Impossible)
            {
                return null;
            }

            object currentReference = pd.GetValue(referencingObject);
            // Pasting the object that is already referenced does nothing and returns null.
            if (currentReference is HmiObjectHandle && !((HmiObjectHandle)currentReference).IsEmpty &&
                object.Equals(((HmiObjectHandle)currentReference).CoreObject, sourceHandle.CoreObject))
            {
                // Early exit for a paste by reference as there is not value change.
                return null;
            }

            if (HmiObjectConstants.IsReusableHmiType(sourceHandle.HmiType))
            {
                // In case of reusable objects, migration is done during merge which is triggered (back) by the object store.
                // So we can't access the source handle yet.

                return PasteReusableAsReference(pd, referencingObject, sourceHandle);
            }
            else
            {
                return PasteNonReusableAsReference(pd, referencingObject, sourceHandle);
            }
        }

        /// <summary>
        /// Pastes the root objects as children where they can be pasted.
        /// </summary>
        /// <param name="rootObjectInfos">Root objects to be pasted from <seealso cref="IList"/> with <seealso cref="RootObjectInfo"/> object.</param>
        /// <param name="target">Target object.</param>
        /// <param name="forceCopy">Enable forced copy instead of link or reuse object.</param>
        /// <returns>List with HmiObjectHandles.</returns>
        protected IList PasteAsChild(IList rootObjectInfos, IHmiObject target, bool forceCopy)
        {
            if (rootObjectInfos == null)
            {
                throw new ArgumentNullException("rootObjectInfos");
            }
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }
            IList nonReusableList = null;

            if (m_currentPlugin != null)
            {
                // With no target, the plugin receives an empty handle.
                HmiObjectHandle targetHandle = (target != null) ? target.Handle : HmiObjectHandle.Empty;
                if (m_currentPlugin.CanPaste(targetHandle, null))
                {
                    nonReusableList = m_currentPlugin.PasteAsChild(rootObjectInfos, targetHandle);
                }
            }
            else if (target == null)
            {
                // With no target and no forced copy, the source handles are returned as they are;
                // a forced copy has no such path.
                if (!forceCopy)
                {
                    nonReusableList = new HmiObjectHandle[rootObjectInfos.Count];
                    for (int i = 0; i < rootObjectInfos.Count; i++)
                    {
                            nonReusableList[i] = (HmiObjectHandle)GetHandle(rootObjectInfos[i]);
                        }
                }
                else
                {
                    throw new NotImplementedException("NYI");
                }
            }
            else
            {
                ICoreObject[] nonReusableArray = null;
                ICoreObject[] sourceArray = new ICoreObject[rootObjectInfos.Count];
                // Entries without a core object stay null in the array, which then still has one
                // slot per root object.
                for (int i = 0; i < rootObjectInfos.Count; i++)
                {
                        HmiObjectHandle sourceHandle = GetHandle(rootObjectInfos[i]);
                        if (sourceHandle != null && sourceHandle.CoreObject != null)
                        {
                        sourceArray[i] = sourceHandle.CoreObject;
                    }
                }
                // This is true only for an empty input list.
                if (sourceArray.Length == 0)
                {
                    return null;
                }

                DoPastePreProcessing(target, sourceArray);

                ICoreObject coreTarget = target.CoreObject;
                if (coreTarget is IInstanceSpecificCoreObject)
                {
                    coreTarget = ((ISimulatedCoreObject)(IInstanceSpecificCoreObject)coreTarget).CoreInstance;
                }

                ICoreContext coreContext = target.Context.PeCoreContext;
                CopyParams copyParams = new CopyParams(coreTarget);
                copyParams.Add(sourceArray);
                // Nothing is copied unless the core context accepts the whole batch.
                if (coreContext != null && coreContext.CanCopyObjects(copyParams))
                {
                    if (!forceCopy)
                    {
                        // Without a forced copy, conflicts are resolved automatically; a forced
                        // copy uses the HMI resolver when one can be created.
                        copyParams.ConflictResolver = new CopyMoveConflictResolver(coreContext, ConflictResolution.Automatic);
                    }
                    else
                    {
                        ICopyMoveConflictResolver resolver = ConflictResolver.CreateInstance(TargetContext, rootObjectInfos);
                        if (resolver != null)
                        {
                            copyParams.ConflictResolver = new CopyMoveConflictResolver(coreContext, (resolver as ConflictResolver).HmiConflictResolver);
                        }
                    }
                    nonReusableArray = coreContext.CopyObjects(copyParams);
                }

                if (nonReusableArray != null)
                {
                    nonReusableList = new HmiObjectHandle[rootObjectInfos.Count];
                    // Deleted copies are skipped, and the output keeps the input length with
                    // trailing null slots when fewer copies survive.
                    for (int j = 0, i = 0; i < rootObjectInfos.Count && j < nonReusableArray.Length; j++)
                    {
                        if (!nonReusableArray[j].IsDeleted)
                        {
                            nonReusableList[i++] = HmiObjectConstants.GetHandleFromCoreObject(nonReusableArray[j]);
                        }
                    }
                }
                else
                {
                    nonReusableList = new HmiObjectHandle[0];
                }

                // The post-processing handlers run even when nothing was copied, then with an
                // empty list.
                DoPastePostProcessing(target, nonReusableList);
            }

            return nonReusableList;
        }

        /// <summary>
        /// PasteNonReusableAsChild for GUI extension real non-Reusable objects
        /// </summary>
        /// <param name="handles"></param>
        /// <param name="target"></param>
        /// <param name="relation"></param>
        /// <returns></returns>
        private IList PasteNonReusableAsChild(HmiObjectHandle[] handles, IHmiObject target, IRelationInfo relation)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            IList nonReusableList = null;
            ICoreObject[] sourceArray = new ICoreObject[handles.Length];
            for (int i = 0; i < handles.Length; i++)
            {
                    HmiObjectHandle handle = GetHandle(handles[i]);
                    if (handle != null && handle != HmiObjectHandle.Empty)
                    {
                    sourceArray[i] = handle.CoreObject;
                        }
                    }
            if (sourceArray.Length == 0)
            {
                return null;
            }

            DoPastePreProcessing(target, sourceArray);

            ICoreObject coreTarget = target.CoreObject;
            if (coreTarget is IInstanceSpecificCoreObject)
            {
                coreTarget = ((ISimulatedCoreObject)(IInstanceSpecificCoreObject)coreTarget).CoreInstance;
            }

            ICoreObject[] nonReusableArray = null;
            // Text sources without a relation use the temporary text children relation.
            if (relation == null && IsCoreText(sourceArray[0]))
            {
                relation = coreTarget.Context.Meta.GetRelation("Siemens.Welrator.Hmi.Utah.Common.Base.HmiBase.TemporaryTextChildren");
            }
            if (relation != null)
            {
                nonReusableArray = CopyObjectsCoreWithRelation(coreTarget, sourceArray, relation);
            }
            if (nonReusableArray != null)
            {
                // Only the first copy is returned, because a reference paste uses a single object.
                nonReusableList = new HmiObjectHandle[1];
                nonReusableList[0] = HmiObjectConstants.GetHandleFromCoreObject(nonReusableArray[0]);
            }

            DoPastePostProcessing(target, nonReusableList);
            return nonReusableList;
        }

        private bool CanCopyCoreObjectsWithoutRelation(ICoreObject coreTarget, ICoreObject sourceObject)
        {
            ICoreContext coreContext = coreTarget.Context;
            CopyParams copyParams = new CopyParams(coreTarget);
            copyParams.UpdateUI = InUpdateUI;
            try
            {
                // Add throws ArgumentException for sources it refuses, which counts as cannot
                // copy.
                copyParams.Add(sourceObject);
            }
            catch (ArgumentException)
            {
                return false;
            }
            if (coreContext != null && coreContext.CanCopyObjects(copyParams))
            {
                return true;
            }
            return false;
        }

        private bool CanCopyCoreObjectsWithRelation(ICoreObject coreTarget, ICoreObject sourceObject, IRelationInfo relation)
        {
            if (relation == null)
            {
                return false;
            }

            ICoreContext coreContext = coreTarget.Context;
            CopyParams copyParams = new CopyParams(coreTarget);
            copyParams.UpdateUI = InUpdateUI;
            try
            {
                copyParams.Add(sourceObject, new IRelationInfo[] { relation });
            }
            catch (ArgumentException)
            {
                return false;
            }
            if (coreContext != null && coreContext.CanCopyObjects(copyParams))
            {
                return true;
            }
            return false;
        }

        private ICoreObject[] CopyObjectsCoreWithoutRelation(ICoreObject coreTarget, ICoreObject[] sourceArray)
        {
            ICoreContext coreContext = coreTarget.Context;
            CopyParams copyParams = new CopyParams(coreTarget);
            // The string passed to Add is a type name prefix.
            copyParams.Add(sourceArray, "Siemens.Welrator.Hmi.Utah.");
            if (coreContext != null && coreContext.CanCopyObjects(copyParams))
            {
                ICoreObject[] nonReusableArray = coreContext.CopyObjects(copyParams);
                return nonReusableArray;
            }
            return null;
        }

        private ICoreObject[] CopyObjectsCoreWithRelation(ICoreObject coreTarget, ICoreObject[] sourceArray, IRelationInfo relation)
        {
            ICoreContext coreContext = coreTarget.Context;
            CopyParams copyParams = new CopyParams(coreTarget);
            copyParams.Add(sourceArray, relation);
            if (coreContext != null && coreContext.CanCopyObjects(copyParams))
            {
                ICoreObject[] nonReusableArray = coreContext.CopyObjects(copyParams);
                return nonReusableArray;
            }
            return null;
        }

        private bool IsCoreText(ICoreObject coreObject)
        {
            return coreObject.GetObjectType().IsTypeOf("Siemens.Automation.ObjectFrame.CoreText");
        }

        private IHmiObject GetTargetParent(object referencingObject, HmiObjectHandle handle)
        {
            IHmiObject targetParent = null;
            if (referencingObject is IHmiObject)
            {
                IHmiObjects manager = ((IHmiObject)referencingObject).BaseHmiObject.Manager;
                if (manager != null)
                {
                    // The target parent is the referencing object's nearest parent relative to the
                    // source, taken from its manager; without one it stays null.
                    HmiObjectHandle parentHandle = manager.GetNearestParent(
                        referencingObject as IHmiObject, handle);
                    if (parentHandle != HmiObjectHandle.Empty)
                    {
                        targetParent = parentHandle.GetHmiObject();
                    }
                }
            }
            return targetParent;
        }

        private static object ConvertHandleToPropertyType(object referencingObject, PropertyDescriptor pd, HmiObjectHandle handle)
        {
            // Handle or object properties take the handle without conversion.
            if (pd.PropertyType == typeof(HmiObjectHandle) || pd.PropertyType == typeof(object))
            {
                return handle;
            }
            TypeConverter converter = pd.Converter;
            if (converter == null)
            {
                return null;
            }

            ITypeDescriptorContext context = new HmiTypeDescriptorContext(referencingObject, pd);
            if (!converter.CanConvertFrom(context, typeof(HmiObjectHandle)))
            {
                return null;
            }
            try
            {
                // Any converter failure counts as cannot convert.
                return converter.ConvertFrom(context, null, handle);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IList PasteReusableAsReference(PropertyDescriptor pd, object referencingObject, HmiObjectHandle sourceHandle)
        {
            IHmiObject targetParent = GetTargetParent(referencingObject, sourceHandle);
            // A cross-project source is first copied into the target parent, and the copy becomes
            // the referenced object.
            if (this.IsDifferentTargetProject(sourceHandle, targetParent) && m_currentPlugin == null)
            {
                IList pasteResult = PasteAsChild(new HmiObjectHandle[] { sourceHandle }, targetParent, false);
                if (pasteResult != null && pasteResult.Count > 0 && pasteResult[0] is HmiObjectHandle)
                {
                    sourceHandle = (HmiObjectHandle)pasteResult[0];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                IHmiObject source = sourceHandle.GetHmiBaseObject();
                if (source == null)
                {
                    return null;
                }

                IHmiObject referencingHmiObject = referencingObject as IHmiObject;
                // A global source that has to be pasted, or one from another device, is copied
                // before the link.
                if (referencingHmiObject != null &&
                    ((source.Device == null && SourceHasToBePastedToTarget(sourceHandle, targetParent)) ||
                    (source.Device != null && source.Device != referencingHmiObject.Device)))
                {
                    IList pasteResult = PasteAsChild(new HmiObjectHandle[] { sourceHandle }, targetParent, false);
                    if (pasteResult != null && pasteResult.Count > 0 && pasteResult[0] is HmiObjectHandle)
                    {
                        sourceHandle = (HmiObjectHandle)pasteResult[0];
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            object convertedHandle = ConvertHandleToPropertyType(referencingObject, pd, sourceHandle);

            IList returnResult = null;
            if (convertedHandle != null)
            {
                if (pd.PropertyType.IsAssignableFrom(convertedHandle.GetType()))
                {
                    // Assignable values are set through the descriptor; other values go into the
                    // property table under the HandleAs attribute below.
                    pd.SetValue(referencingObject, convertedHandle);
                    returnResult = new HmiObjectHandle[] { sourceHandle };
                }
                else if (pd.PropertyType != typeof(HmiObjectHandle))
                {
                    HandleAsAttribute handleAsAttribute = pd.Attributes[typeof(HandleAsAttribute)] as HandleAsAttribute;
                    if (handleAsAttribute != null &&
                        handleAsAttribute.Type.Equals(typeof(HmiObjectHandle)))
                    {
                        foreach (string objectTypeString in handleAsAttribute.GetHmiObjectTypeNames())
                        {
                            if (!string.IsNullOrEmpty(objectTypeString))
                            {
                                Type objectType = TypeResolver.Resolve(objectTypeString);
                                if (objectType != null && objectType == ((HmiObjectHandle)convertedHandle).HmiType)
                                {
                                    IPropertyTable hmiPropertyTable = ((IHmiObject)referencingObject).BaseHmiObject as IPropertyTable;
                                    if (hmiPropertyTable == null)
                                    {
                                        break;
                                    }

                                    // Set HandleAs property.
                                    hmiPropertyTable[pd.Name] = convertedHandle;
                                    returnResult = new HmiObjectHandle[] { sourceHandle };
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return returnResult;
        }

        private IList PasteNonReusableAsReference(PropertyDescriptor pd, object referencingObject, HmiObjectHandle sourceHandle)
        {
            object currentReference = pd.GetValue(referencingObject);
            // A current value that is not a handle throws in this cast. The existing live
            // reference is cleared before the new object is pasted.
            if (currentReference != null && !((HmiObjectHandle)currentReference).IsEmpty && !((HmiObjectHandle)currentReference).IsDeleted)
            {
                pd.SetValue(referencingObject, HmiObjectHandle.Empty);
            }

            if (sourceHandle == null || sourceHandle.IsEmpty)
            {
                // All is done.
                return null;
            }

            IList nonReusableList = null;

            HmiObjectHandle[] nonReusableHandleArray = new HmiObjectHandle[] { sourceHandle };
            // The referencing object may paste the non-reusable object itself; otherwise a text
            // relation is used.
            ISupportPasteNonReusable pasteNonReusable = ((IHmiObject)referencingObject).BaseHmiObject as ISupportPasteNonReusable;
            if (pasteNonReusable != null)
            {
                nonReusableList = pasteNonReusable.PasteNonReusableAsChild(nonReusableHandleArray, pd.Name);
            }
            IRelationInfo relation = null;
            if (nonReusableList == null)
            {
                relation = HmiTextHelper.GetRelationForTextProperties(referencingObject as IHmiObject, pd.Name);
                nonReusableList = PasteNonReusableAsChild(nonReusableHandleArray, referencingObject as IHmiObject, relation);
            }
            if (nonReusableList != null && nonReusableList.Count > 0)
            {
                // Keeps the original source for post-processing and notifications.
                sourceHandle = nonReusableHandleArray[0];
                HmiObjectHandle outputHandle = nonReusableList[0] as HmiObjectHandle;
                PostPasteNonReusableAsReference(pd, referencingObject, sourceHandle, outputHandle);

                if (typeof(HmiObjectHandle).IsAssignableFrom(pd.PropertyType) ||
                    pd.PropertyType == typeof(object))
                {
                    pd.SetValue(referencingObject, outputHandle);
                }

                if (!HmiObjectHandle.IsNullOrEmpty(outputHandle) && referencingObject != null)
                {
                    string appDomainKey = outputHandle.HmiTypeFullName;
                    if (!string.IsNullOrEmpty(appDomainKey))
                    {
                        // Handlers are looked up in the manager host by the full type name of the
                        // pasted handle.
                        INonReusablePostCopy nonReusablePostCopy = ((IHmiObject)referencingObject).ManagerHost[appDomainKey] as INonReusablePostCopy;
                        if (nonReusablePostCopy != null)
                        {
                            nonReusablePostCopy.NonReusableHasBeenCopied(outputHandle, sourceHandle, referencingObject as IHmiObject, relation);
                        }
                    }
                }
            }

            return nonReusableList;
        }

        private void PostPasteNonReusableAsReference(PropertyDescriptor pd, object referencingObject, HmiObjectHandle sourceHandle, HmiObjectHandle targetHandle)
        {
            // Applies only to plain text objects pasted into an HMI object.
            if (pd != null && !HmiObjectHandle.IsNullOrEmpty(targetHandle) && sourceHandle != null &&
                sourceHandle.HmiType == TypeResolver.TextObject &&
                referencingObject is IHmiObject)
            {
                // This is a plain text copy option to "breakdown" the category switch when pasting
                ICoreText source = sourceHandle.CoreObject as ICoreText;
                ICoreText target = targetHandle.CoreObject as ICoreText;
                IHmiObject targetObject = referencingObject as IHmiObject;
                IHmiObject targetDevice = targetObject.Device;
                string categoryName = HmiTextCategoryService.GetCategoryNameFromHmiObject(targetObject, pd.Name);
                var textCategoryInfo = HmiTextCategoryService.GetTextCategoryInfo(targetDevice, categoryName);

                if (source != null && target != null)
                {
                    // The pasted text moves into the target property's category, at project or
                    // device scope.
                    if (categoryName != HmiTextCategoryService.GetCategoryNameFromCoreText(target))
                    {
                        if (textCategoryInfo.TextCategoryTargetType == TextCategoryTargetType.Project)
                        {
                            ICoreObject newCategory = HmiTextCategoryService.GetCategory(categoryName, ((ICoreObject)target).Context, targetObject.Context.PeCoreContext.EnvironmentRootObject);
                            target.Category = newCategory;
                        }
                        else if (textCategoryInfo.TextCategoryTargetType == TextCategoryTargetType.Device)
                        {
                            ICoreObject newCategory = HmiTextCategoryService.GetCategory(categoryName, ((ICoreObject)target).Context, targetDevice.CoreObject.GetTarget());
                            target.Category = newCategory;
                        }
                    }

                    // Unformatted source into formatted target: each culture's formatted text is
                    // rebuilt from the source's plain text.
                    if (!IsTextFormatted(source) && IsTextFormatted(target))
                    {
                        foreach (CultureInfo cultureInfo in source.GetAllCultures())
                        {
                            target[cultureInfo] = FormattedTextHelper.GeneratePlainTextFromFormattedText(source[cultureInfo]);
                            target.SetFormattedText(cultureInfo, FormattedTextHelper.GenerateFormattedTextFromPlainText(source[cultureInfo]));
                        }
                    }

                    // An unformatted target keeps no formatted text.
                    if (!IsTextFormatted(target))
                    {
                        // Target is Unformatted
                        foreach (CultureInfo cultureInfo in source.GetAllCultures())
                        {
                            target.SetFormattedText(cultureInfo, string.Empty);
                        }
                    }
                }
            }
        }

        private static bool IsTextFormatted(ICoreText coreText)
        {
            // Text without a category counts as unformatted.
            return (coreText.Category != null) && ((ICoreTextCategory)coreText.Category.GetAttributeSet(typeof(ICoreTextCategory))).IsFormatted;
        }

        private bool ValidateRootObjectInfoForCanPaste(object targetObjectOrHandle, IList rootObjectInfos, IEnumerable rootObjects,
                                                        ref IFormatterCache formatterCache, out CanPasteResults canPasteResults)
        {
            if (rootObjectInfos != null && rootObjectInfos.Count > 0)
            {
                // Only the entry at RootObjectIndex decides whether the root objects are
                // cross-process.
                RootObjectInfo rootObjectInfo = rootObjectInfos[m_rootObjectIndex] as RootObjectInfo;
                if (rootObjectInfo?.Handle is CrossProcessHandle)
                {
                    // Remote data object - fake / convert it to be a IIndependentFormatter
                    formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                    rootObjects = (formatterCache?.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter)?.GetClipboardObjects();
                }
            }
            canPasteResults = CanPasteResults.Impossible;
            // True means the caller returns Impossible at once.
            return IsMoveFromLibrary || rootObjectInfos == null || rootObjectInfos.Count == 0 || !IsMatchingDeviceGroup(targetObjectOrHandle, rootObjects);
        }

        private IHmiObject GetSourceHmiBaseObject(IEnumerable rootObjects, HmiObjectHandle targetHandle)
        {
            IHmiObject sourceHmiObject = null;
            ITargetClipboardObjectList targetRootObjects = rootObjects as ITargetClipboardObjectList;
            if (targetRootObjects != null)
            {
                //All objects of a reusable dataStructure always belong to the same target project 
                sourceHmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(((IList<ITargetClipboardObject>)targetRootObjects)[0].RealObject as ICoreObject, null);
            }
            else
            {
                IList rootObjectInfos = rootObjects as IList;
                // An empty list is replaced by the device-specific infos.
                if (rootObjectInfos != null && rootObjectInfos.Count <= 0)
                    rootObjectInfos = GetRootObjectInfosDeviceSpecific(targetHandle);

                if (rootObjectInfos != null && rootObjectInfos.Count > 0)
                {
                    RootObjectInfo sourceRootObjectInfo = (rootObjectInfos[m_rootObjectIndex] as RootObjectInfo);
                    // Library types and handles without a RootObjectInfo are resolved from the
                    // list element as a handle instead.
                    if (sourceRootObjectInfo != null && !HmiObjectHandle.IsNullOrEmpty(sourceRootObjectInfo.Handle) && !ContextBase.IsLibraryType(sourceRootObjectInfo.CoreObject))
                    {
                        sourceHmiObject = sourceRootObjectInfo?.Handle?.GetHmiBaseObject();
                    }
                    else
                        sourceHmiObject = (rootObjectInfos[m_rootObjectIndex] as HmiObjectHandle)?.GetHmiBaseObject();

                }
            }
            return sourceHmiObject;
        }
        /// <summary>
        /// Check if hmi type is a applicable type.
        /// </summary>
        /// <param name="applicableTypes">List of applicable types</param>
        /// <param name="hmiType">Checking type.</param>
        private bool IsApplicableType(IList<Type> applicableTypes, Type hmiType)
        {
            bool isApplicableType = false;
            // The loop stops at the first exact type match; subclasses do not count.
            for (int i = 0; i < applicableTypes.Count && !isApplicableType; isApplicableType = applicableTypes[i] == hmiType, i++) ;

            return isApplicableType;
        }

        /// <summary>
        /// Evaluates the plugin to select for the given target context ant object.
        /// </summary>
        /// <param name="dataObject">The clipboard <see cref="IDataObject"/>.</param>
        /// <param name="targetContext">The context of the project being pasted into.</param>
        /// <param name="operation">The opertion performed.</param>
        /// <returns>The plugin to be selected.</returns>
        private IMergerPlugin SelectPlugin(IDataObject dataObject, IContext targetContext, string operation)
        {
            IMergerPlugin selectedPlugin = null;

            if (m_pluginSelectors != null)
            {
                // The first selector that returns a plugin stops the search.
                for (int i = 0; i < m_pluginSelectors.Count && selectedPlugin == null; i++)
                {
                    IMergerPluginSelector selector = m_pluginSelectors[i] as IMergerPluginSelector;
                    if (selector != null)
                    {
                        selectedPlugin = selector.CreateInstance(dataObject, targetContext, operation);
                    }
                }
            }

            return selectedPlugin;
        }

        #endregion Private Methods

        #region RootObjectInfos

        /// <summary>
        /// Gets or sets a value indicating whether to paste CoreObject in rootObjectInfos.
        /// </summary>
        public bool AddCoreObjectsToRootObjectInfos
        {
            get
            {
                return m_addCoreObjectsToRootObjectInfos;
            }
            set
            {
                m_addCoreObjectsToRootObjectInfos = value;
                if (m_addCoreObjectsToRootObjectInfos)
                {
                    // Setting the flag discards cached infos, so the next read builds core-object
                    // infos.
                    m_rootObjectInfos = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the root object index, the current selected object index.
        /// </summary>
        public int RootObjectIndex
        {
            get
            {
                return m_rootObjectIndex;
            }
            set
            {
                m_rootObjectIndex = value;
            }
        }

        /// <summary>
        /// Return true, if new objects are added in the default row.
        /// </summary>
        public bool PasteInDefaultRow
        {
            get
            {
                return m_pasteInDefaultRow;
            }
            set
            {
                m_pasteInDefaultRow = value;
            }
        }

        /// <summary>
        /// Ensures the clipboard service is loaded.
        /// </summary>
        /// <returns>True if clipboard service is available afterwards, false otherwise.</returns>
        private bool EnsureClipboardServiceLoaded()
        {
            if (m_clipboardService == null)
            {
                // A failed load is retried on the next call, because the field stays null.
                m_clipboardService = CopyPasteUtility.LoadClipboardService(m_targetContext);
            }
            return m_clipboardService != null;
        }

        /// <summary>
        /// Gets rootObjectInfos from formatter or custom data list and filters them, when 
        /// a type filter is specified.
        /// </summary>
        /// <param name="hmiType">Filter for HMI types, may be <c>null</c> to select all objects.</param>
        /// <returns>The filtered list of root object infos.</returns>
        private IList InternalGetRootObjectInfos(List<Type> hmiType)
        {
            // When pasting within a data structure with a type filter don't show the filtered out root objects of the whole project.
            IList allRootInfos = null;

            // The RootObjectInfo instances are cached in order to support comparison by reference (RootObjectInfo == RootObjectInfo)
            // during a drop operation.

            // get clipboard data of formatter caches
            IFormatterCache formatterCache = null;
            try
            {
                formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                if (EnsureRootObjectInfosCached(formatterCache))
                {
                    //filtering the types that can be pasted from the root objects
                    allRootInfos = this.FilterRootObjectInfos(m_rootObjectInfos, hmiType); 
                }
            }
            finally
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
            }

            return allRootInfos;
        }

        /// <summary>
        /// Ensures that the <see cref="m_rootObjectInfos"/> are read.
        /// </summary>
        /// <returns>
        ///   <c>false</c> if there are no <see cref="m_rootObjectInfos"/>; otherwise, <c>true</c>.
        /// </returns>
        private bool EnsureRootObjectInfosCached(IFormatterCache formatterCache)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            if (m_rootObjectInfos == null)
            {
                // instantiate rootObjectInfos
                if (formatterCache != null)
                {
                    // read shared formatter
                    IIndependentFormatter formatter = formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
                    if (formatter != null)
                    {
                        // Cross-project data becomes CrossProcessHandles with 1-based indexes
                        // across all primary instances. AttachRootObjects relies on that
                        // numbering.
                        if (this.IsDifferentTargetProject() && !this.AddCoreObjectsToRootObjectInfos)
                        {
                            int index = 1;
                            foreach (IClipboardTypeDescriptor clipboardType in formatter.ClipboardTypeDescriptors)
                            {
                                if (m_rootObjectInfos == null)
                                {
                                    m_rootObjectInfos = new ArrayList();
                                }

                                string coreType = clipboardType.Type;
                                string hmiCoreType, subType;
                                string hmiType = GetHmiTypeFromClipboardType(coreType, out hmiCoreType, out subType);
                                if (hmiType != null)
                                {
                                    int count = clipboardType.GetInstanceCount(ClipboardObjectRoles.SelectedObject);
                                    for (int i = 0; i < count; i++)
                                    {
                                        CrossProcessHandle crossHandle = new CrossProcessHandle(hmiType, hmiCoreType, subType, index);
                                        m_rootObjectInfos.Add(new RootObjectInfo(crossHandle));
                                        index++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            ITargetClipboardObjectList targetRootObjects = formatter.GetClipboardObjects();
                            if (targetRootObjects != null)
                            {
                                var clipboardTypeDescriptorCollection = formatter.ClipboardTypeDescriptors;
                                foreach (var targetRootObject in targetRootObjects)
                                {
                                    if (m_rootObjectInfos == null)
                                    {
                                        m_rootObjectInfos = new ArrayList();
                                    }
                                    IBrowsable rootObject = targetRootObject.RealObject as IBrowsable;

                                    foreach (var clipboardType in clipboardTypeDescriptorCollection)
                                    {
                                        var coreType = clipboardType.Type;
                                        string subType, exactType;
                                        if ((GetHmiTypeFromClipboardType(coreType, out subType, out exactType) != null)
                                            && rootObject != null && !rootObject.IsDeleted
                                            && rootObject.GetBrowsableType().TypeName == coreType
                                            && (rootObject is ICoreObject))
                                        {//add the rootObject if the type matches the HMI type
                                            m_rootObjectInfos.Add(new RootObjectInfo(rootObject as ICoreObject, m_targetDevice));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (m_rootObjectInfos != null)
                {
                    // use custom data
                    if (m_dataObject != null)
                    {
                        IDictionary customData = GetCustomDataFromDataObject(m_dataObject);
                        if (customData != null && customData.Count > 0)
                        {
                            for (int i = 0; i < m_rootObjectInfos.Count; i++)
                            {
                                RootObjectInfo rootObjectInfo = m_rootObjectInfos[i] as RootObjectInfo;
                                if (rootObjectInfo != null)
                                {
                                    // The custom data dictionary is used to pass the data from the DragSource to the DropSink.
                                    rootObjectInfo.Data = customData[rootObjectInfo.CoreObjectId];
                                }
                            }
                        }
                    }
                }
            }

            // An empty list is normalized to null, so the cache is read again next time.
            if (m_rootObjectInfos != null && m_rootObjectInfos.Count == 0)
            {
                m_rootObjectInfos = null;
            }

            return m_rootObjectInfos != null;
        }

        private string GetHmiTypeFromClipboardType(string clipboardType, out string coreType, out string subType)
        {
            coreType = "";
            subType = "";
            if (TargetContext == null || clipboardType == null)
            {
                return null;
            }

            IHmiObjectFactory factory = TargetContext.HmiObjectFactory;
            if (factory != null)
            {
                string hmiType = null;
                // Handle HMI old relations.
                IObjectTypeInfo objectTypeInfo = TargetContext.PeMeta.GetObjectType(clipboardType);
                if (objectTypeInfo != null)
                {
                    // The type is looked up by meta id first; if that fails, the last dotted
                    // segment is split off as the subtype.
                    hmiType = factory.GetHmiTypeFullName((int)objectTypeInfo.Id);
                }
                if (hmiType == null)
                {
                    int lastDotIndex = clipboardType.LastIndexOf(".");
                    if (lastDotIndex < 0)
                    {
                        return null;
                    }

                    // Example: "A.B.C" gives core type "A.B" and subtype "C".
                    subType = clipboardType.Substring(lastDotIndex + 1);
                    coreType = clipboardType.Substring(0, lastDotIndex);
                    hmiType = factory.GetHmiTypeFullName(coreType);
                }
                else
                {
                    coreType = clipboardType;
                }
                return hmiType;
            }
            return null;
        }

        public IList GetRootObjectInfosCached(IFormatterCache formatterCache)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            IList uniqueRootInfos = null;

            if (formatterCache != null)
            {
                IIndependentFormatter formatter = formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
                if (formatter != null)
                {
                    // CoreObjects have been pasted into a project.

                    ITargetClipboardObjectList targetRootObjects = formatter.GetClipboardObjects();
                    if (targetRootObjects != null)
                    {
                        // All references to list elements shall remain unchanged. We may change properties.
                        foreach (ITargetClipboardObject coreObject in targetRootObjects)
                        {
                            if (uniqueRootInfos == null)
                            {
                                uniqueRootInfos = new List<RootObjectInfo>();
                            }
                            ICoreObject baseObject = coreObject.RealObject as ICoreObject;
                            if (baseObject != null && !baseObject.IsDeleted)
                            {
                                // The object is wrapped without a device, unlike the cached infos.
                                uniqueRootInfos.Add(new RootObjectInfo(baseObject, null));
                            }
                        }
                    }
                }
            }
            if (uniqueRootInfos == null)
            {
                uniqueRootInfos = new RootObjectInfo[0];
            }

            return uniqueRootInfos;
        }

        ///<summary>
        /// Filtering of root objects.
        ///</summary>
        ///<param name="unfiltered">Unfiltered list of root object infos.</param>
        ///<param name="hmiTypes">Types of paste allowed objects</param>
        ///<returns></returns>
        private IList FilterRootObjectInfos(IList unfiltered, List<Type> hmiTypes)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            if (hmiTypes.IsNullOrEmpty())
            {
                return unfiltered;
            }

            IList filtered = new List<RootObjectInfo>();
            foreach (object o in unfiltered)
            {
                RootObjectInfo info = o as RootObjectInfo;
                // A null info passes a null type to Contains and is dropped.
                if (hmiTypes.Contains(info?.Handle.HmiType))
                {
                    filtered.Add(info);
                }
            }

            return filtered;
        }

        /// <summary>
        /// Converts the shared CoreObject instance to be a list of dynamic HmiObjectHandles matching the given root
        /// objects. The call does not primarily create more or less handles than given, the semantic also depends on the root object count.
        /// This implies that it is necessary to differentiate a single root object and multiple root objects. For multi-root
        /// objects, only handles matching the root objects are added. For a single root object, handles for all formatter root objects are added,
        /// supporting later identification according to <c>the IPasteInLibraryPlugin.PasteAsReference</c> and related calls.
        /// </summary>
        /// <param name="rootObjectInfos">Objects matching the shared CoreObject instance.</param>
        /// <returns>List of HmiObjectHandle pointing to a CoreObject.</returns>
        private IList AttachRootObjects(IList rootObjectInfos)
        {
            if (IsSingleCellDataObject(m_dataObject))
            {
                // ME: There are no calls from an internal source of this class
                throw new InvalidOperationException("Unexpected call for single-cell data object.");
            }

            if (m_currentPlugin != null || rootObjectInfos == null ||
                rootObjectInfos.Count == 0)
            {
                // There are no plugin or core object root objects to convert
                return rootObjectInfos;
            }

            IList foundRootObjectInfos = null;
            IFormatterCache formatterCache = null;
            try
            {
                // open a local cache manually because it closes manually
                formatterCache = CreateFormatterCache(m_dataObject, m_targetContext);
                if (EnsureRootObjectInfosCached(formatterCache))
                {
                    // Only the first element decides whether the list is handled as cross-process
                    // or as core objects.
                    if (GetHandle(rootObjectInfos[0]) is CrossProcessHandle)
                    {
                        // CROSS-PROCESS --> SOURCE

                        Dictionary<int, int> index_Index_dictionary = new Dictionary<int, int>();

                        // Fill dictionary for identification enrolling all index parts
                        // of the given root objects handles.
                        for (int i = 0; i < rootObjectInfos.Count; i++)
                        {
                            CrossProcessHandle crossProcessHandle = GetHandle(rootObjectInfos[i]) as CrossProcessHandle;
                            if (crossProcessHandle != null)
                            {
                                    // Duplicate indexes throw here.
                                    index_Index_dictionary.Add(crossProcessHandle.Index, 0);
                                }
                        }

                        // Find source information in index order.
                        for (int i = 0; i < m_rootObjectInfos.Count; i++)
                        {
                            // Cached infos are matched by their 1-based position, which mirrors
                            // the numbering in EnsureRootObjectInfosCached.
                            if (index_Index_dictionary.ContainsKey(i + 1))
                            {
                                if (foundRootObjectInfos == null)
                                {
                                    foundRootObjectInfos = new List<RootObjectInfo>();
                                }
                                foundRootObjectInfos.Add(m_rootObjectInfos[i]);
                            }
                        }
                    }
                    else
                    {
                        // CORE OBJECT --> SOURCE

                        Dictionary<ObjectId, ObjectId> coreObjectIdsLookup = new Dictionary<ObjectId, ObjectId>();
                        for (int i = 0; i < rootObjectInfos.Count; i++)
                        {
                            HmiObjectHandle targetHandle = GetHandle(rootObjectInfos[i]);
                            // A handle without a core object throws here.
                            if (targetHandle != null && !coreObjectIdsLookup.ContainsKey(targetHandle.CoreObject.Id))
                            {
                                coreObjectIdsLookup.Add(targetHandle.CoreObject.Id, ObjectId.Null);
                            }
                        }
                        for (int i = 0; i < m_rootObjectInfos.Count; i++)
                        {
                            RootObjectInfo rootObjectInfo = m_rootObjectInfos[i] as RootObjectInfo;
                            if (rootObjectInfo != null && coreObjectIdsLookup.ContainsKey(rootObjectInfo.CoreObjectId))
                            {
                                if (foundRootObjectInfos == null)
                                {
                                    foundRootObjectInfos = new List<RootObjectInfo>();
                                }
                                foundRootObjectInfos.Add(rootObjectInfo);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (formatterCache != null)
                {
                    ReleaseFormatterCache(m_dataObject, m_targetContext);
                }
            }

            // Null when nothing matched.
            return foundRootObjectInfos;
        }

        #endregion RootObjectInfos

        #region Single-cell data objects

        /// <summary>
        /// Determines whether the data object contains a single-cell representation (contains 'ObjectIds').
        /// </summary>
        /// <param name="dataObject">The data object to check.</param>
        /// <returns>True if the given data object contains a single-cell representation (contains 'ObjectIds').</returns>
        private bool IsSingleCellDataObject(IDataObject dataObject)
        {
            return GetIsSingleCellDataObject(dataObject);
        }

        /// <summary>
        /// Determines whether the data object contains a single-cell representation (contains 'ObjectIds').
        /// </summary>
        /// <param name="dataObject">The data object to check.</param>
        /// <returns>True if the given data object contains a single-cell representation (contains 'ObjectIds').</returns>
        private static bool IsSingleCellDataObjectStatic(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                return false;
            }
            return dataObject.GetDataPresent("ObjectIds");
        }

        /// <summary>
        /// Gets the formatter service for the given target context.
        /// </summary>
        /// <param name="targetContext">The target context to get the service for.</param>
        /// <returns>The formatter service.</returns>
        private static IFormatterService GetFormatterService(IContext targetContext)
        {
            return targetContext.GetService(typeof(IFormatterService)) as IFormatterService;
        }

        /// <summary>
        /// Gets the shared IProjectMerger for the current targetContext, if available.
        /// This merger is provided by the formatter service extension, if available.
        /// </summary>
        private IProjectMerger SharedMerger
        {
            get
            {
                var formatterService = GetFormatterService(m_targetContext);
                if (formatterService != null)
                {
                    // Null when the formatter service is missing, and callers do not check for it.
                    return formatterService.GetSharedMerger(m_targetContext);
                }

                return null;
            }
        }
        #endregion Single-cell data objects
    }
}
