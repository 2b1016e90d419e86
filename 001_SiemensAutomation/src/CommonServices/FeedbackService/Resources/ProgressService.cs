/*
 * Exposes a progress service as a working-context component that holds no progress logic of its
 * own: each IProgressService member forwards unchanged to a service resolved from the working
 * context. Attach must run before PostAttach, because PostAttach reads the stored context to find
 * that service. Until PostAttach has resolved it, every forwarding call dereferences a null field
 * and throws.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.FeedbackService.Private;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService.Resources
{
    class FeedbackService
    {
    }
}

namespace Siemens.Automation.CommonServices.FeedbackService
{
    [InternalUse]
    internal sealed class ProgressService : IProgressService, IDlc
    {
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_WorkingContext = workingContext;

            return true;
        }

        void IDlc.PostAttach()
        {
            // If the object returned by ProgressServiceAccess is not an IServiceProvider, the
            // null-conditional leaves the delegate null.
            m_RealProgressService = (ProgressServiceAccess.GetFromWorkingContext(m_WorkingContext) as System.IServiceProvider)?.GetService<IProgressService>();
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
			if (workingContext == null)
			{
				throw new System.ArgumentNullException("workingContext");
			}

			// Checks the argument but returns null, so no copy of this component is made for
			// another context.
			return null;
        }

        PreDetachResults IDlc.CanUnload
        {
            // Always reports that the component can be unloaded; PreDetach and Detach have nothing
            // to release.
            get { return PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return "Siemens.Automation.CommonServices.Feedback.Progress.ProgressService"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        /// <summary>
        /// Each member below forwards the call and its result as they are, adding no checks of its
        /// own.
        /// </summary>
        ProgressId IProgressService.OpenProgress(ProgressParameters parameters)
        {
            return m_RealProgressService.OpenProgress(parameters);
        }

        void IProgressService.UpdateProgress(ProgressId progressId, ProgressUpdateParameters parameters)
        {
            m_RealProgressService.UpdateProgress(progressId, parameters);
        }

        bool IProgressService.IsCanceled(ProgressId progressId)
        {
            return m_RealProgressService.IsCanceled(progressId);
        }

        void IProgressService.CloseProgress(ProgressId progressId)
        {
            m_RealProgressService.CloseProgress(progressId);
        }

        void IProgressService.RegisterProgressInfo(ProgressInfo progressInfo)
        {
            m_RealProgressService.RegisterProgressInfo(progressInfo);
        }

        IDisposable IProgressService.EnableProgress()
        {
            return m_RealProgressService.EnableProgress();
        }

        bool IProgressService.IsProgressEnabled => m_RealProgressService.IsProgressEnabled;

        private IWorkingContext m_WorkingContext;
        private IProgressService m_RealProgressService;
    }
}
