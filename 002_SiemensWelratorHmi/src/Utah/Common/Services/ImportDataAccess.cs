/*
 * Gives access to what the current import brought into the project. Root objects come from the
 * import state of the context's working context; each hardware device among them is replaced by
 * the HMI device linked under it, and the roots are enumerated filtered to the requested types.
 * Two query helpers add a filter to a member selector and hand it to the manager: one keeps
 * descendants of those roots in the manager's core context, the other keeps objects whose
 * ModifiedTime is at or after the import start. In migration mode neither helper adds a filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Openness.ObjectModel.DataExchange;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Welrator.HwConfiguration.Model;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    internal class ImportDataAccess : IImportDataAccess
    {
        /// <summary>
        /// Lower bound for the modified-time filter; the constructor overwrites the MaxValue
        /// initializer.
        /// </summary>
        private readonly DateTime m_ImportStartTime = DateTime.MaxValue;
        public ImportDataAccess(DateTime importStartTime)
        {
            m_ImportStartTime = importStartTime;
        }
        /// <summary>
        /// Returns null, not an empty enumerator, when the context is null or there is no import
        /// state or root list, so callers must check for null. With no target types given, any
        /// IHmiObject matches.
        /// </summary>
        public IEnumerator<IHmiObject> GetRootObjects(IContext context, IEnumerable<Type> targetTypes = null)
        {
            if (null == context)
            {
                return null;
            }
            IImportState importState = GetImportState(context);
            if (null == importState || null == importState.RootObjects)
            {
                return null;
            }
            IList<IBrowsable> rootObjects = ReplaceHwcnDeviceByHmiDevice(importState.RootObjects);
            if (targetTypes == null)
            {
                targetTypes = new List<Type>(new Type[] { typeof(IHmiObject) });
            }
            return new RootObjectsWrapper(new CoreEnumeratorWrapper<IHmiObject>(rootObjects.GetEnumerator(), true), targetTypes);
        }
        /// <summary>
        /// Keeps the order of the roots. A DeviceData core object is swapped for its HMI device
        /// when one is found and kept otherwise; every other root is kept as it is.
        /// </summary>
        private IList<IBrowsable> ReplaceHwcnDeviceByHmiDevice(IBrowsableCollection rootObjects)
        {
            IList<IBrowsable> list = new List<IBrowsable>();
            foreach (IBrowsable browsable in rootObjects)
            {
                ICoreObject coreObject = browsable as ICoreObject;
                if (null != coreObject && coreObject.IsTypeOf(typeof(DeviceData)))
                {
                    IBrowsable hmiDeviceFromHwcnDevice = GetHmiDeviceFromHwcnDevice(coreObject);
                    if (null != hmiDeviceFromHwcnDevice)
                    {
                        list.Add(hmiDeviceFromHwcnDevice);
                        continue;
                    }
                }
                list.Add(browsable);
            }
            return list;
        }
        /// <summary>
        /// Walks the device items and returns the HMI device linked from the first HMI application
        /// item that has one, or null when no item does.
        /// </summary>
        private static IBrowsable GetHmiDeviceFromHwcnDevice(ICoreObject hwcnDevice)
        {
            foreach (ICoreObject coreObject in hwcnDevice.GetLinkedObjects(DeviceData.DeviceItems))
            {
                if (coreObject.IsTypeOf(HmiApplicationData.FullName))
                {
                    IBrowsable browsable = coreObject.GetLinkedObject(HmiDeviceData.InRelations.HmiDevice) as IBrowsable;
                    if (null != browsable)
                    {
                        return browsable;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Defaults to a MemberSelector with ReturnBase set. Outside migration mode it returns an
        /// EmptyCollection when there are no roots or no root shares the manager's core context;
        /// otherwise the selector is limited to descendants of the matching roots.
        /// </summary>
        public IHmiObjectCollection GetImportedHmiObjects(IHmiObjects manager, IHmiObjectMemberSelector memberSelektor = null)
        {
            if (null == manager)
            {
                throw new ArgumentNullException("manager");
            }
            if (null == memberSelektor)
            {
                memberSelektor = new MemberSelector();
                memberSelektor.ReturnBase = true;
            }
            if (!manager.Context.IsInMigrationMode)
            {
                IEnumerator<IHmiObject> rootObjects = GetRootObjects(manager.Context);
                if (null == rootObjects)
                {
                    return new EmptyCollection(manager);
                }
                IList<IHmiObject> list = new List<IHmiObject>();
                while (rootObjects.MoveNext())
                {
                    // Roots from another core context are skipped, so only objects of the
                    // manager's own context are selected.
                    if (rootObjects.Current.Context.PeCoreContext == manager.Context.PeCoreContext)
                    {
                        list.Add(rootObjects.Current);
                    }
                }
                if (list.Count == 0)
                {
                    return new EmptyCollection(manager);
                }
                // The single descendant filter is wrapped in an AndFilter before it is added to
                // the selector.
                IMemberSelectorFilter filter = new Siemens.Welrator.Hmi.Utah.Common.Base.AndFilter(
                    (IList<IMemberSelectorFilter>)new List<IMemberSelectorFilter>()
                    {
                        new DescendantFilter(list)
                    }
                );
                memberSelektor.AddFilter(filter);
            }
            return manager.GetHmiObjectCollection(memberSelektor);
        }
        /// <summary>
        /// Uses the same selector default as above; outside migration mode the selector is limited
        /// to objects modified at or after the import start, while in migration mode the selector
        /// is passed through unfiltered.
        /// </summary>
        public IHmiObjectCollection GetHmiObjectsModifiedDuringImport(IHmiObjects manager, IHmiObjectMemberSelector memberSelektor = null)
        {
            if (null == manager)
            {
                throw new ArgumentNullException("manager");
            }
            if (null == memberSelektor)
            {
                memberSelektor = new MemberSelector();
                memberSelektor.ReturnBase = true;
            }
            if (!manager.Context.IsInMigrationMode)
            {
                IMemberSelectorFilter filter = new Siemens.Welrator.Hmi.Utah.Common.Base.AndFilter(
                    (IList<IMemberSelectorFilter>)new List<IMemberSelectorFilter>()
                    {
                        GetModifiedTimeFilter()
                    }
                );
                memberSelektor.AddFilter(filter);
            }
            return manager.GetHmiObjectCollection(memberSelektor);
        }
        private IImportState GetImportState(IContext context)
        {
            if (null == context)
            {
                return null;
            }
            return DataExchangeFactory.CreateImportStateInstance(context.PeWorkingContext);
        }
        /// <summary>
        /// GTE counts an object changed at exactly the import start time as modified during import;
        /// the attribute is read through ICoreAttributes.
        /// </summary>
        private IMemberSelectorFilter GetModifiedTimeFilter()
        {
            return new AttributeFilter(
                m_ImportStartTime,
                ArithmeticOperation.GTE,
                "ModifiedTime",
                typeof(ICoreAttributes)
            );
        }
        /// <summary>
        /// Enumerator over the roots that skips null entries and objects matching no target type;
        /// Current holds the last match.
        /// </summary>
        private class RootObjectsWrapper : IEnumerator<IHmiObject>
        {
            private CoreEnumeratorWrapper<IHmiObject> m_CoreEnumeratorWrapper;
            private IEnumerable<Type> m_TargetTypes;
            private IHmiObject m_Current;
            public RootObjectsWrapper(CoreEnumeratorWrapper<IHmiObject> coreEnumeratorWrapper, IEnumerable<Type> targetTypes)
            {
                if (null == coreEnumeratorWrapper)
                {
                    throw new ArgumentNullException("coreEnumeratorWrapper");
                }
                if (null == targetTypes)
                {
                    throw new ArgumentNullException("targetTypes");
                }
                m_CoreEnumeratorWrapper = coreEnumeratorWrapper;
                m_TargetTypes = targetTypes;
            }

            public IHmiObject Current
            {
                get
                {
                    return m_Current;
                }
            }
            public void Dispose()
            {
                m_CoreEnumeratorWrapper.Dispose();
            }
            object IEnumerator.Current
            {
                get
                {
                    return m_Current;
                }
            }
            public bool MoveNext()
            {
                while (m_CoreEnumeratorWrapper.MoveNext())
                {
                    if (IsTargetType(m_CoreEnumeratorWrapper.Current))
                    {
                        m_Current = m_CoreEnumeratorWrapper.Current;
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Only the inner enumerator is reset; Current keeps the last match until the next
            /// successful MoveNext.
            /// </summary>
            public void Reset()
            {
                m_CoreEnumeratorWrapper.Reset();
            }
            /// <summary>
            /// A type matches when either it or the object's runtime type is assignable from the
            /// other, so a target type more derived than the object's type also matches. For
            /// example, the default target IHmiObject matches every object that implements it.
            /// </summary>
            private bool IsTargetType(IHmiObject iHmiObject)
            {
                if (null == iHmiObject)
                {
                    return false;
                }
                foreach (Type t in m_TargetTypes)
                {
                    if (
                        t.IsAssignableFrom(iHmiObject.GetType()) ||
                        iHmiObject.GetType().IsAssignableFrom(t)
                       )
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
