/*
 * Routes deletions of core objects through one DLC that either deletes them at once or, between
 * StartCaching and StopCaching, collects them and deletes them as a batch when StopCaching runs.
 * The handler for the HmiTextLinkRemoved event also consults the collected list. An unlinked
 * object that lost its parent is accepted only if it is already queued for deletion; otherwise the
 * handler throws. Only StopCaching performs queued deletions, so each StartCaching needs a
 * matching StopCaching.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// DLC for delaying CoreObject.Delete() until the end of a command.
    /// </summary>
    public class CoreObjectDeleter : ILoadable, ICoreObjectDelete, IRealListener, ICoreObjectDeleteController
    {
        private const string s_HmiTextLinkRemovedEventId = "HmiTextLinkRemoved";
        /// <summary>
        /// True between StartCaching and StopCaching; it decides whether Delete queues an object or
        /// deletes it immediately.
        /// </summary>
        private bool m_cacheNonReusablesToBeDeleted;
        private IContext m_context = null;
        /// <summary>
        /// Created on the first queued object and reset to null after the batch is deleted, so null
        /// means nothing is queued. Duplicates are not filtered out.
        /// </summary>
        private System.Collections.IList m_nonReusableCoreObjectsToDelete;
        /// <summary>
        /// Format string for the exception raised from HandleEvent; {0} receives the unlinked
        /// object's Id.
        /// </summary>
        private string m_message = "Text {0} has no parent. Please delete the old text before the new value is set.";

        #region Properties

        internal bool CacheNonReusablesToBeDeleted
        {
            get
            {
                return m_cacheNonReusablesToBeDeleted;
            }
        }

        internal System.Collections.IList NonReusableCoreObjectsToDelete
        {
            get
            {
                return m_nonReusableCoreObjectsToDelete;
            }
        }
        #endregion

        #region ILoadable members and preceedings

        public bool Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context", "Parameter IContext context is null");
            }
            m_context = context;

            return true;
        }

        public void Delete(ICoreObject coreObject)
        {
            if (m_cacheNonReusablesToBeDeleted)
            {
                CacheObjectsForDelete(coreObject);
            }
            else
            {
                DeleteNow(coreObject);
            }
        }

        public void Detach()
        {
            // no code needed, because the recource cleaning
        }

        public void PostAttach()
        {
            // no dependends an other DLCs
        }

        public PreDetachResult PreDetach(bool canCloseQuery)
        {
            // The context is released only on a real detach, not on a close query. After that,
            // HandleEvent can no longer resolve object ids.
            if (canCloseQuery == false)
            {
                m_context = null;
            }
            return PreDetachResult.CanClose;
        }

        public void StartCaching()
        {
            m_cacheNonReusablesToBeDeleted = true;
        }

        public void StopCaching()
        {
            m_cacheNonReusablesToBeDeleted = false;
            DeleteCachedObjects();
        }

        void IRealListener.HandleEvent(string eventId, object sender, EventArgs args)
        {
            if (eventId != s_HmiTextLinkRemovedEventId)
            {
                return;
            }
            PEEventProxyEventArgs removeEventArgs = args as PEEventProxyEventArgs;
            if (removeEventArgs == null)
            {
                return;
            }

            // The first affected object that has no parent and is not queued for deletion ends the
            // loop with an exception, so the ids after it are not examined.
            foreach (ObjectId objectId in removeEventArgs.AffectedObjects)
            {
                ICoreObject unlinkedCoreObject = m_context.PeCorePersistence.ProjectContext.LookupInstance(objectId);
                if (CoreObjectHasNoParent(unlinkedCoreObject))
                {
                    throw new InvalidOperationException(string.Format(m_message, unlinkedCoreObject.Id));
                }
            }
        }

        #endregion

        #region Internals

        private void CacheObjectsForDelete(ICoreObject coreObject)
        {
            if (m_nonReusableCoreObjectsToDelete == null)
            {
                m_nonReusableCoreObjectsToDelete = new System.Collections.ArrayList();
            }
            m_nonReusableCoreObjectsToDelete.Add(coreObject);
        }

        /// <summary>
        /// A null object counts as having a parent, so it never triggers the exception. An orphan
        /// that is queued for deletion is also tolerated.
        /// </summary>
        private bool CoreObjectHasNoParent(ICoreObject coreObject)
        {
            if (coreObject != null)
            {
                if (coreObject.GetParent() == null)
                {
                    if (CoreObjectIsCachedForDelete(coreObject) == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool CoreObjectIsCachedForDelete(ICoreObject coreObject)
        {
            if (m_nonReusableCoreObjectsToDelete == null)
            {
                return false;
            }
            if (m_nonReusableCoreObjectsToDelete != null && !m_nonReusableCoreObjectsToDelete.Contains(coreObject))
            {
                return false;
            }
            return true;
        }

        private void DeleteCachedObjects()
        {
            if (m_nonReusableCoreObjectsToDelete == null)
            {
                return;
            }
            // Objects are deleted in the order they were queued. The list is cleared only after
            // the loop, so an exception from Delete leaves it populated.
            foreach (ICoreObject coreObject2Delete in m_nonReusableCoreObjectsToDelete)
            {
                DeleteNow(coreObject2Delete);
            }
            m_nonReusableCoreObjectsToDelete = null;
        }

        private void DeleteNow(ICoreObject coreObject)
        {
            // Skips null entries and objects already deleted, for example an object that was
            // queued twice.
            if (coreObject != null && !coreObject.IsDeleted)
            {
                coreObject.Delete();
            }
        }
        #endregion
    }
}
