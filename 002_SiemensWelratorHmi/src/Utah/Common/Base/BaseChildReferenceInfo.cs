using System;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Session;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Implementation of IReferenceInfo that refers to the children of an HmiObject.
    /// Deleted objects will not be part of the result of the filter. Exception if NoDefaultExcludes is explicitly set to true.
    /// </summary>
    public class BaseChildReferenceInfo : BaseReferenceInfo
    {
        /// <summary>
        /// A null or empty array means the relation has no children, so GetValuesEx returns an
        /// empty array.
        /// </summary>
        private Type[] childTypes;
        private BoolOrUndefined noDefaultExcludes;

        #region Construction and Intialization

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseChildReferenceInfo"/> class.
        /// </summary>
        /// <param name="childTypes">The child types.</param>
        public BaseChildReferenceInfo(Type[] childTypes)
            : base(CopyModes.Deep, BoolOrUndefined.True, BoolOrUndefined.False, BoolOrUndefined.Undefined, BoolOrUndefined.False, ReusableTypes.NonReusable, null)
        {
            this.childTypes = childTypes;
            // Starts as Undefined, which the getter reads as false, so default excludes apply
            // until the property is set to true.
            noDefaultExcludes = BoolOrUndefined.Undefined;
        }
        #endregion

        #region IReferenceInfo Members

        /// <inheritdoc/>
        public override string Name
        {
            get { return "Parent Child Relation"; }
        }

        /// <summary>
        /// Returns if the attribute defined by this ReferenceInfo instance is an array.
        /// </summary>
        /// <param name="o">Object for which the test is made.</param>
        /// <returns>A boolean indicating whether the object attribute is an array or not.</returns>
        public override bool IsArray(IHmiObject o)
        {
            // A child relation is always a list, so GetValues works and GetValue always throws
            // ArgumentException.
            return true;
        }

        #endregion

        #region Protected virtual IReferenceInfo methods

        /// <inheritdoc/>
        protected override bool InternalGetSkipWhenComparing()
        {
            return false;
        }

        /// <inheritdoc/>
        protected override CopyModes InternalGetCopyMode()
        {
            return CopyModes.Deep;
        }

        /// <inheritdoc/>
        protected override bool InternalGetForceCopy()
        {
            // Forcing a copy, together with Deep mode and NonReusable, means children are always
            // duplicated with their parent and never shared.
            return true;
        }

        /// <inheritdoc/>
        protected override bool InternalGetReplaceable()
        {
            return false;
        }

        /// <inheritdoc/>
        protected override bool InternalGetIsReadOnly()
        {
            return false;
        }

        /// <inheritdoc/>
        protected override ReusableTypes InternalGetIsReusableReference()
        {
            return ReusableTypes.NonReusable;
        }

        /// <inheritdoc/>
        protected override HmiObjectHandle[] InternalGetValues(IHmiObject o)
        {
            // Reads the property each time, so a change to NoDefaultExcludes takes effect on the
            // next query.
            return this.GetValuesEx(o, this.NoDefaultExcludes);
        }
        #endregion

        #region Public methods and properties

        /// <summary>
        /// Gets or sets a value indicating whether the child element filter should exclude Deleted, Temporary and DefaultAppObject - false.
        /// </summary>
        /// <value><c>true</c> if no default excludes; otherwise, <c>false</c>.</value>
        public bool NoDefaultExcludes
        {
            // Undefined and False both read as false; only an explicit true turns off the default
            // excludes.
            get { return BoolOrUndefined.True == this.noDefaultExcludes; }
            set { this.noDefaultExcludes = value ? BoolOrUndefined.True : BoolOrUndefined.False; }
        }

        /// <summary>
        /// Gets the array of handles described by this info object.
        /// </summary>
        /// <param name="o">Object on which the reference is based.</param>
        /// <param name="noDefaultExcludes">if set to <c>true</c> [no default excludes].</param>
        /// <returns>Related objects.</returns>
        public HmiObjectHandle[] GetValuesEx(IHmiObject o, bool noDefaultExcludes)
        {
            if (this.childTypes != null && this.childTypes.Length > 0)
            {
                HmiObjectHandleList children = new HmiObjectHandleList();
                for (int i = 0; i < this.childTypes.Length; ++i)
                {
                    // Child types the parent may not hold are skipped, so their managers are never
                    // queried.
                    if (this.MustQuery(this.childTypes[i], o))
                    {
                        this.GetChildren(o, this.childTypes[i], children, noDefaultExcludes);
                    }
                }

                return children.ToArray();
            }

            // A fresh empty array, never null, so callers can iterate without a null check.
            return new HmiObjectHandle[0]; // Empty list
        }
        #endregion

        #region Virtual region

        /// <summary>
        /// Determines whether the specified child type must be queried.
        /// </summary>
        /// <param name="childType">Type of the child.</param>
        /// <param name="parent">The parent core object.</param>
        /// <returns>
        /// <c>true</c> if the specified child type must be queried; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool MustQuery(Type childType, IHmiObject parent)
        {
            // Check if this child type is allowed for the parent type
            return ((IHmiBaseInfo)parent).MayHaveChildren(childType);
        }
        #endregion

        #region Item children handlers and data members

        /// <summary>
        /// Get the objects of the given type from the core parent.
        /// Query will be executed on held parentCo, so even on opened (but unsaved) objects.
        /// </summary>
        /// <param name="o">The object to query.</param>
        /// <param name="childType">Type of the child.</param>
        /// <param name="children">The children handles list.</param>
        /// <param name="noDefaultExcludes">if set to <c>true</c> [no default excludes].</param>
        private void GetChildren(IHmiObject o, Type childType, HmiObjectHandleList children, bool noDefaultExcludes)
        {
            // A manager without data access for this child type adds nothing to the list.
            IHmiObjectManagerDataAccess dataAccess = o.ManagerHost[childType] as IHmiObjectManagerDataAccess;
            if (dataAccess != null)
            {
                // The parent filter limits results to objects whose parent is this object's
                // handle.
                IMemberSelectorFilter parentFilter = new ParentFilter(o.Handle);
                var filter = new MemberSelector(parentFilter);
                if (!noDefaultExcludes)
                {
                    // The three flags drop deleted, temporary and default application objects;
                    // they are left out when NoDefaultExcludes is true.
                    filter.AddFilter(new ExcludeFilter(true, true, true));
                }

                using (Siemens.Automation.ObjectFrame.ICoreObjectCollection children2 = dataAccess.GetCoreObjectCollection(filter))
                {
                    if (null != children2 && children2.Count > 0)
                    {
                        // children come from HmiContext.ObjectCache. Add will wrap ICoreObject to IHmiObject
                        foreach (ICoreObject coChild in children2)
                        {
                            // Handles are appended in collection order, so results from several
                            // child types follow the order of childTypes.
                            children.Add(HmiObjectConstants.GetHandleFromCoreObject(coChild));
                        }

                        return;
                    }
                }
            }
        }
        #endregion
    }
}
