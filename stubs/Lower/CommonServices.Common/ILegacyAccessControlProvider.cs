// Stand-in for the host's Siemens.Automation.CommonServices.Common.ILegacyAccessControlProvider: the
// marker that an access control provider of the old kind carries. The access control service only
// tests whether a provider implements it.
namespace Siemens.Automation.CommonServices.Common
{
    /// <summary>Marks an access control provider of the old kind.</summary>
    public interface ILegacyAccessControlProvider
    {
    }
}
