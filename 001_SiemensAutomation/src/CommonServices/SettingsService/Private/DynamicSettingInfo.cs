/*
 * Describes a setting created from a template. It keeps its own id and name, and reads type, CLR
 * type, scope and default value through the template's ISettingInfo. It reports itself as dynamic,
 * not reloadable and never read-only, because the base info is always built with isReadOnly false.
 */
using System;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    [System.Diagnostics.DebuggerDisplay("Id: {Id} Scope: {Scopes}")]
    internal sealed class DynamicSettingInfo : NodeInfo, ISettingInfo
    {
        private readonly ISettingInfo m_TemplateInfo;

        internal DynamicSettingInfo(string id, string name, NodeInfo templateInfo)
            : base(id, name, templateInfo.Scopes, false)
        {
            // The cast throws InvalidCastException if the given NodeInfo does not also implement
            // ISettingInfo; the base already copied its Scopes above.
            m_TemplateInfo = (ISettingInfo)templateInfo;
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
            get { return m_TemplateInfo.Type; }
        }

        Type ISettingInfo.ClrType
        {
            get { return m_TemplateInfo.ClrType; }
        }

        SettingScope ISettingInfo.Scope
        {
            get { return m_TemplateInfo.Scope; }
        }

        bool ISettingInfo.IsReadOnly
        {
            get { return this.IsReadOnly; }
        }

        bool ISettingInfo.IsDynamic
        {
            get { return true; }
        }

        bool ISettingInfo.IsReloadable
        {
            get { return false; }
        }

        #endregion

        #region ISettingInfo Members

        public SettingValueT GetDefaultValue<SettingValueT>()
        {
            return m_TemplateInfo.GetDefaultValue<SettingValueT>();
        }

        #endregion

        internal ISettingInfo TemplateInfo
        {
            get { return m_TemplateInfo; }
        }
    }
}
