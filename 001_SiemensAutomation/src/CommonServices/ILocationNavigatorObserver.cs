/*
 * Observer that receives Update calls, where ObserveAllChanges flags interest in every change.
 */
namespace Siemens.Automation.CommonServices
{
    internal interface ILocationNavigatorObserver
    {
        bool ObserveAllChanges { get; }
        void Update();   
    }
}
