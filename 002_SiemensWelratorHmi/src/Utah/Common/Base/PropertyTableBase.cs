/*
 * Keeps a name-to-value table that stores only values differing from a default. The default for a
 * name is the value of the like-named public field on the runtime type. Reading a missing or null
 * entry falls back to that default, and writing the default removes the entry, so Names, Values
 * and Contains see only non-default entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class PropertyTableBase : IPropertyTable
    {
	    // Members
		private IDictionary<string, object> m_properties;

		protected IDictionary<string, object> Properties
		{
			get { return m_properties; }
            private set
            {
                m_properties = value;
            }
		}


        // Methods

        public PropertyTableBase()
        {
            m_properties = new Dictionary<string, object>();
        }

        ICollection IPropertyTable.Names
		{
			// IPropertyTable Members

			get
			{
				return m_properties.Keys as ICollection;
			}
		}

		ICollection IPropertyTable.Values
		{
			get
			{
				return m_properties.Values as ICollection;
			}
		}

		object IPropertyTable.this[string propertyName]
		{
			get
			{
				object value;
				// Example: with public const int Width = 100 on the subclass, a table with no
				// Width entry, or a null one, returns 100.
				if ((!m_properties.TryGetValue(propertyName, out value)) || (value == null))
				{
					value = GetDefaultValue(propertyName);
				}
				return value;
			}
			set
			{
				object defaultValue = GetDefaultValue(propertyName);
				// Setting null never matches a non-null default, so null is stored, yet the getter
				// still reports the default.
				if ((defaultValue != null) && defaultValue.Equals(value))
				{
					m_properties.Remove(propertyName);
					return;
				}

				if (m_properties.ContainsKey(propertyName))
				{
					m_properties[propertyName] = value;
				}
				else
				{
					m_properties.Add(propertyName, value);
				}
			}
		}

		bool IPropertyTable.Contains(object key)
		{
			return m_properties.ContainsKey(key as string);
		}
	
        protected virtual object GetDefaultValue(string propertyName)
        {
            FieldInfo[] fields = GetType().GetFields();
            foreach (FieldInfo field in fields)
            {
                if (field.Name == propertyName)
                {
                    // GetValue is called with a null target, so the matching field is expected to
                    // be static or const.
                    return field.GetValue(null);
                }
            }
            return null;
        }
    }
}
