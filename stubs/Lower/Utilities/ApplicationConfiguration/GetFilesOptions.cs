// Stand-in for Siemens.Automation.Utilities.ApplicationConfiguration.GetFilesOptions of the host's
// application configuration: how installed files are listed.
using System;

namespace Siemens.Automation.Utilities.ApplicationConfiguration
{
    [Flags]
    public enum GetFilesOptions
    {
        None = 0,
        Recursive = 1,
        HandleDuplicates = 2
    }
}
