using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Resources
{
    /// <summary>
    /// Implemented by components that map old resource identifiers to new ones.
    /// </summary>
    [PublicImplements]
    public interface IResourceResolver
    {
        /// <summary>
        /// Tries to resolve the old resource identifier. If the resolve operation
        /// is successful the the method returns true and the new resource identifier
        /// is set.
        /// </summary>
        /// <param name="oldResourceIdentifier">The imput resourece identifier.</param>
        /// <param name="newResourceIdentifier">The resolved (new) resource identifier, or the empty resource identifier.</param>
        /// <returns>True if the resolution was successful, otherwise false.</returns>
        bool TryResolve(ResourceIdentifier oldResourceIdentifier, out ResourceIdentifier newResourceIdentifier);
    }
}
