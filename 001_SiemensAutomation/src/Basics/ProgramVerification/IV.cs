/*
 * Covariant read-only holder of one T value, so IV<string> converts to IV<object>.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification
{
    [InternalUse]
    public interface IV<out T>
    {
        T Value { get; }
    }
}
