using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Holds necessary methods which are used or not in SafetyInstances
    /// </summary>
    public interface IBusinessLogicManagedObject
    {
        /// <summary>
        /// Deletes the object. The first time it is called ist mostly local. 
        /// However Changing "HmiConstant" to false must be performet befor delete can be successfully called.
        /// The internal IHmiObjects.DeleteIntern(params HmiObjectHandle[] objects) method is recalled for local deletion 
        /// and deletetion of children objects.
        /// </summary>
        void Delete();

        /// <summary>
        /// When true, callers must not call Delete on this object.
        /// </summary>
        bool IsUndeletable { get; }

        /// <summary>
        /// Adds a link under the given relation name between the source and target objects; the
        /// result tells whether the link was made.
        /// </summary>
        bool AddLink(String relationName, Object targetObject, Object sourceObject);

        /// <summary>
        /// Removes a link under the given relation name; the result tells whether a link was
        /// removed.
        /// </summary>
        bool RemoveLink(String relationName, Object targetObject, Object sourceObject);

        /// <summary>
        /// return the object whick is referenced by "parent" in the core.
        /// </summary>
        IHmiObject HmiParent { get; }

        /// <summary>
        /// Restores the object's state from a common object id reader in the given format, so the
        /// reader must match that format.
        /// </summary>
        void InitialzeFromExtendedCommonObjectIdState(CommonObjectIdFormat format, ICommonObjectIdReader reader);
    }
}
