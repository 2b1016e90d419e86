namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Public interface for infrastructure services to be provided by all object instances. As such this interface may not be
    /// changed since this would violate versioning.
    /// </summary>
    [ComponentContracts.PublicImplements]
    public interface IDlc
    {
        /// <summary>
        /// Attaches the service to the given working context.
        /// </summary>
        /// <param name="workingContext">The working context the service is attached to.</param>
        /// <returns>True if attaching succeeded.</returns>
        bool Attach(IWorkingContext workingContext);

        /// <summary>
        /// Second phase of the initialization of the service.
        /// </summary>
        void PostAttach();

        /// <summary>
        /// Indicates the service that it is time to detach from the environment.
        /// </summary>
        void PreDetach();

        /// <summary>
        /// Finally detaches the service from the environment.
        /// </summary>
        void Detach();

        /// <summary>
        /// Creates a copy of the service.
        /// </summary>
        /// <param name="workingContext">Working context for the cloned service.</param>
        /// <returns>Returns a copy of the service or <code>null</code> if Clone does not apply to the service.</returns>
        IDlc Clone(IWorkingContext workingContext);

        /// <summary>
        /// Use the still attached object to check if it can be unloaded.
        /// </summary>
        PreDetachResults CanUnload { get; }

        /// <summary>
        /// Name of the service class.
        /// </summary>
        string ClassName { get; }

        /// <summary>
        /// Working context of the service.
        /// </summary>
        IWorkingContext WorkingContext { get; }
    }
}
