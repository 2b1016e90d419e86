/*
 * Creates a property adapter for one named property over a multi-property container.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding; 
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IMultiPropertyAdapterFactory
	{
		IPropertyAdapter GetMultiPropertyAdapter(IMultiPropertyContainer propertyContainer,string propertyName); 
	}
}
