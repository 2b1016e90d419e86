using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Specifies the format how to export a messagelist.
    /// </summary>
    [Private]
    public enum FileFormat
    {
        /// <summary>
        /// Unknown is 0, so it is the default for an unset format.
        /// </summary>
        Unknown = 0,
        XML = 1,
        CSV = 2,
    }

}
