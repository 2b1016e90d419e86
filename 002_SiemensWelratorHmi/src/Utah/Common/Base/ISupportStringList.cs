using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>This Interface will be implemented if an Object support dynami values.</summary>
	public interface ISupportStringList
	{
		/// <summary>
		/// Returns the dynamic string values for the property.
		/// </summary>
		IList<string> GetStringList(string propertyName);
	}
}
