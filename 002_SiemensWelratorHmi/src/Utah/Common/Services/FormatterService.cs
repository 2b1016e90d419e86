/*
 * Provides clipboard access, formatters and project mergers for cut, copy and paste. After Attach
 * stores the context, each clipboard call reloads the clipboard service through CopyPasteUtility,
 * and it does nothing or returns null when no service is found. Formatters are created new on
 * every call. Project mergers come from a shared-data path when a shared data object is set;
 * otherwise they come from one static cache entry keyed by target context and data object
 * reference. The static constructor builds the merger plugin selectors from type names, and both
 * IsDataObjectSupported and every merger use them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    public class FormatterService : IFormatterService, ILoadable
    {
        #region Private fields

        private IContext m_context;
        private IClipboardService m_clipboardService;
        #endregion

        #region Private static fields & properties

        /// <summary>
        /// Returns the static array filled by the static constructor, so all instances share the
        /// same selectors.
        /// </summary>
        private static IMergerPluginSelector[] MergerPluginSelectors => s_PluginSelectors;

        /// <summary>
        /// These three statics form a single process-wide cache entry that is set and cleared
        /// together, across every instance.
        /// </summary>
        private static IContext s_CachedTargetContext;
        private static IDataObject s_CachedDataObject;
        private static IProjectMerger s_CachedProjectMerger;

        #endregion

        #region Private methods
        /// <summary>
        /// Only "Edit.Cut" and "Edit.Copy" map; any other id, including null, returns false with
        /// Copy as a filler out value that CreateDataObject does not use.
        /// </summary>
        private static bool MapHmiCommandId2Operation(string hmiCommandId, out Operation operation)
        {
            var mappingResolved = false;
            switch (hmiCommandId)
            {
                case "Edit.Cut":
                    operation = Operation.Cut;
                    mappingResolved = true;
                    break;
                case "Edit.Copy":
                    operation = Operation.Copy;
                    mappingResolved = true;
                    break;
                default:
                    operation = Operation.Copy;
                    break;
            }
            return mappingResolved;
        }
        #endregion

        #region Static private fields
        private static readonly IMergerPluginSelector[] s_PluginSelectors;
        /// <summary>
        /// Each pair holds the assembly name first and the full type name second; the constructor
        /// joins them as "type, assembly" for Type.GetType.
        /// </summary>
        private static readonly string[][] s_PluginSelectorTypeNames =
        {
            new[]
            {
                "Siemens.Welrator.Hmi.Tag.Managers.Scan",
                "Siemens.Welrator.Hmi.Utah.Tag.CoreTagMergerPluginSelector"
            },
            new[]
            {
                "Siemens.Welrator.Hmi.Library.Core",
                "Siemens.Welrator.Hmi.Utah.Common.Base.Library.HmiLibraryByRefTypesPluginSelector"
            },
            new[]
            {
                "Siemens.Welrator.Hmi.Globalization.Managers.Scan",
                "Siemens.Welrator.Hmi.Utah.Globalization.InternalImageMergerPluginSelector"
            },
            new[]
            {
                "Siemens.Welrator.Hmi.Alarm.Managers.Scan",
                "Siemens.Welrator.Hmi.Utah.Alarm.AlarmClassMergerPluginSelector"
            }
        };

        static FormatterService()
        {
            if (s_PluginSelectors == null)
            {
                if (s_PluginSelectorTypeNames != null)
                {
                    // There is one slot per name pair, in table order; a type that can't be
                    // resolved, or that is not an IMergerPluginSelector, leaves its slot null.
                    s_PluginSelectors = new IMergerPluginSelector[s_PluginSelectorTypeNames.Length];

                    for (var i = 0; i < s_PluginSelectorTypeNames.Length; i++)
                    {
                        var type = Type.GetType(s_PluginSelectorTypeNames[i][1] + ", " + s_PluginSelectorTypeNames[i][0]);
                        if (type != null)
                        {
                            s_PluginSelectors[i] = (Activator.CreateInstance(type) as IMergerPluginSelector);
                        }
                    }
                }
            }
        }
        #endregion

        #region IFormatterService Implementation
        public IDataObject CreateDataObject()
        {
            IDataObject retVal = null;
            // The service is looked up again on every call rather than once at Attach.
            if (EnsureClipboardServiceLoaded())
            {
                retVal = m_clipboardService.CreateDataObject();
            }
            return retVal;
        }

        public IDataObject CreateDataObject(string hmiCommandId)
        {
            IDataObject retVal = null;
            if (EnsureClipboardServiceLoaded())
            {
                Operation operation;
                // When the id does not map, the parameterless overload is used, so no cut or copy
                // operation is attached to the data object.
                retVal = MapHmiCommandId2Operation(hmiCommandId, out operation)
                    ? m_clipboardService.CreateDataObject(operation)
                    : m_clipboardService.CreateDataObject();
            }
            return retVal;
        }

        public IDataObject GetClipboardData()
        {
            IDataObject retVal = null;
            if (EnsureClipboardServiceLoaded())
            {
                retVal = m_clipboardService.GetClipboardData();
            }

            return retVal;
        }

        public void SetClipboardData(IDataObject data, bool copy)
        {
            if (EnsureClipboardServiceLoaded())
            {
                m_clipboardService.SetClipboardData(data, copy);
            }
        }

        public void SetClipboardData(IDataObject data)
        {
            // Defaults copy to false.
            SetClipboardData(data, false);
        }

        public IUtahFormatter GetFormatter(IContext sourceContext, string hmiCommandId)
        {
            // Each call returns a new formatter; nothing is cached here.
            return new UtahFormatter(sourceContext, hmiCommandId);
        }

        public IUtahFormatter GetFormatter(IContext sourceContext)
        {
            return GetFormatter(sourceContext, null);
        }

        public IUtahFormatter GetFormatter(string hmiCommandId)
        {
            // Uses the context stored by Attach, which is null until Attach has run.
            return GetFormatter(m_context, hmiCommandId);
        }

        public IUtahFormatter GetFormatter()
        {
            return GetFormatter(m_context, null);
        }

        public IProjectMerger GetProjectMerger(IContext targetContext, IDataObject data)
        {
            // Reading SharedFormatter builds the shared formatter as a side effect whenever a
            // shared data object is set. This path creates a new merger on every call and bypasses
            // the static cache.
            if (SharedFormatter != null && SharedDataObject != null)
            {
                var projectMerger = new ProjectMergerDragDrop(MergerPluginSelectors, targetContext);
                if (data != null)
                {
                    projectMerger.DataObject = data;
                }
                return projectMerger;
            }

            // Without shared data, the single static cache entry is reused or replaced.
            return GetCachedProjectMerger(targetContext, data);
        }

        private IProjectMerger GetCachedProjectMerger(IContext targetContext, IDataObject data)
        {
            // If we have a cached project merger and both targetContext
            // and dataobject didn't change we return cached project merger
            if (s_CachedProjectMerger != null
                && ReferenceEquals(s_CachedTargetContext, targetContext)
                && ReferenceEquals(s_CachedDataObject, data))
            {
                return s_CachedProjectMerger;
            }

            // Clear cached values, has to be done before creation of new project merger
            ClearCachedProjectMerger();
            // The cache matches only by reference, so an equal but distinct context or data object
            // misses it. Clearing first means a call with a null targetContext leaves the cache
            // empty rather than stale.
            return CreateAndCacheProjectMerger(targetContext, data);
        }

        static private IProjectMerger CreateAndCacheProjectMerger(IContext targetContext, IDataObject data)
        {
            if (targetContext == null)
            {
                return null;
            }

            s_CachedProjectMerger = new ProjectMergerDragDrop(MergerPluginSelectors, targetContext);

            // Cache variables to control future calls
            s_CachedTargetContext = targetContext;
            // Null data is cached as well, so a later call with the same context and null data
            // returns this same merger.
            s_CachedDataObject = data;

            if (data != null)
            {
                s_CachedProjectMerger.DataObject = data;
            }

            return s_CachedProjectMerger;
        }

        private static void ClearCachedProjectMerger()
        {
            s_CachedTargetContext = null;
            s_CachedDataObject = null;
            s_CachedProjectMerger = null;
        }

        public IProjectMerger GetProjectMerger(IContext targetContext)
        {
            return GetProjectMerger(targetContext, null);
        }

        public bool IsDataObjectSupported(IDataObject dataObject, IContext targetContext)
        {
            return IsDataObjectSupported(dataObject, targetContext, null);
        }

        public bool IsDataObjectSupported(IDataObject dataObject, IContext targetContext, string target)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            // Data carrying the "utah_id" format is accepted before any plugin is asked.
            if (dataObject.GetDataPresent("utah_id"))
            {
                return true;
            }

            var plugins = MergerPluginSelectors;
            if (plugins != null)
            {
                // Selectors are asked in table order, and the first one that accepts ends the
                // search.
                for (var i = 0; i < plugins.Length; i++)
                {
                    // A selector that failed to load leaves a null slot, which is skipped as the
                    // project merger skips it.
                    if (plugins[i] != null && plugins[i].CanHandle(dataObject, targetContext, target))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void AddPluginData(IUtahFormatter formatter)
        {
            // Empty Internal implementation
        }
        #endregion

        #region Shared Data
        private IUtahFormatter m_sharedFormatter;
        private IDataObject m_sharedDataObject;
        private Dictionary<IContext, IProjectMerger> m_sharedMergers;

        public IDataObject SharedDataObject
        {
            get { return m_sharedDataObject; }
            set
            {
                // Any assignment, even of the same object, drops the shared formatter and the
                // per-context mergers so they are rebuilt from the new data.
                m_sharedDataObject = value;
                m_sharedFormatter = null;
                m_sharedMergers = null;
            }
        }

        public IUtahFormatter SharedFormatter
        {
            get
            {
                // The formatter is built lazily on the first read after data is set; it stays null
                // while no shared data object exists.
                if (m_sharedFormatter == null && m_sharedDataObject != null)
                {
                    m_sharedFormatter = GetFormatter();
                    m_sharedFormatter.SetBaseData(m_sharedDataObject);
                }
                return m_sharedFormatter;
            }
        }

        public IProjectMerger GetSharedMerger(IContext targetContext)
        {
            if (m_sharedDataObject == null)
            {
                return null;
            }

            if (m_sharedMergers == null)
            {
                m_sharedMergers = new Dictionary<IContext, IProjectMerger>();
            }

            IProjectMerger projectMerger;
            if (!m_sharedMergers.TryGetValue(targetContext, out projectMerger))
            {
                // The shared data object is non-null here, so GetProjectMerger takes its shared
                // path and builds a new merger. The dictionary then limits this to one merger per
                // target context until SharedDataObject is set again.
                projectMerger = GetProjectMerger(targetContext, m_sharedDataObject);
                m_sharedMergers.Add(targetContext, projectMerger);
            }
            return projectMerger;
        }
        #endregion

        /// <summary>
        /// Helper function to ensure that the clipboard-service is loaded (if it is there).
        /// </summary>
        private bool EnsureClipboardServiceLoaded()
        {
            // The field is overwritten on every call, so a failed lookup also discards a service
            // loaded earlier.
            m_clipboardService = CopyPasteUtility.LoadClipboardService(m_context);
            return m_clipboardService != null;
        }

        #region ILoadable Member

        /// <summary>
        /// The stored context feeds the clipboard lookup and the parameterless GetFormatter
        /// overloads, so Attach must run before either.
        /// </summary>
        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            m_context = context;
            return true;
        }

        void ILoadable.PostAttach()
        {
        }

        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            // Never blocks closing, whatever canCloseQuery is.
            return PreDetachResult.CanClose;
        }

        void ILoadable.Detach()
        {
        }
        #endregion
    }
}
