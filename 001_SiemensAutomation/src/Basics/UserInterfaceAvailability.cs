/*
 * Kinds of available user interface; IWorkingContext exposes it only through an obsolete property.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public enum UserInterfaceAvailability
    {
        Full,
        Web,
        Remote,
        None
    }
}
