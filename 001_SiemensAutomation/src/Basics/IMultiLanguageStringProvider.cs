/*
 * Resolves a string id to text for a given culture, with no context argument.
 */
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [InternalUse]
    public interface IMultiLanguageStringProvider
    {
        string GetString(string stringId, CultureInfo culture);
    }
}
