namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using Siemens.Welrator.Hmi.Utah.Device;
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

    /// <summary>
    /// Konverter für den UI Editor zur Konvertierung Enumtypen
    /// </summary>
    /// <remarks>Dieser Konverter sorgt dafür, dass nur verfuegbare Enums / TextGroups rueckgeliefert werden</remarks>
    public class UIEnumTypeConverter : EnumConverter
    {
        #region Construction and Destruction

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="type">
        /// Der Enumtyp
        /// </param>
        public UIEnumTypeConverter(Type type) : base(type)
        {
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UIEnumTypeConverter() : base(null)
        {
        }

        #endregion

        #region Methods and Operators

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        /// eine Konvertierung anbietet.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="destinationType">
        /// Der Zieltyp für die Konvertierung
        ///             
        /// </param>
        /// <returns>
        /// Gibt <see langword="true"/> wenn die Konvertierung vom sourceType nach destinationType
        ///             vom Konverter angeboten wird.
        ///             
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Accepts any enum and short as targets, besides string; short is used for positioning
            // the property.
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            // case case for string only
            if (destinationType == typeof(string) || destinationType.IsEnum || destinationType == typeof(short))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        #endregion


        /// <summary>
        /// Retrieves the localized text corresponding with the enumeration value.
        /// </summary>
        /// <param name="context">The Context .</param>
        /// <param name="t">The type of member we want to retrieve</param>
        /// <param name="newvalue">The new value</param>
        /// <param name="culture">The culture</param>
        /// <returns>Localized value as a string</returns>
        protected string GetEnumValueString(ITypeDescriptorContext context, Type t, Object newvalue, CultureInfo culture)
        {
            string retVal = null;
            // Unlike the public overrides, a null type is an argument error here, not a fallback.
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            if (t.IsEnum)
            {
                string newvalueAsString = string.Empty;
                try
                {
                    // Muss aus den Context kommen
                    newvalueAsString = Enum.GetName(t, newvalue);
                    // A value that matches no member (such as a combination of flags) gives null,
                    // which the flags loop below skips.
                    if (newvalueAsString == null)
                    {
                        return null;
                    }
                    retVal = GetEnumString(context, t, newvalueAsString, culture);
                }
                catch (ArgumentException e)
                {
                    retVal = newvalueAsString;
                    ErrorLogFile.AddMessageToLogFile(this, e, "GetEnumValueString");
                }
            }
            return retVal;
        }

        /// <summary>
        /// Retrieves the localized text for the named enumeration member.
        /// </summary>
        /// <remarks>for using something else (stringlist etc.) for enumeration</remarks>
        /// <param name="context">The Context.</param>
        /// <param name="enumType">The enumeration type.</param>
        /// <param name="resourceId">The name of the enumeration member.</param>
        /// <param name="culture">The culture</param>
        /// <returns>Localized value as a string</returns>
        protected virtual string GetEnumString(ITypeDescriptorContext context, Type enumType, String resourceId, CultureInfo culture)
        {
            return UtahResourceManagerHelper.GetEnumString(context, enumType, resourceId);
        }

        #region Methods and Operators

        /// <summary>
        /// Konvertiert den angegeben Wert in den angegebenen Zieltyp.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="culture">
        /// Kollation und Groß-/Kleinschreibung für den Zieltyp
        ///             
        /// </param>
        /// <param name="value">
        /// Der zu konvertierende Wert
        /// </param>
        /// <param name="destinationType">
        /// Der Zieltyp in den konvertiert werden soll
        /// </param>
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                // allready string
                if (value is string)
                {
                    return value;
                }

                object k = value;
                // convert int to enum, to get real enum type
                if (value is int && context != null && context.PropertyDescriptor != null)
                {
                    k = Enum.ToObject(context.PropertyDescriptor.PropertyType, value);
                }

                Type enumType = null;
                // get type from value, if enum
                if (k != null)
                {
                    enumType = k.GetType();
                }
                // from descriptor, if value is null
                else if (context != null)
                {
                    enumType = context.PropertyDescriptor.PropertyType;
                }


                if (enumType != null && enumType.IsEnum)
                {
                    long otherParts = Convert.ToInt64(k);
                    // if mixed on/off state return enumeration name for 0
                    if (otherParts == 0)
                    {
                        return GetEnumValueString(context, enumType, 0, culture);
                    }

                    string sRet = string.Empty;
                    // if lib flag enumeration                    
                    if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.Attributes != null && context.PropertyDescriptor.Attributes.Contains(new FlagsAttribute()))
                    {
                        Type t = context.PropertyDescriptor.PropertyType;
                        // get long values
                        int digit = 1;
                        // Walks the value bit by bit from the lowest: 6 (binary 110) gives the
                        // members 2 and 4, joined as "Two, Four" in ascending order. A negative
                        // value gives negative remainders and never builds a mask bit.
                        for (; otherParts != 0; otherParts /= 2)
                        {
                            if ((otherParts % 2) != 0)
                            {
                                // get name and add it
                                k = Enum.ToObject(t, digit);
                                string valObj = GetEnumValueString(context, enumType, k, culture);
                                if (valObj != null)
                                {
                                    sRet = sRet + valObj + ", ";
                                }
                            }
                            // digit is an int, so bits above bit 30 overflow and do not map to
                            // their true members.
                            digit *= 2;
                        }
                        if (!string.IsNullOrEmpty(sRet))
                        {
                            // Removes the trailing ", " that follows the last name.
                            sRet = sRet.TrimEnd(new char[] { ',', ' ' });
                        }
                    }
                    else
                    {
                        sRet = GetEnumValueString(context, enumType, k, culture);
                    }

                    return sRet;
                }
            }

            // int for property positioning
            if (destinationType == typeof(short) && value != null)
            {
                IConvertible valueIConvertible = value as IConvertible;

                if (valueIConvertible != null)
                {
                    // A null format provider means the current culture for string input.
                    return valueIConvertible.ToInt16(null);
                }
                else
                {
                    return null;
                }
            }

            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType.IsEnum && value != null)
            {
                IConvertible valueIConvertible = value as IConvertible;

                if (valueIConvertible != null)
                {
                    return Enum.ToObject(destinationType, valueIConvertible.ToInt32(null));
                }
                else
                {
                    // For a non-convertible value, its text is used as the member name;
                    // Enum.ToObject does not accept a string, so this throws an ArgumentException.
                    return Enum.ToObject(destinationType, value.ToString());
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion  // Methods

        #region Methods and Operators

        /// <summary>
        /// Gibt an ob der Konverter vom sourceType nach destiationType
        /// eine Konvertierung anbietet.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="sourceType">
        /// Der Quelltyp für die Konvertierung
        ///             
        /// </param>
        /// <returns>
        /// Gibt <see langword="true"/> wenn die Konvertierung vom sourceType nach destinationType
        ///             vom Konverter angeboten wird.
        ///             
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            // case case for string only
            if (sourceType == typeof(string) || sourceType.IsEnum || sourceType == typeof(short))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Konvertiert den angegeben Wert in den im context.PropertyDescriptor.PropertyType angegebenen Zieltyp.
        /// </summary>
        /// <param name="context">
        /// Erweiterter Kontext des Typenkonverters
        ///             
        /// </param>
        /// <param name="culture">
        /// Kollation und Groß-/Kleinschreibung für den Zieltyp
        ///             
        /// </param>
        /// <param name="value">
        /// Der zu konvertierende Wert
        /// </param>
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (context != null && context.PropertyDescriptor != null && value != null)
            {
                try
                {
                    Type ranType = context.PropertyDescriptor.PropertyType;
                    if ((null != ranType) && ranType.IsEnum)
                    {
                        if (value is string)
                        {
                            int numberValue;

                            // If the string is a number, try to convert it regardless of the enum type.
                            if (int.TryParse((string)value, out numberValue))
                            {
                                return Enum.ToObject(ranType, numberValue);
                            }
                            else
                            {
                                // go through that way to be able to return even though wrong string value
                                string[] names = Enum.GetNames(ranType);
                                Array values = Enum.GetValues(ranType);

                                // A RangeAttribute narrows the allowed members; a localized name
                                // outside that range is not accepted and leads to the
                                // FormatException.
                                RangeAttribute range = context.PropertyDescriptor.Attributes[typeof(RangeAttribute)] as RangeAttribute ?? null;
                                if (range != null)
                                {
                                    values = range.GetValidObjects();
                                }

                                for (int k = 0; k < names.Length; k++)
                                {
                                    string name = names[k];
                                    // The match is on the localized text and is exact and
                                    // case-sensitive.
                                    if (UtahResourceManagerHelper.GetEnumString(context, ranType, name, culture) == (string)value)
                                    {
                                        object enumVal = Enum.Parse(ranType, name);
                                        if (-1 < Array.IndexOf(values, enumVal))
                                        {
                                            return enumVal;
                                        }
                                    }
                                }
                            }
                        }
                        else if (value.GetType().IsEnum)
                        {
                            // An enum value of another enum type is mapped by its member name;
                            // when no name matches, the name is null, Enum.Parse throws, and the
                            // error is logged as a FormatException.
                            string name = Enum.GetName(ranType, value);
                            return Enum.Parse(ranType, name);
                        }
                        else if (value is short)
                        {
                            return Enum.ToObject(ranType, (short)value);
                        }
                    }
                    else if (value is string)
                    {
                        // For a property that is not an enum, the values come from the
                        // IHmiObjectInfo service and are matched by their ToString text.
                        IHmiObjectInfo hmiInfo = context.GetService(typeof(IHmiObjectInfo)) as IHmiObjectInfo;
                        if (hmiInfo != null)
                        {
                            Array availEnums = hmiInfo.GetEnumValues(context.PropertyDescriptor.Name);
                            if (availEnums != null)
                            {
                                foreach (object enumVal in availEnums)
                                {
                                    if (value.Equals(enumVal.ToString()))
                                    {
                                        return enumVal;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (ArgumentException e)
                {
                    ErrorLogFile.AddMessage(this, MessageLevels.Error, "", e, "ConvertFrom");
                }
                // Each unmatched value ends here, whether logged or not, so with a context and a
                // value the base converter is never used.
                throw new FormatException("Value is not in a correct format.");
            }

            return base.ConvertFrom(context, culture, value);
        }
        #endregion
    }
}
