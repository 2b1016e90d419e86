namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Progress that shows nothing; handed out while another progress of the same activity is
    /// already shown.
    /// </summary>
    internal sealed class NopProgress : IProgress
    {
        void IProgress.Update(UpdateParameters parameters)
        {
        }

        bool IProgress.IsCancelRequested
        {
            get { return false; }
        }

        void System.IDisposable.Dispose()
        {
        }
    }
}
