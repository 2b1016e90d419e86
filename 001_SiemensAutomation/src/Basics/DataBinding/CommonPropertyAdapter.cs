using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Property adapter for properties which are used by multiple items.
    /// This property adapter checks if all items have the same property value.
    /// </summary>
    [PublicImplements(ComponentContracts.PublicImplementsKind.InternalOnly)]
    public class CommonPropertyAdapter : IPropertyAdapter, IServiceProvider
    {
        /// <summary>
        /// One adapter over the same-named property of every container; each container is looked up
        /// by name and may lack the property.
        /// </summary>
        string m_PropertyName;
        /// <summary>
        /// Starts true; the getter of PropertyValue and SetValueWithoutCommand recompute it, so it
        /// is stale until one of them runs.
        /// </summary>
        bool m_IsEqualForAllElements = true;
        IList<IPropertyContainer> m_PropertyContainers;
        /// <summary>
        /// Never assigned in the shown code, so the setter always takes the SetValueWithoutCommand
        /// branch.
        /// </summary>
        private ICommandProcessor m_CommandProcessor;


        /// <summary>
        /// Are the properties of all type properties the same. This property is only updated by the use of the property PropertyValue.
        /// </summary>
        public bool IsEqualForAllElements
        {
            get
            {
                return m_IsEqualForAllElements;
            }
        }

        /// <summary>
        /// Property implemtation for the property samename as field
        /// </summary>
        protected string InternalPropertyName
        {
            get
            {
                return m_PropertyName;
            }
            set
            {
                m_PropertyName = value;

            }
        }

        /// <summary>
        /// Property implemtation for the property samename as field
        /// </summary>
        protected IList<IPropertyContainer> PropertyContainers
        {
            get
            {
                return m_PropertyContainers;
            }
            set
            {
                m_PropertyContainers = value;
            }
        }




        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="propertyContainers"></param>
        public CommonPropertyAdapter(string name, IList<IPropertyContainer> propertyContainers)
            : base()
        {
            InternalPropertyName = name;
            PropertyContainers = propertyContainers;
            // With no containers this yields true; a missing adapter yields false before any value
            // is read.
            m_IsEqualForAllElements = ExistPropertyAdapterInAllContainers();
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object PropertyValue
        {
            get
            {
                object propertyValue = null;
                bool hasReferenceValue = false;
                m_IsEqualForAllElements = true;
                // An empty container list returns null and reports all elements as equal.
                for (int i = 0; i < PropertyContainers.Count; ++i)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null == propertyAdapter)
                    {
                        // A container without the property counts as a difference but does not
                        // stop the search for a value.
                        m_IsEqualForAllElements = false;
                        continue;
                    }
                    // The first value found, null included, is the reference for later entries.
                    if (!hasReferenceValue)
                    {
                        propertyValue = propertyAdapter.PropertyValue;
                        hasReferenceValue = true;
                    }
                    else
                    {
                        if (!Equals(propertyValue, propertyAdapter.PropertyValue))
                        {
                            m_IsEqualForAllElements = false;
                        }
                    }
                    if (propertyAdapter is CommonPropertyAdapter)
                    {
                        // A nested adapter's flag is combined with the result so far.
                        m_IsEqualForAllElements = m_IsEqualForAllElements && (propertyAdapter as CommonPropertyAdapter).IsEqualForAllElements;
                    }
                    //not all values have to be compared -> if we find one difference, we can return the value an set here the counter to maximum
                    if(propertyValue != null && !m_IsEqualForAllElements)
                    {
                        // Count + 1 ends the loop after the first difference once a value is held;
                        // the value of the first container with one is returned.
                        i = PropertyContainers.Count + 1;
                    }
                }
                return propertyValue;
            }
            set
            {
                if (CommandProcessor != null)
                {
                    ICommand command = CommandProcessor.CreateCommand("Common.SetProperty");
                    // A null target with the adapter inside the arguments lets the command reach
                    // every container through this object.
                    command.CommandTarget = null;
                    command.Arguments = new PEPropertySetValueCmdArgsCollection(this, value);
                    CommandProcessor.Execute(command);
                }
                else
                {
                    SetValueWithoutCommand(value);
                }
            }
        }

        /// <summary>
        /// Sets the value without using a command.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetValueWithoutCommand(object value)
        {
            // Reset before the loop because writing one value makes all present adapters equal,
            // unless one is missing or nested.
            m_IsEqualForAllElements = true;
            for (int i = 0; i < PropertyContainers.Count; ++i)
            {
                IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                if (null == propertyAdapter)
                {
                    m_IsEqualForAllElements = false;
                    continue;
                }
                propertyAdapter.SetValueWithoutCommand(value);

                if (PropertyChanged != null)
                {
                    // Raised once per written container, so N containers give N notifications.
                    PropertyChanged(this, new PropertyAdapterUpdateEventArgs());
                }
                if (propertyAdapter is CommonPropertyAdapter)
                {
                    m_IsEqualForAllElements = m_IsEqualForAllElements && (propertyAdapter as CommonPropertyAdapter).IsEqualForAllElements;
                }
            }
        }

        /// <summary>
        /// Returns a converter required for the UI control. This value can be null!
        /// </summary>
        /// <value>The type converter.</value>
        public TypeConverter TypeConverter
        {
            get
            {
                TypeConverter converter = null;

                // The first container that has the property and a non-null converter wins; later
                // ones are not consulted.
                for (int i = 0; i < PropertyContainers.Count && null == converter; i++)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null != propertyAdapter)
                    {
                        converter = propertyAdapter.TypeConverter;
                    }
                }
                return converter;
            }
        }

        /// <summary>
        /// Returns a type editor with help of which the value of property can be edited from UI. This value can be null!
        /// </summary>
        /// <value>The type editor.</value>
        public object TypeEditor
        {
            get
            {
                object typeEditor = null;

                for (int i = 0; i < PropertyContainers.Count && null == typeEditor; i++)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null != propertyAdapter)
                    {
                        typeEditor = propertyAdapter.TypeEditor;
                    }
                }
                return typeEditor;
            }
        }

        /// <summary>
        /// If this property is true, it indicates that the property value can only be read and cannot be set.
        /// In general, properties which carry only state information must not carry read-only property set to true.
        /// For example, if no container is selected then all the properties which should be shown on the UI must not have IsReadOnly set to true
        /// </summary>
        /// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
        public bool ReadOnly
        {
            get
            {
                bool readonlyFlag = false;

                // Read-only if any container reports it; the loop stops at the first true.
                for (int i = 0; i < PropertyContainers.Count && false == readonlyFlag; i++)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null != propertyAdapter)
                    {
                        readonlyFlag = propertyAdapter.ReadOnly;
                    }
                }
                return readonlyFlag;
            }
        }
        /// <summary>
        /// If this property is false, it indicates that the property must not be shown on UI.
        /// In general, properties which carry only state information must not carry Browsable set to false.
        /// For example, if no container is selected then all the properties which should be shown on the UI must not have Browsable set to false
        /// </summary>
        /// <value><c>true</c> if browsable; otherwise, <c>false</c>.</value>
        public bool Browsable
        {
            get
            {
                bool browsable = true;

                // Hidden as soon as one container is not browsable; containers without the
                // property do not affect the result.
                for (int i = 0; i < PropertyContainers.Count && true == browsable; i++)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null != propertyAdapter)
                    {
                        browsable = propertyAdapter.Browsable;
                    }
                }
                return browsable;
            }
        }
        /// <summary>
        /// If the property is not enabled, the UI must not show the property.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public bool Enable
        {
            get
            {
                bool enable = true;

                // Disabled as soon as one container reports Enable false.
                for (int i = 0; i < PropertyContainers.Count && true == enable; i++)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null != propertyAdapter)
                    {
                        enable = propertyAdapter.Enable;
                    }
                }
                return enable;
            }
        }
        /// <summary>
        /// Name of the property
        /// </summary>
        /// <value>The type of the name.</value>
        public string PropertyName
        {
            get
            {
                return InternalPropertyName;
            }
        }

        /// <summary>
        /// Owner of this property
        /// </summary>
        /// <value>The property owner.</value>
        public object PropertyOwner
        {
            get
            {
                // A combined property has no single owner, so null is returned.
                return null;
            }
        }

        /// <summary>
        /// Type of this property
        /// </summary>
        /// <value>The type of the property.</value>
        public Type PropertyType
        {
            get
            {
                Type propertyType = null;

                for (int i = 0; i < PropertyContainers.Count && null == propertyType; i++)
                {
                    IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                    if (null != propertyAdapter)
                    {
                        propertyType = propertyAdapter.PropertyType;
                    }
                }
                return propertyType;

            }
        }
        /// <summary>
        /// Notification event that is raised when the property changes.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        private ICommandProcessor CommandProcessor
        {
            get
            {
                return m_CommandProcessor;
            }
        }
        #region IServiceProvider Members

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type <paramref name="serviceType"/>.
        /// -or-
        /// null if there is no service object of type <paramref name="serviceType"/>.
        /// </returns>
        public object GetService(Type serviceType)
        {
            return null;
        }

        #endregion

        private bool ExistPropertyAdapterInAllContainers()
        {
            // Returns at the first nested adapter, so containers after it are not checked for a
            // missing property.
            for (int i = 0; i < PropertyContainers.Count; ++i)
            {
                IPropertyAdapter propertyAdapter = PropertyContainers[i][InternalPropertyName];
                if (null == propertyAdapter)
                {
                    return false;
                }
                if (propertyAdapter is CommonPropertyAdapter)
                {
                    return (propertyAdapter as CommonPropertyAdapter).IsEqualForAllElements;
                }
            }
            return true;
        }
    }
}
