/*
 * Lists the property names it serves and creates an adapter for a named property of a generic
 * container.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding; 

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IPropertyAdapterFactory
	{
		string[] GetPropertyNames();
		IPropertyAdapter GetPropertyAdapter(IGenericPropertyContainer container, string name);
	}
}
