using System;
using System.Collections.Concurrent;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Helper class to read environment variables.
    /// </summary>
    internal static class DlcManagerEnvironment
    {
        private static readonly ConcurrentDictionary<string, object> s_EnvironmentVariables = new ConcurrentDictionary<string, object>();

        /// <summary>Reads an environment variable and converts it to a bool.</summary>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The value to be returned in case the environment variable is not set or could not be converted.</param>
        /// <returns>The boolean value.</returns>
        internal static bool GetEnvironmentVariableBool(string name, bool defaultValue)
        {
            // Any set value counts as true except 0, no, off or false; only the words ignore case,
            // so an empty value is true.
            return DlcManagerEnvironment.GetEnvironmentVariable(name, defaultValue, value => !string.Equals(value, "0", StringComparison.InvariantCulture) && 
            !string.Equals(value, "no", StringComparison.InvariantCultureIgnoreCase) && 
            !string.Equals(value, "off", StringComparison.InvariantCultureIgnoreCase) && 
            !string.Equals(value, "false", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>Reads an environment variable and converts it using the converter.</summary>
        /// <typeparam name="T">The target type of the conversion.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The value to be returned in case the environment variable is not set or could not be converted.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>The converted value.</returns>
        internal static T GetEnvironmentVariable<T>(string name, T defaultValue, Func<string, T> converter)
        {
            // The first read per name is cached for the process lifetime, so later changes to the
            // variable are ignored. The key is the name alone, so calls that reuse a name with
            // another T or default get the first value, and a mismatched type throws
            // InvalidCastException.
            return (T)s_EnvironmentVariables.GetOrAdd(name, k =>
             {
                 var value = Environment.GetEnvironmentVariable(k);

                 return value != null ? converter(value) : defaultValue;
             });
        }
    }
}
