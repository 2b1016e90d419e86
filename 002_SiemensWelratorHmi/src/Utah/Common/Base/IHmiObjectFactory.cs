using System;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The HMI object factory of a working context: it holds the HMI context of that working
    /// context, maps host object types to HMI types and creates the HMI objects of host objects.
    /// </summary>
    public interface IHmiObjectFactory : IHmiBusinessLogicObjectFactory
    {
        /// <summary>The HMI context of the factory's working context.</summary>
        IContext ManagerContext { get; }

        /// <summary>Full name of the HMI type of a host type; null if it has none.</summary>
        string GetHmiTypeFullName(string coreTypeFullName);

        /// <summary>Full name of the HMI type of the host type with the meta id; null if it has none.</summary>
        string GetHmiTypeFullName(int coreTypeId);

        /// <summary>The HMI type of a host type; null if it has none.</summary>
        Type GetHmiType(IObjectTypeInfo coreType);

        /// <summary>The HMI type the primary host type of an HMI type maps to; null if it has none.</summary>
        Type GetHmiType(Type hmiType);

        /// <summary>The host types the objects of an HMI type are stored in.</summary>
        IObjectTypeInfo[] GetCoreTypeInfos(string hmiTypeName);

        /// <summary>The host types the objects of several HMI types are stored in.</summary>
        IObjectTypeInfo[] GetCoreTypeInfos(string[] hmiTypeNames);

        /// <summary>Full name of the host type an HMI type is primarily stored in; null if it has none.</summary>
        string GetPrimaryCoreTypeFullName(string hmiTypeFullName);

        /// <summary>The manager of the HMI objects stored in a host type.</summary>
        IHmiObjects GetManager(IObjectTypeInfo coreType);

        /// <summary>True if the host object was registered as a prototype.</summary>
        bool IsPrototype(ObjectId id);

        /// <summary>Registers a host object created as a prototype.</summary>
        void RegisterPrototypeBL(ObjectId id);

        /// <summary>Forgets the registered prototypes.</summary>
        void ResetPrototypeCache();
    }
}
