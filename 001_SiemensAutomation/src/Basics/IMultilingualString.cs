/*
 * A uniquely identified string that renders per culture and has a parameterless ForceUpdate call.
 */
using System.Globalization;

namespace Siemens.Automation.Basics
{
    interface IMultilingualString : IUniqueIdProvider
    {
        string ToString(CultureInfo cultureInfo);
        void ForceUpdate();
    }
}
