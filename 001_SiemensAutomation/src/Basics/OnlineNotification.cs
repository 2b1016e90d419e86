using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// No disconnected value; read disconnection from IOnlineConnectorState.IsDisconnected.
    /// </summary>
    [PublicUse]
    public enum OnlineNotification
    {
        /// <summary>
        /// Set when the online connector has been set from offline to online
        /// </summary>
        Online,

        /// <summary>
        /// Set when the online connector has been set from online to offline
        /// </summary>
        Offline,
    }
}
