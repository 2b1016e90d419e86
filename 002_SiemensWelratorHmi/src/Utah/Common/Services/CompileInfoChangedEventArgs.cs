using System;
using ICoreObject = Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Arguments for events that report changes of the compile information of a target.
    /// </summary>
    public class CompileInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// All flags start false and only the constructor sets them, so an instance never changes
        /// after construction.
        /// </summary>
        private bool m_NumberOfPowerTagsChanged;
        private bool m_CompilationBuildNumberChanged;
        private bool m_MemoryNeededAtRuntimeChanged;
        private bool m_DateOfLastCompileChanged;
        private bool m_DateOfLastDownloadChanged;
        private bool m_FullTransferFlagChanged;
        private ICoreObject m_CoreTarget;

        /// <summary>
        /// Gets the target whose compile information changed.
        /// </summary>
        public ICoreObject CoreTarget
        {
            get { return m_CoreTarget; }
        }

        /// <summary>
        /// Gets whether the number of power tags changed.
        /// </summary>
        public bool NumberOfPowerTagsChanged
        {
            get { return m_NumberOfPowerTagsChanged; }
        }

        /// <summary>
        /// Gets whether the compilation build number changed.
        /// </summary>
        public bool CompilationBuildNumberChanged
        {
            get { return m_CompilationBuildNumberChanged; }
        }

        /// <summary>
        /// Gets whether the memory needed at runtime changed.
        /// </summary>
        public bool MemoryNeededAtRuntimeChanged
        {
            get { return m_MemoryNeededAtRuntimeChanged; }
        }

        /// <summary>
        /// Gets whether the date of the last compile changed.
        /// </summary>
        public bool DateOfLastCompileChanged
        {
            get { return m_DateOfLastCompileChanged; }
        }

        /// <summary>
        /// Gets whether the date of the last download changed.
        /// </summary>
        public bool DateOfLastDownloadChanged
        {
            get { return m_DateOfLastDownloadChanged; }
        }

        /// <summary>
        /// Gets whether the full transfer flag changed.
        /// </summary>
        public bool FullTransferFlagChanged
        {
            get { return m_FullTransferFlagChanged; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompileInfoChangedEventArgs"/> class.
        /// </summary>
        /// <param name="reason">The reason of the change</param>
        /// <param name="target">The target whose compile information changed</param>
        public CompileInfoChangedEventArgs(CompileInfoChangedReason reason, ICoreObject target)
        {
            m_CoreTarget = target;
            // Each reason sets a fixed group of flags. CompileFinished sets four: power tags,
            // build number, runtime memory and last compile date. The other two reasons set one
            // flag each, and an unknown reason leaves all false. target is stored unchecked and
            // may be null.
            switch (reason)
            {
                case CompileInfoChangedReason.CompileFinished:
                    m_NumberOfPowerTagsChanged = true;
                    m_CompilationBuildNumberChanged = true;
                    m_MemoryNeededAtRuntimeChanged = true;
                    m_DateOfLastCompileChanged = true;
                    break;
                case CompileInfoChangedReason.DownloadFinished:
                    m_DateOfLastDownloadChanged = true;
                    break;
                case CompileInfoChangedReason.FullTransferToggled:
                    m_FullTransferFlagChanged = true;
                    break;
                default:
                    break;
            }
        }
    }
}
