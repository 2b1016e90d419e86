using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Synchronizer
{
    /// <summary>
    ///     Holds back the calls of one or more jobs of a synchronizer until it is disposed.
    /// </summary>
    [PublicUse]
    public interface IJobBarrier : IDisposable
    {
    }
}
