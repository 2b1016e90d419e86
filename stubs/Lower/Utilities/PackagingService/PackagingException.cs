// Stand-in for Siemens.Automation.Utilities.PackagingService.PackagingException of the host's packaging
// utilities: a package cannot be read or written.
using System;

namespace Siemens.Automation.Utilities.PackagingService
{
    [Serializable]
    public class PackagingException : Exception
    {
        public PackagingException(string message) : base(message) { }

        public PackagingException(string message, Exception innerException) : base(message, innerException) { }
    }
}
