namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// The project manager of the program: which project is open.
    /// </summary>
    public interface IProjectManager
    {
        /// <summary>The folder of the open project; null when none is open.</summary>
        string CurrentProjectPath { get; }
    }
}
