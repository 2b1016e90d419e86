// Stand-in for the host object model's model change notification service
// (Siemens.Automation.ObjectFrame.Notification.INotificationService), which a store offers as a
// service: subscribers of an object are called back with the changes the store makes to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.ObjectFrame.Notification
{
    /// <summary>Id of a subscription; InvalidId stands for none.</summary>
    public struct NotificationId : IEquatable<NotificationId>
    {
        private readonly int m_value;
        public NotificationId(int value) { m_value = value; }
        public static readonly NotificationId InvalidId = new NotificationId(0);
        public bool Equals(NotificationId other) { return m_value == other.m_value; }
        public override bool Equals(object obj) { return obj is NotificationId && Equals((NotificationId)obj); }
        public override int GetHashCode() { return m_value; }
        public static bool operator ==(NotificationId a, NotificationId b) { return a.m_value == b.m_value; }
        public static bool operator !=(NotificationId a, NotificationId b) { return a.m_value != b.m_value; }
    }

    public delegate void ModelChangedNotificationHandler(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges);

    public interface INotificationService
    {
        NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes modelChangeTypes, ICoreObject coreObject, ModelChangedNotificationHandler handler);
        void UnsubscribeNotification(NotificationId id);
    }

    /// <summary>The subscriptions of one store; the store reports its changes here.</summary>
    public class NotificationService : INotificationService
    {
        private readonly Dictionary<NotificationId, Subscription> m_subscriptions = new Dictionary<NotificationId, Subscription>();
        private int m_next;

        private class Subscription
        {
            public NotificationType Type;
            public ModelChangeTypes Changes;
            public ICoreObject CoreObject;
            public ModelChangedNotificationHandler Handler;
        }

        public NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes modelChangeTypes, ICoreObject coreObject, ModelChangedNotificationHandler handler)
        {
            if (handler == null) { throw new ArgumentNullException("handler"); }
            var id = new NotificationId(++m_next);
            m_subscriptions.Add(id, new Subscription { Type = notificationType, Changes = modelChangeTypes, CoreObject = coreObject, Handler = handler });
            return id;
        }

        public void UnsubscribeNotification(NotificationId id) { m_subscriptions.Remove(id); }

        /// <summary>Calls the subscribers of an object whose change kinds match.</summary>
        public void Notify(ICoreObject changed, ModelChangeTypes changeTypes, IModelChanges changes)
        {
            foreach (Subscription subscription in m_subscriptions.Values.ToList())
            {
                if ((subscription.CoreObject == null || subscription.CoreObject == changed) && (subscription.Changes & changeTypes) != 0)
                {
                    subscription.Handler(subscription.Type, changeTypes & subscription.Changes, changes);
                }
            }
        }
    }
}
