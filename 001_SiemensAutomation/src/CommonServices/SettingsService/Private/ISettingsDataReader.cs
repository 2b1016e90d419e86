/*
 * Declares a base that exposes a SettingTree, and a reader that fills that tree from XML. A
 * SettingDataReadStrategy decides how existing nodes are treated.
 */
using System.Xml;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal interface ISettingsDataBase
    {
        SettingTree SettingTreeInstance { get; }
    }

    internal interface ISettingsDataReader : ISettingsDataBase
    {
        void ReadSettingTreeFromXml(XmlReader reader, SettingDataReadStrategy readStrategy);
    }
}
