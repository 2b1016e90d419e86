/*
 * Combines a serializable core navigator, built from StandardLocationNavigatorData, with an
 * optional forward navigator taken from the same data. Goto runs the core navigator and then the
 * forward one. CanGoto needs both to allow navigation and treats a missing forward navigator as
 * allowing it. Location text and comparison come only from the forward navigator, while
 * serialization state and Changed subscriptions come only from the core navigator. Both parts are
 * stored in SerializationInfo under fixed names and read back from it.
 */
namespace Siemens.Automation.Basics.Goto
{
    using System;
    using System.Runtime.Serialization;
    using Siemens.Automation.CommonServices;

    /// <summary>
    /// LocationNavigator implementation bound to the given workingContext.
    /// </summary>
    /// <remarks>
    /// Instances of this type are thread-unsafe.
    /// </remarks>
    [Serializable]
    internal sealed class SerializableForwardingLocationNavigator :
        IPartiallySerializableLocationNavigator, ISerializable
    {
        /// <summary>
        /// The core navigator. The data constructor always creates it, and the deserialization
        /// constructor reads it back under s_CoreNavigatorValueName.
        /// </summary>
        private readonly IPartiallySerializableLocationNavigator m_SerializableStandardLocationNavigator;
        /// <summary>
        /// An optional second navigator that is null when the data has none. In that case CompareTo
        /// throws and LocationText is null.
        /// </summary>
        private readonly ILocationNavigator m_ForwardNavigator;
        /// <summary>
        /// These key names are shared by GetObjectData and the deserialization constructor, so both
        /// must use the same values to read data back.
        /// </summary>
        private const string s_ForwardNavigatorValueName = "ForwardNavigator";
        private const string s_CoreNavigatorValueName = "CoreNavigator";

        /// <summary>
        /// Initializes new instance based on the given data.
        /// </summary>
        /// <param name="initializationData">Initialization data, must not be null.</param>
        public SerializableForwardingLocationNavigator(StandardLocationNavigatorData initializationData)
        {
            // Null data throws while the core navigator is being built, before this line is
            // reached.
            m_SerializableStandardLocationNavigator = new SerializableStandardLocationNavigator(initializationData);
            m_ForwardNavigator = initializationData.ForwardNavigator;
        }

        /// <summary>
        /// Initializes new instance from the given serialized data.
        /// </summary>
        /// <param name="info">Serialization info containing the serialized data, must not be null.</param>
        /// <param name="streamingContext">StreamingContext structure, ignored.</param>
        public SerializableForwardingLocationNavigator(SerializationInfo info, StreamingContext streamingContext)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Both values are read back with the same declared interface types that GetObjectData
            // used. The forward value can come back null.
            m_SerializableStandardLocationNavigator =
                (IPartiallySerializableLocationNavigator)info.GetValue(s_CoreNavigatorValueName,
                                                                typeof(IPartiallySerializableLocationNavigator));
            m_ForwardNavigator = (ILocationNavigator)info.GetValue(s_ForwardNavigatorValueName, typeof(ILocationNavigator));
        }

        #region Implementation of IPartiallySerializableLocationNavigator

        /// <summary>
        /// Ensures that the members are serialized.
        /// </summary>
        /// <param name="workingContext"></param>
        void IPartiallySerializableLocationNavigator.SerializeMembers(IWorkingContext workingContext)
        {
            // Only the core navigator is bound here. The forward navigator is serialized as it is,
            // so it must support serialization itself.
            m_SerializableStandardLocationNavigator.SerializeMembers(workingContext);
        }

        /// <summary>
        /// Returns information about track-ability to this navigator.
        /// </summary>
        bool IPartiallySerializableLocationNavigator.IsSerialized
        {
            get { return m_SerializableStandardLocationNavigator.IsSerialized; }
        }

        #endregion Implementation of IPartiallySerializableLocationNavigator

        #region Implementation of IComparable
        int IComparable.CompareTo(object obj)
        {
            // Comparison is delegated entirely to the forward navigator.
            if (m_ForwardNavigator == null)
            {
                throw new NotSupportedException();
            }
            return m_ForwardNavigator.CompareTo(obj);
        }
        #endregion Implementation of IComparable

        #region Implementation of ILocationNavigator
        bool ILocationNavigator.CanGoto(IWorkingContext workingContext)
        {
            // This check short-circuits. The core check runs first and also tries to bind the core
            // navigator to workingContext. The forward navigator is asked only if the core allows
            // navigation.
            return m_SerializableStandardLocationNavigator.CanGoto(workingContext)
                 && (m_ForwardNavigator == null || m_ForwardNavigator.CanGoto(workingContext));
        }

        event EventHandler ILocationNavigator.Changed
        {
            // Handlers are attached to the core navigator only; changes in the forward navigator
            // are not passed on through this event.
            add { m_SerializableStandardLocationNavigator.Changed += value; }
            remove { m_SerializableStandardLocationNavigator.Changed -= value; }
        }

        void ILocationNavigator.Goto(IWorkingContext workingContext, IMessageCell causingMessage)
        {
            // The core navigator always runs first. If it throws, the forward navigator does not
            // run.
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
                // The text comes only from the forward navigator, never from the core navigator's
                // own location text.
                return m_ForwardNavigator != null ? m_ForwardNavigator.LocationText : null;
            }
        }
        #endregion Implementation of ILocationNavigator

        #region Implementation of ISerializable
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // When the formatter writes the core value, a core navigator that SerializeMembers has
            // not yet bound throws SerializationException. For that reason SerializeMembers must
            // be called before serializing.
            info.AddValue(s_ForwardNavigatorValueName, m_ForwardNavigator, typeof(ILocationNavigator));
            info.AddValue(s_CoreNavigatorValueName, m_SerializableStandardLocationNavigator,
                          typeof(IPartiallySerializableLocationNavigator));
        }
        #endregion Implementation of ISerializable
    }
}
