using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
	/// <summary>
	/// Transform hmi base object to hmi base object handle
	/// </summary>
	public class HmiObjectHandleTransformer : Transformer
	{
		/// <summary>
		/// Instantiate HmiObjectHandleTransformer
		/// </summary>
		public HmiObjectHandleTransformer()
		{
		}

		public override object Transform(object inputObject)
		{
			// Converts a base object to its handle.
			return HmiObjectConstants.GetHandleFromObject(inputObject);
		}
	}
}
