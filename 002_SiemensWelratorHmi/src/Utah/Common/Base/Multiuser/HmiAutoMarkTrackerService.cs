using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Multiuser.AutoMark;
using Siemens.Automation.Multiuser.Workflow.BL.Utilities;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser
{
    /// <summary>
    /// Tracker for AutoMark. Update the object that must be AutoMarked when they are changed
    /// </summary>
    public class HmiAutoMarkTrackerService :
        IHmiAutoMarkTrackerService,
        ILoadable,
        IChangeHookService
    {
        /// <summary>
        /// Null until Attach is called and again after Detach; most members dereference it without
        /// a check.
        /// </summary>
        private IContext m_Context = null;

        /// <summary>
        /// HashSet of changed objects
        /// </summary>
        private HashSet<object> m_ChangedObjects = new HashSet<object>();

        private HashSet<object> m_filterObjects = new HashSet<object>();
        List<string> m_filterTypes = new List<string>();
        /// <summary>
        /// Starts as the object filter with an empty set, so StopTracking before any activation
        /// returns an empty list.
        /// </summary>
        private FilterType m_filter = FilterType.Objects;

        private IChangeHookRegisterService m_changeHookRegisterService;

        #region ILoadable Interface

        /// <summary>
        /// Called from eae after all services and dlcs are attached
        /// </summary>
        public void PostAttach()
        {
            // do nothing
        }

        /// <summary>
        /// Attaches this service to a running context.
        /// </summary>
        /// <param name="context">The Utah context.</param>
        /// <returns>true if attach is successful otherwise false.</returns>
        public bool Attach(IContext context)
        {
            if (context != null)
            {
                m_Context = context;
            }

            //If project is StandardP/ESP or ReadonlyServerProject , this service is not Attach.
            if (ProjectStateInformation.IsLocalSessionPersistenceContext(m_Context.PeWorkingContext) ||
                (ProjectStateInformation.IsServerProjectPersistenceContext(m_Context.PeWorkingContext) && !(ProjectStateInformation.IsReadOnlyPersistenceContext(m_Context.PeWorkingContext))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the context can be detached now or not.
        /// </summary>
        /// <param name="canCloseQuery">closing request can be ignored.</param>
        /// <returns>PreDetachResult</returns>
        public PreDetachResult PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Detaches the context from this service.
        /// </summary>
        public void Detach()
        {
            m_Context = null;
        }

        #endregion ILoadable Interface

        #region IHmiAutoMarkService Interface

        /// <summary>
        /// Start the tracking for all objects for the auto mark
        /// </summary>
        public void ActivateTracking()
        {
            m_filter = FilterType.None;
            ActivateTheTracking();
        }

        public void ActivateTracking(List<string> typeFilter)
        {
            m_filter = FilterType.Type;
            m_filterTypes = typeFilter;
            ActivateTheTracking();
        }

        /// <summary>
        /// Every item must be an IHmiObject or the cast throws; the wrapped base objects are
        /// stored, because those are what change events report.
        /// </summary>
        public void ActivateTracking(List<object> objectFilter)
        {
            m_filter = FilterType.Objects;
            m_filterObjects = new HashSet<object>();

            foreach (IHmiObject item in objectFilter)
            {
                m_filterObjects.Add(item.BaseHmiObject);
            }
            ActivateTheTracking();
        }

        public void ActivateTracking(List<IHmiObject> objectFilter)
        {
            m_filter = FilterType.Objects;
            // Unlike the List<object> overload, these wrappers are stored as given, not their base
            // objects.
            m_filterObjects = new HashSet<object>(objectFilter);
            ActivateTheTracking();
        }

        public void AddMoreFilterObjects(List<IHmiObject> objectFilter)
        {
            // The set is never null in this class because every path assigns a new set, so this
            // branch never runs from the code here.
            if (m_filterObjects == null)
            {
                ActivateTracking(objectFilter);
            }

            foreach (IHmiObject item in objectFilter)
            {
                m_filterObjects?.Add(item);
            }
        }

        /// <summary>
        /// Stop the tracking for the auto mark
        /// </summary>
        public List<object> StopTracking()
        {
            var changeHookRegisterService = ChangeHookRegisterService;

            // The property is read twice; the second read returns the cached or null value without
            // a new lookup.
            if (ChangeHookRegisterService != null)
            {
                // unsubscribe from changes
                changeHookRegisterService.UnRegisterForOnObjectChanged("Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser.IHmiAutoMarkTrackerService");
            }

            // The result is read before the sets are cleared; the filter mode and type list stay
            // as they were for the next activation.
            List<object> changedObjects = GetObjectToAutomarkChangeList();
            m_ChangedObjects.Clear();
            m_filterObjects.Clear();
            return changedObjects;
        }

        /// <summary>
        /// Something changed -> mark the object to change for AutoMark
        /// </summary>
        /// <param name="eventObject">The object whose property has changed</param>
        /// <param name="args">Event arguments</param>
        /// <param name="affectedCategory">Set of bit flags indicating which categories are affected (watch or compile)</param>
        /// <param name="propertyName">Name of the property that has changed</param>
        /// <param name="oldValue">The old value of the property.</param>
        public void OnObjectChanged(object eventObject, HmiObjectEventArgs args, AffectedCategories affectedCategory, string propertyName, object oldValue)
        {
            // Only compile-relevant changes are recorded; the HashSet keeps each object once
            // however often it changes.
            if (IsCompilerAffected(affectedCategory))
            {
                m_ChangedObjects.Add(eventObject);
            }
        }

        /// <summary>
        /// Link changes are not tracked.
        /// </summary>
        /// <param name="eventObject">The object whose link has changed</param>
        /// <param name="affectedCategory">Set of bit flags indicating which categories are affected (watch or compile)</param>
        /// <param name="propertyName">Name of the property that has to be handled</param>
        /// <param name="device">The device to which the object has to be connected</param>
        public void OnObjectLinkChanged(object eventObject, AffectedCategories affectedCategory, string propertyName, object device)
        {
        }
        #endregion IHmiAutoMarkService Interface

        /// <summary>
        /// Retrieve the list of all objects that has to be set into Change list based on the filter and objects which have changed
        /// </summary>
        private List<object> GetObjectToAutomarkChangeList()
        {
            switch (m_filter)
            {
                case FilterType.None:
                    return GetAllObjectsWhichAreChanged();

                case FilterType.Objects:
                    return GetObjectToAutomarkChangeListBasedOnObjectFilter();

                case FilterType.Type:
                    return GetObjectToAutomarkChangeListBasedOnTypeFilter();

                // Unreachable with the three defined filter values; callers would receive null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Retrieves the list of all changed objects
        /// </summary>
        private List<object> GetAllObjectsWhichAreChanged()
        {
            var listOfObjectToAutomark = m_ChangedObjects.ToList();
            return listOfObjectToAutomark;
        }

        /// <summary>
        /// Retrieves the list of objects based on the type filtering
        /// </summary>
        private List<object> GetObjectToAutomarkChangeListBasedOnTypeFilter()
        {
            var listOfObjectToAutomark =
                m_ChangedObjects.Where(x => x is IHmiObject && m_filterTypes.Contains((x as IHmiObject).GetType().Name)).ToList();
            return listOfObjectToAutomark;
        }

        /// <summary>
        /// Retrieves the list of objects based on the object filtering
        /// </summary>
        private List<object> GetObjectToAutomarkChangeListBasedOnObjectFilter()
        {
            var listOfObjectToAutomark =
                m_ChangedObjects.Where(x => m_filterObjects.Contains(x)).ToList();
            return listOfObjectToAutomark;
        }

        /// <summary>
        /// Checks if the CompilerChange bit is set in affected categories
        /// </summary>
        private static bool IsCompilerAffected(AffectedCategories affectedCategory)
        {
            // A non-zero masked value means the CompilerChange bit is set, even when other bits
            // are set as well.
            return (affectedCategory & AffectedCategories.Es2Rt) > AffectedCategories.None;
        }

        private IChangeHookRegisterService ChangeHookRegisterService
        {
            get
            {
                // On read-only persistence no service is looked up, so tracking silently does
                // nothing; a value cached earlier is still returned.
                if (!m_Context.IsPersistenceReadOnly)
                {
                    if (m_changeHookRegisterService == null)
                    {
                        m_changeHookRegisterService = m_Context.GetService(typeof(IChangeHookRegisterService)) as IChangeHookRegisterService;
                    }
                }

                return m_changeHookRegisterService;
            }
        }

        private void ActivateTheTracking()
        {
            var changeHookRegisterService = ChangeHookRegisterService;
            if (ChangeHookRegisterService != null)
            {
                // subscribe for changes
                changeHookRegisterService.RegisterForOnObjectChanged("Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser.IHmiAutoMarkTrackerService");
            }
        }
    }
}
