/*
 * Handler signature for IFeedbackService.DisplayMessageBox, which receives
 * DisplayMessageBoxEventArgs.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public delegate void DisplayMessageBoxEventHandler(object sender, DisplayMessageBoxEventArgs e);
}
