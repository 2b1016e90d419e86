/*
 * Exposes a read-only string identifier; IMultilingualString extends this interface.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public interface IUniqueIdProvider
    {
        string UniqueId { get; }
    }
}
