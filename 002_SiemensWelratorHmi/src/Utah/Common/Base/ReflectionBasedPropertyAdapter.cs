/*
 * Implements the adapter hooks of BasePropertyAdapter with reflection on a single PropertyInfo of
 * a fixed owner object. Values are read and written through the PropertyInfo without index
 * arguments. The type converter and editor come from attributes on the property, falling back to
 * attributes on the property's type, and browsability comes from the property's
 * BrowsableAttribute.
 */
using System;
using System.Reflection;
using System.ComponentModel;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// class that provides access to properties by reflection
    /// </summary>
	public class ReflectionBasedPropertyAdapter : BasePropertyAdapter
	{
		#region Fields
		//================================================================================
		private readonly object m_Owner;
        /// <summary>
        /// Describes a property of m_Owner; ReflectionBasedPropertyAdapterFactory obtains it from
        /// m_Owner.GetType(), so the two always match when created there.
        /// </summary>
        private readonly PropertyInfo m_PropertyInfo;

		#endregion


		#region Constuctors
		//================================================================================
		/// <param name="container">Container in which this instance is located.</param>
		/// <param name="owner">Instance containing the property.</param>
		/// <param name="propertyInfo">Instance of PropertyInfo describing the property.</param>
		/// <param name="commandProcessor">Instance of CommandProcessor containing a set of undoable commands.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <c>owner</c> is a null reference.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <c>propertyInfo</c> is a null reference.
		/// </exception>
        public ReflectionBasedPropertyAdapter(IGenericPropertyContainer container, object owner, PropertyInfo propertyInfo, ICommandProcessor commandProcessor)
            : base(container, commandProcessor)
		{
			if ( owner == null )
			{
				throw new ArgumentNullException( "owner" );
			}
			if ( null == propertyInfo )
			{
				throw new ArgumentNullException( "propertyInfo" );
			}

			m_Owner = owner;
			m_PropertyInfo = propertyInfo;
		}

		#endregion


		#region Abstract function implementation
		//================================================================================

        protected override string DoGetName()
		{
			return m_PropertyInfo.Name;
		}

        protected override object DoGetValue()
		{
			// Null index arguments limit this to non-indexed properties; an exception thrown by
			// the getter arrives wrapped in TargetInvocationException.
			return m_PropertyInfo.GetValue( m_Owner, null );
		}

        protected override void DoSetValue( object value )
		{
            try
            {
                m_PropertyInfo.SetValue(m_Owner, value, null);
            }
            catch (TargetInvocationException ex)
            {
                // A RecoverableException thrown by the setter is unwrapped from the reflection
                // wrapper so callers can catch it by its own type; any other failure propagates
                // still wrapped.
                if (ex.InnerException is RecoverableException)
                {
                    throw ex.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }

        protected override TypeConverter DoGetTypeConverter()
        {
            // Lookup order: TypeConverterAttribute on the property, inherited declarations
            // included, then on the property's type; only the first attribute found is used.
            object[] attributes = m_PropertyInfo.GetCustomAttributes(typeof(TypeConverterAttribute), true);

            if (0 == attributes.Length)
            {
                attributes = m_PropertyInfo.PropertyType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
            }

            if (0 == attributes.Length)
            {
                return null;
            }

            // The converter type is resolved by name without throwing, so an unresolvable name
            // yields no converter instead of an error; a resolved type needs a public
            // parameterless constructor for CreateInstance.
            Type converterType = Type.GetType(((TypeConverterAttribute)attributes[0]).ConverterTypeName, false);
            if (null == converterType)
            {
                return null;
            }

            return (TypeConverter)Activator.CreateInstance(converterType);
        }

        protected override object DoGetTypeEditor()
        {
            // Same lookup as DoGetTypeConverter but for EditorAttribute; the editor instance is
            // returned untyped.
            object[] attributes = m_PropertyInfo.GetCustomAttributes(typeof(EditorAttribute), true);

            if (0 == attributes.Length)
            {
                attributes = m_PropertyInfo.PropertyType.GetCustomAttributes(typeof(EditorAttribute), true);
            }

            if (0 == attributes.Length)
            {
                return null;
            }

            Type converterType = Type.GetType(((EditorAttribute)attributes[0]).EditorTypeName, false);
            if (null == converterType)
            {
                return null;
            }

            return Activator.CreateInstance(converterType);
        }

        protected override bool DoGetReadOnly()
		{
			return !m_PropertyInfo.CanWrite;
		}

		protected override bool DoGetBrowsable()
		{
			object[] attributes = m_PropertyInfo.GetCustomAttributes(typeof(BrowsableAttribute), true);

			// A property without BrowsableAttribute counts as browsable; otherwise the first
			// attribute's flag decides.
			return (0 == attributes.Length) || ((BrowsableAttribute)(attributes[0])).Browsable;
		}

		protected override bool DoGetEnable()
		{
			return true;
		}

		protected override object DoGetOwner()
		{
			return m_Owner;
		}

		protected override Type DoGetPropertyType()
		{
			return m_PropertyInfo.PropertyType;
		}

        protected override bool DoGetIsDefaultValue()
        {
            bool isDefaultValue;
            
            // Only a BusinessLogicManagedObject owner can report a default value, and only when
            // its GetIsDefaultValue returns true; every other case reports not default.
            if (m_Owner is BusinessLogicManagedObject && ((BusinessLogicManagedObject)m_Owner).GetIsDefaultValue(m_PropertyInfo, out isDefaultValue))
            {
                return isDefaultValue;
            }

            return false;
        }

		#endregion
	}
}
