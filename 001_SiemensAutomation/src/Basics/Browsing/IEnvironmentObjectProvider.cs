using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Provides external environment object (is not part of any object tree)
    /// which can be used as base object in queries.
    /// </summary>
    [InternalImplements]
    internal interface IEnvironmentObjectProvider
    {
        
        /// <summary>
        /// Gets browsable representing environment object (could be null)
        /// </summary>
        IBrowsable EnvironmentObject { get; }
    }
}
