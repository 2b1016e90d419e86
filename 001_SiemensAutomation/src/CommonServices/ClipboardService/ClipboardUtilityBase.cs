using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Siemens.Automation.CommonServices.ClipboardService
{
        /// <summary>
        /// Base class of the clipboard utilities.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This base class provides some basic functions for the derived clipboard utilities.
        /// </para>
        /// <para>
        /// The constructor accepting a source operation creates a formatter cache by the clipboard service.
        /// The formatter cache is closed on dispose if this class owns it.
        /// </para>
        /// @VulcanPublicType
        /// </remarks>
        internal abstract class ClipboardUtilityBase : IClipboardUtility, IDisposable
        {
        /// <summary>
        /// Add one instance of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        protected abstract bool AddClipboardSource(object sourceObject);

        /// <summary>
        /// Add one instance of a <see cref="IClipboardSource"/> instance into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        protected abstract bool AddClipboardSource(IClipboardSource sourceObject);

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added.</param>
        protected abstract void AddClipboardSource(IList<object> sourceObjects);

        /// <summary>
        /// Add some instances of <see cref="IClipboardSource"/> into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added.</param>
        protected abstract void AddClipboardSource(IList<IClipboardSource> sourceObjects);

        /// <summary>
        /// Protected contructor.
        /// </summary>
        /// <remarks>This constructor creates a new formatter cache for site operation.</remarks>
        /// <param name="clipboardService">Clipboard service, must not null.</param>
        /// <param name="sourceOperation">The source operation of the clipboard item.</param>
        /// <exception cref="ArgumentNullException"><paramref name="clipboardService"/> is null.</exception>
        protected ClipboardUtilityBase(IClipboardService clipboardService, Operation sourceOperation)
            : this(true, true, clipboardService,
                clipboardService != null ? clipboardService.CreateFormatterCache(sourceOperation) : null, true)
        {
            // The chained constructor has already run, and its guarded argument skips
            // CreateFormatterCache when the service is null. So a null service is reported here as
            // ArgumentNullException rather than as a NullReferenceException.
            if (clipboardService == null)
            {
                throw new ArgumentNullException("clipboardService");
            }
        }

        /// <summary>
        /// Protected contructor.
        /// </summary>
        /// <remarks>
        /// <para>This constructor accepts a formatter cache for site operation.</para>
        /// <para>
        /// You need to specify the formatter cache. Since the responsibility of
        /// disposing a formatter cache is unclear, so the <see cref="IFormatterCache"/> does not support
        /// <see cref="System.IDisposable"/> operation. The ownwership of the cache must be clarify by user.
        /// </para>
        /// </remarks>
        /// <param name="clipboardService">Clipboard service, must not null.</param>
        /// <param name="formatterCache">Specify the existed formatter cache.</param>
        /// <exception cref="ArgumentNullException"><paramref name="clipboardService"/> is null.</exception>
        protected ClipboardUtilityBase(IClipboardService clipboardService, IFormatterCache formatterCache)
            : this(true, true, clipboardService, formatterCache, false)
        {
            // This overload uses the given cache and creates none of its own. The null check runs
            // after the chained constructor for the same reason as above.
            if (clipboardService == null)
            {
                throw new ArgumentNullException("clipboardService");
            }
        }

        /// <summary>
        /// Holds services handed out by IClipboardUtility.GetService, one per requested type. All
        /// of them are disposed together with this utility.
        /// </summary>
        private readonly IDictionary<Type, IDisposable> m_RequestedServices = new Dictionary<Type, IDisposable>(5);
        /// <summary>
        /// Protected contructor.
        /// </summary>
        /// <remarks>
        /// <para>This constructor accepts a formatter cache for site operation.</para>
        /// <para>
        /// You need to specify the formatter cache. Since the responsibility of
        /// disposing a formatter cache is unclear, so the <see cref="IFormatterCache"/> does not support
        /// <see cref="System.IDisposable"/> operation. The ownwership of the cache must be clarify by user.
        /// </para>
        /// </remarks>
        /// <param name="formatterCache">Specify the existed formatter cache.</param>
        /// <param name="isSourceSite">
        /// Whether this instsance is the source site utility or target site utility.
        /// </param>
        /// <param name="preferredSourceOperation">The prefered source operation of the clipboard item.</param>
        protected ClipboardUtilityBase(IFormatterCache formatterCache, bool isSourceSite,
            string preferredSourceOperation)
            : this(true, false, formatterCache.ClipboardService, formatterCache, isSourceSite)
        {
            // The other constructors leave this null, so their target operation is always read
            // from the shared data object.
            m_PreferredSourceOperation = preferredSourceOperation;
        }
        /// <summary>
        /// Private constructor.
        /// </summary>
        /// <param name="byRef">The source objects will pass by reference or value.</param>
        /// <param name="closeFormatterCacheOnDispose">Close the <paramref name="formatterCache"/> on dispose or not.</param>
        /// <param name="clipboardService">The clipboard cservice.</param>
        /// <param name="formatterCache">The specified formatter cache.</param>
        /// <param name="isSourceSite">
        /// Whether this instsance is the source site utility or target site utility.
        /// </param>
        private ClipboardUtilityBase(bool byRef, bool closeFormatterCacheOnDispose,
            IClipboardService clipboardService, IFormatterCache formatterCache, bool isSourceSite)
        {
            // Every constructor in this class passes true for byRef, so sources always receive
            // true through ProvideCopyData and ProvideCutData.
            m_ByRef = byRef;
            m_CloseFormatterCacheOnDispose = closeFormatterCacheOnDispose;
            m_IsSourceSite = isSourceSite;

            m_ClipboardService = clipboardService;
            m_FormatterCache = formatterCache;
        }

        /// <summary>
        /// The clipboard service instance.
        /// </summary>
        IClipboardService IClipboardUtility.ClipboardService
        {
            get { CheckDisposed(); return m_ClipboardService; }
        }

        /// <summary>
        /// Gets the <see cref="IDataObject"/> implementation.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If this clipboard utility instance is source site instance, then clipboard utility
        /// will detach the internal data object and create another formatter cache
        /// instance for itself.
        /// </para>
        /// </remarks>
        System.Windows.Forms.IDataObject IClipboardUtility.DataObject
        {
            get
            {
                CheckDisposed();
                // A target site only reads the shared data object and changes no state.
                if (m_IsSourceSite == false)
                {
                    return m_FormatterCache.SharedDataObject;
                }
                else
                {
                    // On a source site every read of this property detaches the data object and
                    // swaps in a new cache built from it. Formatters fetched before the read
                    // therefore belong to the replaced cache, and later calls use the new one.
                    System.Windows.Forms.IDataObject result = m_FormatterCache.Detach();
                    m_FormatterCache = m_ClipboardService.CreateFormatterCache(result);
                    return result;
                }
            }
        }

        /// <summary>
        /// Gets the formatter.
        /// </summary>
        /// <remarks><para>This formatter is the <see cref="IIndependentFormatter"/> version.</para></remarks>
        /// <seealso cref="IIndependentFormatter"/>
        IIndependentFormatter IClipboardUtility.Formatter
        {
            get { CheckDisposed(); return GetFormatter(); }
        }

        /// <summary>
        /// Gets the formatter cache.
        /// </summary>
        /// <remarks><para>This formatter cache is the <see cref="IFormatterCache"/> version.</para></remarks>
        /// <seealso cref="IFormatterCache"/>
        IFormatterCache IClipboardUtility.FormatterCache
        {
            get { CheckDisposed(); return m_FormatterCache; }
        }

        /// <summary>
        /// Gets the target site source operation.
        /// </summary>
        /// <remarks>
        /// <para>Only target site utility instance can invoke this operation.</para>
        /// <para>A source site can invoke this property will cause a exception.</para>
        /// <para>
        /// If source site utility also needs this operation, please create
        /// an <see cref="DefaultClipboardUtility"/>.
        /// </para>
        /// </remarks>
        /// <exception cref="InvalidOperationException">This property is invoked by a source site instance.</exception>
        /// <seealso cref="DefaultClipboardUtility"/>
        Operation IClipboardUtility.TargetOperation
        {
            get
            {
                CheckDisposed();
                // The target operation is only defined for a target site; a source site always
                // throws here.
                if (m_IsSourceSite)
                { throw new InvalidOperationException("IClipboardUtility.TargetOperation is not allowed in source site utility"); }
                Operation result = InternalGetSourceOperation(m_PreferredSourceOperation, m_FormatterCache);
                // A Cut at the source becomes Move for the paste. Copy and any other value pass
                // through unchanged.
                return result == Operation.Cut ? Operation.Move : result;
            }
        }

        /// <summary>
        /// Add one instance of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="sourceObject"/> is null.</exception>
        bool IClipboardUtility.AddClipboardSource(object sourceObject)
        { CheckDisposed(); CheckNotNull(sourceObject); return AddClipboardSource(sourceObject); }

        /// <summary>
        /// Add one instance of a <see cref="IClipboardSource"/> instance into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="sourceObject"/> is null.</exception>
        bool IClipboardUtility.AddClipboardSource(IClipboardSource sourceObject)
        { CheckDisposed(); CheckNotNull(sourceObject); return AddClipboardSource(sourceObject); }

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="sourceObjects"/> is null. The inner objects are ignored and will
        /// not be formatted.
        /// </exception>
        void IClipboardUtility.AddClipboardSources(IList<object> sourceObjects)
        { CheckDisposed(); CheckNotNull(sourceObjects); AddClipboardSource(sourceObjects); }

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="sourceObjects"/> is null. The inner objects are ignored and will
        /// not be formatted.
        /// </exception>
        void IClipboardUtility.AddClipboardSources(IList<IClipboardSource> sourceObjects)
        { CheckDisposed(); CheckNotNull(sourceObjects); AddClipboardSource(sourceObjects); }

        /// <summary>
        /// Add one instance of a <see cref="IClipboardFormattable"/> instance into the formatter.
        /// </summary>
        /// <param name="formattable">The formattable object instance.</param>
        /// <param name="roles">The roles this source object played.</param>
        /// <returns>Returns true if successful, false if not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="formattable"/> is null.</exception>
        bool IClipboardUtility.AddFormattable(object formattable, ClipboardObjectRoles roles)
        {
            CheckDisposed();
            // Only null throws. An object that offers no IClipboardFormattable service makes the
            // method return false.
            if (formattable == null) { throw new ArgumentNullException("formattable"); }
            IClipboardFormattable formattableObject = GetService<IClipboardFormattable>(formattable);
            if (formattableObject == null) { return false; }
            GetFormatter().Add(formattableObject, roles, null);
            return true;
        }

        /// <summary>
        /// Add one instance of a <see cref="IClipboardFormattable"/> instance into the formatter.
        /// </summary>
        /// <param name="formattable">The formattable object instance.</param>
        /// <param name="roles">The roles this source object played.</param>
        /// <returns>Returns true if successful, false if not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="formattable"/> is null.</exception>
        bool IClipboardUtility.AddFormattable(IClipboardFormattable formattable, ClipboardObjectRoles roles)
        {
            CheckDisposed();
            if (formattable == null) { throw new ArgumentNullException("formattable"); }
            GetFormatter().Add(formattable, roles, null);
            return true;
        }

        /// <summary>
        /// Add some instance of <see cref="IClipboardFormattable"/> instances into the formatter.
        /// </summary>
        /// <param name="formattables">The list of formattable objects instance.</param>
        /// <param name="roles">The roles this source object played.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="formattables"/> is null. The inner objects are ignored and will
        /// not be formatted.
        /// </exception>
        void IClipboardUtility.AddFormattables(IList<object> formattables, ClipboardObjectRoles roles)
        {
            CheckDisposed();
            if (formattables == null)
            {
                throw new ArgumentNullException("formattables");
            }
            // The formatter is fetched once and reused for the whole loop.
            IIndependentFormatter formatter = GetFormatter();
            foreach (object formattableObject in formattables)
            {
                // Null entries, objects that are not an IServiceProvider and objects without the
                // service are skipped silently. The caller learns nothing about how many were
                // added.
                IClipboardFormattable formattable = GetService<IClipboardFormattable>(formattableObject);
                if (formattable != null) { formatter.Add(formattable, roles, null); }
            }
        }

        /// <summary>
        /// Add some instance of <see cref="IClipboardFormattable"/> instances into the formatter.
        /// </summary>
        /// <param name="formattables">The list of formattable objects instance.</param>
        /// <param name="roles">The roles this source object played.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="formattables"/> is null. The inner objects are ignored and will
        /// not be formatted.
        /// </exception>
        void IClipboardUtility.AddFormattables(IList<IClipboardFormattable> formattables,
            ClipboardObjectRoles roles)
        {
            CheckDisposed();
            if (formattables == null)
            {
                throw new ArgumentNullException("formattables");
            }
            IIndependentFormatter formatter = GetFormatter();
            foreach (IClipboardFormattable formattable in formattables)
            {
                // Null entries are skipped rather than rejected.
                if (formattable != null) { formatter.Add(formattable, roles, null); }
            }
        }

        /// <summary>
        /// Gets the specified service.
        /// </summary>
        T IClipboardUtility.GetService<T>()
        {
            IDisposable requestedService;
            // Only non-null results are cached. A missing service is requested again on each call,
            // while a found one is returned as the same instance until dispose.
            if (!m_RequestedServices.TryGetValue(typeof(T), out requestedService))
            {
                // Requested services must implement IDisposable so Dispose can release them; this
                // cast throws InvalidCastException otherwise.
                requestedService = (IDisposable)m_ClipboardService.GetService<T>();
                if (requestedService != null) { m_RequestedServices[typeof(T)] = requestedService; }
            }
            return (T)requestedService;
        }

        /// <summary>
        /// Dispose the clipboard utility.
        /// </summary>
        public void Dispose()
        {
            Dispose(true); GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the clipboard utility.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before any cleanup, so a second Dispose call returns at once.
            if (m_IsDisposed)
            { return; }
            m_IsDisposed = true;
            if (m_FormatterCache != null)
            {
                // The cache is closed only when this instance was told to own it. The reference is
                // dropped either way.
                if (m_CloseFormatterCacheOnDispose)
                { m_FormatterCache.Close(); }
                m_FormatterCache = null;
            }
            if (m_RequestedServices != null)
            {
                // Each cached service is disposed and the dictionary is then emptied, so nothing
                // is disposed twice.
                foreach (IDisposable service in m_RequestedServices.Values)
                { service.Dispose(); }
                m_RequestedServices.Clear();
            }
        }

        /// <summary>
        /// Gets the specified service from the sourceObject.
        /// </summary>
        /// <typeparam name="T">The service type.</typeparam>
        /// <param name="sourceObject">The object to get service from.</param>
        /// <returns>Returns the specified service or null if not supported.</returns>
        protected static T GetService<T>(object sourceObject) where T : class
        {
            // Services are found only through IServiceProvider. A null object, or one that merely
            // implements T itself, yields null.
            IServiceProvider serviceProvider = sourceObject as IServiceProvider;
            return serviceProvider == null ? null : serviceProvider.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// Invokes <see cref="IClipboardSource.ProvideCopyData"/> implementation with passing
        /// the by-reference flag.
        /// </summary>
        /// <param name="sourceObject">The clipboard source object.</param>
        protected void ProvideCopyData(IClipboardSource sourceObject)
        { sourceObject.ProvideCopyData(m_FormatterCache, m_ByRef); }

        /// <summary>
        /// Invokes <see cref="IClipboardSource.ProvideCutData"/> implementation with passing
        /// the by-reference flag.
        /// </summary>
        /// <param name="sourceObject">The clipboard source object.</param>
        protected void ProvideCutData(IClipboardSource sourceObject)
        { sourceObject.ProvideCutData(m_FormatterCache, m_ByRef); }

        /// <summary>
        /// Gets the source operation based upon the preferred source operation data.
        /// </summary>
        internal static Operation InternalGetSourceOperation(string preferredSourceOperation, IFormatterCache formatterCache)
        {
            // An explicit preferred operation takes precedence over whatever the shared data
            // object reports.
            if (string.IsNullOrEmpty(preferredSourceOperation))
            {
                return InternalGetSourceOperation(formatterCache);
            }
            else
            {
                // The parse ignores case, so "cut" and "CUT" both give Operation.Cut. A name that
                // is not an Operation member throws ArgumentException.
                return (Operation)Enum.Parse(typeof(Operation), preferredSourceOperation, true);
            }
        }

        /// <summary>
        /// Gets the source operation based upon the <see cref="IFormatterCache.SharedDataObject"/>.
        /// </summary>
        internal static Operation InternalGetSourceOperation(IFormatterCache formatterCache)
        {
            // With no shared data object the operation defaults to Copy.
            System.Windows.Forms.IDataObject dataObject = formatterCache.SharedDataObject;
            if (dataObject != null)
            { return formatterCache.ClipboardService.GetSourceOperation(dataObject); }
            else { return Operation.Copy; }
        }

        /// <summary>
        /// Implementation of the <see cref="IIndependentFormatter"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For a source site utility the writable formatter is returned, otherwise the
        /// read-only formatter is returned.
        /// </para>
        /// </remarks>
        private IIndependentFormatter GetFormatter()
        {
            // A source site writes into the cache, and a target site only reads from it.
            if (m_IsSourceSite)
            {
                return m_FormatterCache.GetWritableFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
            }
            else
            {
                return m_FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
            }
        }

        /// <summary>
        /// Checks whether this instance is disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">This instance is disposed.</exception>
        private void CheckDisposed()
        { if (m_IsDisposed) throw new ObjectDisposedException("ClipboardUtility", "Already disposed."); }

        /// <summary>
        /// Checks whether specified object is null or not.
        /// </summary>
        private static void CheckNotNull<T>(T sourceObject)
        { if (sourceObject == null) { throw new ArgumentNullException("sourceObject"); } }

        /// <summary>
        /// Checks whether specified enumerable collection is null or not.
        /// </summary>
        private static void CheckNotNull<T>(IList<T> sourceObjects)
        { if (sourceObjects == null) { throw new ArgumentNullException("sourceObjects"); } }

        /// <summary>Specify whether object will be added by reference or by value.</summary>
        private readonly bool m_ByRef;

        /// <summary>The clipboard service instance.</summary>
        private readonly IClipboardService m_ClipboardService;

        /// <summary>Whether close formatter cache on dispose or not.</summary>
        private readonly bool m_CloseFormatterCacheOnDispose;

        /// <summary>The formatter cache instance.</summary>
        private IFormatterCache m_FormatterCache;

        /// <summary>Dispose flag.</summary>
        private bool m_IsDisposed;

        /// <summary>The clipboard utility is for source site or target site.</summary>
        private readonly bool m_IsSourceSite;

        /// <summary>The source operation.</summary>
        private readonly string m_PreferredSourceOperation;
    }
}
