using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// One entry of the undo or redo stack: the undo units that one command (or one undo or redo)
    /// recorded, in the order they were added, and the description of that command.
    /// </summary>
    [Private]
    internal sealed class TopUndoUnit : ITopUndoUnit
    {
        private readonly MultiLanguageString m_Description;
        private readonly List<IUndoUnit> m_Units;

        internal TopUndoUnit(MultiLanguageString description, List<IUndoUnit> units)
        {
            m_Description = description;
            m_Units = units;
        }

        /// <summary>
        /// The recorded units; they are undone from the last to the first.
        /// </summary>
        internal List<IUndoUnit> Units
        {
            get { return m_Units; }
        }

        /// <summary>
        /// The description of the command that recorded the units.
        /// </summary>
        public MultiLanguageString Description
        {
            get { return m_Description; }
        }

        /// <summary>
        /// Entries are recorded by commands, never by the system itself.
        /// </summary>
        public bool SystemTriggered
        {
            get { return false; }
        }

        /// <summary>
        /// No display context is recorded.
        /// </summary>
        public IUndoDisplayContext DisplayContext
        {
            get { return null; }
        }
    }
}
