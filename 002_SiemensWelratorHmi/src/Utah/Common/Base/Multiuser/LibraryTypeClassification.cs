using Siemens.Automation.Basics.Multilingual;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser
{
    /// <summary>
    /// Library type objects can never be edited in a client project; the rationale points to the
    /// server project.
    /// </summary>
    internal class LibraryTypeClassification : IObjectClassification
    {
        private readonly ICoreObject s_CoreObject;

        /// <summary>
        /// Never raised here, because the answer of CanPendChange never changes.
        /// </summary>
        public event EventHandler CanPendChangeInvalidated;

        /// <summary>
        /// Gets called from class 'LibraryTypeClassifierDlc'.
        /// </summary>
        /// <param name="coreObject"></param>
        internal LibraryTypeClassification(ICoreObject coreObject)
        {
            s_CoreObject = coreObject;
        }

        /// <summary>
        /// Indicates whether the object can be edited in the client project. All read-only objects 
        /// must return <false/>. Returning <false/> causes a problem during the commit phase, where
        /// the object is marked as removed in the client project. When this rationale is returned, 
        /// an ILiveResult is provided if a GUI element exists for this object type.
        /// </summary>
        /// <param name="rationale">Returns the rationale (why and what alternatives exist).</param>
        /// <param name="alternative">Specifies an alternative object to be edited in the client if there is one.</param>
        /// <returns>Returns value<false/> if the object cannot be changed by any user.</returns>
        public bool CanPendChange(out MultilingualText rationale, out ICoreObject alternative)
        {
            rationale = Rationale.EditInServerProject;
            alternative = null;
            return false;
        }

        /// <summary>
        /// Indicates whether correct identity resolution can be made for its objects.
        /// <para />Resolving identity by unique name or local id is not always done in a safe way,
        /// e.g. if two objects with the same unique name where added by different user simultaneously.
        /// Therefore, checked-in objects of library types may not be identified during publishing,
        /// if two of the same name exist in the client project.
        /// </summary>
        /// <param name="rationale">Returns the rationale (why not and what alternatives exist).</param>
        /// <returns>Returns value 'true' if the identity can be resolved safely. Otherwise the value is 'false'.</returns>
        public bool CanProvideIdentity(out MultilingualText rationale)
        {
            // A null rationale goes with a true result.
            rationale = null;
            return true;
        }

        /// <summary>
        /// Library types have no dependent objects.
        /// </summary>
        /// <returns>Returns always an empty sequence.</returns>
        public IEnumerable<ICoreObject> GetDependentObjects() => Enumerable.Empty<ICoreObject>();
    }
}
