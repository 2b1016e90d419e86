/*
 * Returns a working context provider for a string id through Enquire.
 */
using Siemens.Automation.ComponentContracts;
namespace Siemens.Automation.Basics
{
    [InternalImplements]
    interface IWorkingContextAspects
    {
        IWorkingContextProvider Enquire(string id);
    }
}
