using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService.Persistence
{
    /// <summary>
    /// This interface describes the an event used when the user settings file changes.
    /// </summary>
    [PublicImplements]
    public interface IUserSettingsPersistenceChangeNotifier
    {
        /// <summary>
        /// Handler used to be notified when the user settings file has been changed.
        /// </summary>
        event EventHandler UserSettingsPersistenceChanged;
    }
}
