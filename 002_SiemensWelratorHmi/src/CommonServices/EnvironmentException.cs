using System;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// The environment of a call (its working context, the DLCs that context loads) does not offer what
    /// the call needs.
    /// </summary>
    [Serializable]
    public class EnvironmentException : Exception
    {
        /// <summary>Creates the exception with its message.</summary>
        public EnvironmentException(string message)
            : base(message)
        {
        }
    }
}
