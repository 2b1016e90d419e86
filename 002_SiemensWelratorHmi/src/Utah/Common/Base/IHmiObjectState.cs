using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The life cycle state of an HMI object.
    /// </summary>
    public interface IHmiObjectState
    {
        bool IsCreating { get; }

        bool IsDeleted { get; }

        bool IsLocked { get; }

        bool IsModified { get; }

        bool IsPrototype { get; }

        bool IsReadOnly { get; }

        bool IsObjectValid(IDictionary invalidReasons, bool checkAll);
    }
}
