namespace Siemens.Automation.Basics
{
    using System;

    /// <summary>
    /// Interface that is provided by a binder instance addressing the delivery of services.
    /// </summary>
    [ComponentContracts.PublicUseAttribute]
    internal interface IBinder : IDisposable
    {
        /// <summary>
        /// Resolver that is used to query services from.
        /// </summary>
        IResolver Resolver { get; }

        /// <summary>
        /// Method to bind the <typeparam name="TService"/> to an implementation registered on the current resolver chain.
        /// </summary>
        /// <typeparam name="TService">Service that should be resolved to an implementation. The service class must not be sealed.
        /// As opposed to <see cref="Bind"/>, the TService class/interface must not contain the TBinding_NotOfActivationDomain_Error attribute.</typeparam>
        IBindingBuilder Bind<TService>() where TService : class;

        /// <summary>
        /// Bind the service type <typeparamref name="TService"/> to the implementation type <typeparamref name="TImplementation"/>.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TImplementation">Implementation type.</typeparam>
        /// <param name="overwriteExistingBinding">If there is already another binding, overwrite it.</param>
        /// <exception cref="ArgumentException">If there is already another binding for <typeparamref name="TService"/>, overwriteExistingBinding is false and
        /// the existing binding does not map to <typeparamref name="TImplementation"/>.
        /// </exception>
        void Bind<TService, TImplementation>(bool overwriteExistingBinding = false) where TService : class
            where TImplementation : class;
    }

    /// <summary>
    /// Interface that is provided by a binder instance addressing the delivery of services.
    /// </summary>
    [ComponentContracts.PublicUseAttribute]
    internal interface IBindingBuilder
    {
        /// <summary>
        /// Builder method to bind the current interface to the <typeparam name="TImplementation"/> instance which has to implement the currrent interface.
        /// </summary>
        /// <typeparam name="TImplementation">Service provider class that implements the current service interface.</typeparam>
        /// <param name="overwriteExistingBinding">If there is already another binding, overwrite it.</param>
        /// <exception cref="ArgumentException">If there is already another binding for the bound service type, 
        /// overwriteExistingBinding is false and the existing binding does not map to <typeparamref name="TImplementation"/>.
        /// </exception>
        void To<TImplementation>(bool overwriteExistingBinding = false) where TImplementation : class;

        /// <summary>
        /// Builder method to bind the current interface to an instance of the current interface. The service type must be createable.
        /// </summary>
        /// <param name="overwriteExistingBinding">If there is already another binding, overwrite it.</param>
        /// <exception cref="ArgumentException">If there is already another binding for the bound service type, 
        /// overwriteExistingBinding is false and the existing binding does not map to the bound service type.
        /// </exception>
        void ToItself(bool overwriteExistingBinding = false);
    }

}
