/*
 * Declares a value type for one progress phase, holding a percent and texts. Also declares a
 * static accessor that loads the progress service by a fixed id from a working context's Dlc
 * manager.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ProgressService
{
    #region Public Types

    [PublicUse]
    public struct ProgressPhase
    {
        public int Percent { get; set; }
        public MultilingualText Text { get; set; }
        public MultilingualText DetailedText { get; set; }
    }

    #endregion
    
    /// <summary>
    /// Holds static methods to access the ProgressService Dlc.
    /// </summary>
    [PublicUse]
    public static class ProgressServiceAccess
    {
        public static IProgressService GetFromWorkingContext(IWorkingContext workingContext)
        {
            if (workingContext == null)
                throw new ArgumentNullException("workingContext");

            // The loaded object is cast first. A null result becomes a DlcManagerException naming
            // the id, while an object of another type fails the cast itself.
            var progressService = (IProgressService)workingContext.DlcManager.Load(c_DlcId);
            if (progressService == null)
            {
                var msg = $"Could not load Dlc with service id '{c_DlcId}'.";
                throw new DlcManagerException(msg);
            }

            return progressService;
        }

        private const string c_DlcId = "Siemens.Automation.CommonServices.ProgressService.ProgressService";
    }
}
