namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    using Siemens.Automation.CommonServices.ClipboardService;
    using Siemens.Welrator.Hmi.Utah.Common.Base;

    /// <summary>
    /// Provides utility methods for handling copy paste actions.
    /// </summary>
    public class CopyPasteUtility
    {
        #region Internal Methods and Routines 

        /// <summary>
        /// Prevents a default instance of the <see cref="CopyPasteUtility"/> class from being created.
        /// </summary>
        private CopyPasteUtility()
        {
        }

        /// <summary>
        /// Loads the clipboard service.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The IClipboardService.</returns>
        public static IClipboardService LoadClipboardService(IContext context)
        {
            IClipboardService clipService = null;
            // Each link in the chain may be null, and in that case null is returned instead of
            // throwing.
            if (context != null && context.PeWorkingContext != null && context.PeWorkingContext.DlcManager != null)
            {
                // A loaded object that is not an IClipboardService also gives null.
                clipService = context.PeWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ClipboardService") as IClipboardService;
            }
            return clipService;
        }

        #endregion
    }
}
