using System;

namespace Siemens.Automation.Basics.Performance
{
    /// <summary>
    /// Records the resource figures that the system resource manager observes.
    /// </summary>
    internal interface ISystemResourceManagerLogger
    {
        /// <summary>
        /// Records the number of GDI and user objects of the process.
        /// </summary>
        void ObserveGUIResourceUtilization(Int32 gdiObjects, Int32 userObjects);

        /// <summary>
        /// Records the GUI resource utilization of the process.
        /// </summary>
        void ObserveGUIResourceUtilization(ApplicationResourceLimits.GUIResourceUtilizationData guiResourceUtilization);

        /// <summary>
        /// Records the private bytes of the process.
        /// </summary>
        void ObserveMemoryUtilization(long privateBytes);
    }
}
