/*
 * Carries two flags for a GUI resource limit event: whether the warning is critical and whether a
 * user message box is needed. The parameterless constructor sets both flags to false.
 */
namespace Siemens.Automation.Basics.Performance.ApplicationResourceLimits
{
    using System;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Event arguments for warning user about GUI resource limits
    /// </summary>
    [PublicUse]
    public class GUIResourcesLimitEventArgs : EventArgs
    {
        public GUIResourcesLimitEventArgs() : this(false,false) { }

        public GUIResourcesLimitEventArgs(bool isCriticalFlag, bool isMessageBoxNeeded)
        {
            IsCriticalWarning = isCriticalFlag;
            IsUserMessageBoxNeeded = isMessageBoxNeeded;
        }

        public bool IsCriticalWarning { get; private set; }

        public bool IsUserMessageBoxNeeded { get; private set; }
    }
}
