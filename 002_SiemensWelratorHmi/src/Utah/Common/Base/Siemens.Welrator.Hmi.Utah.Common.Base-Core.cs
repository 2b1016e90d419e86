using System;
using System.ComponentModel;
using System.Drawing.Design;
using Siemens.Welrator.Hmi.Utah.Common.Interfaces;
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    //----------------------------------------------------------------------------------
    /// <summary>
    /// Class enables configuration of the limits for all limit alarms/warnings with 
    /// one entry in the border alarm group configuration
    /// </summary>
    [
    Editor("Siemens.Simatic.Hmi.Utah.Common.UI.UITypeEditorInPlace.UIMultiChooserEditor, Siemens.Simatic.Hmi.Common.UI", typeof(UITypeEditor)),
    TypeConverter("Siemens.Welrator.Hmi.Utah.Common.Base.HmiMultiTypeConverter, Siemens.Welrator.Hmi.Common")
    ]
    public struct Limit : IMultiChooserValue
    {
        #region private members -----------
        /// <summary>
        /// LimitType of value
        /// </summary>
        private LimitType m_LimitType;
        /// <summary>
        /// Constant, if LimitType is LimitType.Constant.
        /// Constant will be an empty string, if no constant is provided.
        /// </summary>
        private string m_Constant;
        /// <summary>
        /// Tag handle, if LimitType is LimitType.Tag.
        /// </summary>
        private HmiObjectHandle m_Tag;
        #endregion private --------


        #region public members-----------
        /// <summary>
        /// LimitType of limit
        /// </summary>
        public LimitType LimitType
        {
            get
            {
                return (m_LimitType);
            }
            set
            {
                if (!Enum.IsDefined(typeof(LimitType), value))
                {
                    throw new ArgumentException(@"Invalid value for LimitType", "value");
                }

                m_LimitType = value;
            }
        }


        /// <summary>
        /// Constant value.
        /// Constant will be an empty string, if no constant is provided.
        /// </summary>
        public string Constant
        {
            get
            {
                return (m_Constant);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                m_Constant = value;
            }
        }

        /// <summary>
        /// Tag, if LimitType is LimitType.Tag.
        /// </summary>
        public HmiObjectHandle Tag
        {
            get
            {
                return (m_Tag);
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                m_Tag = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="limitType">LimitType</param>
        /// <param name="constant">Constant, if LimitType is LimitType.Constant</param>
        /// <param name="tag">Tag, if LimitType is LimitType.Tag</param>
        public Limit(LimitType limitType, string constant, HmiObjectHandle tag)
        {
            if (!Enum.IsDefined(typeof(LimitType), limitType))
            {
                throw new ArgumentException(@"Invalid value for LimitType", "limitType");
            }
            m_LimitType = limitType;
            m_Constant = string.Empty;
            m_Tag = HmiObjectHandle.Empty;

            // Both fields were set to empty values above, because a struct constructor must assign
            // every field. An empty input jumps to the Unset case and leaves them empty. LimitType
            // still keeps the requested kind, so Limit(Constant, "", Empty) is a Constant limit
            // with an empty constant.
            switch (limitType)
            {
                case LimitType.Constant:
                    if (string.IsNullOrEmpty(constant))
                    {
                        goto case LimitType.Unset;
                    }
                    m_Constant = constant;
                    break;

                case LimitType.Tag:
                    if (HmiObjectHandle.IsNullOrEmpty(tag))
                    {
                        goto case LimitType.Unset;
                    }
                    m_Tag = tag;
                    break;

                // Only reached for a defined LimitType value other than Unset, Constant or Tag.
                // The Enum.IsDefined check above rejects undefined values first.
                default:
                    throw new ArgumentException(@"Invalid value for LimitType", "limitType");

                case LimitType.Unset:
                    break;
            }
        }

        /// <summary>
        /// Constructor of a limit without constant and tag.
        /// </summary>
        /// <param name="limitType">LimitType</param>
        public Limit(LimitType limitType)
            : this(limitType, null, null)
        {
        }

        /// <summary>
        /// Constructor of a limit without tag.
        /// </summary>
        /// <param name="limitType">LimitType</param>
        /// <param name="constant">Constant, if LimitType is LimitType.Constant</param>
        public Limit(LimitType limitType, string constant)
            : this(limitType, constant, null)
        {
        }

        #region convenience ----------- 
        /// <summary>
        /// Sets 'Constant' with provided value.
        /// Sets 'Tag' to HmiObjectHandle.Empty;
        /// Sets 'LimitType' to LimitType.Constant;
        /// This convenience makes code more compact and more readable.
        /// </summary>
        /// <param name="constant">new value</param>
        public void SetConstant(string constant)
        {
            // LimitType is switched before the value is assigned. A null constant makes the
            // Constant setter throw after LimitType has already changed.
            this.LimitType = LimitType.Constant;
            this.Constant = constant;
            this.Tag = HmiObjectHandle.Empty;
        }

        /// <summary>
        /// Sets 'Tag' with provided value.
        /// Sets 'Constant' to string.Empty;
        /// Sets 'LimitType' to LimitType.Tag;        
        /// This convenience makes code more compact and more readable.
        /// </summary>        
        /// <param name="tag">new value</param>
        public void SetTag(HmiObjectHandle tag)
        {
            // The Tag setter rejects null but accepts HmiObjectHandle.Empty. An empty tag
            // therefore still gives a Tag limit.
            this.LimitType = LimitType.Tag;
            this.Constant = string.Empty;
            this.Tag = tag;
        }

        /// <summary>
        /// Sets 'Tag' to HmiObjectHandle.Empty;
        /// Sets 'Constant' to string.Empty;
        /// Sets 'LimitType' to LimitType.Unset;
        /// </summary>
        public void Clear()
        {
            this.LimitType = LimitType.Unset;
            this.Constant = string.Empty;
            this.Tag = HmiObjectHandle.Empty;
        }
        #endregion convenience

        #endregion


        #region IMultiChooserValue Members

        #region public implementations ------------

        /// <summary>
        /// Converts any object to our value.
        /// </summary>
        /// <param name="value">the value to convert from</param>
        /// <returns><c>true</c> if the conversion was successful, <c>false</c> otherwise</returns>
        public bool TryConvertFrom(object value)
        {
            // Because Limit is a struct, this call replaces or changes only this copy. Called
            // through the interface on a boxed Limit, it changes the box.
            if (value is Limit)
            {
                // Assigning to this copies every field of the other limit, including fields its
                // LimitType does not use.
                this = (Limit)value;
            }
            else if (value is string)
            {
                SetConstant((string)value);
            }
            else if (value is HmiObjectHandle)
            {
                SetTag((HmiObjectHandle)value);
            }
            else if (null == value)
            {
                // The is-checks above are false for null, so null reaches this branch. It clears
                // the limit and still counts as a successful conversion.
                Clear();
            }
            else
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// According to the LimitType, the corresponding type of value.
        /// </summary>
        /// <returns>Type of value; null if LimitType is LimitType.Unset</returns>        
        public Type GetSelectedValueType()
        {
            if (this.LimitType == LimitType.Constant)
            {
                return typeof(string);
            }
            if (this.LimitType == LimitType.Tag)
            {
                return TypeResolver.Tag;
            }
            return null;
        }
        #endregion public ---------------
        #region private ------------
        /// <summary>
        /// Any type other than the tag type or string gives an Unset limit. The result is a boxed
        /// Limit with empty values, and for Constant and Tag it keeps the kind (see the
        /// constructor).
        /// </summary>
        object Siemens.Welrator.Hmi.Utah.Common.Interfaces.IMultiChooserValue.GetDefaultValue(Type selectedType)
        {
            LimitType limitTypeForValue = LimitType.Unset;
            if (selectedType == TypeResolver.Tag)
            {
                limitTypeForValue = LimitType.Tag;
            }
            else if (selectedType == typeof(string))
            {
                limitTypeForValue = LimitType.Constant;
            }
            return new Limit(limitTypeForValue, string.Empty, HmiObjectHandle.Empty);
        }

        /// <summary>
        /// Gets the internal value
        /// according to the LimitType
        /// </summary>
        /// <returns>the internal value</returns>        
        public object GetInternalValue()
        {
            if (this.LimitType == LimitType.Constant)
            {
                return this.Constant;
            }
            if (this.LimitType == LimitType.Tag)
            {
                return this.Tag;
            }
            // Unset, and any other LimitType value, has no internal value.
            return null;
        }
        #endregion private --------

        #endregion

        #region public overrides ---------------------
        /// <summary>
        /// True when obj is an Limit and has the same public member values as me
        /// </summary>
        /// <param name="obj">the object to compare</param>
        /// <returns>True or False</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is Limit))
            {
                return (false);
            }
            Limit toCompare = (Limit)obj;

            if (this.LimitType != toCompare.LimitType)// compare always
            {
                return (false);
            }

            // Only the member selected by LimitType is compared. Two Unset limits are always
            // equal, whatever their Constant or Tag fields still hold.
            switch (this.LimitType)
            {
                case LimitType.Unset:
                    return (true);
                case LimitType.Constant:
                    // string.Equals is a static call, so null constants from default(Limit)
                    // compare without throwing. The comparison is ordinal and case-sensitive.
                    return (string.Equals(this.Constant, toCompare.Constant));
                case LimitType.Tag:
                    return (object.Equals(this.Tag, toCompare.Tag));
                default:
                    return (false);
            }
        }

        /// <summary>
        /// True when limit1 and limit2 are Equal
        /// </summary>
        /// <param name="limit1">to compare</param>
        /// <param name="limit2">to compare with me</param>
        /// <returns></returns>
        public static bool operator ==(Limit limit1, Limit limit2)
        {
            // Equals(object) boxes limit2 on every comparison.
            return (limit1.Equals(limit2));
        }

        /// <summary>
        /// True when limit1 and limit2 are not Equal
        /// </summary>
        /// <param name="limit1">to compare</param>
        /// <param name="limit2">to compare with me</param>
        /// <returns></returns>
        public static bool operator !=(Limit limit1, Limit limit2)
        {
            return (!(limit1 == limit2));
        }

        /// <summary>
        /// Get the hashcode
        /// </summary>
        /// <returns>the hashcode</returns>
        public override int GetHashCode()
        {
            switch (this.LimitType)
            {
                case LimitType.Constant:
                    // default(Limit) skips the constructor and leaves Constant and Tag null. The
                    // null-or-empty checks let such a value hash without throwing.
                    if (!string.IsNullOrEmpty(this.Constant))
                    {
                        return (this.Constant.GetHashCode());
                    }
                    // Empty and unset values all share string.Empty's hash. Only the member that
                    // Equals compares feeds the hash, so a leftover Constant inside a Tag limit
                    // does not change it.
                    return (string.Empty.GetHashCode());
                case LimitType.Tag:
                    if (!HmiObjectHandle.IsNullOrEmpty(this.Tag))
                    {
                        return (this.Tag.GetHashCode());
                    }
                    return (string.Empty.GetHashCode());
                case LimitType.Unset:
                default:
                    return (string.Empty.GetHashCode());
            }
        }

        #endregion
    }

    /// <summary>
    /// Content of an Output Message.
    /// </summary>
    public class OutputMessage
    {
        private static Int64 runningNumber = 1;
        private Int64 id;
        private String errorID;
        private Int32 cat;
        private MessageOutputLevels level;
        private Object source;
        private Object description;
        private Exception messageException;
        private String helpKeywords;
        private Object userObject;

        /// <summary>
        /// Identifies an OutputMessage.
        /// </summary>
        public Int64 Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Identifies the message in the ecs by its name at property "ErrorIdentifier".
        /// </summary>
        public String ErrorID
        {
            get
            {
                return errorID;
            }
        }

        /// <summary>
        /// pure ecs-Message-Category (i.e., new)
        /// </summary>
        public Int32 Cat
        {
            get
            {
                return cat;
            }
        }


        /// <summary>
        /// A user defined level of the output message.
        /// </summary>
        public MessageOutputLevels Level
        {
            get
            {
                return level;
            }
        }

        /// <summary>
        /// The user defined source of the message.
        /// </summary>
        public Object Source
        {
            get
            {
                Object source = null;
                if (this.source != null)
                {
                    // A handle is stored directly. Any other source is held through a
                    // WeakReference, so a message does not keep its source alive.
                    if (this.source is HmiObjectHandle)
                    {
                        source = (HmiObjectHandle)this.source;
                    }
                    else
                    {
                        WeakReference wr = (WeakReference)this.source;
                        // If the target is collected between IsAlive and Target, Target returns
                        // null. The result is then still either the live object or null.
                        if (wr.IsAlive)
                        {
                            source = wr.Target;
                        }
                    }
                }
                return source;
            }
        }

        /// <summary>
        /// The user defined object, which describes the reason or origin of the error message. MessageOutputService
        /// will handle this object, call ToString() and will display it. 
        /// </summary>
        public Object Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// An attached exception object, that describes the reason of the error.
        /// </summary>
        public Exception MessageException
        {
            get
            {
                return this.messageException;
            }
        }

        /// <summary>
        /// User defined Help-Keywords of the message. This string will be used (concatenated) for the NET-HelpFunction
        /// </summary>
        public String HelpKeywords
        {
            get
            {
                return this.helpKeywords;
            }
        }


        /// <summary>
        /// A user defined Object. 
        /// </summary>
        public Object UserObject
        {
            get
            {
                return this.userObject;
            }
        }

        /// <summary>
        /// Create an new OutputMessage.
        /// </summary>
        /// <param name="errID">message identifier.</param>
        /// <param name="cat">message category</param>
        /// <param name="level">message level</param>
        /// <param name="source">source object</param>
        /// <param name="description">description object for the message</param>
        /// <param name="ex">the exception that caused the message (inner exception)</param>
        /// <param name="helpKey">help keywords for context-senitive help</param>
        /// <param name="userObject">user defined object</param>
        public OutputMessage(String errID, Int32 cat, MessageOutputLevels level, Object source, Object description, Exception ex, String helpKey, Object userObject)
        {
            // Ids start at 1 and grow by one per message in this process. They are never reset, so
            // two distinct instances only match by id if the counter repeats a value.
            this.id = OutputMessage.runningNumber;
            OutputMessage.runningNumber++;

            this.errorID = errID;
            this.cat = cat;
            this.level = level;
            if (source != null)
            {
                if (source is HmiObjectHandle)
                {
                    this.source = source;
                }
                else
                {
                    // false makes a short weak reference, which does not track the object after
                    // finalization. Once the source is collected, Source returns null.
                    this.source = new WeakReference(source, false);
                }
            }
            this.description = description;
            this.messageException = ex;
            this.helpKeywords = helpKey;
            this.userObject = userObject;
        }

        /// <summary>
        /// Two OutputMessages are equal, if they are the same or they have the same id.
        /// </summary>
        /// <param name="msg1"></param>
        /// <param name="msg2"></param>
        /// <returns></returns>
        public static bool operator ==(OutputMessage msg1, OutputMessage msg2)
        {
            // The casts to object below avoid calling this operator recursively. Two null
            // references are equal through ReferenceEquals.
            if (object.ReferenceEquals(msg1, msg2))
            {
                return true;
            }
            else if ((object)msg1 == null || (object)msg2 == null)
            {
                return false;
            }
            else
            {
                // Equality depends on id alone. Level, text and source are ignored.
                return msg1.id == msg2.id;
            }
        }

        /// <summary>
        /// Two OutputMessages are not equal, if they are not the same.
        /// </summary>
        /// <param name="msg1"></param>
        /// <param name="msg2"></param>
        /// <returns></returns>
        public static bool operator !=(OutputMessage msg1, OutputMessage msg2)
        {
            return !(msg1 == msg2);
        }

        /// <summary>
        /// Overrides the default equals method.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override Boolean Equals(Object o)
        {
            // The is-check is false for null, so Equals(null) returns false.
            if (!(o is OutputMessage))
            {
                return false;
            }

            return this == ((OutputMessage)o);
        }

        /// <summary>
        /// Overrides the default get hash code method.
        /// </summary>
        /// <returns></returns>
        public override Int32 GetHashCode()
        {
            // In an unchecked context the cast keeps the low 32 bits. For example, id 4294967297
            // hashes to 1, the same as id 1. Equal ids still always give equal hashes.
            return (Int32)this.id;
        }
    }
}
