using System.Windows.Forms;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Chooses the merger plugin that pastes or drops data into a target; the formatter service
    /// creates one of each configured selector type.
    /// </summary>
    public interface IMergerPluginSelector
    {
        /// <summary>True if a plugin of this selector can take the data for the target.</summary>
        bool CanHandle(IDataObject dataObject, IContext targetContext, string target);

        /// <summary>Creates the plugin for the data and operation; null if this selector has none for it.</summary>
        IMergerPlugin CreateInstance(IDataObject dataObject, IContext targetContext, string operation);
    }
}
