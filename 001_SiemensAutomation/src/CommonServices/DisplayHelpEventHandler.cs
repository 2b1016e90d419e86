/*
 * Handler signature for IFeedbackService.DisplayHelp, which receives DisplayHelpEventArgs.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public delegate void DisplayHelpEventHandler(object sender, DisplayHelpEventArgs e);
}
