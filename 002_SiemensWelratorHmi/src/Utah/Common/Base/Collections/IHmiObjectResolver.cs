/*
 * Declares a single lookup that turns a core object into its HMI object.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    public interface IHmiObjectResolver
    {
        IHmiObject ResolveHmiObject(ICoreObject coreObject);
    }
}
