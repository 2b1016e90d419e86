using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Interface which provides informations about all virtual folders <see
	/// href="IVirtualFolder"/> of all objects opened in the engineering system.
	/// </summary>
	public interface IVirtualFolderCache
	{
		/// <summary>
		/// Gets the cached virtual folder based on the <paramref
		/// name="modelParentBrowsable"/> and type
		/// <paramref name="virtualFolderTypeName"/>.
		/// </summary>
		/// <param name="modelParentBrowsable">The model parent of the wanted
		/// virtual folder.</param>
		/// <param name="virtualFolderTypeName">The type of the wanted virtual
		/// folder.</param>
		/// <returns>The wanted virtual  folder.</returns>
		IBrowsable GetCachedVirtualFolder(IBrowsable modelParentBrowsable, string virtualFolderTypeName);
	}
}
