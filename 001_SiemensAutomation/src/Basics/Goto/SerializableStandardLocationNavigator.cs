namespace Siemens.Automation.Basics.Goto
{
    using System;
    using Siemens.Automation.Basics.Multilingual;
    using System.Collections;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.CommonObjectIdService;
    using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

    /// <summary>
    /// Serializable implementation of the StandardLocationNavigator.
    /// </summary>
    /// <remarks>
    /// This class delegates to an implementation derived from the SerializableStandardLocationNavigatorBase and provides
    /// serialization support based on this base class.
    /// </remarks>
    [Serializable]
    internal sealed class SerializableStandardLocationNavigator :
        IPartiallySerializableLocationNavigator, ISerializable
    {
        private const string s_SerializedValueName = "SerializedNavigator";

        /// <summary>
        /// Starts as the unserialized form holding live objects and is replaced at most once by the
        /// serialized form; it never goes back.
        /// </summary>
        private SerializableStandardLocationNavigatorBase m_Implementation;

        /// <summary>
        /// Initializes new instance based on the given data.
        /// </summary>
        /// <param name="standardLocationNavigatorData">Object with information about command id and command properties.</param>
        public SerializableStandardLocationNavigator(StandardLocationNavigatorData standardLocationNavigatorData)
        {
            m_Implementation = new UnserializedStandardLocationNavigator(standardLocationNavigatorData);
        }

        /// <summary>
        /// Initializes a new instance based on the data in <paramref name="info"/> and <paramref name="context"/>.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data. Must not be null.</param>
        /// <param name="context">Context for the serialization process, ignored.</param>
        public SerializableStandardLocationNavigator(SerializationInfo info, StreamingContext context)
        {
            // Only the serialized form is ever written by GetObjectData, so this cast matches what
            // was stored.
            m_Implementation = (SerializedStandardLocationNavigator)info.GetValue(s_SerializedValueName,
                                                                                  typeof(
                                                                                      SerializedStandardLocationNavigator
                                                                                      ));
        }

        #region Implementation of IPartiallySerializableLocationNavigator

        /// <summary>
        /// Makes sure that instances of this type can be serialized assuming that they are bound to the given workingContext.
        /// </summary>
        /// <remarks>
        /// This implementation forces the serialization of command objects and command arguments.
        /// It is expected that workingContext has the value of list-item's working context.
        /// </remarks>
        /// <param name="workingContext">Working context, must not be null.</param>
        public void SerializeMembers(IWorkingContext workingContext)
        {
            var unserialized = m_Implementation as UnserializedStandardLocationNavigator;
            if (unserialized != null)
            {
                // The conversion can throw when an object has no common object id or the id
                // service cannot be loaded; m_Implementation is then left unchanged.
                m_Implementation = new SerializedStandardLocationNavigator(workingContext, unserialized);
            }
        }

        /// <summary>
        /// Returns information about track-ability to this navigator.
        /// This property considers only the base class capabilities.
        /// </summary>
        public bool IsSerialized
        {
            get { return m_Implementation is SerializedStandardLocationNavigator; }
        }

        #endregion Implementation of IPartiallySerializableLocationNavigator

        #region Implementation of IComparable
        int IComparable.CompareTo(object obj)
        {
            return m_Implementation.CompareTo(obj);
        }
        #endregion Implementation of IComparable

        #region Implementation of ILocationNavigator
        private bool CanGoto(IWorkingContext workingContext)
        {
            try
            {
                // Converting here means the first CanGoto against a working context fixes the ids
                // for later saving; a failing conversion only disables the jump.
                SerializeMembers(workingContext);
            }
            catch (SerializationException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            return m_Implementation.CanGoto(workingContext);
        }

        bool ILocationNavigator.CanGoto(IWorkingContext workingContext)
        {
            return CanGoto(workingContext);
        }

        event EventHandler ILocationNavigator.Changed
        {
            // Navigators of this kind never change, so Changed is never raised and handlers need
            // not be kept.
            add { }
            remove { }
        }

        void ILocationNavigator.Goto(IWorkingContext workingContext, IMessageCell causingMessage)
        {
            m_Implementation.Goto(workingContext, causingMessage);
        }

        MultiLanguageString ILocationNavigator.LocationText
        {
            get { return m_Implementation.LocationText; }
        }
        #endregion Implementation of ILocationNavigator

        #region Implementation of ISerializable
        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <remarks>
        /// Note that the navigator serializes entirely only if it is bound to the message list. 
        /// Otherwise, only the working context independent part of the navigator is serialized and the 
        /// working context bound part remains unserialized.
        /// </remarks>
        /// <param name="info">The SerializationInfo to populate with data. Must not be null.</param>
        /// <param name="context">Context for the serialization process (ignored).</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The unserialized form holds live objects tied to one working context, so saving it
            // is refused until SerializeMembers has run.
            if (m_Implementation is UnserializedStandardLocationNavigator)
            {
                throw new SerializationException(
                    "StandardLocationNavigator supports serialization only when it is bound to the message list item.");
            }

            info.AddValue(s_SerializedValueName, m_Implementation, typeof(SerializedStandardLocationNavigator));
        }
        #endregion Implementation of ISerializable
    }

    /// <summary>
    /// Base class for the serializable implementation of the StandardLocationNavigator.
    /// Provides protected methods needed for the serialization.
    /// </summary>
    [Serializable]
    internal abstract class SerializableStandardLocationNavigatorBase :
        ILocationNavigator
    {
        private readonly string m_CommandId;

        /// <summary>
        /// Returns MultilingualText offering the localizable message for the location text.
        /// </summary>
        protected internal abstract MultilingualText GetLocationText();

        /// <summary>
        /// Tries to resolve the command objects and command arguments based on the context given.
        /// </summary>
        /// <param name="workingContext">Working context bound to the message list item of the navigator.</param>
        /// <param name="commandObjects">List of the command objects used for command resolution.</param>
        /// <param name="arguments">NameObjectCollection of the command arguments used for command resolution.</param>
        /// <returns>True if and only if the command properties could be resolved.</returns>
        protected abstract bool TryResolveCommandProperties(IWorkingContext workingContext,
                                                            out IList commandObjects, out NameObjectCollection arguments);

        /// <summary>
        /// Initializes new instance based on the given command id.
        /// </summary>
        /// <param name="commandId">Command used for navigation, must not be null or empty.</param>
        protected SerializableStandardLocationNavigatorBase(string commandId)
        {
            // An empty id would only fail later, when the command is created, so it is rejected
            // here.
            if (string.IsNullOrEmpty(commandId))
            {
                throw new ArgumentException("Command-id is null or empty", "commandId");
            }
            m_CommandId = commandId;
        }

        #region Implementation of IComparable
        public int CompareTo(object obj)
        {
            // Navigators of this kind have no ordering; callers comparing them get an exception.
            throw new NotSupportedException();
        }
        #endregion Implementation of IComparable

        #region Implementation of ILocationNavigator
        
        public MultiLanguageString LocationText
        {
            get
            {
                return GetLocationText();
            }
        }

        /// <summary>
        /// Executes Goto protocol over the command-processor based on command id and correct command origin.
        /// </summary>
        /// <param name="workingContext">Bound working context.</param>
        /// <param name="message">Input message cell.</param>
        public void Goto(IWorkingContext workingContext, IMessageCell message)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            IList commandObjects;
            NameObjectCollection arguments;
            // If resolution fails, for example because a stored id no longer resolves, the jump is
            // skipped silently.
            if (TryResolveCommandProperties(workingContext, out commandObjects, out arguments))
            {
                var cp = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                cp.Execute(cp.CreateCommand(m_CommandId, commandObjects, arguments));
            }
        }

        /// <summary>
        /// Checks whether it is possible to goto over corresponding command.
        /// </summary>
        /// <param name="workingContext">Bound working context.</param>
        /// <returns>True if the message cell is enabled for goto action.</returns>
        public bool CanGoto(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                return false;
            }
            IList commandObjects;
            NameObjectCollection properties;
            if (!TryResolveCommandProperties(workingContext, out commandObjects, out properties))
            {
                return false;
            }
            var cp = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");

            // The processor sets Enabled on this object; the other values it writes are ignored.
            ICommandUIUpdate uiUpdate = new CommandUiUpdate();
            cp.UpdateUI(uiUpdate, cp.CreateCommand(m_CommandId, commandObjects, properties));
            return uiUpdate.Enabled;
        }

        event EventHandler ILocationNavigator.Changed
        {
            add { }
            remove { }
        }
        #endregion Implementation of ILocationNavigator

        protected internal string CommandId { get { return m_CommandId; } }

        #region Nested helper type
        /// <summary>
        /// Throwaway sink that only exists to read back the Enabled flag after UpdateUI.
        /// </summary>
        private class CommandUiUpdate : ICommandUIUpdate
        {
            public MultiLanguageString Text { set; get; }
            Icon ICommandUIUpdate.Icon { get; set; }
            bool ICommandUIUpdate.Visible { get; set; }
            bool ICommandUIUpdate.Enabled { get; set; }
            bool ICommandUIUpdate.Checked { get; set; }
            bool ICommandUIUpdate.RadioChecked { get; set; }
        }
        #endregion Nested helper type
    }

    /// <summary>
    /// Serialized version of the StandardLocationNavigator.
    /// </summary>
    [Serializable]
    internal sealed class SerializedStandardLocationNavigator : SerializableStandardLocationNavigatorBase
    {
        /// <summary>
        /// Null when the source had no command objects; resolution then gives a null list again
        /// instead of an empty one.
        /// </summary>
        private readonly byte[] m_CommandObjects;
        private readonly byte[] m_CommandArguments;
        private readonly string m_LocationTextUri;
        /// <summary>
        /// Records which id form was written, so resolution uses the matching resolve call;
        /// relative ids read with the absolute resolver would not match.
        /// </summary>
        private readonly ResolutionScope m_Scope;

        /// <summary>
        /// Instantiates a new serializable location navigator based on the given information
        /// that is resolvable at the working context.
        /// The serialization initialization fails if the serializableLocationNavigator has non-resolvable command properties.
        /// </summary>
        /// <exception cref="InvalidOperationException">If command-objects or arguments are not resolvable.</exception>
        /// <param name="workingContext">The working context used for the resolution of the common object ids.</param>
        /// <param name="serializableLocationNavigator">The navigator used as the source of the serialization.</param>
        public SerializedStandardLocationNavigator(IWorkingContext workingContext,
                                                   UnserializedStandardLocationNavigator serializableLocationNavigator)
            : base(CheckNotNullAndGetCommandId(serializableLocationNavigator))
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            ICommonObjectIdProvider provider = new CommonObjectIdProvider(workingContext);
            m_Scope = provider.ResolutionScope;

            // ================================================================= CommandObjects serialization
            IList commandObjects = serializableLocationNavigator.CommandObjects;
            if (commandObjects != null)
            {
                // Capacity comes from Count, so the list holds exactly one id per command object
                // in the same order.
                var commonObjectIds = new System.Collections.Generic.List<CommonObjectId>(commandObjects.Count);
                foreach (object commandObject in commandObjects)
                {
                    // The whole conversion fails on the first object without id support; the
                    // message counts from 1, so the third object gives "3-th".
                    if (!IsAnyServiceAccessible(commandObject))
                    {
                        throw new InvalidOperationException(
                            String.Format("{0}-th command object does not support common object id",
                                          commonObjectIds.Count + 1));
                    }
                    commonObjectIds.Add(provider.GetCommonObjectId(commandObject));
                }
                m_CommandObjects = Serializer<System.Collections.Generic.List<CommonObjectId>>.Serialize(commonObjectIds);
            }

            // ================================================================= CommandArguments serialization
            NameObjectCollection commandArguments = serializableLocationNavigator.CommandArguments;
            if (commandArguments != null)
            {
                var serializedArguments = new System.Collections.Generic.List<SerializedArgument>(commandArguments.Count);
                for (int i = 0; i < commandArguments.Count; i++)
                {
                    DictionaryEntry entry = commandArguments[i];
                    var key = (string)entry.Key;
                    object value = entry.Value;

                    // Arguments with id support are stored by id and resolved again later; others
                    // are stored by value and must be serializable themselves.
                    serializedArguments.Add(IsAnyServiceAccessible(value) // common-object has service support
                                                ? SerializedArgument.CreateCommon(key, provider.GetCommonObjectId(value))
                                                : SerializedArgument.Create(key, value));
                }

                m_CommandArguments =
                    Serializer<System.Collections.Generic.List<SerializedArgument>>.Serialize(serializedArguments);
            }
            // ================================================================= LocationText serialization
            MultilingualText locationText = serializableLocationNavigator.GetLocationText();
            if (locationText != null)
            {
                // Only the Uri is kept, so the text is rebuilt from it on each read rather than
                // stored as an object.
                m_LocationTextUri = locationText.Uri;
            }
        }

        /// <summary>
        /// Returns MultilingualText stored with the m_LocationTextUri.
        /// </summary>
        protected internal override MultilingualText GetLocationText()
        {
            return m_LocationTextUri == null ? null : MultilingualTextFactory.FromUri(m_LocationTextUri);
        }

        /// <summary>
        /// Tries to resolve the serialized command objects and command arguments based on the context given.
        /// </summary>
        /// <remarks>
        /// The actual command properties are resolved as common object ids that are passed to the command
        /// processor, if and only if all resolutions succeed, otherwise null is filled.
        /// </remarks>
        /// <param name="workingContext">Working context bound to the message list item of the navigator.</param>
        /// <param name="commandObjects">List of actual command objects used for command resolution.</param>
        /// <param name="arguments">Actual command arguments used for command resolution.</param>
        /// <returns>True if and only if the command properties could be resolved.</returns>
        protected override bool TryResolveCommandProperties(IWorkingContext workingContext,
                                                            out IList commandObjects, out NameObjectCollection arguments)
        {
            IDlcManager dlcManager = workingContext.DlcManager;
            var commonObjectIdService =
                (ICommonObjectIdService)dlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService");
            // The persistence root is loaded only for relative ids, matching the parent used when
            // they were written.
            object parentObject = (m_Scope == ResolutionScope.Persistence)
                                      ? dlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence", true)
                                      : null;
            Func<CommonObjectId, object> resolver = (m_Scope == ResolutionScope.Persistence)
                                                        ? (Func<CommonObjectId, object>)(commonObjectId => commonObjectIdService.ResolveRelativeCommonObjectId(commonObjectId, parentObject))
                                                        : commonObjectIdService.ResolveCommonObjectId;

            try
            {
                // ================================================================= CommandObjects deserialization
                var serializedCommandObjects = Serializer<System.Collections.Generic.List<CommonObjectId>>.Deserialize(m_CommandObjects);
                if (serializedCommandObjects == null)
                {
                    commandObjects = null;
                }
                else
                {
                    commandObjects = new System.Collections.Generic.List<object>();
                    foreach (CommonObjectId serializedCommandObject in serializedCommandObjects)
                    {
                        // A single unresolvable id ends the whole resolution through the catch
                        // below; there is no partial list.
                        commandObjects.Add(resolver(serializedCommandObject));
                    }
                }

                // ================================================================= CommandArguments deserialization
                var serializedArguments = Serializer<System.Collections.Generic.List<SerializedArgument>>.Deserialize(m_CommandArguments);
                if (serializedArguments == null)
                {
                    arguments = null;
                }
                else
                {
                    arguments = new NameObjectCollection(serializedArguments.Count);
                    foreach (SerializedArgument serializedArgument in serializedArguments)
                    {
                        CommonObjectId commonObjectId = serializedArgument.CommonObjectId;
                        // An EmptyId marks a by-value argument, since Create sets EmptyId and
                        // CreateCommon stores a real id.
                        arguments.Add(serializedArgument.Key,
                                      commonObjectId != CommonObjectId.EmptyId
                                          ? resolver(commonObjectId)
                                          : serializedArgument.Value);
                    }
                }
            }
            catch (UnresolvableIdException)
            {
                // Both outputs are reset so no half-resolved collection leaks out with a false
                // result.
                commandObjects = null;
                arguments = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs before the base constructor, so a null source fails with ArgumentNullException
        /// instead of a NullReferenceException inside the base call.
        /// </summary>
        private static string CheckNotNullAndGetCommandId(UnserializedStandardLocationNavigator serializableLocationNavigator)
        {
            if (serializableLocationNavigator == null)
            {
                throw new ArgumentNullException("serializableLocationNavigator");
            }
            return serializableLocationNavigator.CommandId;
        }

        private bool IsAnyServiceAccessible(object entry)
        {
            return ServiceProviderHelper.IsAnyServiceAccessible<ICommonObjectIdSupport, IStrongCommonObjectIdSupport>(
                entry);
        }

        #region Helper nested nested types

        /// <summary>
        /// Absolute ids stand alone; Persistence ids are relative to the core persistence object.
        /// </summary>
        private enum ResolutionScope
        {
            Absolute,
            Persistence
        }

        [Serializable]
        private struct SerializedArgument
        {
            public string Key;

            public object Value;

            public CommonObjectId CommonObjectId;

            public static SerializedArgument Create(string key, object value)
            {
                return new SerializedArgument
                           {
                               Key = key,
                               Value = value,
                               CommonObjectId = CommonObjectId.EmptyId
                           };
            }

            /// <summary>
            /// Value stays null here; the id alone is used on resolution.
            /// </summary>
            public static SerializedArgument CreateCommon(string key, CommonObjectId commonObjectId)
            {
                return new SerializedArgument
                           {
                               Key = key,
                               CommonObjectId = commonObjectId
                           };
            }
        }

        #region Nested helper interfaces

        private interface ICommonObjectIdProviderInternal
        {
            CommonObjectId GetCommonObjectId(object commonObject);
        }

        private interface ICommonObjectIdProvider : ICommonObjectIdProviderInternal
        {
            ResolutionScope ResolutionScope { get; }
        }

        private sealed class CommonObjectIdProvider : ICommonObjectIdProvider
        {
            private readonly ICommonObjectIdProviderInternal m_Provider;

            public CommonObjectIdProvider(IWorkingContext workingContext)
            {
                if (workingContext == null)
                {
                    throw new ArgumentNullException("workingContext");
                }

                IDlcManager dlcManager = workingContext.DlcManager;
                var service =
                    (ICommonObjectIdService)
                    dlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService");
                if (service == null)
                {
                    throw new SerializationException("CommonObjectIdService could not be loaded.");
                }
                // When core persistence is loaded, ids are written relative to it; otherwise they
                // are absolute.
                IDlc persistenceImplementation = dlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence", false);
                m_Provider = persistenceImplementation != null
                                 ? new CommonObjectIdPersistenceProvider(persistenceImplementation, service)
                                 : (ICommonObjectIdProviderInternal)new CommonObjectIdAbsoluteProvider(service);
            }

            #region ICommonObjectIdProvider Members

            ResolutionScope ICommonObjectIdProvider.ResolutionScope
            {
                get
                {
                    // The scope follows the chosen provider, so the stored scope and the id form
                    // always agree.
                    return m_Provider is CommonObjectIdPersistenceProvider
                               ? ResolutionScope.Persistence
                               : ResolutionScope.Absolute;
                }
            }

            CommonObjectId ICommonObjectIdProviderInternal.GetCommonObjectId(object commonObject)
            {
                return m_Provider.GetCommonObjectId(commonObject);
            }

            #endregion ICommonObjectIdProvider Members

            #region Nested helper types...

            private sealed class CommonObjectIdPersistenceProvider : ICommonObjectIdProviderInternal
            {
                private readonly object m_ParentObject;
                private readonly ICommonObjectIdService m_CommonObjectIdService;

                public CommonObjectIdPersistenceProvider(object parentObject, ICommonObjectIdService service)
                {
                    m_ParentObject = parentObject;
                    m_CommonObjectIdService = service;
                }

                #region Implementation of ICommonObjectIdProvider

                CommonObjectId ICommonObjectIdProviderInternal.GetCommonObjectId(object commonObject)
                {
                    return m_CommonObjectIdService.GetRelativeCommonObjectId(commonObject, CommonObjectIdFormat.Stable,
                                                                             m_ParentObject);
                }

                #endregion Implementation of ICommonObjectIdProvider
            }

            private sealed class CommonObjectIdAbsoluteProvider : ICommonObjectIdProviderInternal
            {
                private readonly ICommonObjectIdService m_CommonObjectIdService;

                public CommonObjectIdAbsoluteProvider(ICommonObjectIdService service)
                {
                    m_CommonObjectIdService = service;
                }

                #region Implementation of ICommonObjectIdProvider

                CommonObjectId ICommonObjectIdProviderInternal.GetCommonObjectId(object commonObject)
                {
                    return m_CommonObjectIdService.GetCommonObjectId(commonObject, CommonObjectIdFormat.Stable);
                }

                #endregion Implementation of ICommonObjectIdProvider
            }
            #endregion Nested helper types...
        }

        #endregion Nested helper interfaces
        #endregion Helper nested types
    }

    /// <summary>
    /// Non-serializable, working context independent implementation of the standard location navigator.
    /// </summary>
    internal sealed class UnserializedStandardLocationNavigator :
        SerializableStandardLocationNavigatorBase
    {
        private readonly MultilingualText m_LocationText;
        private readonly NameObjectCollection m_CommandArguments;
        private readonly IList m_CommandObjects;

        /// <summary>
        /// Constructor initializing its members.
        /// </summary>
        public UnserializedStandardLocationNavigator(StandardLocationNavigatorData standardLocationNavigatorData)
            : base(standardLocationNavigatorData.CommandId)
        {
            // The collections are kept as given, not copied, so changes made by the caller
            // afterwards show through here.
            m_CommandObjects = standardLocationNavigatorData.CommandObjects;
            m_CommandArguments = standardLocationNavigatorData.CommandArguments;
            m_LocationText = standardLocationNavigatorData.LocationText;
        }

        internal System.Collections.IList CommandObjects { get { return m_CommandObjects; } }
        internal NameObjectCollection CommandArguments { get { return m_CommandArguments; } }

        protected internal override MultilingualText GetLocationText()
        {
            return m_LocationText;
        }

        /// <summary>
        /// Returns the command objects and command arguments as the provided objects.
        /// </summary>
        /// <remarks>
        /// This override never returns false as it simply returns properties from the unserializable parts of this navigator.
        /// </remarks>
        protected override bool TryResolveCommandProperties(IWorkingContext workingContext,
                                                            out IList commandObjects, out NameObjectCollection commandArguments)
        {
            // Always succeeds and ignores the working context, because the live objects are held
            // directly.
            commandObjects = m_CommandObjects;
            commandArguments = m_CommandArguments;
            return true;
        }
    }
}
