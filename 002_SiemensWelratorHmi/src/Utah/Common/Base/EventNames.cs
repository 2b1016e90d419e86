using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    ///<summary>
    /// The Event names which the HMI application object recieves.
    ///</summary>
    public class EventNames
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private EventNames() { }

        /// <summary>
        /// Indicates that a new object is created.
        /// </summary>
        public const String ObjectCreatedEvent = "ObjectCreatedEvent";

        /// <summary>
        /// Indicates that the object has changed.
        /// </summary>
        public const String ObjectChangedEvent = "ObjectChangedEvent";

        /// <summary>
        /// Indicates that the object has been renamed.
        /// </summary>
        public const String ObjectRenamedEvent = "ObjectRenamedEvent";

        /// <summary>
        /// Indicates that the object has been deleted.
        /// </summary>
        public const String ObjectDeletedEvent = "ObjectDeletedEvent";

        /// <summary>
        /// Indicates that the object has been undeleted (restored).
        /// </summary>
        public const String ObjectUnDeletedEvent = "ObjectUnDeletedEvent";

        /// <summary>
        /// Indicates the object has been locked.
        /// </summary>
        public const String ObjectLockedEvent = "ObjectLockedEvent";

        /// <summary>
        /// Indicates that a new object is creating.
        /// </summary>
        public const String ObjectCreatingEvent = "ObjectCreatingEvent";

        /// <summary>
        /// Indicates that the object is modified.
        /// </summary>
        public const String ObjectModifiedEvent = "ObjectModifiedEvent";

        /// <summary>
        /// Indicates that Dynamic has been changed.
        /// </summary>
        public const String DynamicChangedEvent = "DynamicChangedEvent";

        /// <summary>
        /// Indicates that the object will be deleted.
        /// </summary>
        public const String PreDeleteEvent = "PreDeleteEvent";
    }
}
