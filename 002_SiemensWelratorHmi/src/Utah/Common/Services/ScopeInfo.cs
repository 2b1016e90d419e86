using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;


namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Helper class to consturct the different relative paths to different desired levels
	/// </summary>
	public class ScopeInfo : IEquatable<ScopeInfo>
	{
		private readonly ScopeInfoTypes m_ScopeInfoType;
	    private readonly Base.ConditionedInfo<string, string> m_ConditionedScopeInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScopeInfo"/> class.
		/// Used to construct relative paths.
		/// </summary>
		/// <param name="scope">The scope.</param>
		/// <param name="scopeType">Type of the scope.</param>
		public ScopeInfo(string scope, ScopeInfoTypes scopeType)
			: this(new Base.ConditionedInfo<string, string>(scope, null), scopeType)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScopeInfo"/> class.
		/// Used for device dependant relative paths.
		/// </summary>
		/// <param name="scope">The scope.</param>
		/// <param name="scopeType">Type of the scope.</param>
		public ScopeInfo(Base.ConditionedInfo<string, string> scope, ScopeInfoTypes scopeType)
		{
			if (scope == null)
			{
				throw new ArgumentNullException("scope");
			}

			// Empty is rejected as well as null. The exception carries no parameter name.
			if (string.IsNullOrEmpty(scope.Info))
			{
				throw new ArgumentException("scope info can't be null");
			}

			m_ConditionedScopeInfo = scope;
			m_ScopeInfoType = scopeType;
		}

		/// <summary>
		/// Returns the conditioned relative path.
		/// </summary>
		/// <param name="typeDescriptorContext">Used to retrieve the relative path if the path is device dependant.
		/// If null, only the not device dependant part of the path is returned</param>
		/// <returns>Relative path</returns>
		public string GetScope(System.ComponentModel.ITypeDescriptorContext typeDescriptorContext)
		{
			string scope_ = m_ConditionedScopeInfo.Info;

			// With a null context the plain Info is returned. When conditioned, the device lookup
			// replaces Info entirely and may return null; Info is not used as a fallback.
			if (m_ConditionedScopeInfo.IsConditioned && typeDescriptorContext != null)
			{
				scope_ = BrowsingUtils.GetDeviceDependentValue<string, string>(m_ConditionedScopeInfo, typeDescriptorContext);
			}
			return scope_;
		}

		/// <summary>
		/// Get the scope info part, used by the code generator
		/// </summary>
		public string ScopeInternal
		{
			get
			{
				return m_ConditionedScopeInfo.Info;
			}
		}

		/// <summary>
		/// Get the scope info type part, used by the code generator
		/// </summary>
		public ScopeInfoTypes ScopeInfoType
		{
			get
			{
				return m_ScopeInfoType;
			}
		}

		/// <summary>
		/// This method is required for the inherited interface IEquatable{ScopeInfo}. However, this interface is ONLY
		/// used for C++ code generation, i.e. because of performance issues, the specified behavior may not work:
		/// Currently only two properties are used for comparison: ScopeInfoType and ScopeInfoInternal. It is aggreed, that this
		/// is "ok" currently. Dependencies are not taken into consideration, hence the behavior may not represent
		/// the finally desired one.
		/// </summary>
		/// <param name="other">The other object to compare this one with</param>
		/// <returns>true, if the two objects are equal</returns>
		public bool Equals(ScopeInfo other)
		{
			if (other == null)
			{
				return false;
			}
			// Dependency is not compared, so two infos that differ only in Dependency count as
			// equal. Info uses ordinal string comparison.
			return (m_ScopeInfoType == other.m_ScopeInfoType) &&
				   string.Equals(m_ConditionedScopeInfo.Info, other.m_ConditionedScopeInfo.Info);
		}
	}
}
