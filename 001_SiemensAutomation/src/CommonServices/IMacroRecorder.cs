using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    using Basics;

    /// <summary>
    /// Controls the macro recording.
    /// </summary>
    [PublicImplements]
    public interface IMacroRecorder
    {
        /// <summary>
        /// Is the macro recorder currently active?
        /// 
        /// <para>
        ///   If yes, generate macro code during command execution, otherwise not.</para>
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Prepare macro recording before a command is executed.
        /// Necessary to record events in the right order.
        /// </summary>
        /// <param name="cmd">Command.</param>
        void PreExecute(ICommand cmd);

        /// <summary>
        /// Write recorded command to macro with command targets creating macro.
        /// </summary>
        /// <param name="cmd">Command.</param>
        void PostExecute(ICommand cmd);
    }
}
