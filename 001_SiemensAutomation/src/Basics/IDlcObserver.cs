namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Interface for internal notifications about DLC actions.
    /// An implementation of this interface can not call something within a DLC, within the DLC creation or
    /// any other DLC action. Only acceptable is internal state changes to it self.
    /// </summary>
    internal interface IDlcObserver
    {
        /// <summary>
        /// Notification about the creation of a DLC
        /// </summary>
        /// <param name="dlcMetaInfo">DLC meta info instance</param>
        /// <param name="dlc">DLC instance</param>
        /// <remarks>The notification is called in the context of the DLC creation method (outside the DLC).
        /// Since no working context exists at this moment, the DLC can not do anything, but store their instances for later workmode.
        /// </remarks>
        void DlcInstanceCreated(IDlcMetaInfo dlcMetaInfo, IDlc dlc);
        /// <summary>
        /// Notification about the cloning of a DLC
        /// </summary>
        /// <param name="workingContext">Working context <paramref name="clonedDlc"/> is attached to</param>
        /// <param name="dlcMetaInfo">DLC meta info instance</param>
        /// <param name="dlcForCloning">DLC instance, which was used for cloning context</param>
        /// <param name="clonedDlc">DLC instance it self</param>
        /// <remarks>The notification is called in the context of the DLC creation method (outside the DLC).
        /// Since no working context exists at this moment, the DLC can not do anything, but store their instances for later workmode.
        /// </remarks>
        void DlcInstanceCloned(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning, IDlc clonedDlc);

        /// <summary>
        /// Notification about the attaching of a DLC to a working context
        /// </summary>
        /// <param name="workingContext">Working context <paramref name="dlc"/> is attached to</param>
        /// <param name="dlcMetaInfo">DLC meta info instance</param>
        /// <param name="dlc">DLC instance</param>
        void DlcAttached(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlc);

        /// <summary>
        /// Notification about the post attaching of a DLC to a working context
        /// </summary>
        /// <param name="dlc">DLC instance</param>
        void DlcPostAttached(IDlc dlc);
        /// <summary>
        /// Notification about the predetaching of a DLC from a working context
        /// </summary>
        /// <param name="dlc">DLC instance</param>
        void DlcPredetached(IDlc dlc);
        /// <summary>
        /// Notification about the detaching of a DLC from a working context
        /// </summary>
        /// <param name="dlc">DLC instance</param>
        void DlcDetached(IDlc dlc);

        /// <summary>
        /// Notification about the creation of a working context
        /// </summary>
        /// <param name="workingContext">New working context</param>
        void WorkingContextCreated(IWorkingContext workingContext);
        /// <summary>
        /// Notification about the making of a working context as child of another one
        /// </summary>
        /// <param name="parentWorkingContext">Parent working context</param>
        /// <param name="newWorkingContext">Child working context</param>
        void WorkingContextCreated(IWorkingContext parentWorkingContext, IWorkingContext newWorkingContext);
        /// <summary>
        /// Notification about the closing of a working context
        /// </summary>
        /// <param name="workingContext">Working context which is closing</param>
        void WorkingContextClosed(IWorkingContext workingContext);
    }
}
