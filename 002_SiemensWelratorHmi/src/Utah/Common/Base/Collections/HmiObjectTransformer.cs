using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
	/// <summary>
	/// Transform hmi base object handle to something else
	/// </summary>
	public class HmiObjectTransformer : Transformer
	{
		private bool m_ReturnBase;

		/// <summary>
		/// Instantiate HmiObjectTransformer
		/// </summary>
		/// <param name="returnBase">Whether the HmiObject or HandleObject will be returned</param>
		public HmiObjectTransformer(bool returnBase)
		{
			m_ReturnBase = returnBase;
		}

		public override object Transform(object inputObject)
		{
			// Returning the base object takes precedence; otherwise the object is converted to its
			// HMI object.
			if (m_ReturnBase)
			{
				return HmiObjectConstants.GetHmiBaseObjectFromObject(inputObject);
			}
			return HmiObjectConstants.GetHmiObjectFromObject(inputObject);
		}
	}
}
