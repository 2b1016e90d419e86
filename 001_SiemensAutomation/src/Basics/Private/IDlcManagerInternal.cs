/*
 * Internal hooks that load the DLCs of project packages when a context is created, in void and
 * bool-returning Try forms with an optional scope, and that create a DLC manager for a given
 * working context.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Private
{
    [InternalUse]
    internal interface IDlcManagerInternal
    {
        void DoLoadOnCreationOfContext(IProjectPackages projectPackages);
        void DoLoadOnCreationOfContext(IProjectPackages projectPackages, string scope);
        bool TryLoadOnCreationOfContext(IProjectPackages projectPackages);
        bool TryLoadOnCreationOfContext(IProjectPackages projectPackages, string scope);
        IDlcManager CreateDlcManagerForContext(IWorkingContext workingContext);
    }
}
