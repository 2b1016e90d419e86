using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Provides the object scope an object belongs to.
    /// </summary>
    [PublicImplements]
    public interface IObjectScopeProvider
    {
        /// <summary>
        /// Whether the object is the root of its scope.
        /// </summary>
        bool IsScopeRoot { get; }

        /// <summary>
        /// The scope of the object.
        /// </summary>
        ObjectScope Scope { get; }

        /// <summary>
        /// The scope path of the object.
        /// </summary>
        ObjectScopePath ScopePath { get; }
    }
}
