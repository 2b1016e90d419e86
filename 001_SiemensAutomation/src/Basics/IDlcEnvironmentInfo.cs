using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface is used to encapsulate the logic to check the validity of an <see cref="IDlc"/> for the
    /// current working context. It offers only read access, use the <see cref="IDlcEnvironmentInfoBuilder"/> to
    /// write informations.
    /// </summary>
    [ComponentContracts.PublicUse]
    public interface IDlcEnvironmentInfo
    {
        /// <summary>
        /// Gets the possible environments for the <see cref="IDlc"/>.
        /// </summary>
        IEnumerable<WorkingContextEnvironment> Environments { get; }

        /// <summary>
        /// Gets all the applicable scopes for the dlc except the scopes set for <see cref="WorkingContextEnvironment.Persistence"/>.
        /// </summary>
        IEnumerable<string> GlobalScopes { get; }

        /// <summary>
        /// Gets the possible environmentInfo related problems.
        /// </summary>
        IEnumerable<string> PossibleMetaProblems { get; }

        /// <summary>
        /// Adds the given environments to those of the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environments">The new environments.</param>
        void AddEnvironments(params WorkingContextEnvironment[] environments);

        /// <summary>
        /// Adds the given environments to those of the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environments">The new environments.</param>
        void AddEnvironments(IEnumerable<WorkingContextEnvironment> environments);

        /// <summary>
        /// Adds the given environment and the given scopes to those of the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environment">The new environment.</param>
        /// <param name="scopes">The scopes for the environment.</param>
        void AddEnvironment(WorkingContextEnvironment environment, params string[] scopes);

        /// <summary>
        /// Adds the given environment and the given scopes to those of the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environment">The new environment.</param>
        /// <param name="scopes">The scopes for the environment.</param>
        void AddEnvironment(WorkingContextEnvironment environment, IEnumerable<string> scopes);

        /// <summary>
        /// Adds the given environment and the given scope to those of the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environment">The new environment.</param>
        /// <param name="scope">The scope for the environment, or <see cref="CommonScopeNames.Any"/>.</param>
        void AddEnvironment(WorkingContextEnvironment environment, string scope = null);

        /// <summary>
        /// Sets the given scopes for the <see cref="IDlcEnvironmentInfo" />.
        /// <seealso cref="IDlcEnvironmentInfoBuilder.Any"/>
        /// </summary>
        /// <param name="scopes">The new scopes.</param>
        void SetGlobalScopes(params string[] scopes);

        /// <summary>
        /// Sets the given scopes for the <see cref="IDlcEnvironmentInfo" />.
        /// <seealso cref="IDlcEnvironmentInfoBuilder.Any"/>
        /// </summary>
        /// <param name="scopes">The new scopes.</param>
        void SetGlobalScopes(IEnumerable<string> scopes);

        /// <summary>
        /// Sets the given scope for the <see cref="IDlcEnvironmentInfo" />.
        /// <seealso cref="IDlcEnvironmentInfoBuilder.Any"/>
        /// </summary>
        /// <param name="scope">The new scope.</param>
        void SetGlobalScope(string scope);

        /// <summary>
        /// Adds the given scopes to the scopes of the <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="scopes">The new scopes.</param>
        void AddGlobalScopes(params string[] scopes);

        /// <summary>
        /// Adds the given scopes to the scopes of the <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="scopes">The new scopes.</param>
        void AddGlobalScopes(IEnumerable<string> scopes);

        /// <summary>
        /// Adds the given scope to the scopes of the <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="scope">The new scope.</param>
        void AddGlobalScope(string scope);

        /// <summary>
        /// Checks if the given environment and scope is matched by the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environment">The environment to check.</param>
        /// <param name="scope">The scope to check.</param>
        /// <returns>True if the environment and scope match, false otherwise.</returns>
        bool HasScope(WorkingContextEnvironment environment, string scope);

        /// <summary>
        /// Checks if the given environment and scope is matched by the current <see cref="IDlcEnvironmentInfo" />.
        /// </summary>
        /// <param name="environment">The environment to check.</param>
        /// <param name="scope">The scope to check.</param>
        /// <returns>True if the environment and scope match, false otherwise.</returns>
        bool MatchesEnvironmentAndScope(WorkingContextEnvironment environment, string scope);

        /// <summary>
        /// Gets all scopes assigned for the given <see cref="WorkingContextEnvironment"/>.
        /// </summary>
        /// <param name="environment">The environment to check.</param>
        /// <returns>The enumeration of assigned scopes.</returns>
        IEnumerable<string> GetScopes(WorkingContextEnvironment environment);
    }
}
