/*
 * Message box icons numbered 0 to 9, with Nothing as zero; the numbers are explicit, so reordering
 * the members keeps their values.
 */
namespace Siemens.Automation.CommonServices {

    using Siemens.Automation.ComponentContracts;

    [Private]
    public enum MessageBoxIcon {
        Nothing = 0,
        CriticalError = 1,
        Error = 2,
        CriticalDecision = 3,
        Decision = 4,
        Warning = 5,
        Information = 6,
        Input = 7,
        Success = 8,
        ActionRequest = 9,
    }
}
