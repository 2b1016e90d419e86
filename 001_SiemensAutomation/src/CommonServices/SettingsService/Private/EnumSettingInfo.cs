/*
 * Setting info for an enumerated value whose default is stored as an int key into a table that
 * maps each key to its value object.
 */
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class EnumSettingInfo<EnumT> : StaticSettingInfo
    {
        IDictionary<int, EnumT> m_EnumTable;

        internal EnumSettingInfo(string id, string name, TreeSettingScopes scopes, SettingType type, IDictionary<int, EnumT> enumTable, int defaultValue, bool isReadOnly, bool isReloadable)
            :base (id, name, scopes, type, defaultValue, isReadOnly, isReloadable)
        {
            m_EnumTable = enumTable;
            // The default must be one of the table's keys; otherwise the constructor throws
            // SettingsTreeException.
            if (!m_EnumTable.ContainsKey(defaultValue))
            {
                throw new SettingsTreeException(string.Format("EnumSetting alread contains a definition for value {0}", defaultValue));
            }
        }

        internal IDictionary<int, EnumT> EnumTable
        {
            get { return m_EnumTable; }
        }
    }
}
