/*
 * Turns project-path and ambiguous-starter-file exceptions into IStarterFileInfo failures; only
 * path exceptions have a boolean CheckFailure.
 */
namespace Siemens.Automation.Basics
{
    internal interface IExceptionHandlingStrategy
    {
        bool CheckFailure(ProjectPathException ex);
        IStarterFileInfo CreateFailure(ProjectPathException ex);
        IStarterFileInfo CreateFailure(AmbiguousStarterFileException ex);
    }
}
