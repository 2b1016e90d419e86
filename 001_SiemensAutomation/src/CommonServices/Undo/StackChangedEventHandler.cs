/*
 * Public delegate with the plain sender and EventArgs shape, used by
 * IUndoUISupport.StackChangedEvent.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    [PublicUse]
    public delegate void StackChangedEventHandler(object sender, EventArgs e);
}
