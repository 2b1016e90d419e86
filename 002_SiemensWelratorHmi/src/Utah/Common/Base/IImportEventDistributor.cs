namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Passes import start and end events on to the contexts registered with it.
    /// </summary>
    public interface IImportEventDistributor
    {
        void AddImportEventDistributor(IContext eventDistributor);

        /// <summary>Passes an import event (start, end, ...) on to the registered contexts.</summary>
        void HandleImportEvent(string eventName);
    }
}
