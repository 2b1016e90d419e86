using Siemens.Automation.CommonServices.FeedbackService.Private;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Implements the <see cref="IProgressInfoRetriever"/> interface.
    /// It means no remoting is used, so the information is directly accessed.
    /// </summary>
    internal class ProgressInfoRetriever : IProgressInfoRetriever
    {
        /// <summary>
        /// A new wrapper is created on each call; the ProgressInfo inside is the registered
        /// instance itself.
        /// </summary>
        public SerializableProgressInfo GetProgressInfo(int serviceNumber, int messageId)
        {
            ProgressInfo progressInfo;

            if (ProgressInfoRegistry.TryGetProgressInfo(serviceNumber, messageId, out progressInfo))
            {
                // convert to a SerializableProgressInfo
                return new SerializableProgressInfo(progressInfo);
            }

            return null;
        }
    }
}
