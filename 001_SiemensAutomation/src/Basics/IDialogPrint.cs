namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface is to be implemented for dialogs.
    /// </summary>
    [ComponentContracts.InternalUse]
    public interface IDialogPrint
    {
        /// <summary>
        /// Method used for handling printing.
        /// </summary>
        void HandlePrint();
    }
}
