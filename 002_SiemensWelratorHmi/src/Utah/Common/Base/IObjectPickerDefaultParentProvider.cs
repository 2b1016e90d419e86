using System;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Return the Default Parent for the input Device typ
	/// </summary>
	/// <remarks>Interface ca not be extended by annotaion. </remarks>	
	public interface IObjectPickerDefaultParentProvider
	{
		/// <summary>
		/// Chooses the default parent in the picker for a type and subtype on a device.
		/// </summary>
		IBrowsable GetDefaultParent(IHmiObject hmiDevice, Type type,string subType);
	}
}
