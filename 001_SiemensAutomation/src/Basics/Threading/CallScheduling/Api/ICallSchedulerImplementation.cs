namespace Siemens.Automation.Basics.Threading.CallScheduling.Api
{
    using System.Threading.Tasks;

    /// <summary>
    /// Implicitly forwards async calls
    /// </summary>
    [Activation.BindToImplementation("Siemens.Automation.Basics.Impl.dll", "Siemens.Automation.Basics.Threading.CallScheduling.Api.CallSchedulerImplementation")]
    [ComponentContracts.Private]
    internal interface ICallSchedulerImplementation
    {
        /// <summary>
        /// Creates a call scheduler managed thread.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <returns></returns>
        ICSThread CreateThread(CSThreadConfiguration config);

        /// <summary>
        /// Retrieves the call scheduler context for a certain working context.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        ICSContext GetCSContext(IWorkingContext workingContext);

        /// <summary>
        /// Retrieves the call scheduler context fpr the curren thread.
        /// </summary>
        /// <param name="thread">The thread.</param>
        /// <returns></returns>
        ICSContext GetCSContext(IThread thread);

        /// <summary>
        /// Retrieve the service synchronizer for a existiing async service.
        /// </summary>
        /// <typeparam name="TAsync">The type of the synchronizer.</typeparam>
        /// <typeparam name="TSync">The type of the synchronicity service.</typeparam>
        /// <param name="asyncService">The async service..</param>
        /// <returns></returns>
        TSync GetSyncService<TAsync, TSync>(TAsync asyncService)
            where TAsync : class
            where TSync : class;

        /// <summary>
        /// Unwraps the syncronous service from a task returning proxy.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="proxy"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        T GetServiceForTask<T>(T proxy, Task task);
    }

    /// <summary>
    /// Defines a callback method for running actions on the native call scheduler, see ExternalComponentContext.RegisterRunAction and
    /// ExternalComponentContext.RemoveRunAction.
    /// </summary>
    [ComponentContracts.InternalImplementsAttribute]
    public interface IRunAction
    {
        /// <summary>
        /// Calls the action.
        /// </summary>
        /// <param name="actionPointeraction"></param>
        void Invoke(System.IntPtr actionPointeraction);
    }
}
