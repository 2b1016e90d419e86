using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provides surrrogate objects for construction of PropertyDescriptors.
    /// </summary>
    public abstract class SimplePropertyDescriptor : PropertyDescriptor
    {
        #region Private and protected methods and fields

        /// <summary>
        /// Both types are fixed at construction and returned unchanged by ComponentType and
        /// PropertyType.
        /// </summary>
        private Type componentType;
        private Type propertyType;

        /// <summary>
        /// Initializes a new instance of the SimplePropertyDescriptor class.
        /// </summary>
        /// <param name="componentType">The type of the underlying component.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="propertyType">The property type.</param>
        protected SimplePropertyDescriptor(Type componentType, string name, Type propertyType)
            : base(name, new Attribute[0])
        {
            // No argument is checked, so a null type is stored and later returned as is.
            this.componentType = componentType;
            this.propertyType = propertyType;
        }


        /// <summary>
        /// Initializes a new instance of the SimplePropertyDescriptor class.
        /// </summary>
        /// <param name="componentType">The type of the underlying component.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="propertyType">The property type.</param>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that contains the attributes for this property.</param>
        protected SimplePropertyDescriptor(Type componentType, string name, Type propertyType, Attribute[] attributes)
            : base(name, attributes)
        {
            // Attributes given here reach the base descriptor, so DefaultValueAttribute and
            // ReadOnlyAttribute.Yes from this array drive CanResetValue, ResetValue and
            // IsReadOnly.
            this.componentType = componentType; 
            this.propertyType = propertyType;
        }

        #endregion

        #region PropertyDescriptor members

        /// <summary>
        /// Returns whether the value of this property can be reset using 
        /// ResetValue() method and also determines if the property should
        /// be persisted.
        /// </summary>
        /// <param name="component">Component to reset.</param>
        /// <returns><see langword="true"/> if the component has been reset, 
        /// otherwise <see langword="false"/>.</returns>
        public override bool CanResetValue(object component)
        {
            // A property without a DefaultValueAttribute can never be reset.
            DefaultValueAttribute attr = (DefaultValueAttribute) this.Attributes[typeof(DefaultValueAttribute)];
            if (attr == null)
                return false;
            // This returns true only when the current value differs from the default; a null
            // default value is compared safely.
            return !object.Equals(attr.Value, GetValue(component));
        }

        /// <summary>
        /// Resets the given component.
        /// </summary>
        /// <param name="component">Component to reset.</param>
        public override void ResetValue(object component)
        {
            // Without a default attribute the reset does nothing and raises no error.
            DefaultValueAttribute attr = (DefaultValueAttribute) this.Attributes[typeof(DefaultValueAttribute)];
            if (attr != null)
                SetValue(component, attr.Value);
        }

        /// <summary>
        /// Gets whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">A component to test for serialization.</param>
        /// <returns><see langword="false"/>, since this is a temporary object.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Always false, so serializers never persist values exposed through these descriptors,
            // whatever their default.
            return false;
        }

        /// <summary>
        /// Gets the type of the component this instance is bound to.
        /// </summary>
        public override Type ComponentType
        {
            get { return componentType; }
        }

        /// <summary>
        /// Gets whether this property is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                // Read-only only when the attribute set holds ReadOnlyAttribute.Yes; a descriptor
                // without a ReadOnlyAttribute counts as writable.
                return this.Attributes.Contains(ReadOnlyAttribute.Yes);
            }
        }

        /// <summary>
        /// Gets the type for this property.
        /// </summary>
        public override Type PropertyType
        {
            get { return propertyType; }
        }

        /// <summary>
        /// Using the current set of attributes for this property, updates the specified list of attributes that belong to this property.
        /// </summary>
        /// <param name="attributeList">A list to fill with the attributes for this property.</param>
        protected override void FillAttributes(IList attributeList)
        {
            base.FillAttributes (attributeList);
        }

        #endregion

    }
}
