using System;
using System.ComponentModel;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Representation of a yet-to-be-defined TRef used during construction of a softkey.
    /// </summary>
    // _______________________________________________________________________
    internal class HmiTRefTempHandle
        : HmiObjectHandle
    {
        // ___________________________________________________________________
        internal HmiTRefTempHandle(ITypeDescriptorContext context, 
            string stringValue, 
            HmiObjectHandle parent,
            IHmiObjects manager)
            : base(manager.HmiType.FullName)
        {
            // manager is used in the base constructor call before this check, so a null manager
            // fails there rather than here.
            if (null == context)
            {
                throw new ArgumentNullException("context");
            }
            if (null == stringValue)
            {
                throw new ArgumentNullException("stringValue");
            }
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }
            if (null == manager)
            {
                throw new ArgumentNullException("manager");
            }

            // All four values are fixed for the life of the handle; only m_CoreObjectCreated
            // changes afterwards.
            m_Context = context;
            m_Value = stringValue;
            m_Parent = parent;
            m_Manager = manager;
        }

        #region IHmiObjectHandle implementation
        // ___________________________________________________________________
        public override String ToString()
        {
            // Until the core object exists, the handle shows the text typed by the user as its
            // name.
            if (false == m_CoreObjectCreated)
            {
                return this.ObjName;
            }
            return base.ToString();
        }

        /// <summary>
        /// Adds the specified event listener to the specified event of the associated Hmi object using a given context.
        /// </summary>
        /// <param name="context">The context the event listener should be added in.</param>
        /// <param name="eventName">Name of the event object to be added</param>
        /// <param name="listener">The event listener to be added</param>
        // ___________________________________________________________________
        public override void AddEventListener(IContext context, string eventName, Delegate listener)
        {
        }

        /// <summary>
        /// Removes the specified event listener to the specified event of the associated Hmi object using a given context.
        /// </summary>
        /// <param name="context">The context the event listener should be removed in.</param>
        /// <param name="eventName">Name of the event object to be removed</param>
        /// <param name="listener">The event listener to be removed</param>
        // ___________________________________________________________________
        public override void RemoveEventListener(IContext context, string eventName, Delegate listener)
        {
        }
        #endregion

        #region HmiObjectHandle implementation

        /// <summary>
        /// Test method for the handle for equality using other HmiObjectHandle value <paramref name="value"/>
        /// </summary>
        /// <param name="value">The other value for compare to this instance</param>
        /// <returns>true, if both handles refers to the same object, <br/>
        ///              false otherwise
        /// </returns>
        protected override bool DoValueEquals(HmiObjectHandle value)
        {
            // A temporary handle never equals any other handle, including one that holds the same
            // text.
            return false; // since the object will never be created
        }

        /// <summary>
        /// InternalGetHmiTypeFullName
        /// Internal implementation for GetHmiTypeFullName
        /// </summary>
        protected override string InternalGetHmiTypeFullName()
        {
            // Once a core object exists its real type is used; before that, the manager's HMI type
            // is used.
            if (null != InternalCoreObject)
            {
                return base.InternalGetHmiTypeFullName();
            }
            if (null != m_Manager)
            {
                return m_Manager.HmiType.FullName;
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        /// true, if this instance is not defined. <br/>
        /// false, otherwise. 
        /// </value>
        // ___________________________________________________________________
        public override bool IsEmpty
        {
            get
            {
                // Before creation, emptiness depends only on the typed text, so an empty string
                // makes the handle empty.
                if (false == m_CoreObjectCreated)
                {
                    return String.IsNullOrEmpty(m_Value as string);
                }
                return base.IsEmpty;
            }
        }
 
        /// <summary>
        /// Returns the ICoreObject referenced by this handle. If 
        /// this handle doesn't reference one, null is returned.
        /// </summary>
        // ___________________________________________________________________
        public override ICoreObject Target
        {
            get
            {
                // Target and environment are taken from the parent, because the temporary
                // reference has no core object of its own to supply them.
                if (null != m_Parent)
                {
                    return m_Parent.Target;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the environment root object.
        /// </summary>
        // ___________________________________________________________________
        public override ICoreObject EnvironmentRootObject
        {
            get
            {
                return null != m_Parent ? m_Parent.EnvironmentRootObject : null;
            }
        }

        /// <summary>
        /// Returns the environment type.
        /// </summary>
        // ___________________________________________________________________
        public override EnvironmentType EnvironmentType
        {
            get
            {
                if (null != m_Parent)
                    return m_Parent.EnvironmentType;

                return EnvironmentType.Invalid;
            }
        }

        /// <summary>
        /// Returns the core object for the handle. If reference is not made to 
        /// the object, the core object is created.
        /// </summary>
        /// <returns></returns>
        // ___________________________________________________________________
        protected override ICoreObject DoGetCoreObject()
        {
            // The reference is created only on first access, and the flag is set even when
            // creation returned null, so a failed creation is never tried again.
            if (false == m_CoreObjectCreated)
            {
                // Create Core Object
                CoreObject = CreateCoreObject();
                m_CoreObjectCreated = true;
            }
            // This can be null when creation failed.
            return InternalCoreObject;
        }

        /// <summary>
        /// Gets a bool flag to indicate whether this object is deleted (marked as deleted) or not.
        /// </summary>
        // ___________________________________________________________________
        public override bool IsDeleted
        {
            // a textual reference can allways be treated as DELETED in the sense of this attribute
            get { return true; }
        }

        /// <summary>
        /// Gets the name of the associated Core object instance.
        /// </summary>
        // ___________________________________________________________________
        public override string ObjName
        {
            get
            {
                // The name is always the typed text, even after the core object has been created.
                return m_Value as string;
            }
        }

        /// <summary>
        /// Gets the name of the actually referenced ICoreObject's data type.
        /// </summary>
        // ___________________________________________________________________
        public override string CoreObjectTypeName
        {
            get
            {
                // The type name comes from the manager's creation type info and not from a created
                // object.
                if (null == m_Manager)
                {
                    return null;
                }
                return m_Manager.ManagerInfo.PeCreationObjectTypeInfo.FullName;
            }
        }

        /// <summary>
        /// Checks if the core type of the handle is an allowed type.
        /// </summary>
        // ___________________________________________________________________
        protected override bool DoIsCoreTypeAllowed(IContext context, IHmiObject device)
        {
            // The type, instance-filter and basic-condition checks all pass before creation, so
            // the editor can still choose a type; once the core object exists, the base checks
            // apply.
            if (m_CoreObjectCreated)
            {
                return base.DoIsCoreTypeAllowed(context, device);
            }
            return true; // until ICoreObject (TRef) is not created, all types are allowed (editor must select one)
        }
        
        /// <summary>
        /// Matches an HmiObjectHandle to a certain instance filter
        /// </summary>
        /// <param name="context">The context this object is created into</param>
        /// <param name="device">The device to work with</param>
        /// <returns>true, if the handle matches the filter or the TRef is not yet created, <br/>
        ///          false, otherwise
        /// </returns>
        // ___________________________________________________________________
        protected override bool DoMatchesInstanceFilter(IContext context, IHmiObject device)
        {
            if (m_CoreObjectCreated)
            {
                return base.DoMatchesInstanceFilter(context, device);
            }
            return true;
        }

        /// <summary>
        /// Checks if this handle is valid.
        /// </summary>
        // ___________________________________________________________________
        protected override bool DoValidateBasicConditions(IContext context, IHmiObject device)
        {
            if (m_CoreObjectCreated)
            {
                return base.DoValidateBasicConditions(context, device);
            }
            return true;
        }
        #endregion

        #region private
        /// <summary>
        /// Creates the actual TRef.
        /// </summary>
        // ___________________________________________________________________
        private ICoreObject CreateCoreObject()
        {
            // The provider is first looked for on the context instance itself, then through it as
            // a service provider.
            var typeDescriptorContext = m_Context.Instance as IHmiObjectHandleTypeConverterTRefProvider;
            if (null == typeDescriptorContext)
            {
                var serviceProvider = m_Context.Instance as IServiceProvider;
                if (null != serviceProvider)
                {
                    typeDescriptorContext = serviceProvider.GetService(typeof(IHmiObjectHandleTypeConverterTRefProvider)) as IHmiObjectHandleTypeConverterTRefProvider;
                }
            }
            IHmiObject tempHmiObject = null;
            if (null != typeDescriptorContext)
            {
                tempHmiObject = typeDescriptorContext.CreateTextualReference(m_Manager, m_Value as string, m_Parent, m_Context);
            }
            else
            { // Old implementation
                // Without a provider, the subtype is taken from the property descriptor and the
                // manager creates the reference directly.
                var subType = ApplicableTypesHandler.GetSubtype(m_Context.PropertyDescriptor, m_Manager.HmiType);
                tempHmiObject = m_Manager.CreateTextualReference(m_Parent, m_Value as string, subType);
            }

            // Either creation path may return null, and this null flows back as the core object.
            if (tempHmiObject == null)
            {
                return null;
            }
            return tempHmiObject.CoreObject;
        }

        // ___________________________________________________________________
        private readonly ITypeDescriptorContext m_Context;
        // ___________________________________________________________________
        private readonly HmiObjectHandle m_Parent;
        // ___________________________________________________________________
        private readonly IHmiObjects m_Manager;
        // ___________________________________________________________________
        private readonly object m_Value;
        // ___________________________________________________________________
        private bool m_CoreObjectCreated;
        #endregion
    }
}
