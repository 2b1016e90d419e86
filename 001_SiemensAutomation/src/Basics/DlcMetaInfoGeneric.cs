/*
 * Pairs an existing IDlcMetaInfo with a non-empty array of types, so the same component
 * description can be told apart by the types it is paired with. Every IDlcMetaInfo member forwards
 * to the wrapped instance, including the autoload checks and UpdateSubstituteServiceIdEntries, so
 * state changes land in the inner object. Only TypeArguments, Equals and GetHashCode involve the
 * types: two wrappers are equal when their inner objects are equal and their arrays hold the same
 * types in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.Basics
{
    internal sealed class DlcMetaInfoGeneric : IDlcMetaInfoGeneric
    {
        #region private members

        /// <summary>
        /// Held by reference, so several wrappers may share one inner instance and see each other's
        /// changes to it.
        /// </summary>
        private readonly IDlcMetaInfo m_inner;
        /// <summary>
        /// Stored as passed, without a copy; TypeArguments returns this same array, and Equals and
        /// GetHashCode read it on every call.
        /// </summary>
        private readonly Type[] m_types;
        
        #endregion

        #region ctor
        public DlcMetaInfoGeneric(IDlcMetaInfo inner, Type[] types)
        {
            // The checks run in order: a null inner throws ArgumentNullException before types is
            // looked at, and an empty array throws ArgumentException, so every instance carries at
            // least one type.
            m_inner = inner ?? throw new ArgumentNullException("inner");
            m_types = types ?? throw new ArgumentNullException("types");
            if(types.Length == 0) throw new ArgumentException("non-empty list not supported", "types");
        }

        #endregion
        #region methods
        public override int GetHashCode()
        {
            var hash = m_inner.GetHashCode();
            // The shift binds tighter than XOR, so each step is current ^ (typeHash >> 3). XOR
            // ignores order, so [A, B] and [B, A] hash alike even though Equals tells them apart;
            // equal wrappers still always hash alike.
            return m_types.Aggregate(hash, (current, type) => current ^ type.GetHashCode() >> 3);
        }

        public override bool Equals(object obj)
        {
            if(obj == null) return false;
            var other = obj as DlcMetaInfoGeneric;
            if(other == null) return false;
            // Uses the inner object's own Equals; DlcMetaInfo does not override it, so for that
            // class this is reference identity, and wrappers around two separate but identical
            // descriptions are unequal.
            if(!m_inner.Equals(other.m_inner)) return false;
            if(m_types.Length != other.m_types.Length) return false;
            var i = m_types.Length;
            // Walks the arrays from the last index down to 0; the lengths are already known to
            // match, and each pair is compared with Type's != operator.
            while(i-- > 0)
            {
                if(m_types[i] != other.m_types[i]) return false;
            }
            return true;
        }
        
        #endregion
        #region implementation of IBasicDlcMetaInfo

        Type[] IDlcMetaInfoGeneric.TypeArguments
        {
            get { return m_types; }
        }

        /// <summary>
        /// From here on every member forwards to m_inner with no checks of its own, so null
        /// arguments are handled as the inner implementation handles them.
        /// </summary>
        string IDlcMetaInfo.ServiceId
        {
            get { return m_inner.ServiceId; }
        }

        DlcVersion IDlcMetaInfo.DlcVersion
        {
            get { return m_inner.DlcVersion; }
        }

        IEnumerable<string> IDlcMetaInfo.InterfaceIdsEnumerable
        {
            get { return m_inner.InterfaceIdsEnumerable; }
        }

        string IDlcMetaInfo.ClassName
        {
            get { return m_inner.ClassName; }
        }

        string IDlcMetaInfo.FilePath
        {
            get { return m_inner.FilePath; }
        }

        string IDlcMetaInfo.IconPath
        {
            get { return m_inner.IconPath; }
        }

        DlcMode IDlcMetaInfo.Mode
        {
            get { return m_inner.Mode; }
        }

        ValidWorkingContextType IDlcMetaInfo.ValidWorkingContextType
        {
            get { return m_inner.ValidWorkingContextType; }
        }

        FixedServiceId IDlcMetaInfo.FixedServiceId
        {
            get { return m_inner.FixedServiceId; }
        }

        string IDlcMetaInfo.SubstitutesServiceId
        {
            get { return m_inner.SubstitutesServiceId; }
        }

        IEnumerable<DlcVersion> IDlcMetaInfo.SubstitutesServiceIdVersionsEnumerable
        {
            get { return m_inner.SubstitutesServiceIdVersionsEnumerable; }
        }

        IEnumerable<string> IDlcMetaInfo.KeywordsEnumerable
        {
            get { return m_inner.KeywordsEnumerable; }
        }

        IDlcEnvironmentInfo IDlcMetaInfo.AllowedEnvironmentInfo
        {
            get { return m_inner.AllowedEnvironmentInfo; }
        }

        IDlcEnvironmentInfo IDlcMetaInfo.AutoLoadEnvironmentInfo
        {
            get { return m_inner.AutoLoadEnvironmentInfo; }
        }

        IEnumerable<string> IDlcMetaInfo.StartOnlyWhenOptionPackagesAreAvailableEnumerable
        {
            get { return m_inner.StartOnlyWhenOptionPackagesAreAvailableEnumerable; }
        }

        DlcId IDlcMetaInfo.SubstitutionParameters
        {
            get { return m_inner.SubstitutionParameters; }
        }

        bool IDlcMetaInfo.SubstitutesOtherService
        {
            get { return m_inner.SubstitutesOtherService; }
        }

        IEnumerable<string> IDlcMetaInfo.PackageDependencyEnumerable
        {
            get { return m_inner.PackageDependencyEnumerable; }
        }

        IEnumerable<string> IDlcMetaInfo.PossibleMetaProblems
        {
            get { return m_inner.PossibleMetaProblems; }
        }

        bool IDlcMetaInfo.IsLatestVersion
        {
            get { return m_inner.IsLatestVersion; }
        }

        bool IDlcMetaInfo.NeedsCloningBehavior
        {
            get { return m_inner.NeedsCloningBehavior; }
        }

        bool IDlcMetaInfo.IsSingleton
        {
            get { return m_inner.IsSingleton; }
        }

        bool IDlcMetaInfo.IsValidForAutoloadOnCreationOfContext(IWorkingContext workingContext, IProjectPackages projectPackages, string scope)
        {
            return m_inner.IsValidForAutoloadOnCreationOfContext(workingContext, projectPackages, scope);
        }


        bool IDlcMetaInfo.IsValidForAutoloadByScope(IWorkingContext workingContext)
        {
            return m_inner.IsValidForAutoloadByScope(workingContext);
        }

        void IDlcMetaInfo.UpdateSubstituteServiceIdEntries(IDlcMetaInfo substitutingMetaInfo)
        {
            // Writes into the inner object, so the recorded substitution also shows through any
            // other wrapper around it.
            m_inner.UpdateSubstituteServiceIdEntries(substitutingMetaInfo);
        }

        bool IDlcMetaInfo.IsValidForAutoloadByScopeAndPackages(IWorkingContext workingContext,
                                                               IProjectPackages projectPackages)
        {
            return m_inner.IsValidForAutoloadByScopeAndPackages(workingContext, projectPackages);
        }

        bool IDlcMetaInfo.IsValidForAutoloadByScope(IWorkingContext workingContext, IProjectPackages packages)
        {
            return m_inner.IsValidForAutoloadByScope(workingContext, packages);
        }

        #endregion
    }
}
