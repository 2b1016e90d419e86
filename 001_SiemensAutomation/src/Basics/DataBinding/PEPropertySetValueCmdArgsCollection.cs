using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Arguments for the property set command.
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class PEPropertySetValueCmdArgsCollection : NameObjectCollection
    {
        /// <summary>
        /// Initializes a new instance of the PEPropertySetValueCmdArgsCollection.
        /// </summary>
        public PEPropertySetValueCmdArgsCollection()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PEPropertySetValueCmdArgsCollection.
        /// </summary>
        /// <param name="propertyAdapter">Adapter to the property which value has to be set.</param>
        /// <param name="value">Value which has to be set for the property.</param>
        public PEPropertySetValueCmdArgsCollection(IPropertyAdapter propertyAdapter, object value)
            : base()
        {
            this[s_PropertyAdapterKey] = propertyAdapter;
            this[s_ValueKey] = value;
        }

        /// <summary>
        /// Initializes a new instance of the PEPropertySetValueCmdArgsCollection.
        /// </summary>
        /// <param name="propertyAdapter">Adapter to the property which value has to be set.</param>
        /// <param name="value">Value which has to be set for the property.</param>
        /// <param name="arguments">NameObjectCollection with arguments for the command.</param>
        public PEPropertySetValueCmdArgsCollection(IPropertyAdapter propertyAdapter, object value, NameObjectCollection arguments)
            : base()
        {
            // Copied arguments come first, so the adapter and value set afterwards override
            // same-named keys.
            if (arguments != null)
            {
                foreach (string key in arguments)
                {
                    this[key] = arguments[key];
                }
            }
            this[s_PropertyAdapterKey] = propertyAdapter;
            this[s_ValueKey] = value;
        }

        /// <summary>
        /// Adapter to the property which value has to be set.
        /// </summary>
        public IPropertyAdapter PropertyAdapter
        {
            get
            {
                return this[s_PropertyAdapterKey] as IPropertyAdapter;
            }
            set
            {
                this[s_PropertyAdapterKey] = value;
            }
        }

        /// <summary>
        /// Value which has to be set for the property.
        /// </summary>
        public object Value
        {
            get
            {
                return this[s_ValueKey];
            }
            set
            {
                this[s_ValueKey] = value;
            }
        }

        /// <summary>
        /// Accessor for the key under which is the PropertyAdapter stored.
        /// </summary>
        public static string PropertyAdapterKey
        {
            get
            {
                return s_PropertyAdapterKey;
            }
        }
        /// <summary>
        /// These key names are read back by PEPropertySetValueCmdTarget, so changing them breaks
        /// lookup.
        /// </summary>
        private static string s_PropertyAdapterKey = "PropertyAdapter";


        /// <summary>
        /// Accessor for the key under which is the Value stored.
        /// </summary>
        public static string ValueKey
        {
            get
            {
                return s_ValueKey;
            }
        }
        private static string s_ValueKey = "Value";
    }
}
