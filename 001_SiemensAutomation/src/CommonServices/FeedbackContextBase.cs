/*
 * Base class for feedback contexts. Every explicit IFeedbackContext member enters the central
 * thread check, and the logging and message-box/list settings members also lock the container's
 * LockObject; each then forwards to an abstract or virtual member of the subclass or to the data
 * container. The container holds the name, title, message list, active list, registered views and
 * silent mode. Contexts built with the copy constructor reuse that container, so they share this
 * state and the lock. The mass-log members switch view updates on the internal active list, and
 * disposal releases the message list through the container.
 */
namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Threading;
    using System;
    using System.Linq;

    internal abstract class FeedbackContextBase : IFeedbackContext, IDisposable, ITitleProvider
    {
        /// <summary>
        /// Possibly shared with other contexts built through the copy constructor, so writes
        /// through it are seen by all of them. Never reassigned after construction.
        /// </summary>
        private readonly FeedbackContextBaseDataContainer m_DataContainer;

        //This class includes an instance of the generic CentralThreadCheck which can be used to easily synchronize method calls (see CalMonitorExtensions for more details)
        private readonly CentralThreadCheck m_ThreadCheck;

        /// <summary>
        /// Builds a fresh container around a new MessageList for the given working context. The
        /// second MessageList argument is passed as null. A context made this way starts a new
        /// sharing group.
        /// </summary>
        protected FeedbackContextBase(IWorkingContext workingContext)
            : this(new FeedbackContextBaseDataContainer(workingContext, new MessageList(workingContext, null)))
        {
        }

        /// <summary>
        /// Reuses the other context's container, so both contexts see the same message list, title,
        /// name, views and lock. Only the thread check is new to this instance.
        /// </summary>
        protected FeedbackContextBase(FeedbackContextBase feedbackContext)
            : this(feedbackContext.m_DataContainer)
        {
        }

        /// <summary>
        /// Each instance gets its own initialized thread check before it registers itself with the
        /// container through AddDisposableContext. Dispose(true) later hands the same instance back
        /// through ReleaseMessageList.
        /// </summary>
        private FeedbackContextBase(FeedbackContextBaseDataContainer dataContainer)
        {
            this.m_ThreadCheck = new CentralThreadCheck();
            this.m_ThreadCheck.Initialize();
            this.m_DataContainer = dataContainer;
            this.m_DataContainer.AddDisposableContext(this);
        }

        /// <summary>
        /// Runs the disposing path, then suppresses finalization. A call to Dispose(false) does
        /// nothing in this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region IFeedbackContext Members

        /// <summary>
        /// Returns whatever the container's ResetList yields. It only enters the thread check and
        /// takes no lock.
        /// </summary>
        IMessageList IFeedbackContext.CreateMessageList()
        {
            using (this.m_ThreadCheck.Enter())
            {
                return CreateMessageList();
            }
        }

        string IFeedbackContext.Name
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    return this.m_DataContainer.Name;
                }
            }
            set
            {
                using (this.m_ThreadCheck.Enter())
                {
                    this.SetName(value);
                }
            }
        }

        string IFeedbackContext.Title
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    return this.m_DataContainer.TitleString;
                }
            }
        }

        /// <summary>
        /// Builds the title as a MultiLanguageString from the resource id, the resource class and
        /// the format parameters via MessageCell. It then stores it in the shared container.
        /// </summary>
        void IFeedbackContext.SetTitle(string id, Type resourceClass, params object[] parameters)
        {
            using (this.m_ThreadCheck.Enter())
            {
                this.m_DataContainer.SetTitle(MessageCell.CreateMultiLanguageString(id, resourceClass, parameters));
            }
        }

        /// <summary>
        /// Both title properties go through the internal TitleMultiLanguageString. A value set here
        /// is therefore what ITitleProvider returns, for every context that shares the container.
        /// </summary>
        MultiLanguageString IFeedbackContext.TitleMultiLanguageString
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    return TitleMultiLanguageString;
                }
            }
            set
            {
                using (this.m_ThreadCheck.Enter())
                {
                    TitleMultiLanguageString = value;
                }
            }
        }

        MultiLanguageString ITitleProvider.TitleMultiLanguageString
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    return TitleMultiLanguageString;
                }
            }
        }

        /// <summary>
        /// Passes this context along with the view, so the container knows which context registered
        /// it. Unregistering needs only the view.
        /// </summary>
        void IFeedbackContext.RegisterMessageListView(IMessageListView messageListView)
        {
            using (this.m_ThreadCheck.Enter())
            {
                this.m_DataContainer.RegisterMessageListView(this, messageListView);
            }
        }

        void IFeedbackContext.UnregisterMessageListView(IMessageListView messageListView)
        {
            using (this.m_ThreadCheck.Enter())
            {
                this.m_DataContainer.UnregisterMessageListView(messageListView);
            }
        }

        void IFeedbackContext.LanguageHasBeenSwitched()
        {
            using (this.m_ThreadCheck.Enter())
            {
                this.m_DataContainer.OnLanguageSwitch();
            }
        }

        /// <summary>
        /// Goes through the virtual InitActiveMessageList, so a subclass can replace the default
        /// reset of the container list.
        /// </summary>
        IMessageList IFeedbackContext.InitActiveMessageList()
        {
            using (this.m_ThreadCheck.Enter())
            {
                return InitActiveMessageList();
            }
        }

        /// <summary>
        /// Iterates a ToArray copy of the views, so the loop's enumeration does not depend on the
        /// live collection while EnsureVisible runs.
        /// </summary>
        void IFeedbackContext.MakeMessageListViewsVisible()
        {
            using (this.m_ThreadCheck.Enter())
            {
                foreach (var messageListView in this.m_DataContainer.MessageListViews.ToArray())
                {
                    messageListView.EnsureVisible();
                }
            }
        }

        bool IFeedbackContext.SilentMode
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    return this.m_DataContainer.SilentMode;
                }
            }
            set
            {
                using (this.m_ThreadCheck.Enter())
                {
                    this.m_DataContainer.SilentMode = value;
                }
            }
        }

        /// <summary>
        /// Reads go through the abstract GetActiveList and writes through the virtual
        /// SetActiveList. By default the setter stores the list in the container, where the getter
        /// may not look.
        /// </summary>
        IMessageList IFeedbackContext.ActiveMessageList
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    return GetActiveList();
                }
            }
            set
            {
                using (this.m_ThreadCheck.Enter())
                {
                    SetActiveList(value);
                }
            }
        }

        /// <summary>
        /// Turns off view updates on the internal active list. If GetInternalActiveList returns
        /// null, nothing happens. The flag is not counted, so a single EndMassLog re-enables
        /// updates after any number of StartMassLog calls.
        /// </summary>
        void IFeedbackContext.StartMassLog()
        {
            using (this.m_ThreadCheck.Enter())
            {
                var messageList = GetInternalActiveList();
                if (messageList != null)
                {
                    messageList.IsViewUpdateEnabled = false;
                }
            }
        }

        /// <summary>
        /// Acts only while updates are off. It switches them on and straight back off, so the list
        /// ends in the same mass-log state it started in. Outside a mass log, or with no active
        /// list, it does nothing.
        /// </summary>
        void IFeedbackContext.FlushMassLog()
        {
            using (this.m_ThreadCheck.Enter())
            {
                var messageList = GetInternalActiveList();
                if (messageList != null && !messageList.IsViewUpdateEnabled)
                {
                    messageList.IsViewUpdateEnabled = true;
                    messageList.IsViewUpdateEnabled = false;
                }
            }
        }

        void IFeedbackContext.EndMassLog()
        {
            using (this.m_ThreadCheck.Enter())
            {
                var messageList = GetInternalActiveList();
                if (messageList != null)
                {
                    messageList.IsViewUpdateEnabled = true;
                }
            }
        }

        /// <summary>
        /// The gate wraps the internal active list as it is at this moment, which can be null.
        /// </summary>
        IBulkLoggingGate IFeedbackContext.CreateBulkLoggingGate()
        {
            using (this.m_ThreadCheck.Enter())
            {
                return new BulkLoggingGate(GetInternalActiveList());
            }
        }

        /// <summary>
        /// Read under the container lock that the Log and LogDirect wrappers also hold. Contexts
        /// sharing the container cannot read it in the middle of another's logging call.
        /// </summary>
        IMessageCell IFeedbackContext.LastMessage
        {
            get
            {
                using (this.m_ThreadCheck.Enter())
                {
                    lock (LockObject)
                    {
                        return LastMessage;
                    }
                }
            }
        }

        /// <summary>
        /// Each Log and LogDirect overload follows the same order: enter the thread check, then
        /// lock LockObject, then call the matching abstract member with the arguments unchanged.
        /// </summary>
        IMessageCell IFeedbackContext.Log(string serviceId, string messageId, DisplayStrategy displayStrategy,
            MessageCellParameters parameters)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return Log(serviceId, messageId, displayStrategy, parameters);
                }
            }
        }

        IMessageCell IFeedbackContext.Log(string serviceId, string messageId, DisplayStrategy displayStrategy,
            MessageCellParameters parameters, string[] attributes, IMessageCell parent)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return Log(serviceId, messageId, displayStrategy, parameters, attributes, parent);
                }
            }
        }

        IMessageCell IFeedbackContext.LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
            MultiLanguageString coreText, MultiLanguageString detailedText, bool detailedTextContainsCoreinfo,
            ILocationNavigator messageOrigin)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return LogDirect(type, serviceNumber, feedbackNumber, coreText, detailedText,
                        detailedTextContainsCoreinfo, messageOrigin);
                }
            }
        }

        IMessageCell IFeedbackContext.LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
            MultiLanguageString coreText, MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo, ILocationNavigator messageOrigin, int helpId, string helpFile,
            bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel, string buttonCombination, int buttonDefault,
            int selectionIfInvisible, MultiLanguageString[] buttons)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return LogDirect(type, serviceNumber, feedbackNumber, coreText, detailedText,
                        detailedTextContainsCoreinfo, messageOrigin, helpId, helpFile, doNotShowAgainCheckBox,
                        checkboxLabel, buttonCombination, buttonDefault, selectionIfInvisible, buttons);
                }
            }
        }

        IMessageCell IFeedbackContext.LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
            MultiLanguageString coreText, MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo, ILocationNavigator messageOrigin, int helpId, string helpFile,
            bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel, string buttonCombination, int buttonDefault,
            int selectionIfInvisible, MultiLanguageString[] buttons, string[] attributes, IMessageCell parent)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return LogDirect(type, serviceNumber, feedbackNumber, coreText, detailedText,
                        detailedTextContainsCoreinfo, messageOrigin, helpId, helpFile, doNotShowAgainCheckBox,
                        checkboxLabel, buttonCombination, buttonDefault, selectionIfInvisible, buttons, attributes,
                        parent);
                }
            }
        }

        /// <summary>
        /// The getters and setters for message-box display and message-list addition are also
        /// serialized on the shared lock. The bool-only overloads take no MessageClass.
        /// </summary>
        bool IFeedbackContext.GetShallDisplayMessageBox(MessageClass messageClass)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return GetShallDisplayMessageBox(messageClass);
                }
            }
        }

        void IFeedbackContext.SetShallDisplayMessageBox(MessageClass messageClass, bool newValue)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    SetShallDisplayMessageBox(messageClass, newValue);
                }
            }
        }

        void IFeedbackContext.SetShallDisplayMessageBox(bool newValue)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    SetShallDisplayMessageBox(newValue);
                }
            }
        }

        bool IFeedbackContext.GetShallAddToMessageList(MessageClass messageClass)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    return GetShallAddToMessageList(messageClass);
                }
            }
        }

        void IFeedbackContext.SetShallAddToMessageList(MessageClass messageClass, bool newValue)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    SetShallAddToMessageList(messageClass, newValue);
                }
            }
        }

        void IFeedbackContext.SetShallAddToMessageList(bool newValue)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    SetShallAddToMessageList(newValue);
                }
            }
        }

        /// <summary>
        /// Both FlushDelayed overloads run under the thread check and the shared lock before
        /// calling the subclass implementation.
        /// </summary>
        void IFeedbackContext.FlushDelayed(DisplayStrategy displayStrategy)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    FlushDelayed(displayStrategy);
                }
            }
        }

        void IFeedbackContext.FlushDelayed(IMessageCell message, DisplayStrategy displayStrategy)
        {
            using (this.m_ThreadCheck.Enter())
            {
                lock (LockObject)
                {
                    FlushDelayed(message, displayStrategy);
                }
            }
        }

        /// <summary>
        /// Only the thread check is entered here, not the lock. The subclass decides what kind of
        /// context to return.
        /// </summary>
        IFeedbackContext IFeedbackContext.CreateSubcontext()
        {
            using (this.m_ThreadCheck.Enter())
            {
                return CreateSubcontext();
            }
        }

        #endregion

        /// <summary>
        /// The abstract members are public. A direct call on the class, rather than through
        /// IFeedbackContext, skips both the thread check and the lock that the wrappers add.
        /// </summary>
        public abstract IMessageCell LastMessage { get; }

        public abstract IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy,
            MessageCellParameters parameters);

        public abstract IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy,
            MessageCellParameters messageCellParameters, string[] attributes, IMessageCell parent);

        public abstract IMessageCell LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
            MultiLanguageString coreText, MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo, ILocationNavigator messageOrigin);

        public abstract IMessageCell LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
            MultiLanguageString coreText, MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo, ILocationNavigator messageOrigin, int helpId, string helpFile,
            bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel, string buttonCombination, int buttonDefault,
            int selectionIfInvisible, MultiLanguageString[] buttons);

        public abstract IMessageCell LogDirect(MessageClass type, int serviceNumber, int feedbackNumber,
            MultiLanguageString coreText, MultiLanguageString detailedText,
            bool detailedTextContainsCoreinfo, ILocationNavigator messageOrigin, int helpId, string helpFile,
            bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel, string buttonCombination, int buttonDefault,
            int selectionIfInvisible, MultiLanguageString[] buttons, string[] attributes, IMessageCell parent);

        public abstract bool GetShallDisplayMessageBox(MessageClass messageClass);

        public abstract void SetShallDisplayMessageBox(MessageClass messageClass, bool newValue);

        public abstract void SetShallDisplayMessageBox(bool newValue);

        public abstract bool GetShallAddToMessageList(MessageClass messageClass);

        public abstract void SetShallAddToMessageList(MessageClass messageClass, bool newValue);

        public abstract void SetShallAddToMessageList(bool newValue);

        public abstract void FlushDelayed(DisplayStrategy displayStrategy);

        public abstract void FlushDelayed(IMessageCell message, DisplayStrategy displayStrategy);

        public abstract IFeedbackContext CreateSubcontext();

        /// <summary>
        /// Lets subclasses rename the shared container without entering the thread check. The
        /// IFeedbackContext.Name setter calls it after entering the check.
        /// </summary>
        protected void SetName(string value)
        {
            this.m_DataContainer.SetName(value);
        }

        /// <summary>
        /// Comes from the container, so every context that shares the container locks on the same
        /// object.
        /// </summary>
        protected object LockObject => this.m_DataContainer.LockObject;

        /// <summary>
        /// Exposes this instance's thread check as ICallMonitor, so subclasses can enter it
        /// themselves.
        /// </summary>
        protected ICallMonitor ThreadCheck => this.m_ThreadCheck;

        /// <summary>
        /// Goes straight to the container and takes neither the thread check nor the lock. The
        /// interface wrappers add the thread check around it.
        /// </summary>
        internal MultiLanguageString TitleMultiLanguageString
        {
            get => this.m_DataContainer.Title;
            set => this.m_DataContainer.SetTitle(value);
        }

        /// <summary>
        /// Same container call as the default InitActiveMessageList. The two differ only in that
        /// InitActiveMessageList can be overridden.
        /// </summary>
        protected IMessageList CreateMessageList()
        {
            return this.m_DataContainer.ResetList();
        }

        /// <summary>
        /// The as cast yields null when the container list does not implement IMessageListInternal.
        /// </summary>
        protected IMessageListInternal GetInternalMessageList()
        {
            return GetMessageList() as IMessageListInternal;
        }


        /// <summary>
        /// Returns the container's current message list, which ResetList and ReleaseMessageList may
        /// change.
        /// </summary>
        protected IMessageList GetMessageList()
        {
            return this.m_DataContainer.MessageList;
        }

        /// <summary>
        /// May return null. StartMassLog, FlushMassLog and EndMassLog check for null, while
        /// CreateBulkLoggingGate passes the result on as it is.
        /// </summary>
        protected abstract IMessageListInternal GetInternalActiveList();

        /// <summary>
        /// Releases this context's claim on the shared list inside the thread check. Nothing
        /// happens when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                using (this.m_ThreadCheck.Enter())
                {
                    this.m_DataContainer.ReleaseMessageList(this);
                }
            }
        }


        protected internal abstract IMessageList GetActiveList();

        /// <summary>
        /// By default the list is stored in the shared container, so all contexts sharing it are
        /// affected.
        /// </summary>
        protected virtual void SetActiveList(IMessageList messageList)
        {
            this.m_DataContainer.SetActiveList(messageList);
        }

        /// <summary>
        /// By default it resets the container list and returns the result, the same as
        /// CreateMessageList.
        /// </summary>
        protected virtual IMessageList InitActiveMessageList()
        {
            return this.m_DataContainer.ResetList();
        }
    }
}
