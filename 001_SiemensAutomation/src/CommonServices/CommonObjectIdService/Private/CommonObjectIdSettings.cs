using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// Settings which are relevant for the CommonObjectIdService.
    /// </summary>
    [Private]
    internal static class CommonObjectIdSettings
    {
        internal static int MaxHierarchyLength
        {
            get
            {
                // Upper bound on the bytes of the object hierarchy part of an identifier.
                return 1024; // 2 ^ 10 Bytes
            }
        }
    }
}
