/*
 * Button sets for a message box, as flags. For example, Yes | No = 2 | 64 = 66, and None (0) means
 * no buttons.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    [InternalUse]
    [Flags]
    public enum MessageBoxButtons : short
    {
        None = 0,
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
