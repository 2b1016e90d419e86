/*
 * Writer that flushes its SettingTree to a stream, with a node filter choosing which nodes are
 * written.
 */
using System.IO;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal interface ISettingsDataWriter : ISettingsDataBase
    {
        void FlushSettingsToStream(Stream settingsStream, ISettingServiceNodeFilter nodeFilter);
    }
}
