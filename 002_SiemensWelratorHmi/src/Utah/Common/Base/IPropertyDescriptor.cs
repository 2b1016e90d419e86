/*
 * Supplies and adjusts property descriptor collections for an attribute filter, derives a user key
 * from attributes and proxy properties, filters event descriptors, and carries a Normal or Es2Rt
 * scenario.
 */
using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IPropertyDescriptor
	{
		PropertyDescriptorCollection GetPropertyCollection(Attribute[] attributes);
		string GetPropertyUserKey(Attribute[] attributes, PropertyDescriptorCollection proxyProperties);
		PropertyDescriptorCollection ModifyProperties(Attribute[] attributes, PropertyDescriptorCollection proxyProperties);
		PropertyDescriptorScenario PropertyDescriptorScenario { get; set; }
		EventDescriptorCollection EventFilter(Attribute[] attributes, EventDescriptorCollection proxyEvents);
	}
}
