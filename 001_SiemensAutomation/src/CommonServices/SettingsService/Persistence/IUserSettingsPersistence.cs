using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService.Persistence
{
    /// <summary>
    /// This interface describes the persistence of user settings
    /// </summary>
    [PublicImplements]
    public interface IUserSettingsPersistence
    {
        /// <summary>
        /// Read user setting from persistence provider
        /// </summary>
        /// <return>Stream containing user settings</return>
        Stream Read();

        /// <summary>
        /// Write user setting
        /// </summary>
        /// <param name="settingsStream"> user settings data</param>
        void Write(Stream settingsStream);
    }
}
