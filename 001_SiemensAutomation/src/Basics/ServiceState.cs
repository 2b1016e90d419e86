/*
 * Lifecycle states of a service: none, attach, post-attach, pre-detach with either result, detach,
 * and a failed callback.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public enum ServiceState
    {
        None = 0,
        Attached,
        PostAttaching,
        PostAttached,
        PreDetachedTrue,
        PreDetachedFalse,
        Detached,
        CallbackFailed	// Load aborted with CallbackFailedException
    }
}
