namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    /// <summary>
    /// Provides a class to categorize the type of resolve error that was encountered during the lifetime
    /// </summary>
    enum ResolveErrorType
    {
        /// <summary>
        /// No error
        /// </summary>
        None,

        /// <summary>
        /// The resolver can promise to resolve the id and was called apropriately; resolving failed nevertheless
        /// </summary>
        ResolverCouldNotResolve,

        /// <summary>
        /// The resolver could promise to resolve the id, but the id object is unloadable or deleted, i.e. not applicable.
        /// </summary>
        ResolverUnloadable,
    }
}
