/*
 * Implements ISystemResourceManagerLogger with bodies that do nothing;
 * SystemResourceManagerLogger.DeactivateEventSource swaps it in to silence observations.
 */
using System;

namespace Siemens.Automation.Basics.Performance
{
    internal class SystemResourceManagerEmptyLogger
        : ISystemResourceManagerLogger
    {
        public void ObserveGUIResourceUtilization(Int32 gdiObjects, Int32 userObjects)
        {}

        public void ObserveGUIResourceUtilization(ApplicationResourceLimits.GUIResourceUtilizationData guiResourceUtilization)
        {}
        
        public void ObserveMemoryUtilization(long privateBytes)
        {}
    }
}
