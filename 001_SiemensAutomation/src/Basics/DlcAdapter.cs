/*
 * Presents an arbitrary non-IDlc object through the IDlc and IServiceProvider contracts. The
 * constructor queries the wrapped object once for optional capability services. Each IDlc member
 * forwards to the matching service, or falls back to a default when that service is absent. The
 * working context passed to Attach is kept for equality and hashing, and serves as the fallback
 * WorkingContext.
 */
using System;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// So called "poor's man" DlcServices implementation.
    /// This class is a legacy wrapper for legacy class instances 
    /// returned by <see cref="DlcManagerExtensions.GetLoadedWrappedObject(IDlcManager, IWorkingContext, string)"/>
    /// to keep backward compatibility with expected type. 
    /// 
    /// DlcAdapterFactory is used in the DlcInfo internally to create the correct kind of an instance.
    /// </summary>
    [InternalUse]
    internal class DlcAdapter : IDlc, IServiceProvider
    {
        private readonly object m_WrappedObject;

        private readonly IWorkingContextProvider m_LazyWorkingContextProvider;

        private readonly IAttachable m_LazyAttachable;

        private readonly IDetachable m_LazyDetachable;

        private readonly IDlcLegacy m_LazyDlcLegacy;

        private IWorkingContext m_WorkingContext;


        protected DlcAdapter(object wrappedObject)
        {
            //guard
            if (wrappedObject == null)
            {
                throw new ArgumentNullException("wrappedObject");
            }
            if (wrappedObject is IDlc)
            {
                throw new ArgumentException("Wrapping an IDlc is not supported; use IDlc directly.", "wrappedObject");
            }

            m_WrappedObject = wrappedObject;

            // Each lookup may yield null; the IDlc members below check for that and supply
            // defaults instead.
            m_LazyWorkingContextProvider = GetServiceOrNull<IWorkingContextProvider>(wrappedObject);
            m_LazyAttachable = GetServiceOrNull<IAttachable>(wrappedObject);
            m_LazyDetachable = GetServiceOrNull<IDetachable>(wrappedObject);

            m_LazyDlcLegacy = GetServiceOrNull<IDlcLegacy>(wrappedObject);
        }

        public static DlcAdapter Create(object wrappedObject)
        {
            return new DlcAdapter(wrappedObject);
        }

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            // The context is stored even when the wrapped object has no IAttachable, and in that
            // case attaching reports success.
            return m_LazyAttachable?.Attach(workingContext) ?? true;
        }

        void IDlc.PostAttach()
        {
            m_LazyAttachable?.PostAttach();
        }

        void IDlc.PreDetach()
        {
            // With an IDetachable, the wrapped object handles pre-detach itself; otherwise a
            // disposable wrapped object is disposed at this point, and Detach later does nothing.
            if (m_LazyDetachable != null)
            {
                m_LazyDetachable?.PreDetach();
                return;
            };

            (m_WrappedObject as IDisposable)?.Dispose();
        }

        void IDlc.Detach()
        {
            m_LazyDetachable?.Detach();
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            // A missing IDlcLegacy or a null clone yields null; otherwise the clone is wrapped
            // with DlcAdapter.Create, so DlcAdapterFactory's NeedsTransparentDlcAdapterAttribute
            // check is not applied to it.
            IDlcLegacy cloned = m_LazyDlcLegacy?.Clone(workingContext);
            if (cloned == null)
            {
                return null;
            }
            return Create(cloned);
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return m_LazyDlcLegacy?.CanUnload ?? PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return m_LazyDlcLegacy?.ClassName ?? m_WrappedObject.GetType().FullName; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            // A context reported by the wrapped object takes precedence over the one stored at
            // Attach.
            get { return m_LazyWorkingContextProvider?.WorkingContext ?? m_WorkingContext; }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            // The wrapped object is asked first; only when it yields nothing does the adapter
            // offer itself, for example for typeof(IDlc), and any other type gives null.
            var result = ServiceProviderHelper.AccessService(m_WrappedObject, serviceType);
            if (result == null)
            {
                if (serviceType.IsInstanceOfType(this) == false)
                {
                    return null;
                }
                result = this;
            }

            return result;
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares; since Attach sets the context,
            // the hash of an adapter can change once it is attached.
            return ((m_WrappedObject.GetHashCode() * 397) ^ (m_WorkingContext?.GetHashCode() ?? 0));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            var dlcAdapter = obj as DlcAdapter;
            // Two adapters are equal when they wrap equal objects and hold equal stored contexts,
            // where both contexts may be null.
            return dlcAdapter != null
                && m_WrappedObject.Equals(dlcAdapter.m_WrappedObject) && Equals(m_WorkingContext, dlcAdapter.m_WorkingContext);
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", "DlcAdapter", m_WrappedObject);
        }

        private static T GetServiceOrNull<T>(object serviceProvider) where T : class
        {
            T result;

            if (serviceProvider.TryGetService(out result) == false)
            {
                return null;
            }
            return result;
        }
    }
}
