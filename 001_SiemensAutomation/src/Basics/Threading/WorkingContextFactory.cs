/*
 * Default IWorkingContextFactory that builds a WorkingContext from the given view flag,
 * environment, application id and scope; ThreadFactory.Create and WorkingContextInstaller use it
 * when no factory is injected.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Threading
{
    /// <summary>
    /// Default factory
    /// </summary>
    internal class WorkingContextFactory : IWorkingContextFactory
    {
        IWorkingContext IWorkingContextFactory.Create(bool viewContext,
                                          WorkingContextEnvironment workingContextEnvironment,
                                          ApplicationId applicationId,
                                          string scope)
        {
            return new WorkingContext(viewContext, workingContextEnvironment, applicationId, scope);
        }
    }
}
