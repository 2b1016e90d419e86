/*
 * Hosts the common object id service as a loadable component. The framework first attaches it to a
 * working context; PostAttach then reads the strict-length-checking setting, picks a support
 * facade factory and builds the CommonObjectIdService that every id call is forwarded to. Attach
 * must come before PostAttach, and PostAttach before any id call, because each step uses what the
 * previous one stored. After Detach the instance is closed for good, and guarded members throw
 * ObjectDisposedException. Clone builds a fresh, separately attached instance for another working
 * context.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.SettingsService;
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class CommonObjectIdServiceDlc : IDlc
        , ICommonObjectIdServiceWithPrefixDetection
    {
        #region constants and fields

        private const string c_ClassName = "CommonObjectIdServiceDlc";

        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// Set by Detach and never cleared; every guarded member checks it and throws once it is
        /// true.
        /// </summary>
        private bool m_DetachCalled;
        /// <summary>
        /// Null until PostAttach runs, so a forwarded service call made before then would
        /// dereference null.
        /// </summary>
        private CommonObjectIdService m_Implementation;

        #endregion

        #region constructor
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public CommonObjectIdServiceDlc()
        {
        }
        #endregion

        #region IDlc Members

        /// <summary>
        /// Only stores the context; the service itself is built later in PostAttach. Returns true
        /// whenever it does not throw, so Clone goes on to PostAttach whenever Attach succeeds.
        /// </summary>
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            CheckForDetach("Attach");
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
            CheckForDetach("PostAttach");

            // The flag comes from the settings service that the working context's DlcManager
            // loads, and the result is cast straight to ISettingsService. The path string is the
            // setting key.
            bool enableStrictLengthChecking
                = ((ISettingsService)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService", true)).GetValue<bool>("Installation/CommonObjectId/EnableStrictLengthChecking");

            var commonObjectIdSupportFacadeFactory
                = new CommonObjectIdSupportFacadeFactory();

            // With strict checking on, the plain factory is handed to the strict factory and the
            // result is stored in the same variable, so it derives from
            // CommonObjectIdSupportFacadeFactory and both strategy factories below receive the
            // strict one.
            if (enableStrictLengthChecking)
            {
                commonObjectIdSupportFacadeFactory = new StrictLengthCheckingCommonObjectIdSupportFacadeFactory(commonObjectIdSupportFacadeFactory);
            }

            // Resolution and generation share one facade factory and the same working context, so
            // the length-checking choice applies in both directions.
            m_Implementation = new CommonObjectIdService(
                new ResolutionStrategyFactory(commonObjectIdSupportFacadeFactory, m_WorkingContext),
                new GenerationStrategyFactory(commonObjectIdSupportFacadeFactory, m_WorkingContext)
            );
        }

        void IDlc.PreDetach()
        {
            CheckForDetach("PreDetach");
        }

        PreDetachResults IDlc.CanUnload
        {
            get
            {
                CheckForDetach("CanUnload");
                return PreDetachResults.CanClose;
            }
        }

        void IDlc.Detach()
        {
            CheckForDetach("Detach");
            // Detach is guarded itself, so a second Detach throws.
            m_DetachCalled = true;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            CheckForDetach("Clone");

            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            var clone = new CommonObjectIdServiceDlc();
            // The clone is a new, undetached instance bound to the given context and builds its
            // own implementation; none of this instance's state is copied into it.
            if (((IDlc)clone).Attach(workingContext))
            {
                ((IDlc)clone).PostAttach();
            }
            return clone;
        }

        string IDlc.ClassName
        {
            get
            {
                CheckForDetach("ClassName");
                return c_ClassName;
            }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get
            {
                CheckForDetach("WorkingContext");
                return m_WorkingContext;
            }
        }

        bool ICommonObjectIdService.TryGetCommonObjectId(object commonObject, CommonObjectIdFormat format, out CommonObjectId commonObjectId)
        {
            CheckForDetach("GetCommonObjectId");
            return m_Implementation.TryGetCommonObjectId(commonObject, format, out commonObjectId);
        }

        CommonObjectId ICommonObjectIdService.GetCommonObjectId(object commonObject, CommonObjectIdFormat format)
        {
            CheckForDetach("GetCommonObjectId");
            return m_Implementation.GetCommonObjectId(commonObject, format);
        }

        bool ICommonObjectIdService.TryGetRelativeCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject, out CommonObjectId commonObjectId)
        {
            CheckForDetach("GetCommonObjectId");
            return m_Implementation.TryGetRelativeCommonObjectId(commonObject, format, baseObject, out commonObjectId);
        }

        CommonObjectId ICommonObjectIdService.GetRelativeCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject)
        {
            CheckForDetach("GetRelativeCommonObjectId");
            return m_Implementation.GetRelativeCommonObjectId(commonObject, format, baseObject);
        }

        object ICommonObjectIdService.ResolveCommonObjectId(CommonObjectId commonObjectId)
        {
            CheckForDetach("ResolveCommonObjectId");
            return m_Implementation.ResolveCommonObjectId(commonObjectId);
        }

        object ICommonObjectIdService.ResolveRelativeCommonObjectId(CommonObjectId commonObjectId, object baseObject)
        {
            CheckForDetach("ResolveRelativeCommonObjectId");
            return m_Implementation.ResolveRelativeCommonObjectId(commonObjectId, baseObject);
        }

        bool ICommonObjectIdService.TryResolveCommonObjectId(CommonObjectId commonObjectId, out object commonObject)
        {
            CheckForDetach("TryResolveCommonObjectId");
            return m_Implementation.TryResolveCommonObjectId(commonObjectId, out commonObject);
        }

        bool ICommonObjectIdService.TryResolveRelativeCommonObjectId(CommonObjectId commonObjectId, object baseObject, out object commonObject)
        {
            CheckForDetach("TryResolveRelativeCommonObjectId");
            return m_Implementation.TryResolveRelativeCommonObjectId(commonObjectId, baseObject, out commonObject);
        }

        bool ICommonObjectIdServiceWithPrefixDetection.IsPrefix(CommonObjectId leftCommonObjectId, CommonObjectId rightCommonObjectId, object baseObject)
        {
            return m_Implementation.IsPrefix(leftCommonObjectId, rightCommonObjectId, baseObject);
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Shared guard for the lifecycle and service members. It does nothing before Detach;
        /// afterwards it throws ObjectDisposedException naming the calling member.
        /// </summary>
        private void CheckForDetach(string sourceMethod)
        {
            if (m_DetachCalled)
            {
                throw new ObjectDisposedException("Class CommonObjectIdServiceDlc", sourceMethod + ": Detach already called");
            }
        }

        #endregion
    }
}
