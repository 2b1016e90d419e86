/*
 * Internal view of a working context: whether it is a view context, its application id, user id,
 * UI availability, scope and autoload scope, plus hooks for adding and announcing child contexts.
 */
namespace Siemens.Automation.Basics.Private
{
    internal interface IWorkingContextPrivate
    {
        bool IsViewContext { get; }

        ApplicationId ApplicationId { get; }

        UserId UserId { get; }

        UserInterfaceAvailability UiAvailability { get; }

        string Scope { get; }

        string AutoloadScope { get; }

        void AddChildWorkingContext(WorkingContext workingContext);

        void OnChildWorkingContextCreated(WorkingContext workingContext);
    }
}
