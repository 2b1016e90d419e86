/*
 * Exposes static hooks so outside code can act on the paste target and its source core objects
 * before copying, and on the resulting handle list afterwards; the private raisers pass this
 * merger as sender and do nothing when nobody subscribed.
 */
using System.Collections;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Provides methods for paste operations.
    /// </summary>
    public abstract partial class ProjectMerger : IProjectMerger
    {
        #region External Pre/Postprocessing

        /// <summary>
        /// Static, so handlers see pastes from every merger instance; the sender argument
        /// identifies which one.
        /// </summary>
        public static event PastePreProcessingHandler PastePreProcessing;
        public static event PastePostProcessingHandler PastePostProcessing;

        private void DoPastePreProcessing(IHmiObject target, ICoreObject[] sourceArray)
        {
            // Raising an event with no subscribers would throw, so the call is skipped then.
            if (PastePreProcessing != null)
            {
                PastePreProcessing(this, target, sourceArray);
            }
        }

        private void DoPastePostProcessing(IHmiObject target, IList result)
        {
            if (PastePostProcessing != null)
            {
                PastePostProcessing(this, target, result);
            }
        }

        #endregion External Pre/Postprocessing
    }
}
