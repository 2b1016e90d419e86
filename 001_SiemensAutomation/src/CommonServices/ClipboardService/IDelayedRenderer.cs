using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Renders clipboard data on demand for the requested format.
    /// </summary>
    [PublicImplements]
    public interface IDelayedRenderer
    {
        /// <summary>
        /// Renders the data of the given format.
        /// </summary>
        /// <param name="format">The requested format.</param>
        /// <param name="autoConvert">Whether the data may be converted into the requested format.</param>
        /// <returns>The rendered data.</returns>
        object RenderData(string format, bool autoConvert);

        /// <summary>
        /// Returns the formats that can be rendered.
        /// </summary>
        /// <param name="autoConvert">Whether formats reachable by conversion are included.</param>
        /// <returns>The names of the available formats.</returns>
        string[] GetFormats(bool autoConvert);
    }
}
