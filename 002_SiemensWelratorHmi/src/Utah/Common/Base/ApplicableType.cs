/*
 * Declares an attribute that can be placed several times on one property, each instance naming one
 * type for browsing together with settings for how it is browsed and edited: editor, converter,
 * ordering, scope, validation style and defaults. The type is kept only as a name string and
 * resolved through TypeResolver on each read of Type. Passing the DisabledType marker to the
 * constructor leaves the name null. That switches TypeName to the marker, Type to null and
 * EditorName to an empty string. The public string constants are ready-made names for the
 * constructor argument.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Attribute defining multiple ApplicableType for a special property
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class ApplicableType : Attribute
    {
        // members
        private string m_NameSorter;
        /// <summary>
        /// Backs the DefaultValueName property; there is no field with that property's own name.
        /// </summary>
        private string m_DeleteBindingName;
        /// <summary>
        /// Stays null when the constructor receives DisabledType, and every getter below treats
        /// null as the disabled state.
        /// </summary>
        private string m_ApplicableTypeName;
        /// <summary>
        /// Starts as DefaultEditorName, an assembly-qualified "type, assembly" string, so a picker
        /// editor is named unless a caller sets another.
        /// </summary>
        private string m_EditorName = DefaultEditorName;
        private ValidationStyle m_ValidationStyle;
        private ObjectPickerInfo m_ObjectPickerInfo;

        private string m_SpecialRepresentation;
        private string[] m_ScopeInfo;
        private string m_GenericBrowserId;
        private int m_OrderIndex = 0;
        private string m_TypeConverter = string.Empty;
        /// <summary>
        /// IsDefault and IsMultiType both start as true, so an attribute that does not set them
        /// counts as a default, multi type entry.
        /// </summary>
        private bool m_IsDefault = true;
        private bool m_IsMulti = true;
        private string m_Subtype = string.Empty;
        private string m_DefaultValue = string.Empty;

        // constants
        public const string DisabledType = "#DisabledSpecialApplicableType";
        public const string Constant = "ConstantRepresentation";
        public const string Boolean = "System.Boolean";
        public const string Byte = "System.SByte";
        public const string Color = "System.Drawing.Color";
        public const string DateTime = "System.DateTime";
        public const string Double = "System.Double";
        public const string Short = "System.Int16";
        public const string Int = "System.Int32";
        public const string Long = "System.Long"; // 64 Bit 
        public const string Float = "System.Single";
        public const string String = "System.String";
        public const string UByte = "System.Byte";
        public const string UShort = "System.UInt16";
        public const string UInt = "System.UInt32";
        public const string ULong = "System.ULong";  // 64 Bit

        /// <summary>
        /// These names begin with a dot, so they are not full type names on their own.
        /// </summary>
        public const string Tag = ".Tag.HmiTag";
        public const string Cycle = ".Cycles.HmiCycle";
        public const string Authorization = ".RTSecurity.HmiRTAuthorization";
        public const string Connection = ".Communication.HmiConnection";
        
        public const string Text = ".Globalization.HmiText";
        public const string StyleItem = ".Styles.HmiStyleItem";

        public const string Language = "System.Globalization.CultureInfo";

        private const string DefaultEditorName = "Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace.UIObjectPickerEditor, Siemens.Welrator.Hmi.Common.UI";

        
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="applicableTypeName">name of the browse type</param>
        public ApplicableType(string applicableTypeName)
        {
            // Null and empty are both rejected with ArgumentNullException, so an empty name cannot
            // be used to disable the entry.
            if (string.IsNullOrEmpty(applicableTypeName))
            {
                throw new ArgumentNullException("applicableTypeName");
            }
            else if (DisabledType != applicableTypeName)
            {
                // Reached only for a real name; for DisabledType the field keeps its null default.
                m_ApplicableTypeName = applicableTypeName;
            }
        }

        /// <summary>
        /// Property for disabled Types
        /// </summary>
        protected string ApplicableTypeName
        {
            get { return m_ApplicableTypeName; }
            // Lets a derived attribute change the name after construction without the
            // constructor's checks, so null (the disabled state) can be set here as well.
            set { m_ApplicableTypeName = value; }
        }

        /// <summary>
        /// Type-Property to set the Type for browsing (m_ApplicableTypeName)
        /// </summary>
        public virtual Type Type
        {
            get
            {
                // Resolved anew on every read rather than cached; a disabled entry gives null
                // without consulting TypeResolver.
                return m_ApplicableTypeName != null ? TypeResolver.Resolve(m_ApplicableTypeName) : null;
            }
        }

        /// <summary>
        /// Name of the used type (if the Type is disabled the name is returned)
        /// </summary>
        public string TypeName
        {
            get
            {
                // Never null: a disabled entry reports the DisabledType marker, so callers can
                // compare against that constant.
                return m_ApplicableTypeName != null ? m_ApplicableTypeName : DisabledType;
            }
        }
        
        /// <summary>
        /// Index of type in browser page (int)
        /// </summary>
        public int OrderIndex
        {
            get { return m_OrderIndex; }
            set { m_OrderIndex = value; }
        }

        public string[] ScopeInfos
        {
            get { return m_ScopeInfo; }
            set { m_ScopeInfo = value; }
        }
        public bool IsMultiType
        {
            get { return m_IsMulti; }
            set { m_IsMulti = value; }
        }
        public string GenericBrowserId
        {
            get { return m_GenericBrowserId; }
            set { m_GenericBrowserId = value; }
        }
        public string EditorName
        {
            // For a disabled entry an empty string is returned even if a name was set; the stored
            // value comes back if the type name is later set to a real name.
            get { return TypeName != DisabledType ? m_EditorName : string.Empty; }
            set { m_EditorName = value; }
        }
        public string TypeConverter
        {
            get { return m_TypeConverter; }
            set { m_TypeConverter = value; }
        }
        public bool IsDefault
        {
            get { return m_IsDefault; }
            set { m_IsDefault = value; }
        }
        public ValidationStyle ValidationStyle
        {
            get { return m_ValidationStyle; }
            set { m_ValidationStyle = value; }
        }
        public string Subtype
        {
            get { return m_Subtype; }
            set { m_Subtype = value; }
        }
        public string NameSorter
        {
            get { return m_NameSorter; }
            set { m_NameSorter = value; }
        }
        public string DefaultValueName
        {
            // Returns m_DeleteBindingName; DefaultValue below uses a separate field.
            get { return m_DeleteBindingName; }
            set { m_DeleteBindingName = value; }
        }
        public ObjectPickerInfo ObjectPickerInfo
        {
            get { return m_ObjectPickerInfo; }
            set { m_ObjectPickerInfo = value; }
        }
        public string DefaultValue
        {
            get { return m_DefaultValue; }
            set { m_DefaultValue = value; }
        }
        public string SpecialRepresentation
        {
            get { return m_SpecialRepresentation; }
            set { m_SpecialRepresentation = value; }
        }
    }
}
