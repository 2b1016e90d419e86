using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
    /// <summary>
    /// Lets an undo implementation react to online and offline switches of the connection.
    /// </summary>
    [InternalUse]
    public interface IOnlineSupport
    {
        /// <summary>
        /// Indicates that the connection state has changed from offline to online
        /// </summary>
        void SwitchOnline();

        /// <summary>
        /// Indicates that the connection state has changed from online to offline
        /// </summary>
        void SwitchOffline();
    }
}
