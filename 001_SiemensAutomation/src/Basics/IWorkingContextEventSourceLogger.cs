/*
 * Start and stop logging calls for creating, closing and auto-loading working contexts, each pair
 * sharing a long id.
 */
namespace Siemens.Automation.Basics
{
    interface IWorkingContextEventSourceLogger
    {
        void CloseWorkingContextStop(long id);
        void CloseWorkingContextStart(long id);
        void AutoLoadDlcsStop(long id);
        void AutoLoadDlcsStart(long id);
        void CreateWorkingContextStop(long id);
        /// <summary>
        /// Two creation-start overloads: one records whether the new context is a view context, the
        /// other records its parent context.
        /// </summary>
        void CreateWorkingContextStart(long id, bool viewContext, WorkingContextEnvironment environment, string scope);
        void CreateWorkingContextStart(long id, IWorkingContext parentContext, WorkingContextEnvironment environment, string scope);
    }
}
