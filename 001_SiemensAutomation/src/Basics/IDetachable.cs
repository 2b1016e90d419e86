namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Public interface for having a controlled attachment lifecycle by having a two phase termination of objects.
    /// </summary>
    [ComponentContracts.PublicImplements]
    public interface IDetachable
    {
        /// <summary>
        /// This method is used to indicate a class that it is time to detach from the environment.
        /// Implementers may use this opportunity to save data, etc.
        /// </summary>
        void PreDetach();

        /// <summary>
        /// This method is the partner method for <see cref="IAttachable.Attach">IAttachable.Attach</see> and used to finally detach from the environment.
        /// Implementers should break all other connections to the environment and free all resources.
        /// </summary>
        void Detach();
    }
}
