/*
 * Lets ILocationNavigatorObserver instances register and unregister for location navigator
 * changes.
 */
namespace Siemens.Automation.CommonServices
{
    internal interface ILocationNavigatorObservable
    {
        void Register(ILocationNavigatorObserver observer);
        void Unregister(ILocationNavigatorObserver observer);
    }
}
