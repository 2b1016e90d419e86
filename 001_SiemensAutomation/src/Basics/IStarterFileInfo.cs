/*
 * Read-only description of a starter file: its name and path, the project's path and name, and
 * whether it is a library.
 */
using Siemens.Automation.ComponentContracts; 

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public interface IStarterFileInfo
    {
        string StarterFileName { get; }
        string StarterFilePath { get; }
        string ProjectPath { get; }
        string ProjectName { get; }
        bool IsLibrary { get; }
    }
}
