using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	///	Types of numbers of lists displayed.
	/// </summary>
	public enum ScopeInfoTypes
	{
		/// <summary>
		/// List types for list view are displayed. E.g. Faceplate, picture.
		/// </summary>
		ListView,

		/// <summary>
		/// List types for tree view are displayed. E.g. Directory.
		/// </summary>
		TreeView,
	}
}
