/*
 * Holds the outcome of a directory integrity check: an overall validity flag plus the failed files
 * keyed by string. FromBasicIntegrityResult copies results from the utility layer into this type,
 * and Merge combines several results by changing the receiver in place.
 */
using System.Collections.Generic;
using Siemens.Automation.Utilities.ApplicationConfiguration;

namespace Siemens.Automation.Basics.FileService.Private
{
    internal class IntegrityCheckResult : IIntegrityCheckResult
    {
        private readonly Dictionary<string, FileIntegrityResult> m_FailedFiles;

        internal IntegrityCheckResult(bool valid, Dictionary<string, FileIntegrityResult> failedFiles)
        {
            IsValid = valid;
            // Copies the dictionary, so later changes to the caller's instance do not show through
            // here, and Merge changes only this copy.
            m_FailedFiles = new Dictionary<string, FileIntegrityResult>(failedFiles);
        }

        public bool IsValid
        {
            get;
            private set;
        }

        public IReadOnlyDictionary<string, FileIntegrityResult> FailedFiles
        {
            get { return m_FailedFiles; }
        }

        internal static IntegrityCheckResult FromBasicIntegrityResult(Siemens.Automation.Utilities.ApplicationConfiguration.IIntegrityCheckResult checkResult)
        {
            var failedFiles = new Dictionary<string, FileIntegrityResult>();
            foreach( KeyValuePair<string, FileIntegrityResult> pair in checkResult.FailedFiles )
            {
                failedFiles.Add(pair.Key, pair.Value);
            }

            return new IntegrityCheckResult(checkResult.IsValid, failedFiles);
        }

        internal IntegrityCheckResult Merge(IntegrityCheckResult other)
        {
            // Validity is ANDed: true merged with false gives false, and it stays false after
            // further merges. A key present in both results takes the other result's value.
            IsValid &= other.IsValid;
            foreach( KeyValuePair<string, FileIntegrityResult> failedFile in other.FailedFiles )
            {
                m_FailedFiles[failedFile.Key] = failedFile.Value;
            }

            return this;
        }
    }
}
