namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Defines an interface for a service used to register & unregister functions to be called upon
    /// 'OnObjectChanged/OnObjectLinkChanged' where on 'OnObjectChanged' is called when there is a change in a
    /// given object's properties, while on 'OnObjectLinkChanged' denotes call on changes in the references
    /// for an hmi object. This service is to be used by an application, if it wishes to monitor a value
    /// change on an Hmi object/object's properties and accordingly perform some action. Application registration
    /// with this service is done by registering with the loadable name of the object in question.
    /// </summary>
    public interface IChangeHookRegisterService
    {
        /// <summary>
        /// Keys are loadable names, so an application must register with exactly the name the
        /// object is loaded under to get change calls.
        /// </summary>
        void RegisterForOnObjectChanged(string loadableName);

        /// <summary>
        /// Registers for changes to the references of objects with this loadable name, not to their
        /// property values.
        /// </summary>
        void RegisterForOnObjectLinkChanged(string loadableName);

        /// <summary>
        /// Must be called with the same loadable name used at registration, or the hook stays
        /// active.
        /// </summary>
        void UnRegisterForOnObjectChanged(string loadableName);

        /// <summary>
        /// Link hooks are registered apart from value hooks, so each must be unregistered on its
        /// own.
        /// </summary>
        void UnRegisterForOnObjectLinkChanged(string loadableName);

    }
}
