using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
	/// <summary>
	/// An object that holds ordered list of <see cref="ObjectScope" /> instances
	/// </summary>
	[PublicUse]
	public sealed class ObjectScopePath
	{
		/// <summary>
		/// Number of <see cref="ObjectScope" /> instances on hierarchical path stored in this object
		/// </summary>
		public int Count
		{
			get { return m_ObjectScopes.Count; }
		}

		/// <summary>
		/// Returns a boolean value indicating whether path is undefined
		/// </summary>
		public bool IsUndefined
		{
			// An empty path counts as undefined, which makes CompareIdentity always return false
			// for it.
			get { return m_ObjectScopes.Count == 0; }
		}

		/// <summary>
		/// Gets the scope at the specified index on the path
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// If <paramref name="index" /> is less than zero or greater than <see cref="Count" /> minus 1.
		/// </exception>
		public ObjectScope this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
				{
					// The message shows the upper bound as Count minus 1, so an empty path reports
					// the range [0;-1].
					throw new ArgumentOutOfRangeException("index", string.Format("Value must be in range [0;{0}]", Count - 1));
				}

				return m_ObjectScopes[index];
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ObjectScopePath" /> class
		/// </summary>
		public ObjectScopePath()
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ObjectScopePath" /> class by copying the data from another one
		/// </summary>
		/// <param name="otherPath">The path containing the information to copy.</param>
		public ObjectScopePath(ObjectScopePath otherPath)
		{
			if (otherPath != null)
			{
				// The scopes are copied into this path's own list, so later adds or removals on
				// either path do not affect the other; a null source gives an empty path.
				m_ObjectScopes.AddRange(otherPath.m_ObjectScopes);
			}
		}

		/// <summary>
		/// Adds an <see cref="ObjectScope" /> instance to the path.
		/// </summary>
		/// <param name="scopePathItem">The scope to add.</param>
		public void Add(ObjectScope scopePathItem)
		{
			// Empty scopes are rejected so that every stored item can take part in the identity
			// and type comparisons.
			if (scopePathItem.IsEmpty)
			{
				throw new ArgumentException("Empty ObjectScope items are not allowed in the path", "scopePathItem");
			}
			m_ObjectScopes.Add(scopePathItem);
		}

		/// <summary>
		/// Compares identity of two paths until a certain depth in order to determine
		/// if they belong to the same object hierarchy
		/// </summary>
		/// <param name="otherPath">The other <see cref="ObjectScopePath" /> instance to be compared</param>
		/// <param name="scopeTypeName">The name of scope type marking the upper limit of identity comparison</param>
		/// <returns><c>True</c> if both paths are equal.</returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="otherPath" /> or <paramref name="scopeTypeName" />  is <c>null</c>.
		/// </exception>
		/// <remarks>
		/// This method is capable of comparing identity of two paths that not necessarily start at the same level.
		/// Only a finite part of each path may be compared.
		/// The upper bound of compared length is identified by leftmost matching instance of ObjectScope given as parameter.
		/// If the type is not matched until one of the paths end then we assume they're at infinity and are not equal.
		/// Calling this method with empty scopeTypeName is equivalent to comparing "this[0]" instances of paths.
		/// </remarks>
		public bool CompareIdentity(ObjectScopePath otherPath, string scopeTypeName)
		{
			if (otherPath == null)
			{
				throw new ArgumentNullException("otherPath", "Checking path identity is not allowed if otherPath is null.");
			}
			if (scopeTypeName == null)
			{
				throw new ArgumentNullException("scopeTypeName", "Null is not allowed as stop condition for path identity checking.");
			}
			// An undefined path never matches, not even another undefined path.
			if (IsUndefined || otherPath.IsUndefined)
			{
				return false;
			}

			if (scopeTypeName.Length == 0)
			{
				// With an empty type name only the first scopes are compared, whatever the lengths
				// of the two paths.
				return m_ObjectScopes[0].Equals(otherPath[0]);
			}

			int minContainedPathCount = Math.Min(Count, otherPath.Count);
			// Scopes are compared pairwise from the start; a mismatch before the requested type is
			// reached means different hierarchies. For example, paths A/B/C and A/B/D with stop
			// type B match, because both agree up to B.
			for (int pathDepth = 0; pathDepth < minContainedPathCount; pathDepth++)
			{
				ObjectScope currentItem = m_ObjectScopes[pathDepth];
				if (!currentItem.Equals(otherPath.m_ObjectScopes[pathDepth]))
				{
					break;
				}

				// Equality is checked before the type test, so the stop scope itself must also be
				// equal in both paths.
				if (currentItem.IsScopeTypeOf(scopeTypeName))
				{
					return true;
				}
			}

			// Reached when a mismatch occurs or the shorter path ends before a scope of the
			// requested type.
			return false;
		}

		/// <summary>
		/// Determines whether path ends with the <see cref="ObjectScope" />
		/// having specified scope type name.
		/// </summary>
		/// <param name="scopeTypeName">The name of <see cref="ObjectScope" /> type to look for.</param>
		/// <returns><c>true</c> if path ends with the specified scope, otherwise <c>false</c></returns>
		public bool EndsWithScopeType(string scopeTypeName)
		{
			int count = m_ObjectScopes.Count;
			if (count > 0)
			{
				return m_ObjectScopes[count - 1].IsScopeTypeOf(scopeTypeName);
			}

			return false;
		}

		/// <summary>
		/// Return whether the path ends with the sequence of name spaces of given object scopes.
		/// </summary>
		/// <param name="scopeTypeNames">The list of namespaces to compared with.</param>
		/// <returns>A boolean value indicating whether the path and supplied object scopes match.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="scopeTypeNames" /> is <c>null</c>.</exception>
		public bool EndsWithScopeTypes(IList<string> scopeTypeNames)
		{
			if (scopeTypeNames == null)
			{
				throw new ArgumentNullException("scopeTypeNames");
			}

			int pathLength = m_ObjectScopes.Count;
			int namesLength = scopeTypeNames.Count;

			// An empty name list matches any non-empty path but never an empty one.
			if (pathLength == 0 || pathLength < namesLength)
			{
				return false;
			}

			// The path and the names are walked backwards together, so names are matched against
			// the last scopes in order.
			int scopeIndex = pathLength - 1;
			for (int i = namesLength - 1; i >= 0; i--, scopeIndex--)
			{
				if (!m_ObjectScopes[scopeIndex].IsScopeTypeOf(scopeTypeNames[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Return whether the path starts with the sequence of name spaces of given object scopes.
		/// </summary>
		/// <param name="scopeTypeNames">The list of namespaces to compared with.</param>
		/// <returns> A boolean value indicating whether the path and supplied object scopes match.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="scopeTypeNames" /> is <c>null</c>.</exception>
		public bool StartsWithScopeTypes(IList<string> scopeTypeNames)
		{
			if (scopeTypeNames == null)
			{
				throw new ArgumentNullException("scopeTypeNames");
			}

			int pathLength = m_ObjectScopes.Count;
			int namesLength = scopeTypeNames.Count;

			// As with EndsWithScopeTypes, an empty name list matches any non-empty path.
			if (pathLength == 0 || pathLength < namesLength)
			{
				return false;
			}

			for (int i = 0; i < namesLength; ++i)
			{
				if (!m_ObjectScopes[i].IsScopeTypeOf(scopeTypeNames[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Return whether the path contains the sequence of name spaces of given <see cref="ObjectScope" />.
		/// </summary>
		/// <param name="scopeTypeName">The <see cref="ObjectScope" />s scope type names to compared with.</param>
		/// <returns>A boolean value indicating whether the path and supplied object scope match.</returns>
		public bool ContainsScopeType(string scopeTypeName)
		{
			foreach (ObjectScope scope in m_ObjectScopes)
			{
				if (scope.IsScopeTypeOf(scopeTypeName))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Inserts the specified <see cref="ObjectScope" /> at the specified index into the path
		/// </summary>
		/// <param name="index">The zero-based index at which to insert the <see cref="ObjectScope" />.</param>
		/// <param name="scopePathItem">The <see cref="ObjectScope" /> to insert.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// If <paramref name="index" /> is less than zero or greater than <see cref="Count" />.
		/// </exception>
		public void Insert(int index, ObjectScope scopePathItem)
		{
			if (index < 0 || index > Count)
			{
				// Count itself is allowed here, which appends at the end of the path.
				throw new ArgumentOutOfRangeException("index", string.Format("Value must be in range [0;{0}]", Count));
			}
			if (scopePathItem.IsEmpty)
			{
				throw new ArgumentException("Empty ObjectScope items are not allowed in the path", "scopePathItem");
			}
			m_ObjectScopes.Insert(index, scopePathItem);
		}

		/// <summary>
		/// Removes last <see cref="ObjectScope" /> instance from the path
		/// </summary>
		public void RemoveLast()
		{
			// Calling this on an empty path does nothing rather than throwing.
			if (m_ObjectScopes.Count > 0)
			{
				m_ObjectScopes.RemoveAt(m_ObjectScopes.Count - 1);
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="ObjectScopePath" /> from a target object
		/// </summary>
		/// <param name="targetObject">The target object</param>
		public static ObjectScopePath FromObject(object targetObject)
		{
			// Returns null if the target is null, not a service provider, or offers no scope
			// provider.
			var objectScopeProvider = (targetObject as IServiceProvider)?.GetService(typeof(IObjectScopeProvider)) as IObjectScopeProvider;
			return objectScopeProvider?.ScopePath;
		}

		#region Private fields

		private readonly List<ObjectScope> m_ObjectScopes = new List<ObjectScope>(5);

		#endregion
	}
}
