/*
 * Possible answers to a confirmation. The values are powers of two, matching the equally named
 * MessageBoxButtons members, and Undef is zero.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    [InternalUse]
    public enum ConfirmationResult : short
    {
        Undef = 0,
        Ok = 1,
        Yes = 2,
        YesToAll = 4,
        Abort = 8,
        Retry = 16,
        Ignore = 32,
        No = 64,
        NoToAll = 128,
        Cancel = 256
    }
}
