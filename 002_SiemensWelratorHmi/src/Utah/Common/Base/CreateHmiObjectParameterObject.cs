namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// Parameter object for CreateHmiObject request on the service provider
    /// </summary>
    public class CreateHmiObjectParameterObject : CopyHmiObjectParameterObject
    {
        /// <summary>
        /// Gets or sets the subtype the new object shall have. Subtypes are not used by the framework or by Core so the string could
        /// be empty or a constant string in whatever format the recipient handles the data.
        /// For regular HMI objects the name of the type is sufficient, but for parameter sets and sequence-forming objects a subtype
        /// could be specified for the HmiObjectFactory.CreateHmiObject to select the proper implementation of the HmiObject.
        /// If null or empty, the subtype will not be specified.
        /// Check from which HmiObjectFactory.CreateHmiObject this data is passed to determine wether there is special handling implemented.
        /// </summary>
        /// <value>The subtype identifier for CreateHmiObject.</value>
        public string SubType
        {
            // Null and empty mean the same thing: no subtype is passed on.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the make unique indicator. If an existing object name is reused the implementation in 
        /// HmiObjectFactoryObjectFrame.CreateHmiObjectImpl will increment the counter until it is unique
        /// </summary>
        public bool MakeUnique
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the is hmi constant indicator. If set to true the constant object will be created instead of a generic object.
        /// Only valid when used with HmiObjectSpecificObjectFactory.CreateHmiObject.
        /// </summary>
        
        public bool IsHmiConstant
        {
            get;
            set;
        }

        /// <summary>
        /// Optional comment text for the new object; the constructor leaves it null and CreateACopy
        /// does not copy it.
        /// </summary>
        public ICoreTextDataAccess Comment
        {
            get;
            set;
        }

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateHmiObjectParameterObject"/> class.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <param name="subType">The sub type of the object. This parameter is/may not be supported by all objects. Empty or Null are equivalent and don't
        /// override the default setting of an object.</param>
        /// <param name="initData">If specified (not null) the property values in the dictionary will override the attribute data within 
        /// the object, but not the read-only attributes, like CreationTime. Initializing data in the desired object creation is useful,
        /// when the object is used in the Property Browser. Having Dictionary like with this approach you can specify an arbitrary
        /// number of properties.</param>
        /// <param name="returnBase">if set to <c>true</c> the base HmiObject without dynamic layer will be returned.</param>
        public CreateHmiObjectParameterObject(string name = null, string subType = null, IDictionary<string, object> initData = null, bool returnBase = false)
            : base(name, initData, returnBase)
        {
            this.SubType = subType;
            // New objects get a unique name by default; callers must clear this on purpose to keep
            // a clashing name.
            this.MakeUnique = true;
        }
        #endregion

        
        /// <summary>
        /// Creates a copy with inclusion of the init data.
        /// IHmiObject implementations can safely use this method to create a copy leaving the original untouched.
        /// </summary>
        public CreateHmiObjectParameterObject CreateACopy()
        {
            // The copy gets its own InitData dictionary and keeps MakeUnique and IsHmiConstant;
            // Comment falls back to its default.
            var copy = new CreateHmiObjectParameterObject(Name, SubType, InitData == null ? null : new Dictionary<string, object>(InitData), ReturnBase);
            copy.MakeUnique = MakeUnique;
            copy.IsHmiConstant = IsHmiConstant;
            return copy;
        }
    
    }
}
