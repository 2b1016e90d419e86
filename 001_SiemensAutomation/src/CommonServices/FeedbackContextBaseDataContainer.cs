/*
 * Holds the shared state of one feedback context (title, name, silent flag, active message list,
 * registered list views and disposable contexts) behind a single lock object that most members
 * take. Registering a view binds it to the current message list and subscribes it to the list's
 * ListChanged event, and unregistering reverses that. Disposable contexts are added one by one and
 * released either singly through ReleaseMessageList, which disposes the message list once none
 * remain, or all together when the working context raises its closed event.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;

#pragma warning disable 1591
namespace Siemens.Automation.CommonServices
{
    internal class FeedbackContextBaseDataContainer
    {
        /// <summary>
        /// Created once in the constructor and exposed through LockObject, so callers can hold the
        /// same lock across several calls on this container.
        /// </summary>
        readonly object m_LockObject;
        readonly IWorkingContext m_WorkingContext;

        // Holds all disposable contexts of FeedbackContextBase
        readonly List<IDisposable> m_DisposableContexts;
        /// <summary>
        /// A HashSet, so a view is stored at most once however often it is added.
        /// </summary>
        readonly ICollection<IMessageListView> m_MessageListViews;
        MultiLanguageString m_Title;
        string m_Name;
        IMessageList m_MessageList;
        bool m_SilentMode;

        public MultiLanguageString Title
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_Title;
                }
            }
        }

        public string TitleString
        {
            get
            {
                lock (m_LockObject)
                {
                    // Yields null while no title has been set.
                    return m_Title?.ToString();
                }
            }
        }

        public string Name
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_Name;
                }
            }
        }

        public IMessageList MessageList
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_MessageList;
                }
            }
        }

        public ICollection<IMessageListView> MessageListViews
        {
            get
            {
                return m_MessageListViews;
            }
        }

        public bool SilentMode
        {
            get
            {
                lock (m_LockObject)
                {
                    return m_SilentMode;
                }
            }
            set
            {
                lock (m_LockObject)
                {
                    m_SilentMode = value;
                }
            }
        }

        public object LockObject
        {
            get
            {
                return m_LockObject;
            }
        }

        public void SetName(string value)
        {
            lock (m_LockObject)
            {
                m_Name = value;
            }
        }

        public void SetTitle(MultiLanguageString title)
        {
            lock (m_LockObject)
            {
                m_Title = title;
            }
        }

        public void OnLanguageSwitch()
        {
            lock (m_LockObject)
            {
                m_MessageList?.LanguageHasBeenSwitched();
            }
        }

        /// <summary>
        /// The view receives both the list and the owning context before it is subscribed, so it is
        /// fully bound by the time its callback can fire.
        /// </summary>
        public void RegisterMessageListView(FeedbackContextBase feedbackContext, IMessageListView messageListView)
        {
            if (messageListView == null)
            {
                throw new ArgumentNullException(nameof(messageListView));
            }

            lock (m_LockObject)
            {
                // Lines below dereference m_MessageList, so the context must have created or
                // assigned it first.
                feedbackContext.GetActiveList(); // Make sure the message list exists.
                messageListView.List = m_MessageList;
                messageListView.Context = feedbackContext;
                m_MessageList.ListChanged += messageListView.ListChangedCallback;
                m_MessageListViews.Add(messageListView);
            }
        }

        /// <summary>
        /// When no message list exists, nothing is unsubscribed and the view also stays in the set.
        /// </summary>
        public void UnregisterMessageListView(IMessageListView messageListView)
        {
            if (messageListView == null)
            {
                throw new ArgumentNullException(nameof(messageListView));
            }

            lock (m_LockObject)
            {
                if (m_MessageList != null)
                {
                    m_MessageList.ListChanged -= messageListView.ListChangedCallback;
                    m_MessageListViews.Remove(messageListView);
                }
            }
        }

        public void AddDisposableContext(IDisposable disposable)
        {
            lock (m_LockObject)
            {
                m_DisposableContexts.Add(disposable);
            }
        }

        /// <summary>
        /// A null argument does not drop the current list; it empties it through ResetList and
        /// keeps the same instance active.
        /// </summary>
        public void SetActiveList(IMessageList value)
        {
            if (value == null)
            {
                ResetList();
            }
            else
            {
                lock (m_LockObject)
                {
                    m_MessageList = value;
                }
            }
        }

        /// <summary>
        /// Returns the same instance it just cleared, so callers keep using the existing list.
        /// </summary>
        public IMessageList ResetList()
        {
            lock (m_LockObject)
            {
                m_MessageList.Clear();
                return m_MessageList;
            }
        }

        /// <summary>
        /// Acts as a reference count: with two contexts added, the first release leaves one and
        /// keeps the list, and the second release empties the collection and disposes the list.
        /// </summary>
        public void ReleaseMessageList(IDisposable disposableContext)
        {
            lock (m_LockObject)
            {
                m_DisposableContexts.Remove(disposableContext);
                if (m_MessageList != null && m_DisposableContexts.Count == 0)
                {
                    m_MessageList.Dispose();
                }
            }
        }

        public FeedbackContextBaseDataContainer(IWorkingContext workingContext, IMessageList messageList)
        {
            m_WorkingContext = workingContext;
            // The handler unsubscribes itself when it runs, so it handles the closed event only
            // once.
            workingContext.WorkingContextClosedEvent += HandleWorkingContextClosed;

            m_DisposableContexts = new List<IDisposable>();
            m_MessageListViews = new HashSet<IMessageListView>();
            m_MessageList = messageList;
            m_LockObject = new object();
        }

        /// <summary>
        /// Disposes the contexts newest first, removing each one only after its Dispose call
        /// returns.
        /// </summary>
        private void HandleWorkingContextClosed(object sender, EventArgs e)
        {
            m_WorkingContext.WorkingContextClosedEvent -= HandleWorkingContextClosed;
            while (m_DisposableContexts.Count > 0)
            {
                var context = m_DisposableContexts[m_DisposableContexts.Count - 1];
                context.Dispose();
                m_DisposableContexts.Remove(context);
            }
        }
    }
}
