using System;
using System.ComponentModel;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	#region redirPropertyDescriptor classes
	/// <summary>
	/// Property descriptor which redirects a call to the original propertyDescriptor.
	/// </summary>
    public abstract class RedirPropertyDescriptor : PropertyDescriptor
	{
		#region member
		/// <summary>
		/// Sets or gets the Type of the componentType.
		/// </summary>
		private Type componentType;

		/// <summary>
		/// holds the original PropertyDescriptor object, to which will be redirected
		/// </summary>
		private PropertyDescriptor originalPropertyDescriptor;
		#endregion member

		#region abstract methods

		/// <summary>
		/// Gets the redirected component. Used to find the component, to which will be redirected.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		protected abstract object GetRedirComponent(object component);
		#endregion abstract methods

		#region constructor
		/// <summary>
		/// Redirected PropertyDescriptor Constructor
		/// holds a propertyDescriptor from the original PropertyDescriptor and redirects the call
		/// methode to it.
		/// </summary>
		/// <param name="componentType"></param>
		/// <param name="originalPropertyDescriptor"></param>
		protected RedirPropertyDescriptor (Type componentType, PropertyDescriptor originalPropertyDescriptor): base(originalPropertyDescriptor)
		{
			// ComponentType reports the given type, while the value calls run against the
			// redirected object.
			this.componentType = componentType;
			this.originalPropertyDescriptor = originalPropertyDescriptor;
		}
		#endregion constructor

		#region overridden methods

		#region properties
	
		/// <summary>
		/// Gets the type of the receiving component.
		/// </summary>
		public override System.Type ComponentType
		{
			get
			{
				return componentType;
			}
		}

		/// <summary>
		/// Gets the converter for this property.
		/// </summary>
		public override System.ComponentModel.TypeConverter Converter
		{
			get
			{
				return originalPropertyDescriptor.Converter;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this property should be localized, as
		/// specified in the <see cref="System.ComponentModel.LocalizableAttribute" />.
		/// </summary>
		public override bool IsLocalizable
		{
			get
			{
				return originalPropertyDescriptor.IsLocalizable;
			}
		}


		/// <summary>
		/// Gets a value indicating whether this property is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				return originalPropertyDescriptor.IsReadOnly;
			}
		}

		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		/// <returns>The type of the property.</returns>
		public override System.Type PropertyType
		{
			get
			{
				return originalPropertyDescriptor.PropertyType;
			}
		}
		#endregion properties

		#region methods

		/// <summary>
		/// Indicates whether reset will change the value of the component.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return originalPropertyDescriptor.CanResetValue(GetRedirComponent(component));
		}

		/// <summary>
		/// Gets an editor of the specified type.
		/// </summary>
		/// <param name="editorBaseType">The base type of editor, which is used to differentiate between multiple editors that a property supports. </param>
		/// <returns>An instance of the requested editor type, or null if an editor cannot be found.</returns>
		public override object GetEditor(System.Type editorBaseType)
		{
			// Converter and editor come from the original descriptor without redirection, as they
			// do not depend on an instance.
			return originalPropertyDescriptor.GetEditor(editorBaseType);
		}

		/// <summary>
		/// Gets the current value of a property.
		/// </summary>
		/// <param name="component">The component with the property for which to retrieve the value.</param>
		public override object GetValue(object component)
		{
			// Every per-instance call goes through GetRedirComponent, so a component of the wrong
			// type throws there before the original descriptor is reached.
			return originalPropertyDescriptor.GetValue(GetRedirComponent(component));
		}

		/// <summary>
		/// Resets the value for this property on the component. 
		/// </summary>
		/// <param name="component">The component with the value to be reset.</param>
		public override void ResetValue(object component)
		{
			originalPropertyDescriptor.ResetValue(GetRedirComponent(component));
		}

		/// <summary>
		/// Sets the value of the component to a different value.
		/// </summary>
		/// <param name="component">The component with the property value that is to be set.</param>
		/// <param name="value">The new value.</param>
		public override void SetValue(object component, object value)
		{
			originalPropertyDescriptor.SetValue(GetRedirComponent(component), value);
		}

		/// <summary>
		/// Determines a value indicating whether the value of this property needs to be persisted.
		/// </summary>
		/// <param name="component">The component with the property to be examined for persistence.</param>
		/// <returns>true if the property should be persisted; otherwise, false.</returns>
		public override bool ShouldSerializeValue(object component)
		{
			return originalPropertyDescriptor.ShouldSerializeValue(GetRedirComponent(component));
		}
		#endregion methods
		#endregion overridden methods

	}

	#endregion redirPropertyDescriptor classes

	#region derived redirected Property Descriptor classes
	/// <summary>
	/// This is a redirected PropertyDescriptor.
    /// Base property descriptor that redirects to the BaseHmiObject of the component.
	/// </summary>
    public class BasePropertyDescriptor : RedirPropertyDescriptor
	{
        /// <summary>
        /// BasePropertyDescriptor fetches the BaseHmiObject from the component
        /// and forwards the request to the original BaseType.
        /// </summary>
        /// <param name="componentType"></param>
        /// <param name="originalPropertyDescriptor"></param>
        public BasePropertyDescriptor( Type componentType, PropertyDescriptor originalPropertyDescriptor )
            : base( componentType, originalPropertyDescriptor )
        {
        }

        protected override object GetRedirComponent(object component)
        {
            IHmiObject hmiObject = component as IHmiObject;

            if (hmiObject != null)
            {
                // BaseHmiObject may be null; what the original descriptor does with null is up to
                // it.
                return hmiObject.BaseHmiObject;
            }
            else
            {
                // A null component also ends here, reported as "<null>".
                throw new ArgumentException(string.Format("Expected component of type '{0}' but found '{1}'", this.ComponentType.Name, (component != null) ? component.GetType().Name : "<null>"));
            }
        }
	}
	#endregion derived redirected Property Descriptor classes
}
