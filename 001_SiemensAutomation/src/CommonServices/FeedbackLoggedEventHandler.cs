/*
 * Handler signature for IFeedbackService.FeedbackLogged, which receives FeedbackLoggedEventArgs.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [Private]
    public delegate void FeedbackLoggedEventHandler(object sender, FeedbackLoggedEventArgs e);
}
