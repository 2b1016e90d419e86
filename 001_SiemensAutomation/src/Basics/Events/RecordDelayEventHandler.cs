using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Represents the method that will handle the ElapsedEvent of a RecordEventArgs instance.
    /// </summary>
    [PublicUse]
    public delegate void RecordDelayEventHandler(object sender, RecordEventArgs e);
}
