/*
 * Holds a snapshot of a process's handle count, its GDI and USER object counts, and their quotas
 * and rates. Every property is settable, and a default instance holds zero in each.
 */
namespace Siemens.Automation.CommonServices.ApplicationResourceLimits
{
    using Siemens.Automation.ComponentContracts;

    #region Struct GUIResourceUtilizationData

    [PublicUse]
    public struct GUIResourceUtilizationData
    {
        public int HandleCount { get; set; }

        public int GDIObjectCount { get; set; }

        public int GDIProcessHandleQuota { get; set; }

        public double GDIProcessHandleRate { get; set; }

        public int UserObjectCount { get; set; }

        public int UserProcessHandleQuota { get; set; }

        public double UserProcessHandleRate { get; set; }
    }

    #endregion struct GUIResourceUtilizationData
}
