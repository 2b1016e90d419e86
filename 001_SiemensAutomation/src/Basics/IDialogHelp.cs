namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface is to be implemented for dialogs.
    /// </summary>
    [ComponentContracts.InternalUse]
    public interface IDialogHelp
    {
        /// <summary>
        /// Method used for showing the help.
        /// </summary>
        void ShowHelp();
    }
}
