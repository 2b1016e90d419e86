using System;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Interface for compare operation. 
    /// </summary>
    [ComponentContracts.PublicUse]
    public interface ICompareConnector
    {
        /// <summary>
        /// Service method to start compare.
        /// </summary>
        void StartCompare();

        /// <summary>
        /// Service method to end compare.
        /// </summary>
        void EndCompare();

        /// <summary>
        /// Event to fire on change compare notification.
        /// </summary>
        event EventHandler<CompareNotificationEventArgs> CompareNotification;

        /// <summary>
        /// Gets a value indicating whether a compare was started or not.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether a compare was started or not.
        /// </returns>
        bool Compare
        {
            // True between StartCompare and EndCompare; the CompareNotification event reports both
            // transitions.
            get;
        }
    }
}
