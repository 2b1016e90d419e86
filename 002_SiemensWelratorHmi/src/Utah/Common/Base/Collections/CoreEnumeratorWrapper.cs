/*
 * Wraps an untyped enumerator of core objects and turns each current item into an HMI handle, HMI
 * base object or HMI object, returned as T. CreateCoreEnumerator builds the underlying query
 * enumerator from a manager and collection params. The same params supply ReturnBase and Device,
 * which GetCurrent reads on every access to Current, so each item is converted again when it is
 * read and nothing is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    public class CoreEnumeratorWrapper<T>: IEnumerator<T>
    {
        private IEnumerator m_CoreEnumerator;
        private IHmiObjectCollectionParams m_CollectionParams;

        public static IEnumerator CreateCoreEnumerator(IHmiObjects manager, IHmiObjectCollectionParams collectionParams)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            // The query expression stays null unless the params are also a member selector, and it
            // is passed on as null in that case.
            IQueryExpression queryExpression = null;
            if (collectionParams is IHmiObjectMemberSelector)
            {
                queryExpression = ((IHmiObjectMemberSelector)collectionParams).GetPeMemberSelector(manager);
            }

            IQueryEnumerator queryEnumerator = manager.Context.PeCoreContext.GetQueryEnumerator(queryExpression);
            // LoadParams and PageSize are copied only when both the enumerator and the params
            // exist; with null params the enumerator keeps its own settings.
            if (queryEnumerator != null && collectionParams != null)
            {
                queryEnumerator.LoadParams = collectionParams.LoadParams;
                queryEnumerator.PageSize = collectionParams.PageSize;
            }
            return queryEnumerator;
        }

        /// <summary>
        /// The second argument is true exactly when T is HmiObjectHandle or a subtype. The device
        /// is null unless one is given.
        /// </summary>
        public CoreEnumeratorWrapper(IEnumerator coreEnumerator)
            : this(coreEnumerator, new HmiObjectCollectionParams(false, typeof(HmiObjectHandle).IsAssignableFrom(typeof(T)), null))
        { }
        public CoreEnumeratorWrapper(IEnumerator coreEnumerator, bool returnBase)
            : this(coreEnumerator, new HmiObjectCollectionParams(returnBase, typeof(HmiObjectHandle).IsAssignableFrom(typeof(T)), null))
        { }
        public CoreEnumeratorWrapper(IEnumerator coreEnumerator, IHmiObject device)
            : this(coreEnumerator, new HmiObjectCollectionParams(false, typeof(HmiObjectHandle).IsAssignableFrom(typeof(T)), null, device))
        { }
        public CoreEnumeratorWrapper(IEnumerator coreEnumerator, IHmiObject device, bool returnBase)
            : this(coreEnumerator, new HmiObjectCollectionParams(returnBase, typeof(HmiObjectHandle).IsAssignableFrom(typeof(T)), null, device))
        { }

        public CoreEnumeratorWrapper(IHmiObjects manager, IHmiObjectCollectionParams collectionParams)
            :this(CreateCoreEnumerator(manager, collectionParams), collectionParams)
        { }

        /// <summary>
        /// A null coreEnumerator is accepted here; MoveNext, Reset and Current then throw
        /// InvalidOperationException.
        /// </summary>
        public CoreEnumeratorWrapper(IEnumerator coreEnumerator, IHmiObjectCollectionParams collectionParams)
        {
            m_CoreEnumerator = coreEnumerator;
            m_CollectionParams = collectionParams;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wrapped enumerator is disposed, and only if it implements IDisposable; with
        /// disposing false nothing happens.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && m_CoreEnumerator is IDisposable)
            {
                ((IDisposable)m_CoreEnumerator).Dispose();
            }
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get
            {
                return GetCurrent();
            }
        }

        public T Current
        {
            get
            {
                // The cast holds only if T matches the kind GetCurrent produced: a handle type
                // when ReturnHandles is true, otherwise a type the HMI object can be cast to.
                return (T)GetCurrent();
            }
        }

        public bool MoveNext()
        {
            if (CoreEnumerator == null)
            {
                throw new InvalidOperationException("No core enumerator attached.");
            }
            return CoreEnumerator.MoveNext();
        }

        public void Reset()
        {
            if (CoreEnumerator == null)
            {
                throw new InvalidOperationException("No core enumerator attached.");
            }

            CoreEnumerator.Reset();
        }

        #endregion

        #region Protected Helpers
        protected virtual object GetCurrent()
        {
            if (CoreEnumerator == null)
            {
                throw new InvalidOperationException("No core enumerator attached.");
            }

            object result = null;

            object coreObject = CoreEnumerator.Current;
            // Handles take precedence over ReturnBase. For example, with T = HmiObjectHandle and
            // ReturnBase true, the result is still a handle.
            if (ReturnHandles)
            {
                result = HmiObjectConstants.GetHandleFromObject(coreObject, Device, false);
            }
            else if (ReturnBase)
            {
                result = HmiObjectConstants.GetHmiBaseObjectFromObject(coreObject, Device, false);
            }
            else
            {
                result = HmiObjectConstants.GetHmiObjectFromObject(coreObject, Device, false);
            }

            return result;
        }

        protected IEnumerator CoreEnumerator
        {
            get
            {
                return m_CoreEnumerator;
            }
        }

        /// <summary>
        /// Derived from T alone, so the handle flag set in the params is not consulted here.
        /// </summary>
        protected bool ReturnHandles
        {
            get
            {
                return typeof(HmiObjectHandle).IsAssignableFrom(typeof(T));
            }
        }

        /// <summary>
        /// Without params the wrapper returns full HMI objects rather than base objects.
        /// </summary>
        protected bool ReturnBase
        {
            get
            {
                if (m_CollectionParams == null)
                {
                    return false;
                }
                return m_CollectionParams.ReturnBase;
            }
        }

        /// <summary>
        /// Without params the conversions in GetCurrent get a null device.
        /// </summary>
        protected IHmiObject Device
        {
            get
            {
                if (m_CollectionParams == null)
                {
                    return null;
                }
                return m_CollectionParams.Device;
            }
        }
        #endregion

    }
}
