using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// This event arguments contain the information for a settings changed event.
    /// </summary>
    [PublicUse]
    public class SettingChangedEventArgs : EventArgs
    {
        #region Private Fields

        private ISettingInfo m_SettingInfo;
        private ISettingState m_OldState;
        private ISettingState m_NewState;
        #endregion

        #region Construction

        /// <summary>
        /// The parameterless constructor is private, so instances can only be built with all three
        /// values set.
        /// </summary>
        private SettingChangedEventArgs() { }

        /// <summary>
        /// The values are stored as given, without any null checks.
        /// </summary>
        internal SettingChangedEventArgs(ISettingInfo settingInfo, ISettingState oldState, ISettingState newState)
        {
            m_SettingInfo = settingInfo;
            m_OldState = oldState;
            m_NewState = newState;
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Setting description of the changed setting.
        /// </summary>
        public ISettingInfo SettingInfo
        {
            get
            {
                return m_SettingInfo;
            }
        }

        /// <summary>
        /// The setting state before the change.
        /// </summary>
        public ISettingState OldState
        {
            get
            {
                return m_OldState;
            }
        }

        /// <summary>
        /// The setting state after the change.
        /// </summary>
        public ISettingState NewState
        {
            get
            {
                return m_NewState;
            }
        }
        #endregion
    }
}
