/*
 * Marks entry to a monitored call, and the returned IDisposable scopes it.
 */
using System;

namespace Siemens.Automation.Basics.Threading
{
    internal interface ICallMonitor
    {
        IDisposable Enter();
    }
}
