/*
 * Exposes the package names of a project as a list of strings.
 */
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public interface IProjectPackages
    {
        IList<string> PackagesName { get; }
    }
}
