using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Resources
{
	/// <summary>
	/// Represents a unique identifier for a resource within a certain type within a certain assembly.
	/// </summary>
	[Serializable]
	[PublicUse]
	public sealed class ResourceIdentifier : ISerializable
	{
		/// <summary>
		/// All three parts may be null; equality, hashing and ToString each treat null explicitly.
		/// </summary>
		private readonly string m_AssemblyName;
		private readonly string m_TypeName;
		private readonly string m_ResourceId;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceIdentifier"/> class.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="resourceId">The identifier of the resource within the type.</param>
		public ResourceIdentifier(string assemblyName, string typeName, string resourceId)
		{
			m_AssemblyName = assemblyName;
			m_TypeName = typeName;
			m_ResourceId = resourceId;
		}

		/// <summary>
		/// Uses the same three keys as GetObjectData; renaming a key on one side breaks
		/// deserialization of stored data.
		/// </summary>
		private ResourceIdentifier(SerializationInfo info, StreamingContext context)
			: this(info.GetString("m_AssemblyName"), info.GetString("m_TypeName"), info.GetString("m_ResourceId"))
		{
			// just constructor forwarding...
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));

			info.AddValue("m_AssemblyName", m_AssemblyName);
			info.AddValue("m_TypeName", m_TypeName);
			info.AddValue("m_ResourceId", m_ResourceId);
		}

		/// <summary>
		/// Gets the name of the assembly within which the resources reside.
		/// </summary>
		/// <value>The name of the assembly.</value>
		public string AssemblyName => m_AssemblyName;

		/// <summary>
		/// Gets the name of the type within the assembly within which the resources reside.
		/// </summary>
		/// <value>The name of the type.</value>
		public string TypeName => m_TypeName;

		/// <summary>
		/// Gets the identifier of the resource.
		/// </summary>
		/// <value>The identifier of the resource.</value>
		public string ResourceId => m_ResourceId;

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to the current
		///   <see cref="T:System.Object" />; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var other = obj as ResourceIdentifier;
			if (other == null) return false;

			// Ordinal, case-sensitive string comparison; two instances with all parts null are
			// equal.
			return other.AssemblyName == m_AssemblyName &&
				other.ResourceId == m_ResourceId &&
				other.TypeName == m_TypeName;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object" />.
		/// </returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// Null parts count as 0. Example: with hashes a, b, c the result is
				// ((a*397)^b)*397^c, wrapping on overflow because of unchecked.
				var hashCode = (m_AssemblyName != null ? m_AssemblyName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (m_TypeName != null ? m_TypeName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (m_ResourceId != null ? m_ResourceId.GetHashCode() : 0);
				return hashCode;
			}
		}

		/// <summary>
		///   Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
		/// </summary>
		/// <returns>A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.</returns>
		public override string ToString()
		{
			// Quotes present values and prints null bare, so a null part and the text "null" stay
			// distinguishable, e.g. ResourceIdentifier {"A", null, "k"}.
			return "ResourceIdentifier {" + MeOrNull(m_AssemblyName) + ", " +
				MeOrNull(m_TypeName) + ", " + MeOrNull(m_ResourceId) + "}";
		}

		private static string MeOrNull(string name)
		{
			return name == null ? "null" : "\"" + name + "\"";
		}
	}
}
