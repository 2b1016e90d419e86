using System;
using Siemens.Automation.Basics.Browsing;

using Siemens.Welrator.Hmi.Utah.Common.Base;
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	/// <summary>
	/// Wraps a non IHmiObjectInfo instance so that the instance behaves like a
	/// IHmiObjectInfo where the implementation is missing.
	/// </summary>
	public class HmiObjectInfoWrapper : IHmiObjectInfo
	{
		private object targetObject;

		public HmiObjectInfoWrapper(object targetObject)
		{
			this.targetObject = targetObject;
		}
		#region IHmiObjectInfo Implementation

		protected virtual object EnumContainingObject
		{
			get
			{
				return targetObject;
			}
		}

		/// <summary>
		/// Subclasses may override this to keep values that IPropertyValid would reject.
		/// </summary>
		protected virtual bool ShowInvalidEnumValues(string propertyName)
		{
			return false;
		}

		public virtual Array GetEnumValues(string propertyName)
		{
			return HmiObjectHelper.GetEnumValues(propertyName, EnumContainingObject, ShowInvalidEnumValues(propertyName));
		}

		public virtual bool DisplayEnumSorted(string propertyName)
    {
      return HmiObjectHelper.DisplayEnumSorted(propertyName, EnumContainingObject);
    }

    public bool DisplayIntellisenseForEnums(string propertyName)
		{
			return HmiObjectHelper.DisplayIntellisenseForEnums(propertyName, EnumContainingObject);
		}

		/// <summary>
		/// Return IBrowsable.
		/// </summary>
		/// <returns>An implementation of IBrowsable. If null is returned, the default
		/// will then be used.
		/// </returns>
		public IBrowsable GetBrowsableForObjectPicker()
		{
			// null tells the caller to use its default browsable.
			return null;
		}
		#endregion

	}
}
