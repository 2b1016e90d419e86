/*
 * Exposes an owner's properties as an IPropertyContainer by delegating every lookup to an
 * IPropertyAdapterFactory, and turns the change notifications coming back from its adapters into
 * its own ObjectChanged event. It stores no adapters: each indexer read asks the factory again and
 * passes this container, so the created adapter can report changes back through
 * IGenericPropertyContainer.OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Generic container class that provides a list of properties.
    /// It is initialized by an IPropertyAdapterFactory implementation.
    /// </summary>
    public class GenericPropertyContainer : IPropertyContainer, IGenericPropertyContainer
    {
        #region Fields
        //================================================================================
        private readonly IPropertyAdapterFactory m_PropertyAdapterFactory;
        #endregion

        #region Event ObjectChanged
        //================================================================================
        private EventHandler m_ObjectChanged;
        #endregion

        #region Constructors
        //================================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyAdapterFactory">IPropertyAdapterFactory instance that creates the IPropertyAdapter objects that will be contained.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>propertyAdapterFactory</c> is a null reference.
        /// </exception>
        public GenericPropertyContainer(IPropertyAdapterFactory propertyAdapterFactory)
        {
            // The factory is required because every member of the container depends on it.
            if (propertyAdapterFactory == null)
            {
                throw new ArgumentNullException("propertyAdapterFactory");
            }
            m_PropertyAdapterFactory = propertyAdapterFactory;
        }

        #endregion

        #region IPropertyContainer members
        //================================================================================
        #region IPropertyContainer indexer [get]
        //================================================================================
        IPropertyAdapter IPropertyContainer.this[string name]
        {
            // No caching: with ReflectionBasedPropertyAdapterFactory each read builds a new
            // adapter, an unknown name yields null rather than an exception, and a null or empty
            // name makes that factory throw ArgumentNullException.
            get { return m_PropertyAdapterFactory.GetPropertyAdapter(this, name); }
        }
        #endregion

        #region IPropertyContainer Properties [get]
        //================================================================================
        IList<string> IPropertyContainer.Properties
        {
            // For ReflectionBasedPropertyAdapterFactory these are the names of the owner type's
            // public properties.
            get { return m_PropertyAdapterFactory.GetPropertyNames(); }
        }
        #endregion

        #region IPropertyContainer Event ObjectChanged
        //================================================================================
        /// <summary>
        /// This property can provides an event in case an object in the container has been changed.
        /// </summary>
        event EventHandler IPropertyContainer.ObjectChanged
        {
            add
            {
                m_ObjectChanged += value;
            }
            remove
            {
                m_ObjectChanged -= value;
            }
        }
        #endregion
        #endregion

        #region IGenericPropertyContainer members
        //================================================================================
        void IGenericPropertyContainer.OnPropertyChanged(object sender, EventArgs args)
        {
            // Called by adapters after a direct write; the sender is dropped and the event is
            // re-raised with the container as sender and the adapter's arguments unchanged. With
            // no subscribers the call does nothing.
            if (m_ObjectChanged != null)
            {
                m_ObjectChanged(this, args);
            }
        }
        #endregion
    }
}
