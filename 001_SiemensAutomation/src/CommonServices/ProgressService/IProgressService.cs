using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Starts simple and cascaded progress displays.
    /// </summary>
    [PublicUse]
    [DlcServiceId("Siemens.Automation.CommonServices.ProgressService.ProgressService")]
    public interface IProgressService
    {
        /// <summary>
        /// Begins a simple progress.
        /// </summary>
        IProgress BeginProgress(BeginProgressParameters parameters);

        /// <summary>
        /// Begins a progress that is divided into phases.
        /// </summary>
        ICascadedProgress BeginCascadedProgress(BeginCascadedProgressParameters parameters);

        /// <summary>
        /// Indicates whether the progress display is currently enabled.
        /// </summary>
        bool IsProgressEnabled { get; }
    }

    /// <summary>
    /// A running simple progress. Disposing it ends the progress.
    /// </summary>
    [PublicUse]
    public interface IProgress : IDisposable
    {
        /// <summary>
        /// Updates the progress display.
        /// </summary>
        void Update(UpdateParameters parameters);

        /// <summary>
        /// Whether the user requested to cancel the progress.
        /// </summary>
        bool IsCancelRequested { get; }
    }

    /// <summary>
    /// A running progress divided into phases. Disposing it ends the progress.
    /// </summary>
    [PublicUse]
    public interface ICascadedProgress : IDisposable
    {
        /// <summary>
        /// Whether the user requested to cancel the progress.
        /// </summary>
        bool IsCancelRequested { get; }

        /// <summary>
        /// Executes a phase of the progress; the phase ends when the returned handle is disposed.
        /// </summary>
        IDisposable ExecutePhase(ProgressPhase progressPhase);
    }

    /// <summary>
    /// The type of a progress.
    /// </summary>
    [PublicUse]
    public enum ProgressType
    {
        /// <summary>
        /// Finite means the progress shows a percentage, and Infinite means it shows no known end.
        /// </summary>
        Finite = 0,
        Infinite = 1,
    }
}
