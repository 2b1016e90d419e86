using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Implemented by filters that may depend on the browsing scope.
	/// </summary>
	public interface IDynamicFilterSupport
	{
        /// <summary>
        /// Determines whether dynamic filtering is supported by every implementer
        /// based on the given filter scope
        /// </summary>
        /// <param name="filterScope">Browsable instance on which the filter is seeded</param>
		bool IsScopeDependentFilteringSupported(IBrowsable filterScope = null);
	}
}
