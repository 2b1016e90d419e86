namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// HmiTypeDescriptorContext delegates the access to the container which holds Instance and Property to this objects.
    /// </summary>
    public class HmiTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
    {
        #region Fields

        /// <summary>
        /// Stays null with the two-argument constructor, and GetService then returns null.
        /// </summary>
        private IServiceProvider serviceProvider;

        private IContainer container;

        private object instance;

        private PropertyDescriptor propertyDescriptor;

        #endregion

        /// <summary>
        /// Intitialize new instance of HmiTypeDescriptorContext.
        /// </summary>
        /// <param name="serviceProvider">The serviceProvider where to get the container.</param>
        /// <param name="container">The container.</param>
        /// <param name="instance">The instance to get.</param>
        /// <param name="propertyDescriptor">Property accocaite with this instance.</param>
        public HmiTypeDescriptorContext(IServiceProvider serviceProvider, IContainer container, object instance, PropertyDescriptor propertyDescriptor = null)
        {
            this.serviceProvider = serviceProvider;
            this.container = container;
            this.instance = instance;
            this.propertyDescriptor = propertyDescriptor;
        }

        /// <summary>
        /// Intitialize new instance of HmiTypeDescriptorContext.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyDescriptor">Property accocaite with this instance.</param>
        public HmiTypeDescriptorContext(object instance, PropertyDescriptor propertyDescriptor) : this(null, null, instance, propertyDescriptor)
        {        
        }

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceProvider == null)
            {
                return null;
            }

            return serviceProvider.GetService(serviceType);
        }

        #endregion        

        #region ITypeDescriptorContext Members

        IContainer ITypeDescriptorContext.Container
        {
            get { return container; }
        }


        object ITypeDescriptorContext.Instance
        {
            get { return instance; }
        }


        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return propertyDescriptor; }
        }

        /// <summary>
        /// Change notifications are ignored, so converters that report edits here have no effect on
        /// the owner.
        /// </summary>
        void ITypeDescriptorContext.OnComponentChanged()
        {            
        }


        /// <summary>
        /// Always lets the change proceed; no vetoes are raised.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        #endregion
    }
}
