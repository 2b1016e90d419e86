namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Supplies the sentinel integer that type converters treat as undefined.
	/// </summary>
	public interface ITypeConverterParams
	{
		/// <summary>
		/// Interface properties are inserted into base properties. This is not defined, this number is defined considering UndefinedInteger in ToString(...).
		/// </summary>
		int UndefinedInteger { get; }
	}
}
