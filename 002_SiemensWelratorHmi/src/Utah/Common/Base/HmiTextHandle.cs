/*
 * Wraps a core text object as an HMI handle with fixed type names and exposes its text through an
 * overridable hook.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class HmiTextHandle : HmiObjectHandle
	{
		protected HmiTextHandle(ICoreText coreText)
			: base(coreText as ICoreObject)
		{
		}

		protected override string InternalGetHmiTypeFullName()
		{
			return "Siemens.Simatic.Hmi.Utah.Globalization.HmiText";
		}

		public override string CoreObjectTypeName
		{
			get
			{
				return "Siemens.Simatic.Hmi.Utah.Globalization.HmiTextData";
			}
		}

		public string Text
		{
			get
			{
				return DoGetText();
			}
		}

		public ICoreText CoreText
		{
			get
			{
				return CoreObject as ICoreText;
			}
		}

		/// <summary>
		/// Yields null when the core object is missing or is not an ICoreText; derived classes can
		/// override this to supply the text differently.
		/// </summary>
		protected virtual string DoGetText()
		{
			string result = null;
			if (CoreText != null)
			{
				result = CoreText.Text;
			}
			return result;
		}
	}
}
