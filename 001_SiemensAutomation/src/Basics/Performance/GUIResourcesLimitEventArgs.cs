/*
 * Carries two read-only flags with a GUI resource limit event. Both are fixed at construction, and
 * the parameterless constructor sets both to false by chaining to the two-flag constructor.
 */
namespace Siemens.Automation.Basics.Performance
{
    using Siemens.Automation.ComponentContracts;
    using System;

    #region Class GUIResourcesLimitEventArgs

    [PublicUse]
    public class GUIResourcesLimitEventArgs : EventArgs
    {
        public GUIResourcesLimitEventArgs() : this(false, false)
        {
        }

        public GUIResourcesLimitEventArgs(bool isCriticalFlag, bool isMessageBoxNeeded)
        {
            this.IsCriticalWarning = isCriticalFlag;
            this.IsUserMessageBoxNeeded = isMessageBoxNeeded;
        }

        public bool IsCriticalWarning { get; }

        public bool IsUserMessageBoxNeeded { get; }
    }

    #endregion class GUIResourcesLimitEventArgs
}
