/*
 * Declares creation of business logic objects and core prototypes for HMI objects, each scoped to
 * a device or a target. Prototype creation and key lookup share the subtype, type info, parent and
 * custom initializer inputs.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IHmiBusinessLogicObjectManager
    {
        IHmiBusinessLogicObject CreateBusinessLogicObject(ICoreObject data, IHmiObject device);

        /// <summary>
        /// Has the same inputs and result type as CreateBusinessLogicObject.
        /// </summary>
        IHmiBusinessLogicObject CreateTRefBusinessLogicObject(ICoreObject data, IHmiObject device);

        ICoreObject CreateCorePrototype(string subType,
                                        ICoreObject target,
                                        IDictionary<string, object> customInitializer,
                                        IObjectTypeInfo type,
                                        ICoreObject parent);

        /// <summary>
        /// Returns a string key and, unlike CreateCorePrototype, also takes a name proposal and a
        /// reference HMI object, but no target.
        /// </summary>
        string GetPrototypeKey(string proposal,
                               IObjectTypeInfo type,
                               string subType,
                               IHmiObject refObject,
                               ICoreObject parent,
                               IDictionary<string, object> customInitializer);
    }
}
