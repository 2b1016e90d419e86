using System.Windows.Forms;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Gives the shared formatter and merger for copy, paste and drag and drop.
    /// </summary>
    public interface IFormatterService
    {
        /// <summary>The formatter shared by all copy operations.</summary>
        IUtahFormatter SharedFormatter { get; }

        /// <summary>The data object last created for the clipboard.</summary>
        IDataObject SharedDataObject { get; }

        IProjectMerger GetSharedMerger(IContext targetContext);

        IDataObject CreateDataObject(string hmiCommandId);
    }
}
