using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
        /// <summary>
        /// This type is the view scope description helper.
        /// </summary>
        /// <remarks>
        /// @VulcanPublicType
        /// </remarks>
        [PublicUse]
        public struct ObjectScope
        {
        /// <summary>
        /// The well-known scope id for Library.
        /// </summary>
        public const string Library = "Library";
        /// <summary>
        /// The well-known scope id for LibraryElement.
        /// </summary>
        public const string LibraryElement = "LibraryElement";
        /// <summary>
        /// The well-known scope id for Persistence.
        /// </summary>
        public const string Persistence = "Persistence";
        /// <summary>
        /// The well-known scope id for Project.
        /// </summary>
        public const string Project = "Project";
        /// <summary>
        /// The well-known scope id for Target.
        /// </summary>
        public const string Target = "Target";

        /// <summary>
        /// This is never assigned, so it holds the default value with both fields null. IsEmpty is
        /// true for it, and Empty equals default(ObjectScope).
        /// </summary>
        private static readonly ObjectScope s_EmptyScope;
        private readonly string m_ScopeId;
        private readonly string m_ScopeTypeName;

        /// <summary>
        /// Gets the identifier of this <see cref="ObjectScope"/> instance.
        /// </summary>
        public string ScopeId
        { get { return m_ScopeId; } }

        /// <summary>
        /// Gets the scope type name.
        /// </summary>
        public string ScopeTypeName
        { get { return m_ScopeTypeName; } }

        /// <summary>
        /// Gets whether this structure is presenting an empty scope.
        /// </summary>
        public bool IsEmpty
        { get { return m_ScopeId == null; } }

        /// <summary>
        /// Gets the empty scope instance.
        /// </summary>
        public static ObjectScope Empty
        { get { return s_EmptyScope; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="scopeTypeName">The scope type name.</param>
        /// <param name="scopeId">The scope id.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="scopeTypeName"/> or <paramref name="scopeId"/> contained an empty value.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="scopeTypeName"/> or <paramref name="scopeId"/> is null.
        /// </exception>
        public ObjectScope(string scopeTypeName, string scopeId)
        {
            // Both parts are required, so a null ScopeId can only occur in the default, empty
            // value.
            if (scopeTypeName == null)
            { throw new ArgumentNullException("scopeTypeName", "Value must not be a null or empty string."); }
            else if (scopeTypeName.Length == 0)
            { throw new ArgumentException("Value must not be a null or empty string.", "scopeTypeName"); }
            if (scopeId == null)
            { throw new ArgumentNullException("scopeId", "Value must not be a null or empty string."); }
            else if (scopeId.Length == 0)
            { throw new ArgumentException("Value must not be a null or empty string.", "scopeId"); }

            m_ScopeTypeName = scopeTypeName;
            m_ScopeId = scopeId;
        }

        /// <summary>
        /// Scope equality operator.
        /// </summary>
        /// <param name="left">The left side scope for equality testing.</param>
        /// <param name="right">The right side scope for equality testing.</param>
        /// <returns>Returns true if left equals right, otherwise returns false.</returns>
        public static bool operator ==(ObjectScope left, ObjectScope right)
        { return left.Equals(right); }

        /// <summary>
        /// Scope inequality operator.
        /// </summary>
        /// <param name="left">The left side scope for equality testing.</param>
        /// <param name="right">The right side scope for equality testing.</param>
        /// <returns>Returns true if left not equals right, otherwise returns false.</returns>
        public static bool operator !=(ObjectScope left, ObjectScope right)
        { return !(left == right); }

        /// <summary>
        /// Equality override.
        /// </summary>
        /// <param name="obj">The object to test for equality.</param>
        /// <returns>
        /// Returns true if the obj equals this scope , otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is ObjectScope) { return Equals((ObjectScope)obj); }
            else { return false; }
        }

        /// <summary>
        /// Typed equality testing.
        /// </summary>
        /// <param name="other">Scope to compare with.</param>
        /// <returns>
        /// Returns true if other equals this scope , otherwise returns false.
        /// </returns>
        public bool Equals(ObjectScope other)
        {
            // An empty scope equals only another empty scope; a filled scope never equals Empty.
            if (m_ScopeId == null) { return other.ScopeId == null; }
            else
            {
                // Id and type name must both match, case-sensitively, under the invariant culture.
                // For example ("Project", "P1") differs from ("Library", "P1").
                return m_ScopeId.Equals(other.m_ScopeId, StringComparison.InvariantCulture)
                    && m_ScopeTypeName.Equals(other.m_ScopeTypeName, StringComparison.InvariantCulture);
            }
        }

        /// <summary>
        /// GetHashCode override.
        /// </summary>
        /// <returns>Returns a hash code for the scope.</returns>
        public override int GetHashCode()
        {
            // The hash uses the id only. Scopes differing only in type name share a hash but are
            // not equal, which the hash contract allows. All empty instances hold the same null
            // fields, so they hash alike.
            if (m_ScopeId == null) { return base.GetHashCode(); }
            return m_ScopeId.GetHashCode();
        }

        /// <summary>
        /// Checks whether the scope type names are same.
        /// </summary>
        /// <param name="scopeTypeName">A scope type name to be compared with.</param>
        /// <returns>Returns true if the scope type names are same.</returns>
        public bool IsScopeTypeOf(string scopeTypeName)
        {
            // The == operator is an ordinal, case-sensitive compare. An empty scope has a null
            // type name and matches only null.
            return m_ScopeTypeName == scopeTypeName;
        }

        /// <summary>
        /// Gets the object scope definition from a target object.
        /// </summary>
        /// <remarks>
        /// <para><paramref name="targetObject"/> may be null. In this case Empty scope is returned.</para>
        /// <para>Returns the scope of the <see cref="IObjectScopeProvider"/> service if the
        /// <paramref name="targetObject"/> provides one, otherwise the Empty scope.</para>
        /// </remarks>
        /// <param name="targetObject">The source of the object scope.</param>
        /// <returns>
        /// Returns the scope instance of the object or an empty ObjectScope struct.
        /// </returns>
        /// <seealso cref="IObjectScopeProvider"/>
        public static ObjectScope FromObject(object targetObject)
        {
            // A null object, a non-provider or a missing scope provider all yield Empty. A
            // provider's Scope is returned as it is and may itself be empty.
            if (targetObject != null)
            {
                IServiceProvider serviceProvider = targetObject as IServiceProvider;
                if (serviceProvider != null)
                {
                    IObjectScopeProvider scopeProvider
                        = serviceProvider.GetService(typeof(IObjectScopeProvider)) as IObjectScopeProvider;
                    if (scopeProvider != null)
                    {
                        return scopeProvider.Scope;
                    }
                }
            }
            return Empty;
        }
        }
}
