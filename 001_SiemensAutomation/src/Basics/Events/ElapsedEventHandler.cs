/**
@defgroup GroupBasicsEventsElapsedEventHandler ElapsedEventHandler
@ingroup GroupBasicsEvents

@{
*/

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
    /// <summary>
    /// Represents the method that will handle the ElapsedEvent of a GroupEventArgs instance
    /// </summary>
    [PublicUse]
    public delegate void ElapsedEventHandler(object sender, ElapsedEventArgs args);
}

/** @} end defgroup GroupBasicsEventsElapsedEventHandler */
