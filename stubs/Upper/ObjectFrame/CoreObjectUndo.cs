// Stand-in for the host object model's undo recording (Siemens.Automation.ObjectFrame): while the undo manager of
// the store's working context records (a transaction is open, or an undo or redo is being done), each change of an
// attribute adds an undo unit that sets the attribute back to its old value; setting it back records the reverse.
// Likewise an object created is taken back by deleting it, and one deleted by bringing it back into the store.
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Transactions;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject
    {
        /// <summary>The undo manager DLC of a working context.</summary>
        private const string s_UndoManagerId = "Siemens.Automation.CommonServices.UndoManager";

        internal void RecordUndo(string attributeSet, string name, object oldValue)
        {
            if (IsCreating) { return; }
            RecordUndo(new AttributeUndoUnit(this, attributeSet, name, oldValue));
        }

        /// <summary>An object created is taken back by deleting it, one deleted by bringing it back.</summary>
        internal void RecordUndo(bool created)
        {
            RecordUndo(new ExistenceUndoUnit(this, !created));
        }

        private void RecordUndo(IUndoUnit unit)
        {
            var provider = m_context as IWorkingContextProvider;
            IWorkingContext workingContext = provider == null ? null : provider.WorkingContext;
            var undoManager = workingContext == null ? null : workingContext.DlcManager.Load(s_UndoManagerId, false) as IUndoManager;
            var transactions = undoManager as ITransactionManager;
            if (undoManager == null || !((transactions != null && transactions.IsTransactionActive) || undoManager.UndoActionPhase == UndoActionPhase.Executing)) { return; }
            undoManager.Add(unit);
        }

        /// <summary>Deletes an object, or brings a deleted one back into the store as it was.</summary>
        private sealed class ExistenceUndoUnit : IUndoUnit
        {
            private readonly CoreObject m_owner;
            private readonly bool m_exists;

            public ExistenceUndoUnit(CoreObject owner, bool exists)
            {
                m_owner = owner;
                m_exists = exists;
            }

            public bool Do(IUndoManager undoManager)
            {
                if (m_exists == !m_owner.IsDeleted) { return false; }
                if (!m_exists) { m_owner.Delete(); return true; }
                m_owner.IsDeleted = false;
                m_owner.m_context.Restore(m_owner);
                m_owner.RecordUndo(true);
                return true;
            }

            public int LocalSize { get { return 1; } }

            public int ServerSize { get { return 0; } }
        }

        /// <summary>Sets one attribute of an object back to the value it had.</summary>
        private sealed class AttributeUndoUnit : IUndoUnit
        {
            private readonly CoreObject m_owner;
            private readonly string m_attributeSet;
            private readonly string m_name;
            private readonly object m_value;

            public AttributeUndoUnit(CoreObject owner, string attributeSet, string name, object value)
            {
                m_owner = owner;
                m_attributeSet = attributeSet;
                m_name = name;
                m_value = value;
            }

            public bool Do(IUndoManager undoManager)
            {
                if (m_owner.IsDeleted) { return false; }
                m_owner.Attributes.Set(m_attributeSet, m_name, m_value);
                return true;
            }

            public int LocalSize { get { return 1; } }

            public int ServerSize { get { return 0; } }
        }
    }

    public partial class CoreContext
    {
        /// <summary>Takes a deleted object back into the store, as the creation of it is told.</summary>
        internal void Restore(CoreObject restored)
        {
            m_objects.Add(restored.Id, restored);
            RaiseManagerEvent(restored, e => e.RaiseCreated(new ObjectCreatedEventArgs(restored, false)));
            var parent = restored.GetParent() as CoreObject;
            if (parent != null) { StoreCollection.OnStoreChanged(this, parent, "Children", new CoreObjectCollectionEventArgs(restored, CollectionEventReason.ObjectAdded)); }
            StoreCollection.OnStoreChanged(this, null, null, new CoreObjectCollectionEventArgs(restored, CollectionEventReason.ObjectAdded));
        }
    }
}
