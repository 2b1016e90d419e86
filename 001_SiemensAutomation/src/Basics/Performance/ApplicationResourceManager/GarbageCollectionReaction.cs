using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// The GarbageCollectionReaction is the counterpart DLM to the cross-reference to ApplicationResourceManager.
    /// Together, this two classes form an isolated machinery that can be used to inform the host app about extensive
    /// garbage collections.
    /// </summary>
    [InternalUse]
    internal class GarbageCollectionReaction : IDlc
    {
        /// <summary>
        /// The constructor is private, so instances come only through reflection-based loading.
        /// </summary>
        private GarbageCollectionReaction()
        {
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        String IDlc.ClassName
        {
            get { return "GarbageCollectionReaction"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
                throw new ArgumentNullException("workingContext");

            m_WorkingContext = workingContext;

            return true;
        }

        /// <summary>
        /// Returning null means this component cannot be cloned into another context.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            // ApplicationResourceManagerDlc is no ordinary plugin. Because of its 
            // intrinsic connection to the working context, cloning is excluded
            return null;
        }

        /// <summary>
        /// Detaching closes the owned working context unless it is already closing, then clears the
        /// field so a second Detach does nothing.
        /// </summary>
        void IDlc.Detach()
        {
            if (m_WorkingContext == null)
                return;

            if (!m_WorkingContext.IsDetached && !m_WorkingContext.IsDetaching)
                m_WorkingContext.Close();

            m_WorkingContext = null;
        }

        void IDlc.PostAttach()
        {
            // do nothing
        }

        void IDlc.PreDetach()
        {
            // do nothing
        }

        private IWorkingContext m_WorkingContext;
    }
}
