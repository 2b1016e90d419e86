/*
 * Turns disposal into a callback: Dispose runs the action given at construction. The progress
 * classes pass their DisableProgress method here, so a using block around EnableProgress bounds
 * the enabled period. Every Dispose call runs the action again.
 */
#pragma warning disable 1591

namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    using System;

    internal class ProgressEnabler : IDisposable
    {
        //--------------------------------------------------------------------
        // Private Data Members
        //--------------------------------------------------------------------
        private readonly Action m_DisableProgress;

        //--------------------------------------------------------------------
        // Constructors
        //--------------------------------------------------------------------
        internal ProgressEnabler(Action disableProgress)
        {
            this.m_DisableProgress = disableProgress;
        }

        public void Dispose()
        {
            this.m_DisableProgress();
        }
    }
}
