/*
 * Creates a view or non-view working context for a given environment, application and scope.
 */
namespace Siemens.Automation.Basics.Threading
{
    internal interface IWorkingContextFactory
    {
        IWorkingContext Create(bool viewContext, WorkingContextEnvironment workingContextEnvironment, ApplicationId applicationId, string scope);
    }
}
