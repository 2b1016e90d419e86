using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Refers to an HMI object through the host object that stores it.
    /// </summary>
    public interface IHmiObjectHandle
    {
        ICoreObject CoreObject { get; }

        bool IsEmpty { get; }

        IBrowsable Browsable { get; }

        ICoreObject Target { get; }

        ICoreObject EnvironmentRootObject { get; }

        IHmiObject GetHmiObject();

        T GetHmiBaseObject<T>() where T : class;
    }
}
