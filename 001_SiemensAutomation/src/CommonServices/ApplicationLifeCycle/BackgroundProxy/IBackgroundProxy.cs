/*
 * Describes a created background proxy: its service id, background id, cancellation flag and the
 * interface types it supports.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy {
    [Private]
    public interface IBackgroundProxy {
        bool IsBackgroundJobCanceld { get;}
        string ServiceId { get;}        
        int BackgroundId { get; }
        Type[] GetSupportedInterfaces();
    }
}
