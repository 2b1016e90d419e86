/*
 * Receives timing records for the stages of a DLC's lifetime: instance creation, attach,
 * post-attach, cloning, pre-detach and detach. Each call carries the duration in milliseconds, the
 * start and stop times as strings, and the thread id.
 */
namespace Siemens.Automation.Basics
{
    interface IDlcInfoEventSource
    {
        void DlcInstanceCreated(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId);

        void DlcAttached(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId);

        void DlcPostAttached(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId);

        void DlcClonedTo(IDlcMetaInfo dlcMetaInfo, IWorkingContext workingContext, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId);

        /// <summary>
        /// The detach-side calls identify the DLC by its name only, while the load-side calls above
        /// take its meta info and its working context.
        /// </summary>
        void DlcPredetached(string dlcName, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId);

        void DlcDetached(string dlcName, string durationAsMiliseconds, string eventStartTime, string eventStopTime, int threadId);

        /// <summary>
        /// True while the timing events of opening a project are switched on.
        /// </summary>
        bool IsEnabledOpenProject { get; }
    }
}
