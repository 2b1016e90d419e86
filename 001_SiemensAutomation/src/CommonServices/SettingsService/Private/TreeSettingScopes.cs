using System;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// in the processes of to importing settings, it may be necessary to filter the settings by scope.
    /// </summary>
    [Flags]
    internal enum TreeSettingScopes
    {
        /// <summary>
        /// Flags can combine; Any = 0xF is exactly the four scope bits 1|2|4|8.
        /// </summary>
        None = 0,
        User = 1,
        Installation = 2,
        Environment = 4,
        AllUsers = 8,
        Any = 0xF
    }
}
