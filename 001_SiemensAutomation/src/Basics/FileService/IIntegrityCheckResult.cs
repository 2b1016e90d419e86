using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
	/// <summary>
	/// Represents the output of integrity check operations.
	/// </summary>
    [PublicUse]
    public interface IIntegrityCheckResult
    {
        /// <summary>
        /// Represent whether the folder on which check is performed is valid or not.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Collection to be populated with all files failing the integrity check.
        /// </summary>
        IReadOnlyDictionary<string, FileIntegrityResult> FailedFiles { get; }
    }
}
