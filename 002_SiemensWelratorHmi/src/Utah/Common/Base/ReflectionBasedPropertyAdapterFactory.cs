using System;
using System.Reflection;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Class that creates IPropertyAdapter instances.
    /// The Property Adapter instance represent a property of an owner by reflection.
    /// </summary>
    public class ReflectionBasedPropertyAdapterFactory : IPropertyAdapterFactory
    {
        #region Fields
        //================================================================================
        private readonly object m_Owner;
        /// <summary>
        /// Passed unchanged to every adapter this factory creates.
        /// </summary>
        private readonly ICommandProcessor m_CommandProcessor;
        #endregion

        #region Constructors
        //================================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Instance containing the properties.</param>
        /// <param name="commandProcessor">Instance of CommandProcessor containing a set of undoable commands.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>owner</c> is a null reference.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <c>commandProcessor</c> is a null reference.
        /// </exception>
        public ReflectionBasedPropertyAdapterFactory(object owner, ICommandProcessor commandProcessor)
        {
			if ( owner == null )
			{
				throw new ArgumentNullException( "owner" );
			}

            if (commandProcessor == null)
            {
                throw new ArgumentNullException("commandProcessor");
            }

            m_Owner = owner;
            m_CommandProcessor = commandProcessor;
        }

        #endregion

        #region IPropertyAdapterFactory Members
        //================================================================================
        /// <summary>
        /// Gets the property names.
        /// </summary>
        string[] IPropertyAdapterFactory.GetPropertyNames()
        {
            // GetProperties() returns public instance and static properties. The resulting order
            // is whatever reflection yields.
            PropertyInfo[] propertyInfos = m_Owner.GetType().GetProperties();
            string[] result = new string[propertyInfos.Length];
            for (int index = 0; index < propertyInfos.Length; index++ )
            {
                result[index] = propertyInfos[index].Name;
            }
            return result;
        }

        /// <summary>
        /// Gets the property adapter by its name.
        /// </summary>
        /// <param name="container">Container in which the property adapter is located.</param>
        /// <param name="name">Property name.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>name</c> is a null reference or an empty string.
        /// </exception>
        IPropertyAdapter IPropertyAdapterFactory.GetPropertyAdapter( IGenericPropertyContainer container, string name )
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

			// An empty name is also rejected with ArgumentNullException, not ArgumentException.
			if ( string.IsNullOrEmpty( name ) )
			{
				throw new ArgumentNullException( "name" );
			}

            PropertyInfo propertyInfo;

            // Lookup is case-sensitive. It throws AmbiguousMatchException if the owner type has
            // more than one public property with this name.
            propertyInfo = m_Owner.GetType().GetProperty( name );

            // An unknown property name yields null rather than an exception.
            if ( null == propertyInfo )
            {
                return null;
            }
            else
            {
                // A new adapter is created on every call. Nothing is cached.
                return new ReflectionBasedPropertyAdapter(container, m_Owner, propertyInfo, m_CommandProcessor);
            }
        }

        #endregion

    }
}
