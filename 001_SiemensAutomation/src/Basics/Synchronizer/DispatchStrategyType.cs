/*
 * Two ways a synchronizer can dispatch work: posted messages or a timer.
 */
namespace Siemens.Automation.Basics.Synchronizer
{
    internal enum DispatchStrategyType
    {
        PostMessage,
        Timer
    }
}
