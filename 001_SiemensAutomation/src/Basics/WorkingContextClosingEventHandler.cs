/*
 * Handler type for IWorkingContext.WorkingContextClosingEvent, carrying plain EventArgs with no
 * extra data.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public delegate void WorkingContextClosingEventHandler(object sender, EventArgs e);
}
