using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// UITypeAdapter is used to adapt to the different interfaces that Designer objects require when being rendered by the classes 
    /// in the System.ComponentModel namespace. This is most often used when items are being used and rendered inside a 
    /// PropertyGrid, but can also be useful when dealing with other Designer aspects (as this originally was created for).
    /// 
    /// UITypeAdapter can work with UI objects and primitive types like string, number or enum.
    /// </summary>
    public partial class UITypeAdapter : IUITypeAdapter, ITypeDescriptorContext, IServiceProvider
    {
        #region Private Fields
        private object container;
        private IContext context;

        private UITypeEditor typeEditor;
        private UITypeEditorEditStyle editStyle;
        private object selectedObject;
        private object[] selectedObjects;
        private Type selectedType;
        private Type[] selectedTypes;
        private string propertyName;
        private bool isTypeInfoRetrieved;
        private TypeConverter typeConverter;
        private IHmiObjectInfo hmiObjectInfo;
        private bool inGetService;
        #endregion

        #region Constructors
        public UITypeAdapter(object container)
        {
            // Every constructor goes through Initialize so the type-info cache always starts
            // invalid and the edit style starts as None.
            this.Initialize(container, null, null, null, string.Empty);
        }

        public UITypeAdapter(object container, IContext context)
        {
            this.Initialize(container, context, null, null, string.Empty);
        }


        public UITypeAdapter(object container, IContext context, object selectedObject, string propertyName)
        {
            this.Initialize(container, context, selectedObject, null, propertyName);
        }


        public UITypeAdapter(object container, IContext context, Type selectedType, string propertyName)
        {
            this.Initialize(container, context, null, selectedType, propertyName);
        }

        private void Initialize(object container, IContext context, object selectedObject, Type selectedType, string propertyName)
        {
            this.container = container;
            this.Context = context;
            // Goes through the setter so selectedObjects, the cached converter and the object info
            // are reset together.
            this.SelectedObject = selectedObject;
            // Set after SelectedObject, because the SetSelectedObjects call clears selectedType.
            this.selectedType = selectedType;
            this.propertyName = propertyName;

            this.editStyle = UITypeEditorEditStyle.None;

            this.isTypeInfoRetrieved = false;
        }
        #endregion

        #region IUIAdapter Members
        #region Public Properties
        /// <summary>
        /// The name of a property whose information this PageObject should show.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return this.propertyName;
            }
            set
            {
                this.propertyName = value;
                this.typeConverter = null;
                // The editor and edit style depend on the property, so they must be looked up
                // again.
                this.isTypeInfoRetrieved = false;
            }
        }

        /// <summary>
        /// UITypeAdapter's context.
        /// It's used mainly to handle change and query services for the propertyDescriptor
        /// </summary>
        public IContext Context
        {
            get
            {
                return this.context;
            }
            set
            {
                this.context = value;
                // Clears the cache because the cached editor was looked up before the context
                // changed.
                this.isTypeInfoRetrieved = false;
            }
        }

        /// <summary>
        /// TypeConverter, if available, for the property being shown.
        /// </summary>
        public TypeConverter TypeConverter
        {
            get
            {
                // A null converter is not cached, so the descriptor is queried again on each get
                // until one is found.
                if (this.typeConverter == null)
                {
                    PropertyDescriptor propertyDescriptor = this.PropertyDescriptor;
                    if (propertyDescriptor != null)
                    {
                        this.typeConverter = propertyDescriptor.Converter;
                    }
                }
                return this.typeConverter;
            }
        }


        /// <summary>
        /// TypeEditor, if available, for the property being shown.
        /// </summary>
        public UITypeEditor TypeEditor
        {
            get
            {
                this.RetrieveTypeInfo();
                return this.typeEditor;
            }

            set
            {
                // An editor set here is overwritten by the next RetrieveTypeInfo when the
                // type-info cache is invalid.
                if (value != this.typeEditor)
                {
                    this.typeEditor = value;
                }
            }
        }
        /// <summary>
        /// Depending on the type of editor, this property defines the edit style for the 
        /// type.  This will specify whether this editor will be modal or popup type.
        /// </summary>
        public UITypeEditorEditStyle EditStyle
        {
            get
            {
                this.RetrieveTypeInfo();
                return this.editStyle;
            }
        }
        /// <summary>
        /// Determines the IContainer hosting the design surface, if any.
        /// Could be null if the type is a primitive type.
        /// </summary>
        public IContainer Container
        {
            get
            {
                return this.container as IContainer;
            }
        }
        /// <summary>
        /// Determines the Control hosting the design surface or its IContainer.
        /// Could be null if the type is a primitive type.
        /// </summary>
        public Control ContainerControl
        {
            get
            {
                return this.container as Control;
            }
        }
        /// <summary>
        /// Returns an instance of the selected PropertyObject this
        /// PageObject is tasked with viewing and altering with.
        /// </summary>
        public object Instance
        {
            get
            {
                return this.selectedObject;
            }
        }
        /// <summary>
        /// Returns the PropertyDescriptor of the PropertyObject at location
        /// PropertyName within the SelectedObject.
        /// </summary>
        public PropertyDescriptor PropertyDescriptor
        {
            get
            {
                if (!string.IsNullOrEmpty(this.propertyName))
                {
                    if (this.selectedObject != null)
                    {
                        // An object takes priority over a type; an unknown property name gives
                        // null from the collection indexer.
                        return TypeDescriptor.GetProperties(this.selectedObject)[this.propertyName];
                    }
                    else if (this.selectedType != null)
                    {
                        return TypeDescriptor.GetProperties(this.selectedType)[this.propertyName];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns all PropertyDescritors of the PropertyObject at location
        /// PropertyName within the SelectedObjects.
        /// </summary>
        /// <returns>All PropertyDesriptors of the Pro</returns>
        public PropertyDescriptor[] GetPropertyDescriptors()
        {
            PropertyDescriptor[] descriptors = null;
            if (!string.IsNullOrEmpty(this.propertyName))
            {
                // A non-null selectedObjects wins even when selectedTypes is also set; returns
                // null when no name, objects or types are available.
                if (this.selectedObjects != null)
                {
                    if (this.selectedObjects.Length > 0)
                    {
                        descriptors = new PropertyDescriptor[this.selectedObjects.Length];

                        for (int index = 0; index < this.selectedObjects.Length; index++)
                        {
                            descriptors[index] = TypeDescriptor.GetProperties(this.selectedObjects[index])[this.propertyName];
                        }
                    }
                }
                else if (this.selectedTypes != null)
                {
                    if (this.selectedTypes.Length > 0)
                    {
                        descriptors = new PropertyDescriptor[this.selectedTypes.Length];

                        for (int index = 0; index < this.selectedTypes.Length; index++)
                        {
                            descriptors[index] = TypeDescriptor.GetProperties(this.selectedTypes[index])[this.propertyName];
                        }
                    }
                }
            }
            return descriptors;
        }


        /// <summary>
        /// The primary selected object when multiple objects are being displayed.
        /// If PropertyName is set, this property's PropertyDescriptor will be used.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                return this.selectedObject;
            }
            set
            {
                this.SetSelectedObjects(value, null);
            }
        }

        /// <summary>
        /// Returns the objects that are selected.
        /// </summary>
        /// <returns></returns>
        public object[] GetSelectedObjects()
        {
            return this.selectedObjects;
        }


        public void SetSelectedObjects(object primarySelectedObject, object[] selectedObjects)
        {
            this.hmiObjectInfo = null;
            this.selectedType = null;
            this.selectedTypes = null;

            this.selectedObject = primarySelectedObject;
            if (this.selectedObject != null)
            {
                if (selectedObjects != null)
                {
                    this.selectedObjects = selectedObjects;
                }
                else
                {
                    // With no explicit list, the primary object becomes a one-element selection so
                    // GetSelectedObjects matches it.
                    this.selectedObjects = new[] { this.selectedObject }; // array parameter === params object[] values
                }
            }
            else
            {
                this.selectedObjects = null;
            }

            // A new selection invalidates the cached editor, edit style and converter.
            this.isTypeInfoRetrieved = false;
            this.typeConverter = null;
        }

        /// <summary>
        /// The type of the object that is targeted for editing.
        /// </summary>
        public Type SelectedType
        {
            get
            {
                if (   this.selectedType == null
                    && this.selectedObject != null
                   )
                {
                    // Computed lazily and cached; SetSelectedObjects clears it.
                    this.selectedType = this.selectedObject.GetType();
                }

                return this.selectedType;
            }
        }

        /// <summary>
        /// Whether or not a transaction is required by the UITypeEditor
        /// when editing this Designer object.
        /// </summary>
        public virtual bool RequiresTransaction
        {
            get { return true; }
        }


        #endregion


        /// <summary>Gets the service object of the specified type.</summary>
        /// <returns>The service object, or a null reference if no such service could be found.</returns>
        /// <param name="serviceType">The serviceType to get</param>
        public object GetService(Type serviceType)
        {
            // Retrieve the IHmiObject from the actual selected object
            if (typeof(IHmiObjectInfo) == serviceType)
            {
                if (this.hmiObjectInfo == null)
                {
                    // Cached per selection, because SetSelectedObjects resets it.
                    this.hmiObjectInfo = HmiObjectHelper.IHmiObjectInfoFromObject(this.Instance);
                }
                return this.hmiObjectInfo;
            }

            if ((serviceType == typeof(IWindowsFormsEditorService)) && (this.container is IWindowsFormsEditorService))
            {
                return this.container;
            }

            if ((serviceType == typeof(ITypeDescriptorContext)) || (serviceType == typeof(IUITypeAdapter)))
            {
                return this;
            }

            if ((serviceType == typeof(IContext)) && (this.context != null))
            {
                return this.context;
            }

            // to get out of recursive call (because container always returns iservice)
            if (this.inGetService)
            {
                return null;
            }
            this.inGetService = true;
            object service = null;
            if (service == null)
            {
                // GetService of selected PageObject
                service = (this.selectedObject as IServiceProvider)?.GetService(serviceType);

                if (service == null)
                {
                    // GetService of IContext
                    service = this.context?.GetService(serviceType);
                }
            }
            // Not reset in a finally block, so an exception from a provider leaves the flag set
            // and later lookups past this point return null.
            this.inGetService = false;
            return service;
        }
        #endregion

        #region Private Methods

        private void RetrieveTypeInfo()
        {
            if (!this.isTypeInfoRetrieved)
            {
                PropertyDescriptor prop = this.PropertyDescriptor;
                // Without a descriptor the cache stays invalid, so the next call tries again.
                if (prop != null)
                {
                    this.typeEditor = prop.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                    this.editStyle = UITypeEditorEditStyle.None;
                    if (this.typeEditor != null)
                    {
                        // The adapter passes itself as the context for the editor's edit-style
                        // query.
                        this.editStyle = this.typeEditor.GetEditStyle(this);
                    }
                    this.isTypeInfoRetrieved = true;
                }
            }
        }
        #endregion

        public void SetContainer(object container)
        {
            this.container = container;
        }
    }
}
