using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Attribute indicating that the Backup/Restore should loop over an Onject or List.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Event)]
	public class UtahIgnoreAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute indicating that the Backup/Restore should loop over an Onject or List.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IgnoreReferenceAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute to indicate that instances of this specified type 
	/// should not be cloned into a copy.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
	public class NotClonedAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute to indicate that the class specified 
	/// has a reference copy semantics.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class OpenReferenceCopyAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute to indicate that the class specified should be copied 1:1.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class FlatCopyAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute to indicate that the decorated property of class should be deep or not flat copied.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class DeepCopyAttribute : Attribute
	{
	}

    /// <summary>
    /// Attribute to indicate that the instance of specified type must be cloned for a copy.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForceCopyAttribute : Attribute
    {
    }	

	/// <summary>
	/// Attribute to indicate that in a copy session the 
	/// copy of the instances of specified type should not get
	/// replaced by a uniqueness lookup.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class NoReplaceAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute to indicate that in a copy level check it is not allowed
	/// to drag in the type specified which means that objects of this
	/// type are in the copy level non reusable.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class NonReusableAttribute : Attribute
	{
	}

	/// <summary>
	/// Attribute indicating that the referenced object property is marked as being reusable.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
    public class ReusableAttribute : Attribute
    {
    }

	/// <summary>
	/// Attribute to indicate that in a project-level audit trail these objects are
	/// excluded
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ExcludeFromAuditAttribute : Attribute
	{		
	}
	
	/// <summary>
	/// Attribute that can be applied to a property or field to exclude it
	/// from a compare operation. A compare operation is performed to
	/// check if the target destination already has an element with an equal key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NoCompareAttribute : Attribute
	{
	}
	
	/// <summary>
	/// (Class level) Specify the default comparison algorithm to use when comparing members of a class.
	/// You can override the default comparison by marking members of a class with the NoCompareAttribute or ComparisonStyleAttribute.	
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ComparisonStyleAttribute : Attribute
	{		
		/// <summary>
		/// Kept in ordinal order by the constructor so that Contains can use a binary search. Null
		/// when no member names were passed, and an empty list when only separators or blanks were
		/// passed.
		/// </summary>
		private readonly System.Collections.Generic.List<string> s_MemberNames;		
		private ComparisonStyles style;
		
		/// <summary>
		///    Constructor for the <see cref="ComparisonStyleAttribute" />
		///    attribute that excludes from comparison all members of the class (except for the one's the
		///    comparisonStyle parameter states or ones mentioned in the memberNames parameter)
		///    .
		/// </summary>
		/// <param name="style">
		///    State whether memberNames is an exclude or include list
		///    This paramter is necessary to differentiate between   
		///      [ComparisonStyleAttribute(ComparisonStyles.ExcludeMembers)] and
		///      [ComparisonStyleAttribute(ComparisonStyles.ExcludeMembers,"")]
		///  </param>
		/// <param name="memberNames">
		///    Semi-colon (;) separated list of member names to be included into comparison 
		///    (cannot be null or emtpty string when comparisonStyle =  
        ///    <see cref="IncludeMembers"/>)
		/// </param>
		public ComparisonStyleAttribute(ComparisonStyles style, string memberNames)
		{
			// The style is stored whatever memberNames holds. A null list and an empty list then
			// stay two distinct states under the same style.
			this.style = style;
			
			// An empty string still gets a list, which is empty. Only null leaves the list unset,
			// which is how the attribute tells "ExcludeMembers" apart from "ExcludeMembers" with
			// "".
			if(memberNames != null)
			{
				//handle semicolon(s)!
				string[] tmpNames = memberNames.Split(';');
				// Entries are trimmed and empty pieces are dropped. For example, " A; ;B;" gives
				// the list [A, B].
				s_MemberNames = new System.Collections.Generic.List<string>();
				// Duplicate names are kept. The binary search only needs to find one of them, so
				// they do no harm.
				for(int i=0; i<tmpNames.Length; i++)
				{
					string name = tmpNames[i].Trim();
					if(name.Length > 0)
					{
						s_MemberNames.Add(name);						
					}
				}
				
				// we read out the List in a string fashion .. 
				// therefore we need to sort accordingly
				s_MemberNames.Sort(MyOrdinalComparer);
			}
			else
			{
				s_MemberNames = null;
			}
		}

		/// <summary>
		/// Check if the  current instance of a <see cref="ComparisonStyleAttribute" /> includes 
		/// the member name specified.
		/// </summary>
		/// <param name="memberName">the name to be checkt whether it is part of the set</param>
		/// <returns>
		/// true if the member is included in the  current instance  - 
		/// of a <see cref="ComparisonStyleAttribute" />, false otherwise
		/// </returns>
		public bool Contains(string memberName)
		{
			// Stays false for a null name or an unset list. An attribute built with null
			// memberNames therefore never contains any member.
			bool result = false;
			
			// for Contains to work the list has to be sorted!!
			if(memberName != null && s_MemberNames != null)
			{
				// A non-negative index means the name was found. The match is exact and
				// case-sensitive, because the comparison is ordinal.
				result = s_MemberNames.BinarySearch(memberName, MyOrdinalComparer) >= 0;
			}
			
			return result;
		}

		/// <summary>
		/// Get the comparison style associated with the <see cref="ComparisonStyleAttribute" />instance.
		/// </summary>
		public ComparisonStyles Style
		{
			get
			{
				return style;
			}
		}
		
		/// <summary>
		/// Created on first use and then reused, so the constructor and Contains share one comparer
		/// with the same ordering.
		/// </summary>
		private System.Collections.Generic.IComparer<object> MyOrdinalComparer
		{
			get
			{
				if (myOrdinalComparer == null)
					myOrdinalComparer = new OrdinalComparer();

				return myOrdinalComparer;
			}
		}

		private System.Collections.Generic.IComparer<object> myOrdinalComparer;

		/// <summary>
		/// Orders strings by their ordinal character values. Any non-string object counts as null,
		/// and null sorts before every string.
		/// </summary>
		class OrdinalComparer : System.Collections.Generic.IComparer<object>
		{
			#region IComparer<object> Members

			int System.Collections.Generic.IComparer<object>.Compare(object x,
			                                                          object y)
			{
			    string stringToCompare1 = x as string;
			    string stringToCompare2 = y as string;

				// Only one side is null here. The null side sorts first.
				if (stringToCompare1 == null ^ stringToCompare2 == null)
					if (stringToCompare1 == null)
						return -1;
					else
						return 1;

				// Both sides are non-null strings here, because the exclusive-or above already
				// returned.
				if (stringToCompare1 != null)
				{
					return string.CompareOrdinal(stringToCompare1, stringToCompare2);
				}
				// Both sides are null, or neither is a string, so they count as equal.
				return 0;
			}

			#endregion
		}
	}
	
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
	public class NotScanAttribute : Attribute
	{	
	}
    
    /// <summary>
    /// Marks an event as script event.
    /// <remarks> Do not exchange the order of the attributes to allow interchange of paths synchronously please.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Event)]
    public class ScriptEventAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.ScriptEventAttribute"/> class.
        /// </summary>
        public ScriptEventAttribute() : base() { }
        /// <summary>
        /// -1 is the default, kept when the parameterless constructor is used or when a negative
        /// order number is passed.
        /// </summary>
        private int m_orderNumber = -1;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.ScriptEventAttribute"/> class.
        /// </summary>
        /// <param name="orderNumber">The order number.</param>
        public ScriptEventAttribute(int orderNumber) : base()
        {
            // Only zero and positive numbers are taken. For example, ScriptEventAttribute(-5)
            // leaves OrderNumber at -1.
            if (-1 < orderNumber)
            {  
                m_orderNumber = orderNumber;
            }

        }

        /// <summary>
        /// Gets the order number.
        /// </summary>
        /// <value>The order number.</value>
        public int OrderNumber
        {
            get
            {
                return m_orderNumber;
            }
        }
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any ScriptEventAttribute counts as equal, whatever its order number.
            if (obj is ScriptEventAttribute)
            {

                return true;
            }
            return false;
        }
        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is the order number. It is -1 for attributes without a valid order.
            return m_orderNumber;
            
        }
        public static bool operator != (ScriptEventAttribute x, ScriptEventAttribute y)
        {
            // Casting to object makes the null checks use reference comparison instead of calling
            // this operator again.
            object auxx = x;
            object auxy = y;
            if ((auxx == null && auxy != null) || (auxx != null && auxy == null))
            {
                //one is null, the other isn't		                
                return true;
                
            }

            return false;
        }
        public static bool operator == (ScriptEventAttribute x, ScriptEventAttribute y)
        {
            // Casting to object makes the null checks use reference comparison instead of calling
            // this operator again.
            object auxx = x;
            object auxy = y;
            if ((auxx == null && auxy != null) || (auxx != null && auxy == null))
            {
                //one is null, the other isn't		                
                return false;
                
            }

            return true;
        }
    }
    /// <summary>
    /// Marks an class as script event group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ScriptEventGroupAttribute : Attribute
    {
        private string m_eventgroup;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.ScriptEventGroupAttribute"/> class.
        /// </summary>
        /// <param name="eventgr">The event group.</param>
        public ScriptEventGroupAttribute(string eventgr)
            : base()
        {
            m_eventgroup = eventgr;
        }
        /// <summary>
        /// Gets or sets the eventgroup.
        /// </summary>
        /// <value>The eventgroup.</value>
        public string Eventgroup
	        {
            get {
                return m_eventgroup;
            }
            set {
                m_eventgroup = value;
            }
        }


    }

    /// <summary>
    /// This attribute is used to generate an attribute which contains the information of
    /// the measuring unit of the properties value and additional its scaling factor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MeasuringUnitAttribute : Attribute
    {

        #region internal private enums
        /// <summary>
        /// The member order must match the index order of scaleFactorToMm and scaleFactorFromMm,
        /// because both arrays are indexed by the enum value. Reordering or inserting a member
        /// breaks every conversion.
        /// </summary>
        private enum MeasuringUnitType
        {
            MM,
            CM,
            M,
            INCH,
            PICA,
            PT,
            TWIP
        };
        #endregion


        #region internal private data

        /// <summary>
        /// Millimetres per one unit, in enum order. For example, INCH gives 25.4, so 2 inch is 50.8
        /// mm.
        /// </summary>
        static private float[] scaleFactorToMm = new float[] { 
			1.0F,
			10.0F,
			1000.0F, 
			25.4F, 
			4.23333333F, 
			352.777778E-3F,
			17.63888E-3F};

        // scale factors
        // dest_Measuring = ScaledValue * scaleFactor * scaleFactorFromMm[Measuringunit]

        static private float[] scaleFactorFromMm = new float[] {
                                                                   1.0F,
			                                                       0.1F,
			                                                       0.001F,
			                                                       0.03937008F,
			                                                       0.23622046F,
			                                                       2.8346457F,
			                                                       56.692913F };

        #endregion

        #region public properties

        private MeasuringUnitType measuringUnit;

        /// <summary>
        /// Sets and gets the measuringUnit
        /// allowed strings: 'm','cm','mm','inch','pica','twip','pt'
        /// </summary>
        public string MeasuringUnit
        {
            get
            {
                // Returns the upper-case enum name, such as "INCH", not the spelling that was
                // assigned.
                return measuringUnit.ToString();
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // The upper-casing uses the invariant culture, so "inch", "Inch" and "INCH" all
                // match the same member, whatever the current culture. Unknown names throw
                // ArgumentException from StringToEnum.
                measuringUnit = (MeasuringUnitType)MeasuringUnitAttribute.StringToEnum(typeof(MeasuringUnitType), value.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
            }
        }


        private string formatString = String.Empty;
        /// <summary>
        /// Sets and gets the formatString
        /// </summary>
        public string FormatString
        {
            get
            {
                return formatString;
            }
            set
            {
                formatString = value;
            }
        }

        /// <summary>
        /// Held in millimetres per stored unit. Constructors and SetScaleFactor fold in the
        /// declared unit.
        /// </summary>
        private float scaleFactor = 1.0F;
        #endregion

        #region constructors
        /// <summary>
        /// This constuctor can be used if only the measuringunit and scaleFactor should be set.
        /// </summary>
        /// <param name="mUnit">The measuring unit ('m','cm','mm','inch','pica','twip','pt')</param>
        /// <param name="sFactor">The scale factor.</param>
        public MeasuringUnitAttribute(string mUnit, float sFactor)
        {
            if (mUnit == null)
                throw new ArgumentNullException("mUnit");

            // The unit name is matched case-insensitively through invariant upper-casing. An
            // unknown name throws ArgumentException.
            this.measuringUnit = (MeasuringUnitType)StringToEnum(typeof(MeasuringUnitType), mUnit.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
            // Converts the factor to millimetres. For example, ("cm", 2) gives 2 * 10 = 20 mm per
            // stored unit.
            scaleFactor = sFactor * scaleFactorToMm[(int)this.measuringUnit];
        }

        /// <summary>
        /// This constuctor can be used if only the measuringunit and scaleFactor should 
        /// be the value and the format string should be set.
        /// </summary>
        /// <param name="mUnit">The measuring unit ('m','cm','mm','inch','pica','twip','pt')</param>
        /// <param name="sFactor">The scale factor.</param>
        /// <param name="format">The format string.</param>
        public MeasuringUnitAttribute(string mUnit, float sFactor, string format) :
            this(mUnit, sFactor)
        {
            // Runs after the chained constructor, so the unit and factor are already set when the
            // format is stored.
            this.formatString = format;
        }

        #endregion
        /// <summary>
        /// Method to set the scalefactor
        /// </summary>
        /// <param name="mUnit">The measuring unit ('m','cm','mm','inch','pica','twip','pt')</param>
        /// <param name="sFactor">The new scale factor.</param>
        public void SetScaleFactor(string mUnit, float sFactor)
        {
            if (mUnit == null)
                throw new ArgumentNullException("mUnit");

            // The unit is only used to convert the factor. The attribute's own measuringUnit is
            // left unchanged.
            MeasuringUnitType mu = (MeasuringUnitType)StringToEnum(typeof(MeasuringUnitType), mUnit.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
            // The new factor replaces the old one and is not combined with it. For example,
            // ("inch", 0.5) gives 12.7 mm.
            scaleFactor = sFactor * scaleFactorToMm[(int)mu];

        }

        /// <summary>
        /// Get a scaled value. 
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Returns the scaled value.</returns>
        public float GetScaledValue(float value)
        {
            // Converts stored to millimetres, then millimetres to the current unit. For example,
            // with ("cm", 1) and the unit still cm, 5 gives 5 * 10 * 0.1 = 5. If the unit is then
            // set to "mm", 5 gives 50.
            return (value * scaleFactor * scaleFactorFromMm[(int)measuringUnit]);
        }

        /// <summary>
        /// Get a unscaled value
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Returns the unscaled value.</returns>
        public float GetUnscaledValue(float value)
        {
            // The inverse of GetScaledValue. For example, with ("cm", 1), 5 gives 5 * 10 / 10 = 5.
            // A scale factor of zero gives infinity or NaN, not an exception.
            return (value * scaleFactorToMm[(int)measuringUnit] / scaleFactor);
        }

        /// <summary>
        /// Compares the upper-cased input with the public field names of the type. The comparison
        /// is exact and ordinal.
        /// </summary>
        private static object StringToEnum(Type t, string value)
        {
            foreach (System.Reflection.FieldInfo fi in t.GetFields())
            {
                if (fi.Name == value)
                {
                    // The static enum fields are read with a null instance.
                    return fi.GetValue(null);
                }
            }
            // Thrown for any name that is not an enum member, including an empty string.
            throw new ArgumentException(String.Format("Can't convert {0} to {1}", value, t.ToString()), "value");
        }
    }

    /// <summary>
    /// Base class for the Animation Attributes that specifies which properties
    /// are of particular importance for a certain appearance property.
    /// </summary>
    public abstract class AnimationAppearanceAttribute : Attribute
    {
        /// <summary>
        /// The caller's array is stored as is and not copied, so later changes to that array show
        /// through GetInvolvedProperties. Null until set.
        /// </summary>
        private string[] m_involvedProperties;

        /// <summary>
        /// Return the array of involved properties
        /// </summary>
        /// <returns>An array of involved properties</returns>
        public string[] GetInvolvedProperties()
        {
            // The internal array is returned, not a copy. Null if never set.
            return m_involvedProperties;
        }

        /// <summary>
        /// Set the array of involved properties
        /// </summary>
        /// <param name="value">An array of involved properties</param>
        public void SetInvolvedProperties(string[] value)
        {
            this.m_involvedProperties = value;
        }
    }

    /// <summary>
    /// This attributes specifies which properties are involved in the foreground
    /// animation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AnimationAppearanceForeColorAttribute : AnimationAppearanceAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="involvedProperies"> The parameter involvedProperies specifies which properties of the
        /// class on which the attribute is declared are involved in the foreground
        /// color animation.
        /// The following values are possible:
        /// -&gt; ANIMATION_MODE("*")
        /// -&gt; CHANGE_MODE("*") 
        /// -&gt; COLOR_SET( "*")
        /// -&gt; PROPERTIES(list of all properties)</param>
        public AnimationAppearanceForeColorAttribute(string[] involvedProperies)
        {
            // The values listed in the doc comment are only described there. Nothing here checks
            // them.
            SetInvolvedProperties(involvedProperies);
        }

    }

    /// <summary>
    /// This attributes specifies which properties are involved in the background
    /// animation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AnimationAppearanceBackColorAttribute : AnimationAppearanceAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="involvedProperies">The parameter involvedProperies specifies which properties of the
        /// class on which the attribute is declared are involved in the background
        /// color animation.
        /// The following values are possible:
        /// -&gt; ANIMATION_MODE("*")
        /// -&gt; CHANGE_MODE("*") 
        /// -&gt; COLOR_SET( "*")
        /// -&gt; PROPERTIES(list of all properties)</param>
        public AnimationAppearanceBackColorAttribute(string[] involvedProperies)
        {
            // The values listed in the doc comment are only described there. Nothing here checks
            // them.
            SetInvolvedProperties(involvedProperies);
        }
    }

    /// <summary>
    /// This attributes specifies which properties are involved in the flashing 
    /// animation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AnimationAppearanceFlashingAttribute : AnimationAppearanceAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="involvedProperies">The parameter involvedProperies specifies which properties of the
        /// class on which the attribute is declared are involved in the flashing
        /// animation.
        /// The following values are possible:
        /// -&gt; ANIMATION_MODE("*")
        /// -&gt; CHANGE_MODE("*") 
        /// -&gt; FLASHING_RATE("*")</param>
        public AnimationAppearanceFlashingAttribute(string[] involvedProperies)
        {
            // The values listed in the doc comment are only described there. Nothing here checks
            // them.
            SetInvolvedProperties(involvedProperies);
        }
    }

    /// <summary>
    /// This attributes specifies which properties are involved in the flashing rate 
    /// animation.
    /// The specified properties do not include the flashing property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AnimationAppearanceFlashingRateAttribute : AnimationAppearanceAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="involvedProperies">The parameter involvedProperies specifies which properties of the
        /// class on which the attribute is declared are involved in the flashing rate
        /// animation.
        /// The following values are possible:
        /// -&gt; ANIMATION_MODE("*")</param>
        public AnimationAppearanceFlashingRateAttribute(string[] involvedProperies)
        {
            // The values listed in the doc comment are only described there. Nothing here checks
            // them.
            SetInvolvedProperties(involvedProperies);
        }
    }

    /// <summary>
    /// This attribute is used for classes that have multilingual properties.
    /// It is used for all those properties that the languages are not relevant.   
    /// for processing on the screen. An example for such a property is bitmap in the picture item.     
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoLanguagePropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// Attribute used for property adapters to further distinguish which type a property of object type must be handled as.<br />
    /// Normally a property adapter handles objects by looking for attributes of the classes for which an adapter was defined. <br />
    /// Sometimes it is necessary to determine the type of properties of object type at runtime to be able to handle 
    /// the property with the behaviour for the corresponding type.<br />
    /// Usually it is detected by name conventions which makes the detection fail partially.<br />
    /// This attribute solves this problem by specifying explicitly which type the associated property must be handled with.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property)]
    public class HandleAsAttribute : Attribute
    {
        /// <summary>
        /// Resolved to a Type only when Type is read, not at construction.
        /// </summary>
        private string typeName;

        /// <summary>
        /// Comma-separated list. Null when the one-argument constructor is used.
        /// </summary>
        private string hmiObjectTypeNames;

        /// <summary>
		/// Attribute defining the type of an object-valued property 
		/// at runtime, which is not apparent from the declared field's type
		/// </summary>
		/// <param name="typeName">Full name and AssemblyVersion of the Type</param>
        public HandleAsAttribute(string typeName)
        {
            // hmiObjectTypeNames stays null, so GetHmiObjectTypeNames returns null.
            this.typeName = typeName;
        }

		public HandleAsAttribute(string typeName, string hmiObjectTypeNames)
		{
			this.typeName = typeName;
			this.hmiObjectTypeNames = hmiObjectTypeNames;
		}

		/// <summary>
		/// Resolves through TypeResolver on every read. The result is not cached.
		/// </summary>
		public Type Type
		{
			get { return TypeResolver.Resolve(this.typeName); }
		}

		/// <summary>
		/// Null, not an empty array, when no names were given or the string is empty.
		/// </summary>
		public string[] GetHmiObjectTypeNames()
		{
			if (!string.IsNullOrEmpty(this.hmiObjectTypeNames))
			{
				// Pieces are not trimmed and empty pieces are kept. For example, "A, B,," gives
				// ["A", " B", "", ""].
				return this.hmiObjectTypeNames.Split(new char[] { ',' });
			}
			return null;
		}
    }
    
    /// <summary>
    /// Default event list. The attribut contain the list of evazufe what appear in a new rule. The list can be overwritten in the view properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultEventListAttribute : Attribute
    {
        /// <summary>
        /// Every constructor replaces this with a new list, so DefaultEventList is never null after
        /// construction.
        /// </summary>
        private System.Collections.Generic.List<string> m_defaultEventList = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.DefaultEventListAttribute"/> class without a events.
        /// </summary>
        public DefaultEventListAttribute()
            : base()
        {
            m_defaultEventList = new System.Collections.Generic.List<string>();

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.DefaultEventListAttribute"/> class with the a singel event.
        /// </summary>
        /// <param name="e0">The event 0.</param>
        public DefaultEventListAttribute(string e0)
            : base()
        {
            // The values are stored as passed. Null or duplicate event names are not filtered out.
            m_defaultEventList = new System.Collections.Generic.List<string>();
            m_defaultEventList.Add(e0);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.DefaultEventListAttribute"/> class with the two events.
        /// </summary>
        /// <param name="e0">The event from index 0.</param>
        /// <param name="e1">The event from index 1.</param>
        public DefaultEventListAttribute(string e0, string e1)
            : base()
        {
            m_defaultEventList = new System.Collections.Generic.List<string>();
            m_defaultEventList.Add(e0);
            m_defaultEventList.Add(e1);

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.DefaultEventListAttribute"/> class with thre events.
        /// </summary>
        /// <param name="e0">The event from index 0.</param>
        /// <param name="e1">The event from index 1.</param>
        /// <param name="e2">The event from index 2.</param>
        public DefaultEventListAttribute(string e0, string e1, string e2)
            : base()
        {
            m_defaultEventList = new System.Collections.Generic.List<string>();
            m_defaultEventList.Add(e0);
            m_defaultEventList.Add(e1);
            m_defaultEventList.Add(e2);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Siemens.Simatic.Hmi.Utah.Common.Base.DefaultEventListAttribute"/> class with four events.
        /// </summary>
        /// <param name="e0">The event from index 0.</param>
        /// <param name="e1">The event from index 1.</param>
        /// <param name="e2">The event from index 2.</param>
        /// <param name="e3">The event from index 3.</param>
        public DefaultEventListAttribute(string e0, string e1, string e2, string e3)
            : base()
        {
            m_defaultEventList = new System.Collections.Generic.List<string>();
            m_defaultEventList.Add(e0);
            m_defaultEventList.Add(e1);
            m_defaultEventList.Add(e2);
            m_defaultEventList.Add(e3);
        }
        /// <summary>
        /// Clear all default events.
        /// </summary>
        public void Dispose()
        {
            // Only empties the list. The list instance stays, so DefaultEventList keeps returning
            // the same, now empty, object.
            m_defaultEventList.Clear();
        }
        /// <summary>
        /// Gets or sets the default event list.
        /// </summary>
        /// <value>The default event list.</value>
        public virtual System.Collections.Generic.List<string> DefaultEventList
        {
            get
            {
                // The live list is returned, so callers can change the defaults of this attribute
                // instance.
                return m_defaultEventList;
            }
            private set
            {
                m_defaultEventList = value;
            }
        }
    }

    /// <summary>
    /// Colors the pipette names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ColorPropertyNamesAttribute : Attribute
    {
        /// <summary>
        /// All seven names start as empty strings, not null. Empty means no property name was set
        /// for that colour role.
        /// </summary>
        private string m_BackColor;

        private string m_ForeColor;

        private string m_TextColor;

		private string m_BorderColor;

		private string m_BorderBackColor;

		private string m_BorderStyle;

		private string m_BorderWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPropertyNamesAttribute" /> class.
        /// </summary>
        public ColorPropertyNamesAttribute()
        {
            // Empty strings, so a reader can check Length without a null check unless a setter
            // later assigns null.
            m_BackColor = string.Empty;
            m_ForeColor = string.Empty;
            m_TextColor = string.Empty;
			m_BorderColor = string.Empty;
			m_BorderBackColor = string.Empty;
			m_BorderStyle = string.Empty;
			m_BorderWidth = string.Empty;
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        public virtual string Pipette_BackColor
        {
            get
            {
                return m_BackColor;
            }
            set
            {
                m_BackColor = value;
            }
        }


        /// <summary>
        /// Gets or sets the fore color.
        /// </summary>
        /// <value>
        /// The fore color.
        /// </value>
        public virtual string Pipette_ForeColor
        {
            get
            {
                return m_ForeColor;
            }
            set
            {
                m_ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        /// <value>
        /// The text color.
        /// </value>
        public virtual string Pipette_TextColor
        {
            get
            {
                return m_TextColor;
            }
            set
            {
                m_TextColor = value;
            }
        }

		/// <summary> 
		/// Gets or sets the PipetteNameOfBorderColor 
		/// </summary>
		public virtual string Pipette_BorderColor
		{
			get
			{
				return m_BorderColor;
			}
			set
			{
				m_BorderColor = value;
			}
		}

		/// <summary> 
		/// Gets or sets the PipetteNameOfBorderBackColor 
		/// </summary>
		public virtual string Pipette_BorderBackColor
		{
			get
			{
				return m_BorderBackColor;
			}
			set
			{
				m_BorderBackColor = value;
			}
		}
		
		/// <summary> 
		/// Gets or sets the PipetteNameOfBorderStyle 
		/// </summary>
		public virtual string Pipette_BorderStyle
		{
			get
			{
				return m_BorderStyle;
			}
			set
			{
				m_BorderStyle = value;
			}
		}

		/// <summary> 
		/// Gets or sets the PipetteNameOfBorderWidth 
		/// </summary>
		public virtual string Pipette_BorderWidth
		{
			get
			{
				return m_BorderWidth;
			}
			set
			{
				m_BorderWidth = value;
			}
		}

    }

    /// <summary>
    /// Attribute FontPropertyNameAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FontPropertyNameAttribute : Attribute
    {
        private string fontpropertyname;

        /// <summary>
        /// Initializes a new instance of the <see cref="FontPropertyNameAttribute" /> class.
        /// </summary>
        public FontPropertyNameAttribute()
        {
            // Empty string until set. A setter can still assign null.
            fontpropertyname = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the font property.
        /// </summary>
        /// <value>
        /// The name of the font property.
        /// </value>
        public virtual string FontPropertyName
        {
            get
            {
                return fontpropertyname;
            }
            set
            {
                fontpropertyname = value;
            }
        }
    }

    /// <summary>
    /// Warning: This attribute is undocumented and will be obsoleted as soon as possible.
    /// Then, all enum properties will be sorted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UnsortedEnumDisplay : Attribute
    {
    }

    /// <summary>
    /// Warning: This attribute is undocumented and will be obsoleted as soon as possible.
    /// Then, intellisense will be allowed for all enum properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IntellisenseEnumDisplay : Attribute
    {
    }

    /// <summary>
    /// This attribute defines a restriction to a text property. 
    /// This Text property only supports the defined Keyboard Layout.
    /// The checkt takes place in the BL.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredKeyboardAndImeModeAttribute : Attribute
    {
        /// <summary>
        /// Defaults to the zero value of ImeMode when only the layout name is given.
        /// </summary>
        private System.Windows.Forms.ImeMode imeMode;
        /// <summary>
        /// The one- and two-argument constructors assign this field even when the argument is null,
        /// so the empty-string default only holds if no constructor is called with null.
        /// </summary>
        private string keyboardLayoutName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredKeyboardAndImeModeAttribute"/> class.
        /// </summary>
        /// <param name="requiredKeyboardLayoutName">Name of the required keyboard layout.</param>
        public RequiredKeyboardAndImeModeAttribute(string requiredKeyboardLayoutName)
            : base()
        {
            keyboardLayoutName = requiredKeyboardLayoutName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredKeyboardAndImeModeAttribute"/> class.
        /// </summary>
        /// <param name="requiredKeyboardLayoutName">Name of the required keyboard layout.</param>
        /// <param name="imeMode">The ime mode.</param>
        public RequiredKeyboardAndImeModeAttribute(string requiredKeyboardLayoutName, System.Windows.Forms.ImeMode imeMode)
            : base()
        {
            this.keyboardLayoutName = requiredKeyboardLayoutName;
            this.imeMode = imeMode;
        }

        /// <summary>
        /// Gets or sets the required ime mode.
        /// </summary>
        /// <value>The required ime mode.</value>
        public System.Windows.Forms.ImeMode RequiredImeMode
        {
            get
            {
                return imeMode;
            }
            set
            {
                imeMode = value;
            }
        }

        /// <summary>
        /// Gets the required keyboard layout name.
        /// </summary>
        /// <value>The name of the required keyboard layout.</value>
        public string RequiredKeyboardLayoutName
        {
            get
            {
                return keyboardLayoutName;
            }
        }
    }

    /// <summary>
    /// This attribute defines a text property for dynamic.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TextCategoryAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the category. "HMIRuntimeTC" is default value.
        /// </summary>
        /// <value>The name of the category.</value>
        public string CategoryName
        {
            get
            {
                return m_CategoryName;
            }
            set
            {
                m_CategoryName = value;
            }
        }
        /// <summary>
        /// Used when no CategoryName is set on the attribute.
        /// </summary>
        private string m_CategoryName = "HMIRuntimeTC";

    }
    /// <summary>
    /// A attribut that marks a command-property which is text property in a dynamic context.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Convert2TextCategoryAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the category. If the category name is empty. the property is not to marke commoand-property.
        /// </summary>
        /// <value>The name of the category.</value>
        public string CategoryName
        {
            get
            {
                return m_CategoryName;
            }
            set
            {
                m_CategoryName = value;
            }
        }
        /// <summary>
        /// An empty category is the default. Per the doc comment, it means the property is not
        /// marked as a command property.
        /// </summary>
        private string m_CategoryName = string.Empty;
    }

    /// <summary>
    /// This attribute is used for HMIIO_STRING   
    /// under color.ini [WordWrap]=1 means term !
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TextObjectPropertiesAttribute : Attribute
    {
        private bool wordWrap;
        private string fontPropertyName;
        private bool useTab;

        /// <summary>
        /// Gets or sets a value indicating whether [word wrap].
        /// </summary>
        /// <value><c>true</c> if [word wrap]; otherwise, <c>false</c>.</value>
        public bool WordWrap
        {
            get
            {
                return wordWrap;
            }
            set
            {
                wordWrap = value;
            }
        }


        /// <summary>
        /// Gets or sets the name of the font property.
        /// </summary>
        /// <value>The name of the font property.</value>
        public string FontPropertyName
        {
            get
            {
                return fontPropertyName;
            }
            set
            {
                fontPropertyName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use tab].
        /// </summary>
        /// <value><c>true</c> if [use tab]; otherwise, <c>false</c>.</value>
        public bool UseTab
        {
            get
            {
                return useTab;
            }
            set
            {
                useTab = value;
            }
        }
    }

    /// <summary>
    /// This attribute is used to hold the direction of objects properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DirectionAttribute : Attribute
    {
        
        /// <summary>
        /// InOutput is only the initializer. Both constructors overwrite it with the passed
        /// direction.
        /// </summary>
        private PropertyDirections directionOfProperty = PropertyDirections.InOutput;
        /// <summary>
        /// Empty unless the two-argument constructor or the setter supplies a name.
        /// </summary>
        private string dependsOnProperty = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionAttribute"/> class.
        /// </summary>
        /// <param name="direction">The direction of the property.</param>
        public DirectionAttribute(PropertyDirections direction)
        {
            this.directionOfProperty = direction;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionAttribute"/> class.
        /// </summary>
        /// <param name="direction">The direction of the property.</param>
        /// <param name="propertyname">Specifies the name of the property on which the property is dependened on in respect to direction.</param>
        public DirectionAttribute(PropertyDirections direction, string propertyname)
        {
            this.directionOfProperty = direction;
            this.dependsOnProperty = propertyname;
        }

        /// <summary>
        /// Gets or sets the direction of the property. InOutput is the default value.
        /// </summary>
        /// <value>The direction of the property.</value>
        public PropertyDirections DirectionOfProperty
        {
            get
            {
                return directionOfProperty;
            }
            set
            {
                directionOfProperty = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the property on which the property depends on in respect to the direction.
        /// </summary>
        /// <value>The name of the property on which the property is dependend.</value>
        public string DependsOnProperty
        {
            get
            {
                return dependsOnProperty;
            }
            set
            {
                dependsOnProperty = value;
            }
        }


    }

    /// <summary>
    /// This attribute is used for Strings only.   
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MaxTextLengthAttribute : Attribute
    {
        /// <summary>
        /// 500 applies only when the parameterless constructor is used. No range check is made, so
        /// zero or negative values are stored as given.
        /// </summary>
        int maxTextLength = 500;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxTextLengthAttribute"/> class.
        /// </summary>
        public MaxTextLengthAttribute()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxTextLengthAttribute"/> class.
        /// </summary>
        /// <param name="maxLength">Max length of the text.</param>
        public MaxTextLengthAttribute(int maxLength)
            : base()
        {
            maxTextLength = maxLength;
        }

        /// <summary>
        /// Gets or sets the max length of the text. If the text need more space as defined by this parameter, the scan syntax should return a CanNotCompile error code and the error is useppear in the Context Menu for device configuration.
        /// </summary>
        /// <value>The length of the max text.</value>
        public int MaxTextLength
        {
            get
            {
                return this.maxTextLength;
            }
            set
            {
                maxTextLength = value;
            }
        }

    }

    /// <summary>
    /// This attribut is for XML properties, which will be never saved in a datablob. 
    /// Internal values are not save in a databob.
    /// XmlProperties could be saved in a datablob from class utah blobbase the defaultvalue is ture for a readpropertie query and false for export query.
    /// This Attribut override it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotSaveInBlobAttribute : Attribute
    {
    }

    /// <summary>
    /// This attribute implements the HMIO_CBI_SUPPORTED_DYNAMIC_TYPES support flag .<br />
    /// Values can be combined (in addition) using the enum type SupportedDynamicType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SupportedDynamicTypesAttribute : Attribute
    {

        private SupportedDynamicTypes m_SupportedDynamicTypes;

        /// <summary>
        /// Default constructor that initializes values with:<br />
        /// SupportTagDynamic = false <br />
        /// SupportScript = false <br />
        /// SupportReportScript = false
        /// </summary>
        public SupportedDynamicTypesAttribute()
            : base()
        {
            // None leaves every Support* flag property false.
            m_SupportedDynamicTypes = SupportedDynamicTypes.None;
        }

        /// <summary>
        /// This constructor initializes the object with the supported dynamic types.
        /// </summary>
        /// <param name="supportedDynamicTypes">The type or combination of supported dynamic types.</param>
        public SupportedDynamicTypesAttribute(SupportedDynamicTypes supportedDynamicTypes)
            : base()
        {
            // Combined flags are stored as passed. Each Support* property tests one bit.
            m_SupportedDynamicTypes = supportedDynamicTypes;
        }

        #region Properties

        /// <summary>
        /// The type of dynamization supported
        /// </summary>
        public SupportedDynamicTypes SupportedDynamicType
        {
            set { m_SupportedDynamicTypes = value; }
            get { return m_SupportedDynamicTypes; }
        }
        /// <summary>
        /// Gets a value indicating whether the dynamization support tag.
        /// </summary>
        /// <value>
        /// <c>true</c> if the dynamization support tag; otherwise, <c>false</c>.
        /// </value>
        public bool SupportTagDynamic
        {
            // True only if all bits of TagDynamic are set. The same full-mask test is used for
            // each flag below.
            get { return ((int)SupportedDynamicTypes.Tag == (((int)m_SupportedDynamicTypes) & ((int)SupportedDynamicTypes.Tag))); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports script dynamization
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance support script; otherwise, <c>false</c>.
        /// </value>
        public bool SupportScript
        {
            get { return ((int)SupportedDynamicTypes.Script == (((int)m_SupportedDynamicTypes) & ((int)SupportedDynamicTypes.Script))); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dynamization support report tag.
        /// </summary>
        /// <value>
        /// <c>true</c> if the dynamization support report tag; otherwise, <c>false</c>.
        /// </value>
        public bool SupportReportTag
        {
            get { return ((int)SupportedDynamicTypes.ReportTag == (((int)m_SupportedDynamicTypes) & ((int)SupportedDynamicTypes.ReportTag))); }
            set 
            {
                // Sets only the ReportTag bits and keeps all other flags.
                if (value)
                    this.m_SupportedDynamicTypes |= SupportedDynamicTypes.ReportTag;
                else
                {
                    // The complement keeps every bit except the ReportTag ones. For example,
                    // TagDynamic | ReportTag becomes TagDynamic.
                    SupportedDynamicTypes andfilter = (SupportedDynamicTypes)~(SupportedDynamicTypes.ReportTag);
                    this.m_SupportedDynamicTypes &= andfilter;
		        }
            }
           
        }
        /// <summary>
        /// Gets a value indicating whether the dynamization support report script.
        /// </summary>
        /// <value>
        /// <c>true</c> if the dynamization support report script; otherwise, <c>false</c>.
        /// </value>
        public bool SupportReportScript
        {
            get { return ((int)SupportedDynamicTypes.ReportScript == (((int)m_SupportedDynamicTypes) & ((int)SupportedDynamicTypes.ReportScript))); }
        }


        /// <summary>
        /// Gets a value indicating whether [support animation].
        /// </summary>
        /// <value>
        /// <c>true</c> if [support animation]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportAnimation
        {
            get { return ((int)SupportedDynamicTypes.Animation == (((int)m_SupportedDynamicTypes) & ((int)SupportedDynamicTypes.Animation))); }
        }
        #endregion
    }
    

    /// <summary>
    /// A attribute marked property has a property changed event handler for dynamic or language handling.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyChangedEventAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyChangedEventAttribute"/> class.
        /// </summary>
        public PropertyChangedEventAttribute() { }
    }

    /// <summary>
    /// This attribute is used for localizable multLingualproperties only. It identifies if the  
    /// Datatype is XML changes the way it is handled by the smart client tools.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsXmlAttribute : Attribute
    {

    }

    /// <summary>
    /// Attribute that is used to specify the properties,
    /// whether they should be enabled/disabled and the
    /// values that should be enabled.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertiesInfoForScreens : PropertiesInfoForScreenTypes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertiesInfoForScreens"/> class.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <param name="typeList">The type list.</param>
        /// <param name="valueList">The value list.</param>
        public PropertiesInfoForScreens(string[] propertyList,
                                Type[] typeList,
                                string[] valueList)
            :
            base(propertyList, typeList, valueList)
        {
        }
    }

    /// <summary>
    /// Attribute that is used to specify the properties,
    /// whether they should be enabled/disabled and the
    /// values that should be enabled.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertiesInfoForReports : PropertiesInfoForScreenTypes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertiesInfoForReports"/> class.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <param name="typeList">The type list.</param>
        /// <param name="valueList">The value list.</param>
        public PropertiesInfoForReports(string[] propertyList,
                        Type[] typeList,
                        string[] valueList)
            :
            base(propertyList, typeList, valueList)
        {
        }
    }

    /// <summary>
    /// Attribute that is used to specify the properties,
    /// whether they should be enabled/disabled and the
    /// values that should be enabled.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertiesInfoForScreenTypes : Attribute
    {
        string[] m_PropertyList;
        Type[] m_TypeList;
        string[] m_ValueList;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertiesInfoForScreenTypes"/> class.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <param name="typeList">The type list.</param>
        /// <param name="valueList">The value list.</param>
        public PropertiesInfoForScreenTypes(string[] propertyList,
                                            Type[] typeList,
                                            string[] valueList)
            : base()
        {
            // All three lists are required. Their lengths are not checked against each other here.
            if (null == propertyList)
                throw new ArgumentNullException("propertyList", "Parameter string[] propertyList is null");
            if (null == typeList)
                throw new ArgumentNullException("typeList", "Parameter Type[] typeList is null");
            if (null == valueList)
                throw new ArgumentNullException("valueList", "Parameter string[] valueList is null");

            // Copied so that later changes to the caller's arrays do not alter the attribute. The
            // arrays are shallow copies of strings and Type references.
            m_PropertyList = (string[])propertyList.Clone();
            m_ValueList = (string[])valueList.Clone();
            m_TypeList = (Type[])typeList.Clone();
        }

        /// <summary>
        /// Gets the property list.
        /// </summary>
        /// <returns></returns>
        public string[] GetPropertyList() { return m_PropertyList; }
        /// <summary>
        /// Gets the value list.
        /// </summary>
        /// <returns></returns>
        public string[] GetValueList() { return m_ValueList; }
        /// <summary>
        /// Gets the type list.
        /// </summary>
        /// <returns></returns>
        public Type[] GetTypeList() { return m_TypeList; }
    }

    /// <summary>
    /// This property can be defined to hold information about
    /// the way the type of a property is known in the Script Editor.
    /// This type name is used to access the property in a script without
    /// a cast.
    /// A script property may:<br/>
    /// - have different type names for the C# and VbScript Script-Editors<br/>
    /// - have different properties names in the Script-Editors than the real HMI object property names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ScriptPropertyTypeForScreenItems : Attribute
    {
        /// <summary>
        /// Empty by default, but the constructor assigns whatever is passed, null included.
        /// </summary>
        private string m_TypeNameForC = "";
        private string m_TypeNameForVB = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptPropertyTypeForScreenItems"/> class.
        /// </summary>
        /// <param name="typeNameForC">The type name for C#.</param>
        /// <param name="typeNameForVB">The type name for Visual Basic.</param>
        public ScriptPropertyTypeForScreenItems(string typeNameForC,
                                                string typeNameForVB)
        {
            m_TypeNameForC = typeNameForC;
            m_TypeNameForVB = typeNameForVB;
        }

        /// <summary>
        /// Gets the type name that is displayed in the C# script whenever the property name is hovered.
        /// </summary>
        /// <value>The name of the type for C.</value>
        public string TypeNameForC
        {
            get
            {
                return m_TypeNameForC;
            }
        }

        /// <summary>
        /// Gets the type name that is displayed in the VbScript script whenever the property name is hovered.
        /// </summary>
        /// <value>The name of the type for Visual Basic.</value>
        public string TypeNameForVB
        {
            get
            {
                return m_TypeNameForVB;
            }
        }
    }

    /// <summary>
    /// This attribute defines the name a property is shown in script editors under.
    /// This way different script property names and HMI object property names are possible.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ScriptPropertyNameForScreenItemsAttribute : Attribute
    {
        /// <summary>
        /// The constructor replaces this empty default with the passed name, even if that is null.
        /// </summary>
        private string m_ScriptPropertyName = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptPropertyNameForScreenItemsAttribute" /> class.
        /// </summary>
        /// <param name="scriptPropertyName">Name of the script property.</param>
        public ScriptPropertyNameForScreenItemsAttribute(string scriptPropertyName)
        {
            m_ScriptPropertyName = scriptPropertyName;
        }

        /// <summary>
        /// Gets the name of the script property.
        /// </summary>
        /// <value>
        /// The name of the script property.
        /// </value>
        public string ScriptPropertyName
        {
            get
            {
                return m_ScriptPropertyName;
            }
        }
    }

    /// <summary>
    /// This attribute defines the name a property is shown in runtime under.
    /// This way different runtime property names are possible.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyMappingName : Attribute
    {
        private string m_MappingName;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMappingName" /> class.
        /// </summary>
        /// <param name="mappingName">Name of the mapping.</param>
        public PropertyMappingName(string mappingName)
        {
            m_MappingName = mappingName;
        }

        /// <summary>
        /// Gets the name of the script property.
        /// </summary>
        /// <value>
        ///   The name of the script property.
        /// </value>
        public string MappingName
        {
            get { return m_MappingName; }
        }
    }

    /// <summary>
    /// Attribute to indicate extra Type information for a property. 
    /// (e.g. when using SimaticNeutral the real type of the parameter is not visible because a simple int represents a real object (such as an expplane Area)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UnderlyingTypeInfo : Attribute
    {
        private readonly System.Type m_TypeInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnderlyingTypeInfo"/> class.
        /// </summary>
        /// <param name="typeInfo">The type info.</param>
        public UnderlyingTypeInfo(System.Type typeInfo)
        {
            m_TypeInfo = typeInfo;
        }

        /// <summary>
        /// Gets the type info.
        /// </summary>
        /// <value>The type info.</value>
        public System.Type TypeInfo
        {
            get { return m_TypeInfo; }
        }
    }
	
	
    /// <summary>
    /// <para>Only intened for internal use, to mark a property as " has no property group ".</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoGroupPropertyAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoGroupPropertyAttribute"/> class.   
        /// </summary>
        public NoGroupPropertyAttribute()
        {
        }
    }

    /// <summary>
    /// Class reponsible for if the special Colors should use transparency and which
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ColorsWithTransparencyAttribute : Attribute
    {
        private bool m_bHasTransparency;
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorsWithTransparencyAttribute"/> class.
        /// </summary>
        /// <param name="hasTransparency">if set to <c>true</c> [has transparency].</param>
        public ColorsWithTransparencyAttribute(bool hasTransparency)
        {
            m_bHasTransparency = hasTransparency;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ColorsWithTransparencyAttribute"/> has transparency.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is has transparency; otherwise, <c>false</c>.
        /// </value>
        public bool HasTransparency
        {
            get {return m_bHasTransparency;}
            set {m_bHasTransparency = value;}
        }
    }


    /// <summary>
    /// This attribute is used to avoid the searchyng and replacing of names of screen, screen 
    /// windows, connections and variables (full or short  variabe name) in the properties of 
    /// a screen item in a Project.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoSearchAndRepelaceAttribute : System.Attribute
    {

    } 
      
    /// <summary>
    /// Property marked with this attribute will be ignored by scripting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreForScriptingAttribute : System.Attribute
    {
    }

	/// <summary>
	/// This attribute identifies a multilingual font property parent property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class UnderlyingMultilingualFontPropertyAttribute : Attribute
	{
		/// <summary>
		/// Readonly, so the parent name is fixed once the attribute is constructed.
		/// </summary>
		private readonly string m_ParentPropertyName;

		/// <summary>
		/// Initializes a new instance of the <see cref="UnderlyingMultilingualFontPropertyAttribute"/> class.
		/// </summary>
		/// <param name="parentPropertyName">Name of the parent property.</param>
		public UnderlyingMultilingualFontPropertyAttribute(string parentPropertyName)
		{
			m_ParentPropertyName = parentPropertyName;
		}

		/// <summary>
		/// The name of the parent property.
		/// </summary>
		public string ParentPropertyName
		{
			get { return m_ParentPropertyName; }
		}
	}

    /// <summary>
    /// This attribute marks a property of a HMI object that is a command one and taht should be considered a long running command.
    /// Commands marked as long running will run un the background in the RT and will not freeze the navigation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LongRunningCommandAttribute : Attribute
    {
        /// <summary>
        /// Readonly, so the value is fixed at construction. AllowMultiple is false, so a property
        /// carries at most one such value.
        /// </summary>
        private readonly bool m_IsLongRunning;

        /// <summary>
        /// Initializes a new instance of the <see cref="LongRunningCommandAttribute"/> class.
        /// </summary>
        /// <param name="isLongRunning">if set to <c>true</c> the command behind the property will be run in the background.</param>
        public LongRunningCommandAttribute(bool isLongRunning)
        {
            m_IsLongRunning = isLongRunning;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is long running.
        /// If this method is not defined the command is considered to be a long running one and it will run in the background.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is long running; otherwise, <c>false</c>.
        /// </value>
        public bool IsLongRunning
        {
            get { return m_IsLongRunning;}
        }



    }

    /// <summary>
    /// Indicates which Properties of the class the Measuring Unit depends on
    /// A Property must have this Attribute only when it has the MeasuringUnit Attribute.
    /// Without the attribute concerning properties may not be changed.
    /// </summary>
    public class DependsOn : System.Attribute
    {
        /// <summary>
        /// Stands for all properties
        /// </summary>
        public const string AllReferredProperties = "*";

        /// <summary>
        /// Gets or sets which properties this property depends on
        /// </summary>
        /// <remarks>Null Means dependent properties are not in this class</remarks>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<string>> m_dependencies;

        /// <summary>
        /// Gets or sets which properties this property depends on
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<string>> Dependencies
        {
            get { return this.m_dependencies; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DependsOn"/> class.
        /// </summary>
        /// <param name="propertyName">The list of properties on this class the Measuring Unit Depends on</param>
        public DependsOn(string propertyName) : this(new string[] { propertyName }){}

        /// <summary>
        /// Initializes a new instance of the <see cref="DependsOn"/> class.
        /// </summary>
        /// <param name="properties">The list of properties on this class the Measuring Unit Depends on</param>
        public DependsOn(string[] properties)
        {
            this.CreateDependencyList(properties);
        }

        /// <summary>
        /// Creates the dependency list.
        /// </summary>
        /// <param name="properties">The properties.</param>
        private void CreateDependencyList(string[] properties)
        {
            // Null or empty input is rejected before the dictionary is created.
            if(properties == null)
                throw new System.ArgumentNullException("properties");
            if(properties.Length == 0)
                throw new System.ArgumentException("properties has no entries");

            // The capacity is the number of entries. Dotted entries on the same property share one
            // key, so the final count can be lower.
            this.m_dependencies = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IList<string>>(properties.Length);

            foreach (string property in properties)
            {
                // Splits at the first dot only. For example, "Font.Size.Unit" gives key "Font" and
                // subproperty "Size.Unit".
                string[] splittedPropertyName = property.Split(new char[] { '.' }, 2);

                if(1 == splittedPropertyName.Length )
                {
                    // An empty plain entry, such as "", is rejected.
                    if( string.IsNullOrEmpty(splittedPropertyName[0]))
                        throw new System.ArgumentException("properties has a wrong entry.");

                    // A plain name maps to null, meaning the whole property with no subproperties.
                    // Dictionary.Add throws ArgumentException if the same plain name appears
                    // twice, or if it was already added with a dotted entry.
                    this.Dependencies.Add(splittedPropertyName[0], (System.Collections.Generic.IList<string>)null);
                    continue;
                }

                // Two parts means property.subproperty. An empty part on either side, such as
                // ".Size" or "Font.", is rejected in AddDependency.
                if (2 == splittedPropertyName.Length)
                {
                    this.AddDependency(splittedPropertyName[0], splittedPropertyName[1]);
                    continue;
                }
                // Not reachable with a split limit of 2. It only guards the loop if the split
                // changes.
                throw new System.ArgumentException("properties as a wrong entry.");
            }
        }

        /// <summary>
        /// Adds the dependency.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="subproperty">The subproperty.</param>
        private void AddDependency(string property, string subproperty)
        {
            // Both parts must be non-empty. An empty part throws ArgumentNullException, not
            // ArgumentException.
            if(string.IsNullOrEmpty(property))
                throw new System.ArgumentNullException("property");
            if (string.IsNullOrEmpty(subproperty))
                throw new System.ArgumentNullException("subproperty");

            System.Collections.Generic.IList<string> subProperties;

            // Later dotted entries for a key that already exists add to its list. For example,
            // ["Font.Size", "Font.Name"] gives Font -> [Size, Name].
            if (this.Dependencies.TryGetValue(property, out subProperties))
            {
                // Applies when the key came from a plain entry and so holds null. The new list
                // here is local and is not put back into the dictionary, so the key keeps its null
                // value.
                if (null == subProperties)
                    subProperties = new System.Collections.Generic.List<string>();

                subProperties.Add(subproperty);
                return;
            }
            
            subProperties = new System.Collections.Generic.List<string>();
            subProperties.Add(subproperty);

            // A fresh List is stored for the first subproperty of a key. Later additions go into
            // that stored list through the lookup above.
            this.Dependencies.Add(property, new System.Collections.Generic.List<string>(subProperties));
        }
    }
	
    /// <summary>
    /// This attribute is used to hold the PropertyAdapter type which will be used
	/// for the specific class to which this attribute is applied.
    /// </summary>
    public class PropertyAdapterAttribute : Attribute
    {
        private Type m_PropertyAdapterType;
        private string[] m_AdditionalProperties;

        /// <summary>
        /// Instantiate a new PropertyAdapterAttribute and pass in the type
		/// of the PropertyAdapter to be used for the 
		/// class the current attribute is applied to.
        /// </summary>
        /// <param name="propertyAdapterTypeName">The type of the HMI EditControl.</param>
        public PropertyAdapterAttribute(string propertyAdapterTypeName)
        {
			// The name is resolved once at construction. PropertyAdapterType returns the stored
			// result afterwards.
			this.m_PropertyAdapterType = TypeResolver.Resolve(propertyAdapterTypeName);
		}

        /// <summary>
        /// Instantiate a new PropertyAdapterAttribute and pass in the type
		/// of the PropertyAdapter to be used for the 
		/// class the current attribute is applied to.s
        /// </summary>
        /// <param name="propertyAdapterType">The full name of the HMI EditControl type.</param>
        public PropertyAdapterAttribute(Type propertyAdapterType )
        {
			this.m_PropertyAdapterType = propertyAdapterType;
		}

        /// <summary>
        /// Gets the type of the PropertyAdapter.
        /// </summary>
        public string PropertyAdapterTypeName
        {
            get
            {
                // Read from the stored Type each time. It depends on the Type having been resolved
                // or passed in.
                return this.m_PropertyAdapterType.FullName;
            }
        }

        public Type PropertyAdapterType
        {
            get
            {
                return this.m_PropertyAdapterType;
            }
        }

        /// <summary>
        /// Return the array of additional properties.
        /// Additional property is the one which is not defined with a clr property.
        /// </summary>
        /// <returns>An array of involved properties</returns>
        public string[] GetAdditionalProperties()
        {
            // The internal array is returned without copying. Null until SetAdditionalProperties
            // is called.
            return this.m_AdditionalProperties;
        }

        /// <summary>
        /// Set the array of involved properties
        /// </summary>
        /// <param name="value">An array of involved properties</param>
        public void SetAdditionalProperties(string[] value)
        {
            // The caller's array is kept by reference, so later changes to it show through
            // GetAdditionalProperties.
            this.m_AdditionalProperties = value;
        }
    }
}
