// Stand-in for the host object model's business logic contracts (Siemens.Automation.ObjectFrame.BusinessLogic
// and Siemens.Automation.ObjectFrame.Notification): the business logic object and its factory, the hooks the
// store calls when it creates, changes, links, copies, moves, deletes or flushes objects, and the model
// change notification. The store (CoreContext/CoreObject) calls them; nothing here answers by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Action = Siemens.Automation.ObjectFrame.Meta.Action;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>What the store knows while it copies or moves an object.</summary>
    public interface ICopyContext
    {
        ICoreObject TargetParent { get; }
        bool IsSourceObject(ICoreObject coreObject);
    }

    public interface IDeleteContext
    {
        ICoreObject RootObject { get; }
        bool IsCalledFromUpdateUICommand();
    }

    /// <summary>A text object of the store: a default text and its category, formatted texts by culture.</summary>
    public interface ICoreText : ICoreObject
    {
        ICoreObject Category { get; set; }
        string Text { get; set; }
        string FormattedDefaultText { get; set; }
        /// <summary>The plain text in a culture.</summary>
        string this[System.Globalization.CultureInfo culture] { get; set; }
        IEnumerable<System.Globalization.CultureInfo> GetAllCultures();
        string GetFormattedText(System.Globalization.CultureInfo culture);
        void SetFormattedText(System.Globalization.CultureInfo culture, string formattedText);
    }
}

namespace Siemens.Automation.ObjectFrame.BusinessLogic
{
    public interface IBusinessLogicObject
    {
        ICoreObject CoreObject { get; set; }
    }

    /// <summary>An object that keeps a business logic object per factory service id.</summary>
    public interface IBusinessLogicConnector
    {
        bool HasBusinessLogic(string serviceId);
        IBusinessLogicObject GetBusinessLogic(string serviceId);
    }

    public interface IBusinessLogicObjectFactory
    {
        IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie);
    }

    /// <summary>Marker of every hook.</summary>
    public interface ICoreHook
    {
    }

    public enum FlushAction { None, Flushed, Skipped }

    public interface IInitializeHook : ICoreHook { void OnInitialize(ICoreObject createdObject, IInitializeParams initParams); }

    public interface ICanCopyHook : ICoreHook { bool OnCanCopy(Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext); }

    public interface ICopyHook : ICoreHook { void OnCopy(Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext); }

    public interface ICanInsertHook : ICoreHook { bool OnCanInsert(Action action, ICoreObject objectToInsert, ICoreObject targetParent, ICopyContext copyContext); }

    public interface IInsertHook : ICoreHook { void OnInsert(Action action, ICoreObject objectToInsert, ICoreObject targetParent, ICopyContext copyContext); }

    public interface ICanDeleteHook : ICoreHook { bool OnCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext); }

    public interface IDeletingHook : ICoreHook { void OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext); }

    public interface IDeleteHook : ICoreHook { void OnDelete(ICoreObject deletedObject, IDeleteContext deleteContext); }

    public interface ICanMoveHook : ICoreHook { bool OnCanMove(Action action, ICoreObject moveObject, ICopyContext copyContext); }

    public interface IMovingHook : ICoreHook { void OnMoving(Action action, ICoreObject moveObject, ICopyContext copyContext); }

    public interface IMoveHook : ICoreHook { void OnMove(Action action, ICoreObject moveObject, ICopyContext copyContext); }

    public interface IFlushHook : ICoreHook { FlushAction Flush(ICoreObject target, bool flushAll); }

    public interface ILinkChangingHook : ICoreHook
    {
        void OnLinkChanging(ICoreObject changingObject, LinkChangingEventArgs eventArg);
        void OnLinkChanging(ICoreObject changingObject, LinkChangingEventArgs[] eventArgs);
    }

    public interface IObjectChangingHook : ICoreHook
    {
        void OnObjectChanging(ICoreObject changingObject, ObjectChangingEventArgs eventArg);
        void OnObjectChanging(ICoreObject changingObject, ObjectChangingEventArgs[] eventArgs);
    }

    public interface IObjectChangedHook : ICoreHook
    {
        void OnObjectChanged(ICoreObject changedObject, ObjectChangedEventArgs eventArg);
        void OnObjectChanged(ICoreObject changedObject, ObjectChangedEventArgs[] eventArgs);
    }

    public interface IRelinkTextualReferenceHook : ICoreHook { bool OnRelinkTextualReference(ICoreObject tref, ICoreObject closingObject, ICoreObject linkedObject, RelationId linkingRelationId); }

    public interface ICloseTextualReferenceHook : ICoreHook { void OnCloseTextualReference(ICoreObject tref, ICoreObject closingObject); }

    public interface IEventNotification { void OnChangedEvent(ICoreObject obj, ObjectChangedEventArgs eventArg); }

}

namespace Siemens.Automation.ObjectFrame.Notification
{
    public interface IBusinessLogicNotification { void OnModelChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges); }

    public enum NotificationType { Local, New, Read, Undo, Redo, AfterSave }

    [Flags]
    public enum ModelChangeTypes { None = 0, Created = 1, Deleted = 2, Attribute = 4, LinkChanged = 8, LinkDeleted = 16, Aggregated = 32 }

    public interface IAttributeChange
    {
        IAttributeSetInfo AttributeSetInfo { get; }
        string AttributeName { get; }
        IRelationInfo Relation { get; }
        object GetOldValue();
    }

    public interface IObjectChanges
    {
        ObjectId Id { get; }
        IEnumerable<IAttributeChange> GetChangedAttributes();
        IEnumerable<ILinkChange> GetChangedLinks();
    }

    public interface ILinkChange
    {
        IRelationInfo Relation { get; }
    }

    public interface IModelChanges
    {
        IObjectChanges GetObjectChanges(ObjectId id);
    }

    /// <summary>The changes of one command, collected by the caller and handed to the notified objects.</summary>
    public class ModelChanges : IModelChanges
    {
        private readonly Dictionary<ObjectId, ObjectChanges> m_changes = new Dictionary<ObjectId, ObjectChanges>();

        public void Add(ObjectId id, IAttributeSetInfo attributeSet, string attributeName, object oldValue)
        {
            ObjectChanges changes;
            if (!m_changes.TryGetValue(id, out changes)) { m_changes.Add(id, changes = new ObjectChanges(id)); }
            changes.Changes.Add(new AttributeChange(attributeSet, attributeName, oldValue));
        }

        public IObjectChanges GetObjectChanges(ObjectId id)
        {
            ObjectChanges changes;
            return m_changes.TryGetValue(id, out changes) ? changes : new ObjectChanges(id);
        }

        private class ObjectChanges : IObjectChanges
        {
            public ObjectChanges(ObjectId id) { Id = id; }
            public ObjectId Id { get; private set; }
            public List<IAttributeChange> Changes { get; } = new List<IAttributeChange>();
            public IEnumerable<IAttributeChange> GetChangedAttributes() { return Changes; }
            public IEnumerable<ILinkChange> GetChangedLinks() { return Changes.Where(c => c.Relation != null).Select(c => (ILinkChange)new LinkChange(c.Relation)); }
        }

        private class LinkChange : ILinkChange
        {
            public LinkChange(IRelationInfo relation) { Relation = relation; }
            public IRelationInfo Relation { get; private set; }
        }

        private class AttributeChange : IAttributeChange
        {
            private readonly object m_oldValue;
            public AttributeChange(IAttributeSetInfo set, string name, object oldValue) { AttributeSetInfo = set; AttributeName = name; m_oldValue = oldValue; }
            public IAttributeSetInfo AttributeSetInfo { get; private set; }
            public string AttributeName { get; private set; }
            public IRelationInfo Relation { get { return null; } }
            public object GetOldValue() { return m_oldValue; }
        }
    }
}
