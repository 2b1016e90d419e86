/*
 * Implements the progress logging interface with methods that do nothing, so calls through it have
 * no effect.
 */
namespace Siemens.Automation.CommonServices.ProgressService.Logging
{
    internal class DummyLogger : IProgressLogging
    {
        #region IProgressLogging Members

        public void NewCascadeScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
        }

        public void NewPhaseScope(int percentage, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
        }

        public void NewProgressScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
        }

        public void ProgressScopeUpdate(UpdateParameters parameters)
        {
        }

        public void UpdateProgressPercentage(int percentage)
        {
        }

        public void DisposeScopeBase(System.Type scopeBaseType)
        {
        }

        public void DebugOutput(string message)
        {
        }

        /// <summary>
        /// Always null, so code that formats this timestamp gets no text from this logger.
        /// </summary>
        public string Timestamp
        {
            get { return null; }
        }

        #endregion
    }
}
