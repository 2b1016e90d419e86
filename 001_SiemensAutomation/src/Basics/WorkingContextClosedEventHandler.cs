/*
 * Handler type for IWorkingContext.WorkingContextClosedEvent, carrying plain EventArgs.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public delegate void WorkingContextClosedEventHandler(object sender, EventArgs e);
}
