/*
 * Creates the progress tracer the first time Tracer is read and caches it in m_Tracer. Every later
 * read returns that same instance, so no tracer is created until one is actually needed.
 */
namespace Siemens.Automation.CommonServices.ProgressService {
using Siemens.Automation.CommonTrace;
using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

/// <summary>Wrapper for the static <see cref="ITrace"/> to allow lazy initialization.</summary>
internal class CascadedProgressTracer
{
    private ITrace m_Tracer;

    internal ITrace Tracer
    {
      get
      {
            if (null == m_Tracer)
            {
                m_Tracer = TraceManager.Instance.CreateTracer("Siemens.Automation.FrameApplication.FeedbackUI.Progress.CascadedProgress");
            }

        return m_Tracer;
      }
    }
}
}
