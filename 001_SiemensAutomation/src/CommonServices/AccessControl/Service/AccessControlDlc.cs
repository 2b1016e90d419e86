/*
 * Collects the access control providers that apply to a working context and asks them, in a fixed
 * order, to authorize commands, folding their answers into an AccessControlResult. PostAttach
 * builds the provider list once. In a view context with a business logic sibling, PostAttach also
 * registers this instance with the sibling's access control, which then forwards its requests
 * here; Detach undoes that registration. Requests are answered for all providers at once, re-run
 * from the tokens of an earlier result, or split into a legacy pass and a non-legacy pass that
 * rely on the same provider order.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices.Common;

namespace Siemens.Automation.CommonServices.AccessControl.Service
{
    /// <summary>
    /// Access control Dlc is used to combine <see cref="IAccessControlProvider"/> results upon command requests (mainly
    /// processings). Access control and its providers are Dlcs, that are loaded by scope. The first access control
    /// request for a specific environment/scope triggers the mechanism (in the current context), that (similar to
    /// autoloads) searches in all packages for access control providers in this context and builds an internal list.
    /// Taking this list an access control request is send to each provider. The resulting <see cref="AccessControlResult">
    /// result</see> will then be given back to the caller of the commands (command model or process manager).
    /// </summary>
    [Private]
    [UsedImplicitly]
    public sealed class AccessControlDlc : IDlc, IAccessControl, IAccessControlInternal, IAccessControlLegacySupport
    {
        #region Fields

        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// Set by Detach; afterwards Attach, PostAttach, Clone and the ClassName and WorkingContext
        /// getters throw ObjectDisposedException.
        /// </summary>
        private bool m_DetachCalled;
        /// <summary>
        /// Filled in PostAttach; its order fixes the slot of each provider in every results array
        /// built here.
        /// </summary>
        private IAccessControlProviderMap m_AccessControlProviders;

        /// <summary>
        /// Set when a view-context instance registers itself; while set, requests are forwarded to
        /// it instead of being answered here.
        /// </summary>
        private IAccessControl m_AccessControlDelegation;

        /// <summary>
        /// The business logic sibling's instance that this view-context instance registered with,
        /// kept so Detach can unregister.
        /// </summary>
        private IAccessControlInternal m_BusinessLogicAccessControl;

        /// <summary>
        /// Left at the struct default, with no provider map and no provider results, so
        /// TryGetProviderResult on it finds nothing.
        /// </summary>
        private static readonly AccessControlResult s_DefaultResult;

        #endregion Fields

        #region IDlc

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            CheckForDetach("Attach");

            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            m_WorkingContext = workingContext;

            return true;
        }

        void IDlc.PostAttach()
        {
            CheckForDetach("PostAttach");

            IWorkingContext sibling = m_WorkingContext.SiblingInBusinessLogicContext;

            // Only a view context with a business logic sibling delegates: the sibling's access
            // control is loaded and told to forward its requests to this instance, so both
            // contexts are answered from this instance's provider list.
            if (m_WorkingContext.IsViewContext && sibling != null)
            {
                m_BusinessLogicAccessControl = sibling.DlcManager.Load("Siemens.Automation.CommonServices.AccessControl", false) as IAccessControlInternal;

                if (m_BusinessLogicAccessControl != null)
                {
                    m_BusinessLogicAccessControl.RegisterDelegation(this);
                }
            }

            // Providers must be loaded after the delegation step, because business logic providers
            // are taken in a view context only once m_BusinessLogicAccessControl is set; the map
            // is published only when complete.
            var allProviders = new ProviderMap();

            LoadAccessControlProviders(allProviders);

            m_AccessControlProviders = allProviders;
        }

        private void CheckForDetach(string sourceMethod)
        {
            if (m_DetachCalled)
            {
                throw new ObjectDisposedException(nameof(AccessControlDlc), $"Detach already called: {sourceMethod}");
            }
        }

        void IDlc.PreDetach()
        {
        }

        PreDetachResults IDlc.CanUnload => PreDetachResults.CanClose;

        void IDlc.Detach()
        {
            m_DetachCalled = true;

            if (m_BusinessLogicAccessControl == null)
            {
                return;
            }

            // Stops the business logic instance from forwarding requests to this detached
            // instance.
            m_BusinessLogicAccessControl.UnregisterDelegation();
            m_BusinessLogicAccessControl = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            CheckForDetach("Clone");
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            // The clone copies no state; its own Attach and PostAttach rebuild the provider list
            // and delegation for the new context.
            AccessControlDlc clone = new AccessControlDlc();
            ((IDlc) clone).Attach(workingContext);
            ((IDlc) clone).PostAttach();
            return clone;
        }

        string IDlc.ClassName
        {
            get { this.CheckForDetach("get ClassName"); return "AccessControlDlc"; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { this.CheckForDetach("get WorkingContext"); return m_WorkingContext; }
        }

        #endregion IDlc

        #region IAccessControl

        AccessControlResult IAccessControl.RequestAuthorization(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // A business logic instance with a registered view-context instance answers nothing
            // itself.
            if (m_AccessControlDelegation != null)
            {
                return m_AccessControlDelegation.RequestAuthorization(command);
            }

            var commandId = command.CommandID;
            // Unit test contexts and the Undo and Redo commands skip all providers and get the
            // default result.
            if (m_WorkingContext.WorkingContextEnvironment == WorkingContextEnvironment.UnitTest ||
                commandId == "Common.Undo" || commandId == "Common.Redo")
            {
                return s_DefaultResult;
            }

            // The answer of provider i goes into slot i, matching the map, so TryGetProviderResult
            // can find it by service id.
            var providerResults = new AccessControlProviderResult[m_AccessControlProviders.Count];
            for (int i = 0; i < m_AccessControlProviders.Count; ++i)
            {
                providerResults[i] = m_AccessControlProviders.GetAt(i).RequestAuthorization(command);
            }

            var resultsArray = new AccessControlResult(m_AccessControlProviders, providerResults);
            // Notifications follow only when the merged right is AccessDenied, and then every
            // provider implementing IAccessControlProviderFeedback is told, even those that did
            // not deny; the result is returned unchanged in both cases.
            if (resultsArray.Access != AccessRight.AccessDenied)
            {
                return resultsArray;
            }

            // access denied notifications
            for (int i = 0; i < m_AccessControlProviders.Count; ++i)
            {
                (m_AccessControlProviders.GetAt(i) as IAccessControlProviderFeedback)?.NotifyAccessDenied(command);
            }

            return resultsArray;
        }

       AccessControlResult IAccessControl.RequestAuthorization(AccessControlResult previousResult)
       {
            IAccessControlProviderMap providerMap = previousResult.AccessControlProviderMap;
           // A result built with another instance's map is accepted only while this instance
           // delegates, and is then forwarded; a null map, as in the default result, is handled
           // here.
           if (providerMap != null && !ReferenceEquals(providerMap, m_AccessControlProviders))
           {
               if (m_AccessControlDelegation == null)
               {
                    throw new ArgumentException("Given " + nameof(previousResult)
                        + " was created by another access control instance.", nameof(previousResult));
               }

               return m_AccessControlDelegation.RequestAuthorization(previousResult);
           }

            AccessControlProviderResult[] previousProviderResults = previousResult.ProviderResults;
            // Without stored results, as in the default result, there is nothing to re-evaluate,
            // so the previous result is returned as is.
            if (previousProviderResults == null)
            {
                return previousResult;
            }

           var providerResults = new AccessControlProviderResult[previousProviderResults.Length];
           for (int i = 0; i < previousProviderResults.Length; ++i)
           {
               // Each provider decides again from the token it returned before, at the same index;
               // unlike the command overload, no denial notifications are sent here.
               providerResults[i] = m_AccessControlProviders.GetAt(i).RequestAuthorization(previousProviderResults[i].Token);
           }

           return new AccessControlResult(m_AccessControlProviders, providerResults);
       }

        #endregion IAccessControl

        #region IAccessControlInternal

        void IAccessControlInternal.RegisterDelegation(IAccessControl accessControl)
        {
            // Overwrites any earlier registration; only one delegate is kept.
            m_AccessControlDelegation = accessControl;
        }

        void IAccessControlInternal.UnregisterDelegation()
        {
            m_AccessControlDelegation = null;
        }

        #endregion IAccessControlInternal

        #region IAccessControlLegacySupport

        AccessControlProviderResult[] IAccessControlLegacySupport.RequestAuthorizationFromLegacyProviders(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (m_AccessControlDelegation != null)
            {
                var delegation = m_AccessControlDelegation as IAccessControlLegacySupport;
                // A delegate without legacy support yields an empty array here, and its non-legacy
                // call then falls back to a full RequestAuthorization.
                if (delegation == null)
                {
                    return Array.Empty<AccessControlProviderResult>();
                }
                return delegation.RequestAuthorizationFromLegacyProviders(command);
            }

            var commandId = command.CommandID;
            if (m_WorkingContext.WorkingContextEnvironment == WorkingContextEnvironment.UnitTest ||
                commandId == "Common.Undo" ||
                commandId == "Common.Redo")
            {
                return Array.Empty<AccessControlProviderResult>();
            }

            // Sized to the whole provider map, but only legacy slots are filled; the other slots
            // keep the default value until RequestAuthorizationFromNonLegacyProviders fills them.
            var providerResults = new AccessControlProviderResult[m_AccessControlProviders.Count];
            for (int i = 0; i < m_AccessControlProviders.Count; ++i)
            {
                var provider = m_AccessControlProviders.GetAt(i);
                if (IsLegacyProvider(provider))
                {
                    providerResults[i] = provider.RequestAuthorization(command);
                }
            }
            return providerResults;
        }

        /// <summary>
        /// Expects legacyProviderResults from RequestAuthorizationFromLegacyProviders on the same
        /// instance, because legacy answers are copied by index. With 3 providers where only the
        /// second is legacy, slot 1 is copied and slots 0 and 2 are requested now.
        /// </summary>
        AccessControlResult IAccessControlLegacySupport.RequestAuthorizationFromNonLegacyProviders(AccessControlProviderResult[] legacyProviderResults, ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (m_AccessControlDelegation != null)
            {
                var delegation = m_AccessControlDelegation as IAccessControlLegacySupport;
                if (delegation == null)
                {
                    // Without legacy support the delegate asks all of its providers, legacy ones
                    // included, so the legacy results passed in are not used.
                    return m_AccessControlDelegation.RequestAuthorization(command);
                }
                return delegation.RequestAuthorizationFromNonLegacyProviders(legacyProviderResults, command);
            }

            var commandId = command.CommandID;
            if (m_WorkingContext.WorkingContextEnvironment == WorkingContextEnvironment.UnitTest ||
                commandId == "Common.Undo" || commandId == "Common.Redo")
            {
                return s_DefaultResult;
            }

            var providerResults = new AccessControlProviderResult[m_AccessControlProviders.Count];
            for (int i = 0; i < m_AccessControlProviders.Count; ++i)
            {
                var provider = m_AccessControlProviders.GetAt(i);
                if (IsLegacyProvider(provider))
                {
                    providerResults[i] = legacyProviderResults[i];
                    continue;
                }

                providerResults[i] = provider.RequestAuthorization(command);
            }

            // Merging and denial notification work as in RequestAuthorization(ICommand), with the
            // copied legacy answers counted like fresh ones.
            var resultsArray = new AccessControlResult(m_AccessControlProviders, providerResults);
            if (resultsArray.Access != AccessRight.AccessDenied)
            {
                return resultsArray;
            }

            // access denied notifications
            for (int i = 0; i < m_AccessControlProviders.Count; ++i)
            {
                (m_AccessControlProviders.GetAt(i) as IAccessControlProviderFeedback)?.NotifyAccessDenied(command);
            }
            return resultsArray;
        }

        #endregion IAccessControlLegacySupport

        #region Private methods

        private void LoadAccessControlProviders(ProviderMap accessControlProviders)
        {
            // Outside the Persistence environment no providers are loaded, so results built here
            // have an empty map and their provider part is NotRequired.
            if (m_WorkingContext.WorkingContextEnvironment != WorkingContextEnvironment.Persistence)
            {
                return;
            }

            IDlcManager dlcManager = m_WorkingContext.DlcManager;
            DlcLoadFilter filter = new DlcLoadFilter();
            // Only DLCs declaring the IAccessControlProvider interface id are candidates.
            filter.InterfaceIds = new[] { typeof(IAccessControlProvider).FullName };

            IEnumerable<IDlcMetaInfo> toolFilterDlcMetaInfos = dlcManager.FindDlcMetaInfos(filter);

            foreach (IDlcMetaInfo dlcMeta in toolFilterDlcMetaInfos)
            {
                // A provider is taken only when its declared context kind matches this context, or
                // it is a business logic provider of a delegating view context; any other kind is
                // always skipped.
                switch (dlcMeta.ValidWorkingContextType)
                {
                    case ValidWorkingContextType.ViewContext:
                        if (!m_WorkingContext.IsViewContext)
                        {
                            continue;
                        }

                        break;
                    case ValidWorkingContextType.BusinessLogicContext:
                        if (m_WorkingContext.IsViewContext && m_BusinessLogicAccessControl == null)
                        {
                            continue;
                        }
                        break;
                    default:
                        continue;
                }

                if (dlcMeta.AllowedEnvironmentInfo.MatchesEnvironmentAndScope(m_WorkingContext.WorkingContextEnvironment, m_WorkingContext.Scope))
                {
                    // Business logic providers for a view context are loaded from the sibling
                    // business logic context; all others come from this context.
                    IWorkingContext providerContext = dlcMeta.ValidWorkingContextType == ValidWorkingContextType.BusinessLogicContext && m_WorkingContext.IsViewContext
                        ? m_WorkingContext.SiblingInBusinessLogicContext
                        : m_WorkingContext;
                    // A matching provider that cannot be loaded, or that exposes no
                    // IAccessControlProvider, aborts PostAttach with AccessControlException.
                    var serviceDlc = providerContext.DlcManager.Load(dlcMeta.ServiceId);
                    if (serviceDlc == null)
                    {
                        throw new AccessControlException("Failed to load provider '" + dlcMeta.ServiceId + "'");
                    }

                    // The DLC may implement the interface itself or hand it out as a service.
                    IAccessControlProvider diagProvider = serviceDlc as IAccessControlProvider ?? ServiceProviderHelper.AccessService<IAccessControlProvider>(serviceDlc);
                    if (diagProvider == null)
                    {
                        throw new AccessControlException("The found provider provider '" + dlcMeta.ServiceId + "' does not implement interface " + typeof(IAccessControlProvider).FullName);
                    }

                    // Add throws on a duplicate service id or on more than 10 providers.
                    accessControlProviders.Add(dlcMeta, diagProvider);
                }
            }
        }

        /// <summary>
        /// A provider counts as legacy only by implementing ILegacyAccessControlProvider.
        /// </summary>
        private static bool IsLegacyProvider(IAccessControlProvider accessControlProvider)
        {
            return accessControlProvider is ILegacyAccessControlProvider;
        }

        #endregion Private methods
    }
}
