namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Interface that is provided by a binder instance addressing the delivery of services.
    /// </summary>
    [ComponentContracts.InternalUseAttribute]
    internal interface IBindingLookup
    {
        /// <summary>
        /// Resolver one level up the chain from the one holding these bindings.
        /// </summary>
        IResolver ParentResolver { get; }
        /// <summary>
        /// True only if this lookup itself holds a binding for the given type.
        /// </summary>
        bool ContainsBinding(System.Type serviceType);

        /// <summary>
        /// If there is a binding for the given service, the type bound to is returned.
        /// Returns null if there is not a binding.
        /// </summary>
        System.Type GetBoundType(System.Type serviceType);
   }
}
