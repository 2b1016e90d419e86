/*
 * Read-only data about the parent process: its process id, app domain id, and two Guids, one for
 * error reporting and one for remoting.
 */
using System;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [InternalUse]
    internal interface IParentProcessInfoProvider {
        int ProcessId {get;}
        int AppDomainId {get;}
        Guid ErrorReportingGuid {get;}
        Guid RemotingServiceGuid { get;}        
    }
}
