// Stand-in for the host's assembly loading exception (Siemens.Automation.Basics.AssemblyLoading).
using System;

namespace Siemens.Automation.Basics.AssemblyLoading
{
    /// <summary>An assembly could not be found or loaded.</summary>
    [Serializable]
    public class AssemblyLoadingException : Exception
    {
        public AssemblyLoadingException(string message) : base(message) { }
    }
}
