/*
 * Internal accessor that exposes the ISynchronizer used for thread synchronization.
 */
using Siemens.Automation.Basics.Synchronizer;

namespace Siemens.Automation.Basics.Threading
{
    internal interface ISynchronizerProvider
    {
        ISynchronizer ThreadSynchronizer { get; }
    }
}
