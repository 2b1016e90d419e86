using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Specifies a contract to create specialized event managers.
    /// </summary>
    [PublicUse]
    public interface IEventManagerCreator
    {
        /// <summary>
        /// Creates a specialized event manager
        /// </summary>
        /// <param name="parent">Specifies the parent for the new event manager</param>
        /// <param name="context">Working context of the owner of the new event manager</param>
        /// <returns>New instance of the event manager.</returns>
        IEventManager CreateEventManager(IEventManager parent, IWorkingContext context);
        /// <summary>
        /// Creates a specialized event manager without parent
        /// </summary>
        /// <param name="context">Working context of the owner of the new event manager</param>
        /// <returns>New instance of the event manager.</returns>
        IEventManager CreateEventManager(IWorkingContext context);
    }
}
