using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Interfaces
{
	/// <summary>
	/// A value that is one of several kinds (such as a constant or a tag).
	/// </summary>
	public interface IMultiChooserValue
	{
		Type GetSelectedValueType();

		object GetDefaultValue(Type selectedType);
	}
}
