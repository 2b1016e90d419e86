using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Interfaces
{
	/// <summary>
	/// Objects stored by name (such as the links of an expando), read as HMI objects or handles.
	/// </summary>
	public interface ISimpleDictionary
	{
		/// <summary>
		/// The stored objects.
		/// </summary>
		ICollection Values { get; }
	}
}
