/*
 * Provides a disposable reentrancy gate for command handling.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    [InternalUse]
    public interface ICommandReentrancy
    {
        IDisposable GetReentrancyGate();
    }
}
