using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Specifies the possibilities to show a feedback message to the user.
    /// </summary>
    [Private]
    public enum DisplayStrategy
    {
        /// <summary>
        /// Uncertain state, the feedback service decides.
        /// </summary>
        Default,

        /// <summary>
        /// Suppress any message box.
        /// </summary>
        MessageBoxSuppress,

        /// <summary>
        /// Display the message box.
        /// </summary>
        MessageBoxForce,

        /// <summary>
        /// Display the messagebox system model.
        /// </summary>
        MessageBoxSysModal,

        /// <summary>
        /// Suppress the message list.
        /// </summary>
        MessageListSuppress,

        /// <summary>
        /// Display the message list.
        /// </summary>
        MessageListForce,

        /// <summary>
        /// Nothing is displayed at all.
        /// </summary>
        Hidden,

        /// <summary>
        /// Display it in any way, message box or message list.
        /// </summary>
        ShowSomewhere
    }
}
