namespace Siemens.Automation.Basics.Performance.ApplicationResourceLimits
{
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// structure to hold the later acquired GUI Resource data
    /// </summary>
    [PublicUse]
    public struct GUIResourceUtilizationData
    {
        /// <summary>
        /// number of handles currently used in the process
        /// </summary>
        public int HandleCount
        {
            get;
            set;
        }

        /// <summary>
        /// number of GDI Objects currently used in the process
        /// </summary>
        public int GDIObjectCount
        {
            get;
            set;
        }

        /// <summary>
        /// Quotes GDI resources of the process
        /// </summary>
        public int GDIProcessHandleQuota
        {
            // Per-process limit for GDI objects. GDIProcessHandleRate relates GDIObjectCount to
            // this value.
            get;
            set;
        }

        /// <summary>
        /// rate of GDI objects currently used in the process against quotes
        /// </summary>
        public double GDIProcessHandleRate
        {
            // Stored as given by whoever fills the struct. It is not computed from the count and
            // quota here.
            get;
            set;
        }

        /// <summary>
        /// number of user objects currently used in the process
        /// </summary>
        public int UserObjectCount
        {
            get;
            set;
        }

        /// <summary>
        /// Quotes User resources of the process
        /// </summary>
        public int UserProcessHandleQuota
        {
            // Per-process limit for user objects, the counterpart of GDIProcessHandleQuota.
            get;
            set;
        }

        /// <summary>
        /// rate of user objects currently used in the process against quotes
        /// </summary>
        public double UserProcessHandleRate
        {
            get;
            set;
        }
    }
}
