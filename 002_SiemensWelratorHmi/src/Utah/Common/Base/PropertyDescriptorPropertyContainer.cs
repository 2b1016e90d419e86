/*
 * Presents any object's component-model properties as a property container bound to a working
 * context. The indexer checks the name against TypeDescriptor and builds a new
 * PropertyDescriptor2PropertyAdapter on each access. Those adapters call back into the internal
 * members for the descriptor, the owner and the context.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class PropertyDescriptorPropertyContainer : IPropertyContainer
	{
		private object m_PropertyOwner;
		private IWorkingContext m_WorkingContext;

		public PropertyDescriptorPropertyContainer(object propertyOwner, IWorkingContext workingContext)
		{
			if (propertyOwner == null) {
				throw new ArgumentNullException("propertyOwner");
			}
			if (workingContext == null) {
				throw new ArgumentNullException("workingContext");
			}

			m_PropertyOwner = propertyOwner;
			m_WorkingContext = workingContext;
		}

		#region IPropertyContainer Members

		IPropertyAdapter IPropertyContainer.this[string name] {
			get {
				// Unknown names return null rather than throwing.
				if (string.IsNullOrEmpty(name)) {
					throw new ArgumentNullException("name");
				}

				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(m_PropertyOwner)[name];
				if (propertyDescriptor == null) {
					return null;
				}

				return new PropertyDescriptor2PropertyAdapter(this, name);
			}
		}

		IList<string> IPropertyContainer.Properties {
			get {
				// Only browsable properties are listed, by name.
				System.Collections.IDictionary propertyTable = TypeDescriptor.GetProperties(m_PropertyOwner, new Attribute[] {new BrowsableAttribute(true)});
				List<string> properties = null;
				if (propertyTable != null) {
					properties = new List<string>(propertyTable.Keys.Count);
					foreach (string key in propertyTable.Keys) {
						properties.Add(key);
					}
				}

				return properties;
			}
		}

		event EventHandler IPropertyContainer.ObjectChanged {
			// Subscriptions are accepted and discarded, so this container never raises
			// ObjectChanged.
			add {
			}
			remove {
			}
		}

		#endregion

		internal PropertyDescriptor GetPropertyDescriptor(string propertyName)
		{
			PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(m_PropertyOwner);
			if (propertyDescriptors == null) {
				return null;
			}

			// Returns null when the owner has no property of that name.
			return propertyDescriptors[propertyName];
		}

		internal IWorkingContext WorkingContext
		{
			get { return m_WorkingContext; }
		}

		internal object PropertyOwner
		{
			get { return m_PropertyOwner; }
		}
	}
}
