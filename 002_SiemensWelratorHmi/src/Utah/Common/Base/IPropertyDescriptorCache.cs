/*
 * Caches PropertyDescriptorCollection instances under a key made of device type, attribute array
 * and an extra string, with one method to store and one to read.
 */
using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IPropertyDescriptorCache
	{
		PropertyDescriptorCollection GetCachedPropertyDescriptorCollection(Type deviceType, Attribute[] attributes, string additionalKey);
		void SetCachedPropertyDescriptorCollection(PropertyDescriptorCollection newPropertyDescriptorCollection, Type deviceType, Attribute[] attributes, string additionalKey);
	}
}
