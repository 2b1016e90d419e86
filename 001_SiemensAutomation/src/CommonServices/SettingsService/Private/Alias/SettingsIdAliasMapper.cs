namespace Siemens.Automation.CommonServices.SettingsService.Private.Alias
{
    using System.Collections.Generic;
    using ComponentContracts;

    // Intentionally not declared as static, so that this class could not be split into two classes in future without breaking change.
    internal class SettingsIdAliasMapper
    {
        /// <summary>
        /// Keys are current ids and values are older ids. The dictionary is held by reference, not
        /// copied.
        /// </summary>
        private readonly IDictionary<string, string> m_AliasList;

        internal SettingsIdAliasMapper(IDictionary<string, string> aliasList)
        {
            m_AliasList = aliasList;
        }

        /// <summary>
        /// On a miss this returns false and settingIdAlias is null. A null settingId makes the
        /// dictionary throw ArgumentNullException.
        /// </summary>
        internal bool TryGetAlias(string settingsId, out string settingsIdAlias)
        {
            if (m_AliasList.TryGetValue(settingsId, out settingsIdAlias))
            {
                return true;
            }

            return false;
        }
    }
}
