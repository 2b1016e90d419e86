using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Checks and completes what an import brought in.
    /// </summary>
    public interface IImportEventHandler
    {
        bool CheckConsistency(IImportDataAccess importDataAccess, out HmiMultiLanguageString invalidReason);

        void HandleImportEnd(IImportDataAccess importDataAccess, IHmiImportProgress importProgress);
    }
}
