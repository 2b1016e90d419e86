using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The handle class for textual references.
    /// </summary>
    /// <seealso cref="HmiObjectHandle" />
    // _______________________________________________________________________
    internal class HmiTextualReferenceHandle
        : HmiObjectHandle
    {
        /// <summary>
        /// Initializes a new instance of the HmiTextualReferenceHandle that is defined by 
        /// the specified core object.
        /// </summary>
        /// <param name="coreObject"> The core object that defines this instance. </param>
        // ___________________________________________________________________
        internal HmiTextualReferenceHandle(ICoreObject coreObject)
            : base(coreObject)
        {
            // The base constructor runs before this check, so for a non-textual object the
            // exception comes only after base initialisation.
            if (coreObject.IsTRef == false)
            {
                throw new ArgumentException("class HmiTextualReferenceHandle can only be used with textual references.", "coreObject");
            }
        }

        /// <summary>
        /// InternalGetHmiTypeFullName function
        /// </summary>
        protected override string InternalGetHmiTypeFullName()
        {
            // The HMI object factory is loaded through the working context of the core object's
            // context, so the context must implement IDlc or the cast throws.
            IHmiObjectFactory tempHmiObjectFactory = ((IDlc)CoreObject.Context).WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Base.HmiObjectFactory") as IHmiObjectFactory;
            if (tempHmiObjectFactory != null)
            {
                // The result is null when the factory DLC cannot be loaded.
                return tempHmiObjectFactory.GetHmiTypeFullName(CoreObject.GetObjectType().FullName);
            }
            return null;
        }

        /// <summary>
        /// Gets a bool flag to indicate whether this object is deleted (marked as deleted) or not.
        /// </summary>
        // ___________________________________________________________________
        public override bool IsDeleted
        {
            // a textual reference can always be treated as DELETED in the sense of this attribute
            // but actually, this property should never be accessed
            get { return true; }
        }
    }
}
