using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Disconnected is an extra flag, so a state can be online and disconnected, or offline and
    /// disconnected.
    /// </summary>
    [PublicUse]
    public interface IOnlineConnectorState
    {
        /// <summary>
        /// True if online, either disconnected or not.
        /// </summary>
        bool IsOnline { get; }
        /// <summary>
        /// True if offline, either disconnected or not.
        /// </summary>
        bool IsOffline { get; }
        /// <summary>
        /// True if the connector is specifically disconnected, false if not
        /// </summary>
        bool IsDisconnected { get; }
    }
}
