/*
 * Builds a lookup key from a working-context environment, project packages and a scope. The
 * constructor stores the three components and computes the hash once. GetHashCode then returns
 * that stored value, and Equals compares it before comparing the components.
 */
using System;


namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This key describes one autoload lookup by environment, project packages and scope. Equality
    /// compares the cached hash codes and then the components.
    /// </summary>
    internal class DlcMetaInfoCacheKey
    {
        #region Private Fields

        /// <summary>
        /// Null until GetHashCode first runs; the constructor triggers that run.
        /// </summary>
        private int? m_HashCode;

        #endregion

        #region Internal Members

        internal WorkingContextEnvironment WorkingContextEnvironment
        {
            get { return m_WorkingContextEnvironment; }
            set { m_WorkingContextEnvironment = value; }
        }

        internal IProjectPackages ProjectPackages
        {
            get { return m_ProjectPackages; }
            set { m_ProjectPackages = value; }
        }

        internal string Scope
        {
            get { return m_Scope; }
            set { m_Scope = value; }
        }

        internal DlcMetaInfoCacheKey(WorkingContextEnvironment workingContextEnvironment, IProjectPackages projectPackages, string scope)
        {
            m_WorkingContextEnvironment = workingContextEnvironment;
            m_ProjectPackages = projectPackages;
            m_Scope = scope;
            // Computes and stores the hash now, from the values just assigned.
            m_HashCode = GetHashCode();
        }

        #endregion

        #region IEquatable Members

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DlcMetaInfoCacheKey))
            {
                return false;
            }

            // Keys are equal only when their hashes match and their components are equal.
            DlcMetaInfoCacheKey other = obj as DlcMetaInfoCacheKey;
            // object.Equals treats two nulls as equal; the scope comparison is ordinal and
            // case-sensitive.
            return other.GetHashCode() == GetHashCode()
                && object.Equals(other.m_WorkingContextEnvironment, m_WorkingContextEnvironment)
                && object.Equals(other.m_ProjectPackages, m_ProjectPackages)
                && string.Equals(other.m_Scope, m_Scope);
        }

        public override int GetHashCode()
        {
            int workingContextEnvironmentHash = 0;
            int projectPackagesHash = 0;
            int scopeHash = 0;

            // The hash is the sum of the three component hashes, with a null component adding 0;
            // the addition wraps in the default unchecked context, and later calls return the
            // stored sum unchanged.
            if (m_HashCode == null)
            {
                if (m_WorkingContextEnvironment != null)
                {
                    workingContextEnvironmentHash = m_WorkingContextEnvironment.GetHashCode();
                }
                if (m_ProjectPackages != null)
                {
                    projectPackagesHash = m_ProjectPackages.GetHashCode();
                }
                if (m_Scope != null)
                {
                    scopeHash = m_Scope.GetHashCode();
                }
                m_HashCode = workingContextEnvironmentHash + projectPackagesHash + scopeHash;
                return m_HashCode.Value;
            }
            return m_HashCode.Value;
        }

        #endregion

        /// <summary>
        /// Public fields behind the properties above; Equals and GetHashCode read them directly.
        /// </summary>
        public WorkingContextEnvironment m_WorkingContextEnvironment;

        public IProjectPackages m_ProjectPackages = null;

        public string m_Scope = null;
    }
}
