using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// An HMI object over a host object of another part, which keeps its children elsewhere.
    /// </summary>
    public interface IAlienBusinessLogicObject
    {
        ICoreObject AlienCoreObject { get; }
    }
}
