/*
 * Describes a setting whose type, default value and reload flag are fixed when it is built, adding
 * them to the id, name, scopes and read-only flag kept by NodeInfo. Callers see these values
 * through the explicit ISettingInfo members. The CLR type and the single scope are worked out
 * again on each read, by Conversion, from the stored setting type and scopes.
 */
using System;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Setting info read from the settings meta (or made by the code for environment settings):
    /// type, scope and default value are fixed.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Id: {Id} Scope: {Scopes}")]
    internal class StaticSettingInfo : NodeInfo, ISettingInfo
    {
        private readonly SettingType m_Type;
        private readonly object m_DefaultValue;
        private readonly bool m_IsReloadable;

        /// <summary>
        /// When isReadOnly and isReloadable are left out, the setting is read-only and not
        /// reloadable.
        /// </summary>
        internal StaticSettingInfo(string id, string name, TreeSettingScopes scopes, SettingType type, object defaultValue, bool isReadOnly = true, bool isReloadable = false)
            : base(id, name, scopes, isReadOnly)
        {
            m_Type = type;
            m_DefaultValue = defaultValue;
            m_IsReloadable = isReloadable;
        }

        #region ISettingInfo Members

        string ISettingInfo.Id
        {
            get { return this.Id; }
        }

        string ISettingInfo.Name
        {
            get { return this.Name; }
        }

        SettingType ISettingInfo.Type
        {
            get { return m_Type; }
        }

        Type ISettingInfo.ClrType
        {
            get { return Conversion.ToClrType(m_Type); }
        }

        SettingScope ISettingInfo.Scope
        {
            get { return Conversion.ToSettingScope(Scopes); }
        }

        bool ISettingInfo.IsReadOnly
        {
            get { return this.IsReadOnly; }
        }

        bool ISettingInfo.IsDynamic
        {
            get { return false; }
        }

        bool ISettingInfo.IsReloadable
        {
            get { return m_IsReloadable; }
        }

        /// <summary>
        /// The stored object is only cast, not converted, so SettingValueT must fit the type of the
        /// stored default or the cast throws InvalidCastException.
        /// </summary>
        public SettingValueT GetDefaultValue<SettingValueT>()
        {
            return (SettingValueT)m_DefaultValue;
        }

        #endregion
    }
}
