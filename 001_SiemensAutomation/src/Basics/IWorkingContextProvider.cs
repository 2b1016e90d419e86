/*
 * Exposes one read-only working context.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public interface IWorkingContextProvider
    {
        IWorkingContext WorkingContext { get; }
    }
}
