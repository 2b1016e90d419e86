namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Public interface for having a controlled attachment lifecycle by having a two phase initialization
    /// of objects.
    /// </summary>
    [ComponentContracts.PublicImplements]
    public interface IAttachable
    {
        /// <summary>
        /// This method is used to indicate a class its attachment to an <see cref="IWorkingContext">IWorkingContext</see>.
        /// At this time it is generally not allowed to access any other object. E.g. accessing other <see cref="IAttachable">IAttachable</see>s
        /// may not be allowed at this point of time. Use method <see cref="IAttachable.PostAttach">PostAttach</see> instead to implement such
        /// 2nd-phase-initialization.
        /// </summary>
        /// <param name="workingContext">The working context the object is attached to.</param>
        /// <returns>True if attaching succeeded.</returns>
        bool Attach(IWorkingContext workingContext);

        /// <summary>
        /// This method is the partner method for <see cref="IAttachable.Attach">Attach</see> and used to do a 2-phase initialization
        /// of the class. At Attach-time there were not all system parts ready, so we allow access in a second phase.
        /// </summary>
        void PostAttach();
    }
}
