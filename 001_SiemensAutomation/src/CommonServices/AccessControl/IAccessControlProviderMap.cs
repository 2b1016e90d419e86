/*
 * Gives indexed access to providers; IndexOf turns a provider service id into the index that GetAt
 * takes.
 */
namespace Siemens.Automation.CommonServices.AccessControl {

    internal interface IAccessControlProviderMap {
        int Count { get; }
        IAccessControlProvider GetAt(int index);
        int IndexOf(string providerServiceId);
    }
}
