using Siemens.Automation.Basics.Multilingual;
using System;
using System.Collections;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Goto;

namespace Siemens.Automation.Basics.Goto
{
    /// <summary>
    /// Implements a location for commands.
    /// Typically used for creating a location that is created by a command in its Goto method.
    /// </summary>
    [Siemens.Automation.ComponentContracts.InternalUse]
    public sealed class CommandLocationNavigator : ILocationNavigator
    {
        /// <summary>
        /// Creates a new instance of the CommandLocationNavigator.
        /// </summary>
        /// <param name="command">The command that should be invoked to show the users the recommended
        /// location. The specified command should not have been executed before.</param>
        public CommandLocationNavigator(ICommand command)
        {
            // Goto executes this command, so it must be present.
            if (command == null)
            {
                throw new ArgumentNullException("command", "A valid command needs to be specified!");
            }

            m_Command = command;
        }

        /// <summary>
        /// Creates a new instance of the CommandLocationNavigator.
        /// </summary>
        /// <param name="command">The command that should be invoked to show the users the recommended
        /// location. The specified command should not have been executed before.</param>
        /// <param name="forwardNavigator">this navigator is used to build up a chain of locationnavigators which allows
        /// to user to step by step goto the location</param>
        public CommandLocationNavigator(ICommand command, ILocationNavigator forwardNavigator)
            : this(command)
        {
            // This may be null. In that case CompareTo throws and LocationText returns null.
            m_ForwardNavigator = forwardNavigator;
        }

        #region ILocationNavigator Members

        int IComparable.CompareTo(object obj)
        {
            // Only a forward navigator can be compared. Without one this throws.
            if (m_ForwardNavigator == null)
                throw new NotImplementedException();
            return m_ForwardNavigator.CompareTo(obj);
        }

        bool ILocationNavigator.CanGoto(IWorkingContext workingContext)
        {
            // A null context can never navigate. When a forward navigator exists, it must also
            // agree.
            bool canGoto = workingContext != null;
            if (canGoto && m_ForwardNavigator != null)
            {
                canGoto = m_ForwardNavigator.CanGoto(workingContext);
            }
            return canGoto;
        }

        /// <summary>
        /// Called whenever the navigator gets out of date. The owner may keep the navigator and then subscribe
        /// on this event.
        /// </summary>
        /// <remarks>The event is not used.</remarks>
        event EventHandler ILocationNavigator.Changed 
        {
            // Handlers are dropped, so Changed is never raised.
            add { /* just implementation of the interface */ }
            remove { /* just implementation of the interface */ } 
        }

        void ILocationNavigator.Goto(IWorkingContext workingContext, IMessageCell info)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // The command processor is loaded by its name through the context's DLC manager, and
            // the cast throws if the loaded object is something else.
            ICommandProcessor commandProcessor = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // The command runs first, and the forward navigator continues from the place it
            // reaches.
            commandProcessor.Execute(m_Command);

            if (m_ForwardNavigator != null)
            {
                m_ForwardNavigator.Goto(workingContext, info);
            }
        }

        MultiLanguageString ILocationNavigator.LocationText
        {
            get
            {
                if (m_ForwardNavigator != null)
                {
                    return m_ForwardNavigator.LocationText;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        private readonly ILocationNavigator m_ForwardNavigator;
        private readonly ICommand m_Command;

    }
}

namespace Siemens.Automation.Basics.Goto
{
    /// <summary>
    /// Implements a location for the generic case.
    /// Typically used for creating a location called by a command in its Goto method.
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicUse]
    public static class StandardLocationNavigator
    {
        /// <summary>
        /// Creates a new location navigator.
        /// </summary>
        /// <param name="initializationData">The data to initialize the navigator with.</param>
        /// <returns>The newly created location navigator.</returns>
        ///
        /// <remarks>The new navigator should be serializable, if the command and its arguments and the command objects
        /// are serializable. If there is a ForwardNavigator then this may not be true for the case.</remarks>
        public static ILocationNavigator Create(StandardLocationNavigatorData initializationData)
        {
            // Without a forward navigator the private Create returns a serializable navigator
            // anyway. This factory only comes into play when a forward navigator exists.
            return StandardLocationNavigator.Create(initializationData,
                (data) => { return new ForwardingStandardLocationNavigator(data); });
        }

        /// <summary>
        /// Creates a Location navigator based upon the provided data but makes sure that the implementation allows
        /// to be serialized, even in the presence of forward navigators.
        /// </summary>
        /// <param name="initializationData">The data to initialize the navigator with.</param>
        /// <returns>The new navigator instance.</returns>
        public static ILocationNavigator CreateSerializable(StandardLocationNavigatorData initializationData)
        {
            // The only difference from Create is which wrapper is used when a forward navigator is
            // present.
            return StandardLocationNavigator.Create(initializationData, 
                (data) => { return new SerializableForwardingLocationNavigator(data); });
        }

        private static ILocationNavigator Create(StandardLocationNavigatorData initializationData, CreateDelegate create)
        {
            // With no forward navigator, the serializable standard navigator is returned directly,
            // whatever factory was passed.
            if (initializationData.ForwardNavigator == null)
            {
                ILocationNavigator createdGoto = new SerializableStandardLocationNavigator(initializationData);
                return createdGoto;
            }
            return create(initializationData);
        }

        private delegate ILocationNavigator CreateDelegate(StandardLocationNavigatorData initializationData);

    }

    /// <summary>
    /// Data to initialize a LocationNavigator. The data is used in order to allow the proper serialization.
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicUse]
    public struct StandardLocationNavigatorData
    {
        /// <summary>
        /// The Identification of the command which should be invoked by the location.
        /// </summary>
        public string CommandId { get; set; }

        /// <summary>
        /// The targets of the command which should be invoked by the location.
        /// </summary>
        public IList CommandObjects { get; set; }

        /// <summary>
        /// The argumentssets of the command which should be invoked by the location.
        /// </summary>
        public NameObjectCollection CommandArguments { get; set; }

        /// <summary>
        /// The text describing the location.
        /// </summary>
        public MultilingualText LocationText { get; set; }

        /// <summary>
        /// The forwardnavigator. If an alredy existing location should be included by this location it needs to be assigned here.
        /// </summary>
        public ILocationNavigator ForwardNavigator { get; set; }
    }

    /// <summary>
    /// This is the standard implementation of a location. It is not a serializable type, even though around it would be,
    /// because of the expected forward navigator.
    /// </summary>
    sealed class ForwardingStandardLocationNavigator : IPartiallySerializableLocationNavigator
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="ForwardingStandardLocationNavigator"/>.
        /// </summary>
        /// <param name="initializationData">The data to initialize the goto with.</param>
        public ForwardingStandardLocationNavigator(StandardLocationNavigatorData initializationData)
        {
            // The command part is delegated to the serializable navigator. Only the forward
            // navigator is kept on its own.
            this.m_SerializableStandardLocationNavigator = new SerializableStandardLocationNavigator(initializationData);
            this.m_ForwardNavigator = initializationData.ForwardNavigator;
        }

        void IPartiallySerializableLocationNavigator.SerializeMembers(IWorkingContext workingContext)
        {
            // Only the command part is serialized. The forward navigator is never serialized here.
            m_SerializableStandardLocationNavigator.SerializeMembers(workingContext);
        }

        bool IPartiallySerializableLocationNavigator.IsSerialized
        {
            get
            {
                return m_SerializableStandardLocationNavigator.IsSerialized;
            }
        }

        #region ILocationNavigator Members

        int IComparable.CompareTo(object obj)
        {
            // This matches CommandLocationNavigator, except that the exception here is
            // NotSupportedException.
            if (m_ForwardNavigator == null)
                throw new NotSupportedException();
            return m_ForwardNavigator.CompareTo(obj);
        }

        bool ILocationNavigator.CanGoto(IWorkingContext workingContext)
        {
            // Both the command part and any forward navigator must be able to navigate.
            return m_SerializableStandardLocationNavigator.CanGoto(workingContext) 
                && (m_ForwardNavigator == null || m_ForwardNavigator.CanGoto(workingContext));
        }


        /// <summary>
        /// Called whenever the navigator gets out of date. The owner may keep the navigator and then subscribe
        /// on this event.
        /// </summary>
        /// <remarks>Simply forwards whatever the command will do.</remarks>
        event EventHandler ILocationNavigator.Changed 
        {
            // Subscriptions go to the inner navigator, so its Changed event reaches the caller
            // directly.
            add{ m_SerializableStandardLocationNavigator.Changed += value;}
            remove{ m_SerializableStandardLocationNavigator.Changed -= value;}
        }

        void ILocationNavigator.Goto(IWorkingContext workingContext, IMessageCell causingMessage)
        {
            // The command location is visited first and then the forward navigator, in the same
            // order as CommandLocationNavigator.
            m_SerializableStandardLocationNavigator.Goto(workingContext, causingMessage);

            if (m_ForwardNavigator != null)
            {
                m_ForwardNavigator.Goto(workingContext, causingMessage);
            }
        }

        MultiLanguageString ILocationNavigator.LocationText
        {
            get
            {
                // The text comes only from the forward navigator. The LocationText in the
                // initialization data is not used here.
                if (m_ForwardNavigator != null)
                {
                    return m_ForwardNavigator.LocationText;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        private IPartiallySerializableLocationNavigator m_SerializableStandardLocationNavigator;
        private ILocationNavigator m_ForwardNavigator;
    }
}
