namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// Parameter object for "selecting" an existing object or creating a new one with the connection in PropertyBrowser.
    /// or for CopyHmiObject on HmiObjectFactory
    /// We assume here that we "link" an already existing object possibly initializing its properties.
    /// </summary>
    public class CopyHmiObjectParameterObject
    {
        /// <summary>
        /// Gets or sets the name of the object. If the object shall be newly created, the provided name is 
        /// checked for uniqueness. If a different name shall be generated (in this case the protected namespace)
        /// in this case the caller needs to specify the desired prefix in the name. It the name is already unique,
        /// the already unique object will be used (no difference to empty string). If an object already exists in 
        /// the desired namespace it is reused
        /// </summary>
        /// <value>The object name.</value>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Null until the first indexer write; only the constructors and the indexer setter assign
        /// it.
        /// </summary>
        protected internal IDictionary<string, object> InitData  
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to return HMI base object.
        /// </summary>
        /// <value><c>true</c> if to return HMI base object; otherwise, <c>false</c>.</value>
        public bool ReturnBase
        {
            get;
            set;
        }

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyHmiObjectParameterObject"/> class.
        /// </summary>
        public CopyHmiObjectParameterObject() : this((string)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyHmiObjectParameterObject"/> class.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        public CopyHmiObjectParameterObject(string name)
            : this(name, (IDictionary<string, object>)null)
        {
            // The chained constructor has already set Name; this repeats the same value.
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyHmiObjectParameterObject"/> class.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <param name="initData">If specified (not null) the property values in the dictionary will initialize the attribute data for 
        /// the object, but not the read-only attributes, like CreationTime.</param>
        public CopyHmiObjectParameterObject(string name, IDictionary<string, object> initData)
            : this(name, initData, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyHmiObjectParameterObject"/> class.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <param name="initData">If specified (not null) the property values in the dictionary will initialize the attribute data for 
        /// the object, but not the read-only attributes, like CreationTime.</param>
        /// <param name="returnBase">if set to <c>true</c> the base HmiObject without dynamic layer will be returned.</param>
        public CopyHmiObjectParameterObject(string name, IDictionary<string, object> initData, bool returnBase)
        {
            this.Name = name;
            this.InitData = initData;
            this.ReturnBase = returnBase;
        }
        #endregion

        /// <summary>
        /// Supports getting and setting values in the init data dictionary. If a IDictionary is not yet initialized (InitData=null)
        /// this method makes sure that a dictionary is created upon the first usage as setter. For getter this method returns
        /// the stored data, or null if data for the key was not set
        /// </summary>
        /// <param name="key">The key identifying the data</param>
        /// <returns>The only readable data</returns>
        public object this[string key]
        {
            get
            {
                // Reading a missing key, or reading when no dictionary exists, returns null; a key
                // stored with a null value reads the same.
                if (!Contains(key))
                {
                    return null;
                }
                else
                {
                    return InitData[key];
                }
            }
            set
            {
                // The dictionary is created lazily, so an object that only reads never allocates
                // one.
                if (this.InitData == null)
                {
                    this.InitData = new Dictionary<string, object>();
                }
                // Assigning a key that already exists overwrites its value and does not throw.
                InitData[key] = value;
            }
        }

        /// <summary>
        /// Indicates wether the key is present in the init data. If init data not yet created for this instance,
        /// this method do not create the dictionary
        /// </summary>
        /// <param name="key">The key to check</param>
        /// <returns>Returns <value>true</value> when the supplied key is contained on the dictionary, otherwise <value>false</value>.</returns>
        public bool Contains(string key)
        {
            // Contains never creates the dictionary, so reads keep InitData null.
            if (InitData == null)
            {
                return false;
            }
            else
            {
                return InitData.ContainsKey(key);
            }
        }
    }
}
