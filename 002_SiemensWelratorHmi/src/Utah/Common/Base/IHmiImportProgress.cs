namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Interface to update the progress during import. It empolys the reporting of progress in a chuncked way.
    /// If you only want to tell that process is still active, call Update(). Otherwise call Update(int progress).
    /// </summary>
    public interface IHmiImportProgress
    {
        /// <summary>Invokes feedback that allowes to let the UI know that this Importoperation is still in progress</summary>
        void Update();
    }

    /// <summary>
    /// as in the external interface there are no subprogresses, there is some additional functionality used in hmi.Common.
    /// </summary>
    internal interface IHmiImportProgressInternal : IHmiImportProgress
    {
        /// <summary>Sets the current progress in per cent</summary>
        void Update(int newProgress);

        /// <summary>
        /// distributes the progress for the next operation.
        /// </summary>
        /// <param name="progressForSubLevel">progress in per cent that is reached using the returned sub-progress</param>
        IHmiImportProgressInternal OpenSubLevel(int progressForSubLevel);

        /// <summary>
        /// Finishes the progress reporting of the current sublevel at the current level.
        /// </summary>
        void CloseSubLevel();

        /// <summary>
        /// gets the current progress in relation to the parent stage
        /// </summary>
        double CurrentProgress { get; }

        /// <summary>
        /// The parent progress level
        /// </summary>
        IHmiImportProgressInternal ParentProgressLevel { get; }

        /// <summary>
        /// Closes the progress service. To be called on error as well as on success only!
        /// </summary>
        void Close();

    }
}
