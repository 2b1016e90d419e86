// Stand-in for the host object model's undo recording (Siemens.Automation.ObjectFrame): while the undo manager of
// the store's working context records (a transaction is open, or an undo or redo is being done), each change of an
// attribute adds an undo unit that sets the attribute back to its old value; setting it back records the reverse.
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Transactions;
using Siemens.Automation.CommonServices.Undo;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject
    {
        /// <summary>The undo manager DLC of a working context.</summary>
        private const string s_UndoManagerId = "Siemens.Automation.CommonServices.UndoManager";

        internal void RecordUndo(string attributeSet, string name, object oldValue)
        {
            if (IsCreating) { return; }
            var provider = m_context as IWorkingContextProvider;
            IWorkingContext workingContext = provider == null ? null : provider.WorkingContext;
            var undoManager = workingContext == null ? null : workingContext.DlcManager.Load(s_UndoManagerId, false) as IUndoManager;
            var transactions = undoManager as ITransactionManager;
            if (undoManager == null || !((transactions != null && transactions.IsTransactionActive) || undoManager.UndoActionPhase == UndoActionPhase.Executing)) { return; }
            undoManager.Add(new AttributeUndoUnit(this, attributeSet, name, oldValue));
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
}
