/*
 * Holds a set of selected objects with their property owner and working context, and returns the
 * primary adapter for a named property.
 */
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IMultiPropertyContainer 
	{
		IPropertyAdapter GetPrimaryAdapter(string propertyName);

		ICollection<object> SelectedObjects { get; }

		object                PropertyOwner     { get;} 
		IWorkingContext       WorkingContext    { get;} 
	}
}
