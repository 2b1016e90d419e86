using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Resources
{
    /// <summary>
    /// Internal entry point that runs an identifier through every registered resolver.
    /// </summary>
    [InternalUse]
    internal interface IResourceMapper
    {
        /// <summary>
        /// Discover what the effective resource identifier of the specified old resource identifier is.
        ///
        /// This call resolves a resource identifier through the existing chain of all resource resolvers.
        /// However this is a fixed callchain without the possibility to prevent a resolver to be used.
        /// </summary>
        /// <param name="oldResourceIdentifier">Old resource identifier which needs to be (re)located.</param>
        /// <returns>Effective/new resource identifier of the given old resource identifier.</returns>
        ResourceIdentifier GetEffectiveResourceIdentifier(ResourceIdentifier oldResourceIdentifier);
    }
}
