/*
 * Resolves a string id to text for a culture, taking an extra context object of any type.
 */
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [InternalUse]
    public interface IMultiLanguageContextStringProvider
    {
        string GetString(string stringId, CultureInfo culture, object context);
    }
}
