using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Identifies a DLC by its service id and version. A null version stands for the newest one.
    /// </summary>
    [InternalUse]
    public sealed class DlcId
    {
        private readonly string m_ServiceId;
        private readonly DlcVersion m_Version;

        /// <summary>
        /// Creates the id of the DLC <paramref name="serviceId"/> in version <paramref name="version"/>.
        /// </summary>
        public DlcId(string serviceId, DlcVersion version)
        {
            m_ServiceId = serviceId;
            m_Version = version;
        }

        /// <summary>
        /// Service id of the DLC.
        /// </summary>
        public string ServiceId
        {
            get { return m_ServiceId; }
        }

        /// <summary>
        /// Version of the DLC; null for the newest one.
        /// </summary>
        public DlcVersion Version
        {
            get { return m_Version; }
        }
    }
}
