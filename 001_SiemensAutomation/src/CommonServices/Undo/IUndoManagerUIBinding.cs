using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Both lists put the most recent unit last, so the UI reads them from the end.
    /// </summary>
    [InternalUse]
    public interface IUndoManagerUIBinding
    {
        /// <summary>
        /// returns a list of undo units sorted with the top level undo unit (ie most recently added)
        /// at the end
        /// </summary>
        IList<ITopUndoUnit> UndoUnits();

        /// <summary>
        /// returns a list of redo units sorted with the top level redo unit (ie most recently added)
        /// at the end
        /// </summary>
        IList<ITopUndoUnit> RedoUnits();
    }
}
