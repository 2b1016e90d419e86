using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Global;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Links an owner object to a target. Either side may be known first: the relative ID is
    /// computed from the browsable, or the browsable is resolved from the ID, on first access, and
    /// then cached.
    /// </summary>
    public class HmiSoftlink : IEquatable<HmiSoftlink>
    {
        /// <summary>
        /// Object which has the usage of the softlink. (e.g. Screen)
        /// </summary>
        private readonly ICoreObject s_BaseObject;

        /// <summary>
        /// Optional delegate that computes the CommonObjectId of the referenced object
        /// </summary>
        private readonly GetCommonObjectIdDelegate s_CoidDelegate;

        /// <summary>
        /// Null base and empty ID is the only pairing besides a non-null base with a non-empty ID
        /// that the ID constructor accepts. Its Browsable is null and its Id stays empty.
        /// </summary>
        private static readonly HmiSoftlink s_Empty = new HmiSoftlink((ICoreObject)null, CommonObjectId.EmptyId);

        private CommonObjectId m_id;

        /// <summary>
        /// The specified referencedObject is usually a FemlFolder or FemlObject (i.e. IBrowsable) that should be softlinked.
        /// </summary>
        private IBrowsable m_browsable;

        /// <summary>
        /// Creates an instance of HmiSoftlink. Ctr for creation of a softlink by a screen object to a screen item or FemlFolder/Object.
        /// </summary>
        public HmiSoftlink(ICoreObject baseObject, IBrowsable browsable, GetCommonObjectIdDelegate coidDelegate = null)
        {
            // Only the target is required here. With a null baseObject, Id stays empty, because
            // the lazy computation needs a base.
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            s_BaseObject = baseObject;
            m_browsable = browsable;
            m_id = CommonObjectId.EmptyId;
            s_CoidDelegate = coidDelegate;
        }

        /// <summary>
        /// Ctr for reconstruction of a softlink from the content of a html.
        /// </summary>
        public HmiSoftlink(ICoreObject baseObject, CommonObjectId id)
        {
            // Rule: the base and the ID are either both set or both unset, so a half-filled link
            // is rejected.
            if (baseObject == null && !id.Equals(CommonObjectId.EmptyId) ||
                baseObject != null && id.Equals(CommonObjectId.EmptyId))
            {
                throw new ArgumentException("A SoftLink has to be created with a non-null baseObject " +
                                            "and a non-empty CommonObjectId or" +
                                            "as an empty SoftLink (baseObject is null and CommonObejctId is empty)!");
            }


            s_BaseObject = baseObject;
            m_id = id;
        }

        /// <summary>
        /// Leaves all fields at their defaults for derived types and skips the constructor checks.
        /// </summary>
        protected HmiSoftlink()
        {
        }


        /// <summary>
        /// Returns an empty softlink object.
        /// </summary>
        public static HmiSoftlink Empty => s_Empty;

        /// <summary>
        /// Screen object which has the usage of the softlink.
        /// </summary>
        public ICoreObject BaseObject => s_BaseObject;

        /// <summary>
        /// CommonObjectId of the referenced object (FemlFolder or FemlObject), relative to the base object
        /// </summary>
        public CommonObjectId Id
        {
            get
            {
                // The ID is computed only when both the base and the browsable are known. The
                // result is cached, so the service is called once unless it returns an empty ID.
                if (m_id == CommonObjectId.EmptyId &&
                    s_BaseObject != null &&
                    m_browsable != null)
                {
                    m_id = GetCommonObjectId(s_BaseObject, m_browsable);
                }

                return m_id;
            }
        }

        /// <summary>
        /// Referenced Item (Item or FemlFolder)
        /// </summary>
        public virtual IBrowsable Browsable
        {
            get
            {
                // we already have an object, we can return it
                if (m_browsable != null)
                {
                    return m_browsable;
                }

                // Resolution throws InvalidOperationException when no resolver exists and the ID
                // service finds no target.
                if (s_BaseObject != null && m_id != CommonObjectId.EmptyId)
                {
                    m_browsable = ResolveBrowsable(s_BaseObject, m_id);
                    return m_browsable;
                }

                // Reached for the empty link, so IsDeleted and GetBrowsableType cannot be used on
                // it.
                return null;
            }
        }


        /// <summary>
        /// An object is deleted exactly when its browsable is deleted.
        /// </summary>
        public bool IsDeleted => Browsable.IsDeleted;


        /// <summary>
        /// Factory method, creates a Hmi softlink.
        /// </summary>
        /// <param name="browsable">target of the softlink</param>
        /// <param name="baseObject">source of the softlink relation</param>
        public static HmiSoftlink CreateSoftlink(IBrowsable browsable, ICoreObject baseObject)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            if (baseObject == null)
            {
                throw new ArgumentNullException("baseObject");
            }

            return GetSoftlink(baseObject, browsable);
        }


        /// <summary>
        /// Returns true if the softlink is empty or null.
        /// </summary>
        public static bool IsEmpty([ValidatedNotNull] HmiSoftlink softlink)
        {
            // The static object.Equals dispatches to the override, whose exact type check means a
            // derived-type instance is never treated as Empty.
            return softlink == null || Equals(softlink, Empty);
        }


        public IBrowsableTypeInfo GetBrowsableType()
        {
            return this.Browsable.GetBrowsableType();
        }

        /// <summary>
        /// Requires a base object, so this cannot be used on the empty link. Reading Id may trigger
        /// the lazy ID computation.
        /// </summary>
        public string GetStableHmiSoftlinkIdAsString()
        {
            // Like in C top -> bottom notation
            return s_BaseObject.Id.ToString() + this.Id.ToString();
        }




        #region IEquatable<HmiSoftlink> Members

        public bool Equals(HmiSoftlink other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;


            // The comparison can force the other link to resolve its browsable or compute its ID,
            // which may call services.
            if (Equals(s_BaseObject, other.s_BaseObject))
            {
                if (m_browsable != null)
                {
                    return m_browsable.Equals(other.Browsable);
                }

                return m_id.Equals(other.Id);
            }

            return false;
        }

        #endregion

        #region Object.* Overrides

        /// <summary>
        /// Returns a hashcode for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Reading Id here forces the lazy ID computation.
            return ((s_BaseObject != null) ? s_BaseObject.GetHashCode() : 0) ^ Id.GetHashCode();
        }

        /// <summary>
        /// Equals object
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires an exact runtime type match, so a subclass instance never equals a plain
            // HmiSoftlink through this overload.
            if (obj.GetType() != GetType())
                return false;


            return Equals((HmiSoftlink)obj);
        }

        #endregion

        /// <summary>
        /// Resolves a soft link (which is relative to the base object) into the referenced browsable.
        /// This method is designed for HMI objects that support localization and version management.
        /// <para>Note about return value:
        /// If the method is called from a standard editor then an instance of Item or FemlFolder or the session modified object is returned.
        /// If the base object of the soft link is in reference document configuration set mode not the media reference but the real object will be preferred.
        /// Is the base object of the soft link a not perspectivized reference document configuration set in perspectivized session then a virtual object will be returned.
        /// </para>
        /// </summary>
        /// <param name="refObject"> Object for which the softlink is defined. The softlink will be resolved relative to this object.
        /// Except for reference document configuration set virtual objects, this has to be same object as the base object of this softlink instance.
        /// </param>
        public HmiSoftlink ResolveReference(ICoreObject refObject)
        {
            if (refObject == null)
                throw new ArgumentNullException("refObject");

            // The resolver is looked up from this link's own base, not from refObject. Without a
            // resolver this always throws.
            var resolver = GetSoftlinkResolver(this.BaseObject);
            if (resolver != null)
            {
                return resolver.GetSoftlink(this, refObject);
            }

            throw new NotSupportedException("IHmiSoftlinkResolver must be used.");
        }




        #region private methods

        private static ICommonObjectIdService GetCommonObjectIdService(ICoreObject baseObject)
        {
            // baseObject must implement IWorkingContextProvider, otherwise the cast throws
            // InvalidCastException.
            var commonObjectIdService = ((IWorkingContextProvider)baseObject).WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService;
            if (commonObjectIdService == null)
            {
                throw new System.InvalidOperationException("CommonObjectIdService is not available.");
            }

            return commonObjectIdService;
        }

        private static IBrowsable ResolveBrowsable(ICoreObject baseObject, CommonObjectId id)
        {
            // A resolver, when one is available, takes precedence over the ID service.
            IHmiSoftlinkResolver resolver = GetSoftlinkResolver(baseObject);

            if (resolver != null)
            {
                return resolver.ResolveSoftlink(baseObject, id);
            }

            IBrowsable target = ServiceProviderHelper.AccessService<IBrowsable>(
                GetCommonObjectIdService(baseObject).ResolveRelativeCommonObjectId(id, baseObject));
            if (target == null)
            {
                throw new System.InvalidOperationException("Could not resolve relative common object id.");
            }

            return target;
        }

        private static HmiSoftlink GetSoftlink(ICoreObject baseObject, IBrowsable browsable)
        {
            IHmiSoftlinkResolver resolver = GetSoftlinkResolver(baseObject);

            if (resolver != null)
            {
                return resolver.GetSoftlink(baseObject, browsable);
            }

            return new HmiSoftlink(baseObject, browsable);
        }

        /// <summary>
        /// A service registered on the base object wins over the HMI base-object lookup.
        /// </summary>
        private static IHmiSoftlinkResolver GetSoftlinkResolver(ICoreObject baseObject)
        {
            IHmiSoftlinkResolver target = ServiceProviderHelper.AccessService<IHmiSoftlinkResolver>(baseObject);
            if (target != null)
            {
                return target;
            }

            return HmiObjectConstants.GetHmiBaseObject<IHmiSoftlinkResolver>(baseObject);
        }


        private CommonObjectId GetCommonObjectId(ICoreObject baseObject, IBrowsable browsable)
        {
            // The service is fetched before the delegate is checked, so a missing service throws
            // even when the delegate would supply the ID.
            ICommonObjectIdService commonObjectIdService = GetCommonObjectIdService(baseObject);

            if (s_CoidDelegate != null)
            {
                return s_CoidDelegate(browsable);
            }

            return commonObjectIdService.GetRelativeCommonObjectId(
                browsable,
                CommonObjectIdFormat.ExtendedWithPrefixDetection, 
                baseObject);
        }

        #endregion
    }
}
