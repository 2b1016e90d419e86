namespace Siemens.Automation.Basics.Threading.CallScheduling.Api
{
    using System.Threading.Tasks;

    /// <summary>
    /// Interface for csharp dlcs implementing csharp sync and async interfaces.
    /// </summary>
    [ComponentContracts.PublicUse]
    public interface ICSContext
    {
        /// <summary>
        /// Is the call scheduler still in operation or is is allready terminating.
        /// Services using this property are assumed to be async and shall abort 
        /// the current invocation as soon as the value is true.
        /// CallSchedulerBase.QueueCall can be still called as long it does not block for
        /// more then the current invocation.
        /// This implies that for large tasks a loop is needed, where CallSchedulerBase checks for further
        /// ActionBlocks, that can process the next block of working.
        /// ak .Net 4.0 supports a member Task.IsCanceled for this purpose.
        /// </summary>
        /// <value>All operation shall be stopped once an the current invokation to
        /// async methods is finished.</value>
        bool IsNotOperational { get; }

        /// <summary>
        /// Creates a synchronous Dlc in the Call Schedulers context and loads the specified dlc.
        /// </summary>
        /// <typeparam name="T">Type of the Dlc to load.</typeparam>
        /// <param name="dlcId">Id of the Dlc to load.</param>
        /// <param name="throwOnError">Shall a exception be thrown if the Dlc can not be created.</param>
        /// <returns>The instance specified Dlc. If not columeId is specified, the Dlc will be the
        /// default implementation system has.</returns>
        T LoadDlc<T>(string dlcId, bool throwOnError) where T : class;        
        
        /// <summary>
        /// Creates a synchronous Dlc in the Call Schedulers context and loads the specified dlc.
        /// </summary>
        /// <typeparam name="TSync">Type of the Dlc to load.</typeparam>
        /// <typeparam name="TAsync">Type of the proxy to return. This can either be TSync or 
        /// any type implementing TSync. Please be aware that all calls to the async component will
        /// return Task instances.</typeparam>
        /// <param name="dlcId">Id of the Dlc to load.</param>
        /// <param name="throwOnError">Shall a exception be thrown if the Dlc can not be created.</param>
        /// <returns>The instance specified Dlc. If not columeId is specified, the Dlc will be the
        /// default implementation system has.</returns>
        TAsync LoadAsyncDlc<TSync, TAsync>(string dlcId, bool throwOnError) where TSync : class;
    }
}
