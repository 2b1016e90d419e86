namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// Measures how far one kind of resource is used up.
    /// </summary>
    internal interface ISupervisionStrategy
    {
        /// <summary>
        /// Measures the resource.
        /// </summary>
        /// <returns>The utilization ratio in percent (0 to 100)</returns>
        int PerformSupervisionStrategy();
    }
}
