using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Data container class to collect specification about where a certain DLC or service can be used.
    /// Provides methods to specify environments in connection with specific scopes, only global scopes or the fallback option that all
    /// environments are allowed.
    /// 
    /// Note on equals and hashcode: Deliberately omitted to not break existing software when adding equality comparision
    /// (client code might currently store cached state).
    /// </summary>
    internal class DlcEnvironmentInfo : IDlcEnvironmentInfo
    {
        #region Explicitly implemented interface
        
        /// <summary>
        /// Gets the environments for which this DLC environment info is valid.
        /// CAUTION: This method might return input environment if it didn't find any suitable environment.
        /// The DlcManager needs to contain a suitable logic to correct invalid configurations, you might
        /// call HasScope(environment, "") to determine, if this was the case.
        /// </summary>
        IEnumerable<WorkingContextEnvironment> IDlcEnvironmentInfo.Environments
        {
            get
            {
                // With no environments added, the result depends on the fallback: every enum value
                // if empty means all or global scopes exist, otherwise nothing.
                if (m_ScopedEnvironments == null || m_ScopedEnvironments.Count <= 0)
                {
                    return DoesEmptyListMeanAll()
                        ? GetEnvironments()
                        : new WorkingContextEnvironment[0];
                }

                // Returns the live key collection, so environments added later show up to callers
                // still holding it.
                return m_ScopedEnvironments.Keys;
            }
        }

        /// <summary>
        /// Gets a collection of global scopes that will be used for all environments in addition to the scope defined in the environment scope.
        ///  If no global scopes are available an empty list is provided.
        /// </summary>
        IEnumerable<string> IDlcEnvironmentInfo.GlobalScopes => GetGlobalScopes();

        /// <summary>
        /// Gets a list of possible problems that will affect the application with the current configuration.
        /// </summary>
        IEnumerable<string> IDlcEnvironmentInfo.PossibleMetaProblems
        {
            get
            {
                List<string> possibleMetaProblems = new List<string>();
                // empty list means all is not possible either since all environments are selected through
                // global list
                if (!m_EmptyListMeansAll && HasGlobalScopes())
                {
                    possibleMetaProblems.Add("Environment list treated as containing all environments due to non empty global scope list.");
                }

                return possibleMetaProblems;
            }
        }

        /// <summary>
        /// Determines whether the provided scope is specified in combination with the provided 
        /// environment with this metadata instance.
        /// </summary>
        /// <param name="environment">The environment for which to determine if has the given scope.</param>
        /// <param name="scope">The scope to check. Must not be null or empty.</param>
        /// <returns>True if the scope is specified for the given environment in this metadata instance.</returns>
        bool IDlcEnvironmentInfo.HasScope(WorkingContextEnvironment environment, string scope)
        {
            // Empty scope is rejected because HasScope would otherwise always be false, as empty
            // scopes are never stored.
            if (String.IsNullOrEmpty(scope))
            {
                throw new ArgumentOutOfRangeException("scope", "must not be null or empty.");
            }

            // Scopes include the environment's own scopes followed by the global scopes, so a
            // global scope counts for every allowed environment.
            IEnumerable<string> scopes = GetScopes(environment);

            foreach (string scopeToEnv in scopes)
            {
                if (scopeToEnv == scope)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Let the implementation decide if the combination environment / scope is valid. It will be determined if scopes are specified.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="scope">The scope.</param>
        /// <returns>
        /// true if environment and scope are correct according to this environment info.
        /// </returns>
        bool IDlcEnvironmentInfo.MatchesEnvironmentAndScope(WorkingContextEnvironment environment, string scope)
        {
            // An environment that is not allowed fails whatever the scope.
            if (!HasEnvironment(environment))
            {
                return false;
            }

            // A null or empty scope matches only environments with neither their own nor global
            // scopes.
            if (String.IsNullOrEmpty(scope))
            {
                return (!HasScopes(environment));
            }
            
            // An allowed environment with no scopes at all accepts any named scope.
            if (!HasScopes(environment))
            {
                return true;
            }

            IEnumerable<string> scopes = GetScopes(environment);

            foreach (string scopeToEnv in scopes)
            {
                if (scopeToEnv == scope)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Retrieves a collection of scopes for a given environment.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <returns>All scopes available.</returns>
        IEnumerable<string> IDlcEnvironmentInfo.GetScopes(WorkingContextEnvironment environment)
        {
            return GetScopes(environment);
        }

        void IDlcEnvironmentInfo.AddEnvironments(params WorkingContextEnvironment[] environments)
        {
            AddEnvironments(environments);
        }

        void IDlcEnvironmentInfo.AddEnvironments(IEnumerable<WorkingContextEnvironment> environments)
        {
            AddEnvironments(environments);
        }

        void IDlcEnvironmentInfo.AddEnvironment(WorkingContextEnvironment environment, params string[] scopes)
        {
            AddEnvironment(environment, scopes);
        }

        void IDlcEnvironmentInfo.AddEnvironment(WorkingContextEnvironment environment, IEnumerable<string> scopes)
        {
            AddEnvironment(environment, scopes);
        }

        void IDlcEnvironmentInfo.AddEnvironment(WorkingContextEnvironment environment, string scope)
        {
            // The environment is registered even when the scope is empty, which narrows the
            // allowed set from all environments to the listed ones.
            EnsureScopedEnvironmentDictionaryExists();

            List<string> scopeList = GetOrCreateScopeList(environment);

            AddScopeIfNotEmpty(scopeList, scope);
        }

        void IDlcEnvironmentInfo.SetGlobalScopes(params string[] scopes)
        {
            SetGlobalScopes(scopes);
        }

        void IDlcEnvironmentInfo.SetGlobalScopes(IEnumerable<string> scopes)
        {
            SetGlobalScopes(scopes);
        }

        void IDlcEnvironmentInfo.SetGlobalScope(string scope)
        {
            // Clears previous global scopes first; an empty scope leaves the list null, i.e. no
            // global scopes.
            m_GlobalScopes = null;
            AddGlobalScope(scope);
        }

        void IDlcEnvironmentInfo.AddGlobalScopes(params string[] scopes)
        {
            AddGlobalScopes(scopes);
        }

        void IDlcEnvironmentInfo.AddGlobalScopes(IEnumerable<string> scopes)
        {
            AddGlobalScopes(scopes);
        }

        void IDlcEnvironmentInfo.AddGlobalScope(string scope)
        {
            AddGlobalScope(scope);
        }
       
        #endregion
        
        private void AddEnvironments(IEnumerable<WorkingContextEnvironment> environments)
        {
            if (environments == null)
            {
                throw new ArgumentNullException("environments");
            }

            foreach (WorkingContextEnvironment environment in environments)
            {
                // An empty scope array registers the environment without scopes.
                AddEnvironment(environment, new string[0]);
            }
        }

        private void AddEnvironment(WorkingContextEnvironment environment, IEnumerable<string> scopes)
        {
            EnsureScopedEnvironmentDictionaryExists();

            // The environment is registered before scopes is checked, so a null scopes still adds
            // the environment.
            List<string> scopeList = GetOrCreateScopeList(environment);

            if (scopes == null)
            {
                return;
            }

            foreach (string scope in scopes)
            {
                AddScopeIfNotEmpty(scopeList, scope);
            }
        }

        private void SetGlobalScopes(IEnumerable<string> scopes)
        {
            if (scopes == null)
            {
                throw new ArgumentNullException("scopes");
            }

            // Replaces rather than appends; if every new scope is empty the instance ends up with
            // no global scopes.
            m_GlobalScopes = null;

            foreach (string globalScope in scopes)
            {
                AddGlobalScope(globalScope);
            }
        }

        private void AddGlobalScopes(IEnumerable<string> scopes)
        {
            if (scopes == null)
            {
                throw new ArgumentNullException("scopes");
            }

            foreach (string globalScope in scopes)
            {
                AddGlobalScope(globalScope); 
            }
        }

        private void AddGlobalScope(string scope)
        {
            // Empty scopes are dropped; duplicates are kept, since no check is made.
            if (!String.IsNullOrEmpty(scope))
            {
                EnsureGlobalScopeListExists();

                m_GlobalScopes.Add(scope);
            }
        }
        
        private IEnumerable<string> GetScopes(WorkingContextEnvironment environment)
        {
            if (!HasEnvironment(environment))
            {
                return new string[0];
            }

            List<string> scopeList = GetScopeList(environment);
            
            // Lazily concatenated, so the result reflects scopes added after the call until it is
            // enumerated.
            return ConcatIterator(scopeList ?? new List<string>(0), GetGlobalScopes());
        }

        private static IEnumerable<string> ConcatIterator(IEnumerable<string> first, IEnumerable<string> second)
        {
            foreach (string scope in first)
            {
                yield return scope;
            }

            foreach (string scope in second)
            {
                yield return scope;
            }
        }

        private void EnsureGlobalScopeListExists()
        {
            if (m_GlobalScopes == null)
            {
                m_GlobalScopes = new List<string>();
            }
        }

        private void EnsureScopedEnvironmentDictionaryExists()
        {
            if (m_ScopedEnvironments == null)
            {
                m_ScopedEnvironments = new Dictionary<WorkingContextEnvironment, List<string>>();
            }
        }

        private List<string> GetOrCreateScopeList(WorkingContextEnvironment environment)
        {
            List<string> scopeList;

            if (!m_ScopedEnvironments.TryGetValue(environment, out scopeList))
            {
                scopeList = new List<string>();
                m_ScopedEnvironments.Add(environment, scopeList);
            }

            return scopeList;
        }
        
        private List<string> GetScopeList(WorkingContextEnvironment environment)
        {
            List<string> scopeList = null;

            if (m_ScopedEnvironments != null)
            {
                m_ScopedEnvironments.TryGetValue(environment, out scopeList);
            }
            
            return scopeList;
        }

        private static void AddScopeIfNotEmpty(ICollection<string> scopeList, string scope)
        {
            if (!String.IsNullOrEmpty(scope))
            {
                scopeList.Add(scope);
            }
        }

        private bool HasScopes(WorkingContextEnvironment environment)
        {
            return HasEnvironment(environment) && (HasGlobalScopes() || HasSpecificScopes(environment));
        }

        private bool HasEnvironment(WorkingContextEnvironment environment)
        {
            // Once any environment is listed, only listed ones are allowed; before that the
            // fallback rule decides.
            return m_ScopedEnvironments != null && m_ScopedEnvironments.Count > 0
                ? m_ScopedEnvironments.ContainsKey(environment)
                : DoesEmptyListMeanAll();
        }

        private bool DoesEmptyListMeanAll()
        {
            // Non-empty global scopes imply every environment is allowed, as described by
            // PossibleMetaProblems.
            return m_EmptyListMeansAll || HasGlobalScopes();
        }

        private bool HasSpecificScopes(WorkingContextEnvironment environment)
        {
            List<string> scopeList = GetScopeList(environment);

            return scopeList != null && scopeList.Count > 0;
        }

        private bool HasGlobalScopes()
        {
            return m_GlobalScopes != null && m_GlobalScopes.Count > 0;
        }

        private IEnumerable<string> GetGlobalScopes()
        {
            IEnumerable<string> globalScopes = m_GlobalScopes;
            return globalScopes ?? new string[0];
        }

        private static IEnumerable<WorkingContextEnvironment> GetEnvironments()
        {
            // Enumerates every defined enum value, so a new enum member becomes allowed
            // automatically under the fallback.
            foreach (var value in Enum.GetValues(typeof(WorkingContextEnvironment)))
            {
                yield return (WorkingContextEnvironment)value;
            }
        }

        private readonly bool m_EmptyListMeansAll;
        private List<string> m_GlobalScopes;
        private Dictionary<WorkingContextEnvironment, List<string>> m_ScopedEnvironments;


        /// <summary>
        /// Initializes a new instance of the <see cref="DlcEnvironmentInfo"/> class.
        /// </summary>
        /// <param name="emptyListMeansAll">true means the absence of scopes or environments matches all in matches().</param>
        public DlcEnvironmentInfo(bool emptyListMeansAll)
        {
            m_EmptyListMeansAll = emptyListMeansAll;
        }
    }
}
