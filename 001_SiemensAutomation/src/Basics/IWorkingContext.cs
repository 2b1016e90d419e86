using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// A working context is itself a service container. Contexts form a tree through
    /// ParentWorkingContext, and each one has its own DLC manager and resolver.
    /// </summary>
    [PublicUse]
    public interface IWorkingContext : IPlatformServiceContainer
    {
        /// <summary>
        /// Defines a lifetime for the working context with respect to the overall tree of contexts
        /// </summary>
        WorkingContextEnvironment WorkingContextEnvironment { get; }

        /// <summary>
        /// Determines if a context contains UI relevant services. Prevents autoloading non-ui-dependent dlcs in view contexts
        /// </summary>
        bool IsViewContext { get; }

        /// <summary>
        /// Returns the paired context
        /// </summary>
        IWorkingContext SiblingInBusinessLogicContext { get; set; }

        /// <summary>
        /// Gets the ParentContext
        /// </summary>
        IWorkingContext ParentWorkingContext { get; }

        /// <summary>
        /// Obsolete - do not use, will be removed soon
        /// </summary>
        [Obsolete("Do not use, because support for other user interfaces than Full was never implemented")]
        UserInterfaceAvailability UserInterfaceAvailability { get; }

        /// <summary>
        /// Id of the application that hosts this WorkingContext.
        /// </summary>
        ApplicationId ApplicationId { get; }

        /// <summary>
        /// User that is associated with this WorkingContext / Session, might be null
        /// </summary>
        [Obsolete("Do not use, because WorkingContext UserId concept was never implemented")]
        UserId UserId { get; }

        /// <summary>
        /// DlcManager to use on this Working Context
        /// </summary>
        IDlcManager DlcManager { get; }

        /// <summary>
        /// Dlc resolver returns the dlcservices for a given service id
        /// </summary>
        IResolver DlcResolver { get; }

        /// <summary>
        /// Can working context unload.
        /// </summary>
        bool CanUnload { get; }

        /// <summary>
        /// To get which profile is active, which DLls are active
        /// </summary>
        string Scope { get; set; }

        /// <summary>
        /// To get which profile is active, which DLLs are active. Is used to override the default profile used for autoload
        /// </summary>
        string AutoloadScope { get; set; }

        // This should be named ReduceReferenceCount
        bool Close();
        /// <summary>
        /// Loads the DLCs meant to start with this context. View contexts skip non-UI DLCs, and
        /// AutoloadScope can override the scope used.
        /// </summary>
        void AutoLoadDlcs();

        /// <summary>
        /// Close only reduces a reference count, so these events need not follow every Close call.
        /// </summary>
        event WorkingContextClosingEventHandler WorkingContextClosingEvent;
        event WorkingContextClosedEventHandler WorkingContextClosedEvent;
        /// <summary>
        /// Raised when a child context is created under this one.
        /// </summary>
        event WorkingContextChildCreatedEventHandler WorkingContextChildCreatedEvent;
    }
}
