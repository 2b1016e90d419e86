using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// One of the abstract base classes for building reference info objects that describe relations between HmiObjects.
    /// Inheritors have to define the kind of data access to the reference.
    /// Inheritors can provide their own implementation or instantiate FieldValueReferenceInfo (if it is not sufficient to aggregate values or backreferences).
    /// </summary>
    public abstract class BaseReferenceInfo : IReferenceInfo
    {
        #region Class implementation

        private CopyModes m_copyMode;
        /// <summary>
        /// Undefined is treated as "not computed yet": each getter fills the field on first read
        /// and caches the result from then on.
        /// </summary>
        private BoolOrUndefined m_forceCopy = BoolOrUndefined.Undefined;
        private BoolOrUndefined m_replaceable = BoolOrUndefined.Undefined;
        private BoolOrUndefined m_skipWhenComparing = BoolOrUndefined.Undefined;
        private BoolOrUndefined m_isReadOnly = BoolOrUndefined.Undefined;
        private ReusableTypes m_isReusableReference = ReusableTypes.Undefined;
        private IFieldValueAccess m_fieldValueAccess = null;

        #endregion

        #region IReferenceInfo properties and methods

        /// <inheritdoc/>
        public abstract string Name { get; }

        /// <inheritdoc/>
        public abstract bool IsArray(IHmiObject o);

        /// <inheritdoc/>
        protected abstract bool InternalGetSkipWhenComparing();

        /// <inheritdoc/>
        protected abstract CopyModes InternalGetCopyMode();

        /// <inheritdoc/>
        protected abstract bool InternalGetForceCopy();

        /// <inheritdoc/>
        protected abstract bool InternalGetReplaceable();

        /// <inheritdoc/>
        protected abstract bool InternalGetIsReadOnly();

        /// <inheritdoc/>
        protected abstract ReusableTypes InternalGetIsReusableReference();

        #endregion

        #region Public static helper methods

        /// <summary>
        /// Determines whether the specified handle is reusable reference.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="handle">The handle.</param>
        /// <returns>
        /// <c>true</c> if the specified handle is reusable reference; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="handle"/> is null.</exception>
        public static bool IsReusable(IReferenceInfo info, HmiObjectHandle handle)
        {
            // first get it from info.
            if (info != null)
            {
                // An explicit reusability on the info decides on its own; only Undefined, or a
                // null info, falls through to the handle's type attributes.
                if (info.IsReusableReference == ReusableTypes.NonReusable)
                {
                    return false; // is definetly Not reusable
                }
                else if (info.IsReusableReference == ReusableTypes.Reusable)
                {
                    return true; // is definetly reusable
                }
            }

            // The handle is only required when the info gives no answer, so a null handle with a
            // decisive info returns without throwing.
            if (handle == null)
            {
                throw new ArgumentNullException("handle");
            }

            if (handle.HmiType != null)
            {
                object[] attr = handle.HmiType.GetCustomAttributes(typeof(NonReusableAttribute), true);
                // Attribute lookup includes inherited attributes, so a base type marked
                // NonReusable also makes derived types non-reusable.
                return attr == null || attr.Length == 0; // only if none attribute applied then this reference is reusable
            }

            // A handle with no Hmi type counts as reusable.
            return true; // default reusable is true
        }

        /// <summary>
        /// Determines whether the specified handle is replaceable.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="handle">The handle.</param>
        /// <returns>
        /// <c>true</c> if the specified handle is replaceable; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="handle"/> is null.</exception>
        public static bool IsReplaceable(IReferenceInfo info, HmiObjectHandle handle)
        {
            // first get it from info.
            if (info != null && !info.Replaceable)
            {
                // A non-replaceable info vetoes at once; a replaceable info still defers to the
                // handle's NoReplace attribute.
                return false;
            }

            if (handle == null)
            {
                throw new ArgumentNullException("handle");
            }

            if (handle.HmiType != null)
            {
                object[] attr = handle.HmiType.GetCustomAttributes(typeof(NoReplaceAttribute), true);
                return attr == null || attr.Length == 0; // only if none attribute applied then this reference is reusable
            }

            return true; // default Replaceable is true
        }

        /// <summary>
        /// Determines whether the specified reference can be replaced by the user.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="handle">The handle.</param>
        /// <returns>
        /// <c>true</c> if the reference can be replaced by the user; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="handle"/> is null.</exception>
        public static bool IsUserReplace(IReferenceInfo info, HmiObjectHandle handle)
        {
            // first get it from info.
            if (info != null && !info.UserReplace)
            {
                return false;
            }

            if (handle == null)
            {
                throw new ArgumentNullException("handle");
            }

            if (handle.HmiType != null)
            {
                // Uses the same NoReplace attribute as IsReplaceable, so a type marked NoReplace
                // is both non-replaceable and not user-replaceable.
                object[] attr = handle.HmiType.GetCustomAttributes(typeof(NoReplaceAttribute), true);
                if (attr != null && attr.Length > 0)
                {
                    return false; // only if NO attribute applied then it is see as user replace true
                }
            }

            // No type, or a type without NoReplace, counts as user-replaceable.
            return true; // default Replaceable is true
        }
        #endregion

        #region Construction and Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseReferenceInfo"/> class.
        /// </summary>
        /// <param name="copyMode">The copy mode.</param>
        /// <param name="forceCopy">The force copy.</param>
        /// <param name="replaceable">The replaceable.</param>
        /// <param name="skipWhenComparing">The skip when comparing.</param>
        /// <param name="isReadOnly">The is read only.</param>
        /// <param name="isReusableReference">The is reusable reference.</param>
        /// <param name="fieldValueAccess">The field value access.</param>
        protected BaseReferenceInfo(CopyModes copyMode, BoolOrUndefined forceCopy, BoolOrUndefined replaceable, BoolOrUndefined skipWhenComparing, BoolOrUndefined isReadOnly, ReusableTypes isReusableReference, IFieldValueAccess fieldValueAccess)
        {
            this.m_copyMode = copyMode;
            this.m_forceCopy = forceCopy;
            this.m_replaceable = replaceable;
            this.m_skipWhenComparing = skipWhenComparing;
            this.m_isReadOnly = isReadOnly;
            this.m_isReusableReference = isReusableReference;
            this.m_fieldValueAccess = fieldValueAccess;
        }

        /// <summary>
        /// Base protected constructor
        /// </summary>
        protected BaseReferenceInfo()
            : this(
                CopyModes.Undefined, // CopyModes.Undefined == through InternalGetCopyMode()
                BoolOrUndefined.Undefined,
                BoolOrUndefined.Undefined,
                BoolOrUndefined.Undefined,
                BoolOrUndefined.Undefined,
                ReusableTypes.Undefined,
                null)
        {
        }

        #endregion

        #region Public getter methods for holding the reference

        /// <summary>
        /// Gets the single HmiObjectHandle.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <returns>Related object.</returns>
        public HmiObjectHandle GetValue(IHmiObject o)
        {
            // Single and array access cannot be mixed; IsArray decides which getter is valid for
            // this object.
            if (this.IsArray(o))
            {
                throw new ArgumentException("Cannot get a single handle from a ReferenceInfo representing an array of handles.");
            }

            // When a field value access is set it takes precedence over InternalGetValue.
            if (this.m_fieldValueAccess != null)
            {
                return this.m_fieldValueAccess.GetValue(o);
            }

            return this.InternalGetValue(o);
        }

        /// <summary>
        /// Gets the array of handles described by this info object.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <returns>Related objects.</returns>
        public HmiObjectHandle[] GetValues(IHmiObject o)
        {
            if (!this.IsArray(o))
            {
                throw new ArgumentException("Cannot get an array of handles from a ReferenceInfo representing a single handle.");
            }
            if (this.m_fieldValueAccess != null)
            {
                return this.m_fieldValueAccess.GetValues(o);
            }

            return this.InternalGetValues(o);
        }

        #endregion

        #region Public setter methods for holding the reference

        /// <summary>
        /// Single set.
        /// </summary>
        /// <param name="o">The target object on which the reference is based.</param>
        /// <param name="handle">The value to set.</param>
        /// <param name="backRefHandling">The way backreferences are to be handled when set.</param>
        public void SetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling)
        {
            if (this.IsArray(o))
            {
                throw new ArgumentException("Cannot set a single handle in a ReferenceInfo representing an array of handles.");
            }
            // The Property flag sends writes to InternalSetValue even when a field value access
            // exists; without that flag the field access handles the write.
            if ((backRefHandling & BackRefHandling.Property) == BackRefHandling.Property || this.m_fieldValueAccess == null)
            {
                this.InternalSetValue(o, handle, backRefHandling);
            }
            else
            {
                this.m_fieldValueAccess.SetValue(o, handle, backRefHandling);
            }
        }

        /// <summary>
        /// Array set.
        /// </summary>
        /// <param name="o">The target object on which the reference is based.</param>
        /// <param name="handles">The value array to set.</param>
        /// <param name="backRefHandling">The way backreferences are to be handled when set.</param>
        public void SetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling)
        {
            if (!this.IsArray(o))
            {
                throw new ArgumentException("Cannot set an array of handles in a ReferenceInfo representing a single handle.");
            }
            if ((backRefHandling & BackRefHandling.Property) == BackRefHandling.Property || this.m_fieldValueAccess == null)
            {
                this.InternalSetValues(o, handles, backRefHandling);
            }
            else
            {
                this.m_fieldValueAccess.SetValues(o, handles, backRefHandling);
            }
        }

        #endregion

        #region Reference Info Behaviors

        /// <inheritdoc/>
        public bool SkipWhenComparing()
        {
            // Computed once and cached; later changes in InternalGetSkipWhenComparing are not seen
            // by this instance.
            if (this.m_skipWhenComparing == BoolOrUndefined.Undefined)
            {
                bool retval = this.InternalGetSkipWhenComparing();
                this.m_skipWhenComparing = retval ? BoolOrUndefined.True : BoolOrUndefined.False;
            }
            return (BoolOrUndefined.True == this.m_skipWhenComparing) ? true : false;
        }

        /// <inheritdoc/>
        public CopyModes CopyMode
        {
            get
            {
                if (CopyModes.Undefined != this.m_copyMode)
                {
                    return this.m_copyMode;
                }
                // ForceCopy overrides the derived copy mode: a forced copy is always Deep, and the
                // result is cached, so the copy mode is fixed after the first read.
                this.m_copyMode = this.ForceCopy ? CopyModes.Deep : this.InternalGetCopyMode();
                return this.m_copyMode;
            }
        }

        /// <inheritdoc/>
        public bool ForceCopy
        {
            get
            {
                if (this.m_forceCopy == BoolOrUndefined.Undefined)
                {
                    // A non-reusable reference always forces a copy and skips
                    // InternalGetForceCopy, since its target cannot be shared.
                    if (this.IsReusableReference == ReusableTypes.NonReusable)
                    {
                        this.m_forceCopy = BoolOrUndefined.True;
                    }
                    else
                    {
                        bool retval = this.InternalGetForceCopy();
                        this.m_forceCopy = retval ? BoolOrUndefined.True : BoolOrUndefined.False;
                    }
                }
                return (BoolOrUndefined.True == this.m_forceCopy) ? true : false;
            }
        }

        /// <inheritdoc/>
        public bool Replaceable
        {
            get
            {
                if (this.m_replaceable == BoolOrUndefined.Undefined)
                {
                    // A non-reusable reference is never replaceable, whatever
                    // InternalGetReplaceable would return.
                    if (this.IsReusableReference == ReusableTypes.NonReusable)
                    {
                        this.m_replaceable = BoolOrUndefined.False;
                    }
                    else
                    {
                        bool retval = this.InternalGetReplaceable();
                        this.m_replaceable = retval ? BoolOrUndefined.True : BoolOrUndefined.False;
                    }
                }
                return (BoolOrUndefined.True == this.m_replaceable) ? true : false;
            }
        }

        /// <inheritdoc/>
        public bool UserReplace
        {
            get
            {
                // Always true here, so IsUserReplace only returns false because of a null handle
                // exception path or a NoReplace attribute on the type.
                return true;
            }
        }

        /// <inheritdoc/>
        public bool IsReadOnly
        {
            get
            {
                if (this.m_isReadOnly == BoolOrUndefined.Undefined)
                {
                    bool retval = this.InternalGetIsReadOnly();
                    this.m_isReadOnly = retval ? BoolOrUndefined.True : BoolOrUndefined.False;
                }
                return (BoolOrUndefined.True == this.m_isReadOnly) ? true : false;
            }
        }

        /// <inheritdoc/>
        public ReusableTypes IsReusableReference
        {
            get
            {
                if (ReusableTypes.Undefined == this.m_isReusableReference)
                {
                    // Cached after the first call, so InternalGetIsReusableReference runs at most
                    // once while it returns a defined value.
                    this.m_isReusableReference = this.InternalGetIsReusableReference();
                }

                return this.m_isReusableReference;
            }
        }

        /// <inheritdoc/>
        public bool IsReusable(IHmiObject o, int index)
        {
            // NonReusable is fast to evaluate
            if (this.IsReusableReference == ReusableTypes.NonReusable)
            {
                return false; // is definetly Not reusable
            }
            else if (this.IsReusableReference == ReusableTypes.Reusable)
            {
                return true; // is definetly reusable
            }

            // for undefined we need to look for the object
            return this.IsReusableObject(o, index);
        }
        #endregion

        #region Virtual IReferenceInfo methods

        /// <summary>
        /// Determines whether the object referenced by the handle given is reusable or not.
        /// </summary>
        /// <param name="o">The object on which the reference is based.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        ///   <c>true</c> if the specified index is reusable; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="o"/> is null.</exception>
        /// <exception cref="System.ObjectDisposedException">o has been disposed .</exception>
        protected virtual bool IsReusableObject(IHmiObject o, int index)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            HmiObjectHandle handle = HmiObjectHandle.Empty;

            // get the handle if the ref is reusable or not
            if (!this.IsArray(o))
            {
                handle = this.GetValue(o);
            }
            else
            {
                HmiObjectHandle[] handles = this.GetValues(o);
                if (handles != null && handles.Length > 0)
                {
                    // we need this workaround that the backreference is also an array
                    if (index < 0)
                    {
                        index = 0;
                    }
                    if (handles.Length <= index)
                    {
                        index = handles.Length - 1;
                    }
                    handle = handles[index];
                }
            }

            bool retval = true;
            // An empty handle has no Hmi type and passes this check; the child test below then
            // decides.
            if (handle.HmiType != null)
            {
                object[] attr = handle.HmiType.GetCustomAttributes(typeof(NonReusableAttribute), true);
                retval = attr == null || attr.Length == 0; // only if none attribute applied then this reference is reusable
            }

            // If not yet decided if the handle is reusable than go on...
            if (retval)
            {
                IHmiObject hmiObject = handle.GetHmiBaseObject();
                // A target whose parent is this object is its own child and is never reused, even
                // without the NonReusable attribute.
                if (hmiObject != null && hmiObject.Parent == o.Handle)
                {
                    retval = false; // we have a direct child here ->NonReusable
                }
            }

            return retval;
        }

        /// <summary>
        /// Gets the single HmiObjectHandle.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <returns>Related object.</returns>
        protected virtual HmiObjectHandle InternalGetValue(IHmiObject o)
        {
            // The default for a single reference is an empty handle, never null.
            return HmiObjectHandle.Empty;
        }

        /// <summary>
        /// Gets the array of handles described by this info object.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <returns>Related objects.</returns>
        protected virtual HmiObjectHandle[] InternalGetValues(IHmiObject o)
        {
            return new HmiObjectHandle[0];
        }

        /// <summary>
        /// Sets a single value.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <param name="handle">Related handle to set.</param>
        /// <param name="backRefHandling">The back ref handling.</param>
        protected virtual void InternalSetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling)
        {
        }

        /// <summary>
        /// Sets an array of values.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <param name="handles">Related handles to set.</param>
        /// <param name="backRefHandling">The back ref handling.</param>
        protected virtual void InternalSetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling)
        {
        }

        /// <summary>
        /// Gets or sets the field value access of this ReferenceInfo.
        /// CAUTION: If set, GetValues/SetValues/GetValue/SetValue should NOT be overridden in the derived class (ReferenceInfo), because they are bypassed by the FieldValueAccess delegation!
        /// </summary>
        /// <value>The field value access of this ReferenceInfo.</value>
        protected IFieldValueAccess FieldValueAccess
        {
            get
            {
                return this.m_fieldValueAccess;
            }
            set
            {
                this.m_fieldValueAccess = value;
            }
        }
        #endregion
    }
}
