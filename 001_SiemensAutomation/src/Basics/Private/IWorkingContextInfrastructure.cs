/*
 * Infrastructure access to a working context's view-context sibling and its business-logic sibling
 * used for unload.
 */
namespace Siemens.Automation.Basics.Private
{
    internal interface IWorkingContextInfrastructure
    {
        IWorkingContext InternalSiblingInViewContext { get; set; }

        IWorkingContext SiblingInBusinessLogicForUnload { get; }
    }
}
