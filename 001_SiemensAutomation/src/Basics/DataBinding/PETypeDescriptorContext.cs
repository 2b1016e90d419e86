using System;
using System.ComponentModel;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Implementation of ITypeDescriptorContext for Property Editor framework.
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class PETypeDescriptorContext : Siemens.Automation.Basics.DataBinding.IPETypeDescriptorContext, ITypeDescriptorContext, IServiceProvider
    {
        #region Private Fields
        private IPropertyAdapter m_PropertyAdapter;
        private IPropertyContainer m_PropertyConatiner;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the PETypeDescriptorContext class.
        /// </summary>
        /// <param name="propertyContainer">The property container that contains the property</param>
        /// <param name="propertyAdapter">The adapter for which the type descriptor is used</param>
        public PETypeDescriptorContext(IPropertyContainer propertyContainer, IPropertyAdapter propertyAdapter)
            : base()
        {
            m_PropertyConatiner = propertyContainer;
            m_PropertyAdapter = propertyAdapter;
        }
        #endregion Constructors

        #region IPETypeDescriptorContext Members

        /// <summary>
        /// Returns the property container, which belongs to the property adapter
        /// </summary>
        public IPropertyContainer PropertyContainer
        {
            get { return m_PropertyConatiner; }
        }

        /// <summary>
        /// Returns the adapter for which the type descriptor is used
        /// </summary>
        public IPropertyAdapter PropertyAdapter
        {
            get { return m_PropertyAdapter; }
        }

        #endregion IPETypeDescriptorContext Members

        #region ITypeDescriptorContext Members

        /// <summary>
        /// Gets the container representing this System.ComponentModel.TypeDescriptor.Implementations can use this container to access a Framework specific PropertyDescriptor.
        /// </summary>
        public IContainer Container
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the object that is to be inspected. 
        /// </summary>
        public object Instance
        {
            // The container, rather than the owning object, is exposed as the instance.
            get { return this.PropertyContainer; }
        }

        /// <summary>
        /// Not supported by Property Editor framework, PETypeDescriptParameterDefinition is supporting it already.
        /// </summary>
        public void OnComponentChanged()
        {
        }

        /// <summary>
        /// Not supported by Property Editor framework, PETypeDescriptParameterDefinition is supporting it already.
        /// </summary>
        public bool OnComponentChanging()
        {
            // Returning false tells callers the change cannot proceed through this context.
            return false;
        }

        /// <summary>
        /// Gets the property being inspected.
        /// </summary>
        public PropertyDescriptor PropertyDescriptor
        {
            get 
            { 
                return null; 
            }
        }
        #endregion ITypeDescriptorContext Members

        #region IServiceProvider Members

        /// <summary>
        /// Returns the service object for the given service type.
        /// </summary>
        /// <param name="serviceType">Type indicating which service is requested.</param>
        /// <returns>Service object.</returns>
        public object GetService(Type serviceType)
        {
            return null;
        }
        #endregion IServiceProvider Members
    }
}
