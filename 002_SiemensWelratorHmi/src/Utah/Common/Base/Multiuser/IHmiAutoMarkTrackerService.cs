using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser
{
    /// <summary>
    /// Tracks the objects that change while a property is written, so that they can be auto-marked.
    /// </summary>
    public interface IHmiAutoMarkTrackerService
    {
        /// <summary>
        /// Starts tracking the changes of the given HMI objects.
        /// </summary>
        /// <param name="objectFilter">The objects whose changes are tracked.</param>
        void ActivateTracking(List<object> objectFilter);

        /// <summary>
        /// Stops tracking and returns the tracked objects that changed meanwhile.
        /// </summary>
        /// <returns>The changed objects.</returns>
        List<object> StopTracking();
    }
}
