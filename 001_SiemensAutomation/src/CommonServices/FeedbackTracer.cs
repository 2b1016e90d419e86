/*
 * Wraps one tracer under the feedback service's trace name. It offers info, warning and error
 * helpers that format a message and send it only when that level is enabled.
 */
namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.CommonTrace;
    using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

    internal class FeedbackTracer
    {
        private readonly ITrace m_FeedbackTracer = TraceManager.Instance.CreateTracer("Siemens.Automation.CommonServices.FeedbackService");

        public void TraceInfoIfAllowed(string sourceMethod, string format, params object[] args)
        {
            // Checking the level first skips string.Format entirely when the level is off. When
            // formatting does run, it uses the current culture, and a format string that does not
            // match its arguments throws FormatException.
            if (this.m_FeedbackTracer.IsInfoAllowed)
            {
                this.m_FeedbackTracer.Info(sourceMethod, string.Format(format, args));
            }
        }

        public void TraceWarningIfAllowed(string sourceMethod, string format, params object[] args)
        {
            if (this.m_FeedbackTracer.IsWarningAllowed)
            {
                this.m_FeedbackTracer.Warning(sourceMethod, string.Format(format, args));
            }
        }

        public void TraceErrorIfAllowed(string sourceMethod, string format, params object[] args)
        {
            if (this.m_FeedbackTracer.IsErrorAllowed)
            {
                this.m_FeedbackTracer.Error(sourceMethod, string.Format(format, args));
            }
        }
    }
}
