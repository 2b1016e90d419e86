/*
 * Supplies the ICommandTargetAccessControl service, which asks one provider whether a command may
 * act on a target and builds the user exception for a refusal. In Attach the DLC wraps a built-in
 * provider that returns the default result and no exception. In a Persistence context, PostAttach
 * replaces it with a provider resolved from the working context, if there is one. Callers reach
 * the wrapper through GetService.
 */
using System;
using JetBrains.Annotations;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Common;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl.Service
{
    [UsedImplicitly]
    internal class CommandTargetAccessControl : ICommandTargetAccessControl
    {
        private readonly ICommandTargetAccessControlProvider m_AccessControlProvider;

        public CommandTargetAccessControl(ICommandTargetAccessControlProvider accessControlProvider)
        {
            m_AccessControlProvider = accessControlProvider ?? throw new ArgumentNullException(nameof(accessControlProvider));
        }

        public CommandTargetAccessControlResult RequestAuthorization(ICommand command, ICommandTarget target)
        {
            // The provider's result is wrapped as it is.
            return new CommandTargetAccessControlResult(m_AccessControlProvider.RequestAuthorization(command, target));
        }

        public UserException CreateUserException(ICommand command, CommandTargetAccessControlResult reason)
        {
            // Only the AccessInfo and Access of the reason are passed on; the command is not given
            // to the provider.
            return m_AccessControlProvider.CreateUserException(new CommandTargetAccessControlProviderResult(reason.AccessInfo, reason.Access));
        }
    }

    [Private]
    [UsedImplicitly]
    internal class CommandTargetAccessControlDlc : IDlc, IServiceProvider
    {
        private IWorkingContext m_WorkingContext;
        private bool m_DetachCalled;

        private ICommandTargetAccessControl m_CommandTargetAccessControl;

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            CheckForDetach("Attach");

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            m_WorkingContext = workingContext;

            // Set already in Attach, so GetService returns a usable object outside Persistence or
            // when no provider is resolved.
            m_CommandTargetAccessControl = new CommandTargetAccessControl(new DummyCommandTargetAccessControlProvider());

            return true;
        }

        void IDlc.PostAttach()
        {
            CheckForDetach("PostAttach");

            // Other environments keep the built-in provider.
            if (m_WorkingContext.WorkingContextEnvironment != WorkingContextEnvironment.Persistence)
            {
                return;
            }

            // When resolution fails, the built-in provider stays in place.
            if (m_WorkingContext.DlcResolver.TryGet(out ICommandTargetAccessControlProvider commandTargetAccessControlProvider))
            {
                m_CommandTargetAccessControl = new CommandTargetAccessControl(commandTargetAccessControlProvider);
            }
        }

        void IDlc.PreDetach()
        {
        }

        PreDetachResults IDlc.CanUnload => PreDetachResults.CanClose;

        void IDlc.Detach()
        {
            m_DetachCalled = true;

            // After Detach, GetService returns null for ICommandTargetAccessControl.
            m_CommandTargetAccessControl = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            CheckForDetach("Clone");

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // The clone resolves its own provider for the new context; nothing is copied from this
            // instance.
            CommandTargetAccessControlDlc clone = new CommandTargetAccessControlDlc();

            ((IDlc) clone).Attach(workingContext);
            ((IDlc) clone).PostAttach();

            return clone;
        }

        string IDlc.ClassName
        {
            get { this.CheckForDetach("get ClassName"); return "CommandTargetAccessControlDlc"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { this.CheckForDetach("get WorkingContext"); return m_WorkingContext; }
        }
        
        private void CheckForDetach(string sourceMethod)
        {
            if (m_DetachCalled)
            {
                throw new ObjectDisposedException(nameof(CommandTargetAccessControlDlc), $"Detach already called: {sourceMethod}");
            }
        }

        /// <summary>
        /// Answers only ICommandTargetAccessControl and returns null for every other type; it does
        /// not check for Detach.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ICommandTargetAccessControl))
            {
                return m_CommandTargetAccessControl;
            }

            return null;
        }

        /// <summary>
        /// Returns the default result for every request and no exception for any reason.
        /// </summary>
        private class DummyCommandTargetAccessControlProvider : ICommandTargetAccessControlProvider
        {
            public CommandTargetAccessControlProviderResult RequestAuthorization(ICommand command, ICommandTarget target)
            {
                return CommandTargetAccessControlProviderResult.Default;
            }

            public UserException CreateUserException(CommandTargetAccessControlProviderResult reason)
            {
                return null;
            }
        }
    }
}
