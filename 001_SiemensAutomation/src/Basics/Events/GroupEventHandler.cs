/**
@defgroup GroupBasicsEventsGroupEventHandler GroupEventHandler
@ingroup GroupBasicsEvents

@{
*/

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Represents the method that will handle the ElapsedEvent of a GroupEventArgs instance
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [PublicUse]
    public delegate void GroupEventHandler(object sender, GroupEventArgs e);
}

/** @} end defgroup GroupBasicsEventsGroupEventHandler */
