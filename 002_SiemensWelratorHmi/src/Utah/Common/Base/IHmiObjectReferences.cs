using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The objects one HMI object refers to, or that refer to it.
    /// </summary>
    public interface IHmiObjectReferences
    {
        int Count { get; }

        HmiObjectHandle this[int index] { get; }

        bool Contains(HmiObjectHandle handle);

        IEnumerator<HmiObjectHandle> GetHandleEnumerator();

        IEnumerator<IHmiObject> GetObjectEnumerator(bool returnBase);

        IList<HmiObjectHandle> GetHandles(string hmiTypeName);

        IList<IHmiObject> GetObjects(string hmiTypeName, bool returnBase);
    }
}
