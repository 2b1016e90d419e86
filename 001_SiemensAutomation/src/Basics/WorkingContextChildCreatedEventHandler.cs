/*
 * Handler type for IWorkingContext.WorkingContextChildCreatedEvent, carrying
 * ChildCreatedEventArgs.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public delegate void WorkingContextChildCreatedEventHandler(object sender, ChildCreatedEventArgs e);
}
