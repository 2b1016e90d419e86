/*
 * Parameterless error notification, registered through IBackgroundProcess.RegisterForErrorCallback
 * and removed by UnregisterForErrorCallback.
 */
using System.Runtime.CompilerServices;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public delegate void BackgroundProcessErrorCallback(); 
        
}
