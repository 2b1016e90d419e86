using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Type of change which happened to the list
	/// </summary>
	public enum TypeOfChange
	{
		/// <remarks>object handles were added</remarks>
		Added,

		/// <remarks>object handles were removed</remarks>
		Removed,

		/// <remarks>object handles were changed</remarks>
		Changed
	}
}
