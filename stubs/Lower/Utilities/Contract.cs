// Stand-in for the host's Siemens.Automation.Utilities.Contract: precondition checks that throw
// the named exception type when a condition does not hold.
using System;

namespace Siemens.Automation.Utilities
{
    /// <summary>Precondition checks.</summary>
    public static class Contract
    {
        /// <summary>Throws a new <typeparamref name="TException"/> if <paramref name="condition"/> is false.</summary>
        public static void Requires<TException>(bool condition) where TException : Exception, new()
        {
            if (!condition)
            {
                throw new TException();
            }
        }
    }
}
