// Stand-in for Siemens.Automation.Utilities.ApplicationConfiguration.IIntegrityCheckResult of the host's
// application configuration: the result of checking the installed files of a folder. FailedFiles holds
// KeyValuePair<string, FileIntegrityResult> entries of the checked part.
using System.Collections;

namespace Siemens.Automation.Utilities.ApplicationConfiguration
{
    public interface IIntegrityCheckResult
    {
        bool IsValid { get; }

        IEnumerable FailedFiles { get; }
    }
}
