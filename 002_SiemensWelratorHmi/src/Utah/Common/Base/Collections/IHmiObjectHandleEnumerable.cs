using System.Collections;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Enumerates handles without loading the objects.
    /// </summary>
    public interface IHmiObjectHandleEnumerable // symmetric to IHmiObjectEnumerable but working not on the hmiobject level
    {
        /// <summary>
        /// The enumerator yields handles, not objects.
        /// </summary>
        IEnumerator GetHmiObjectHandleEnumerator();
    }
}
