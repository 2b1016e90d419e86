namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// TypeConverter which filter all AdvancedTag.
	/// </summary>
	public class AdvancedTagTypeConverter : HmiObjectHandleTypeConverter
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedTagTypeConverter"/> class.
		/// </summary>
		public AdvancedTagTypeConverter() : base(TypeResolver.Tag)
		{
		}
		#endregion

	}
}
