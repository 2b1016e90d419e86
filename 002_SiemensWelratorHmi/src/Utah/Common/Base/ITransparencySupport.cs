namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Returns whether the property supports or can use transparency. 
	/// Does not check if the property is set transparent.
	/// </summary>
	public interface ITransparencySupport
	{
		/// <summary>
		/// Reports capability only, not the colour value that is currently set.
		/// </summary>
		bool IsTransparencyActive(string propertyName);
	}
}
