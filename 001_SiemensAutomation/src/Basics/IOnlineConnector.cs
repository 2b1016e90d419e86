using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public interface IOnlineConnector
    {
        /// <summary>
        /// Switch the connector state; listeners learn of changes through OnlineNotification.
        /// </summary>
        void GoOnline();
        void GoOffline();

        /// <summary>
        /// Registers a handler to be called when the connector chages its state
        /// </summary>
        event EventHandler<OnlineNotificationEventArgs> OnlineNotification;

        /// <summary>
        /// do not use. Use the State instead
        /// </summary>
        [Obsolete("Obsolete, please use the state property")]
        bool Online { get; }

        /// <summary>
        /// Disconnected is independent of online or offline; read the combination through State.
        /// </summary>
        void SetDisconnected(bool disconnected);

        /// <summary>
        /// Holds the current state of the currect working context. Can be online offline or disconnected
        /// </summary>
        IOnlineConnectorState State { get; }
    }
}
