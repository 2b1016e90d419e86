using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Access mode of a formatter.
    /// </summary>
    [PublicImplements]
    public interface IFormatterMode
    {
        /// <summary>
        /// Whether write access to the formatter is needed.
        /// </summary>
        bool IsWriteAccessNeeded { get; set; }
    }
}
