/*
 * Validates values for HMI object properties against the meta-model constraints of their
 * attributes, and reads single constraint strings. GetConstraint maps a property name to its core
 * attribute and returns the raw text of one constraint node, or null. The two public
 * IsValidTowardConstraints overloads treat null as valid and reject strings holding control
 * characters. Otherwise they pass the value, the constraint collection and the declared data type
 * to a private dispatcher, which picks one typed checker per data type. Each typed checker walks
 * the collection once, applies the Min/Max or MaxLength/Pattern entries it can use, and reports
 * failure through an HmiMultiLanguageString built from string resources. The class is static and
 * keeps no state between calls.
 */
using System;
using System.Globalization;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Helper class which returns informations to the corresponding meta object
	/// </summary>
	public static class PEMetaHelper
	{
		#region public static methods
		#region Constraints
		/// <summary>
		/// Retrieves the constraint for a given property of a given object
		/// </summary>
		/// <param name="obj">The object that contains the given property</param>
		/// <param name="propertyName">The name of the property whose constraint should be returned</param>
		/// <param name="type">The name of the constraint node</param>
		/// <returns>The constraint for the given property</returns>
		public static string GetConstraint(IHmiObject obj, string propertyName, ConstraintType type)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// Only the object's manager is needed, because constraints belong to the attribute
			// description and not to the instance, so this overload forwards to the manager-based
			// one.
			return GetConstraint(obj.Manager, propertyName, type);
		}

		/// <summary>
		/// Retrieves the constraint for a given property of a given object
		/// </summary>
		/// <param name="manager">The manager of the object that contains the given property</param>
		/// <param name="propertyName">The name of the property whose constraint should be returned</param>
		/// <param name="type">The name of the constraint node</param>
		/// <returns>The constraint for the given property</returns>
		public static string GetConstraint(IHmiObjects manager, string propertyName, ConstraintType type)
		{
			// Both checks run before any lookup, so a null argument throws ArgumentNullException
			// instead of failing later inside MapToCoreAttribute.
			if (manager == null)
			{
				throw new ArgumentNullException("manager");
			}
			if (propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}
			// Stays null unless every step below succeeds, so callers must treat null as "no such
			// constraint", not as an empty constraint.
			string constraint = null;

			HmiAttributeInfo attribute;
			// Translates the HMI property name into the core attribute that carries the meta
			// information; if the name cannot be mapped, the method returns null rather than
			// throwing.
			if (manager.MapToCoreAttribute(propertyName, out attribute))
			{
				IAttributeInfo info = attribute.AttributeInfo;
				if (info != null)
				{
					// Constraint nodes are found by the enum member's name, e.g.
					// ConstraintType.MaxLength is looked up as "MaxLength"; a negative index means
					// the attribute has no such node and the result stays null.
					int index = info.Constraints.GetIndex(type.ToString());
					if (index >= 0)
					{
						// Returns the unparsed text of the node, e.g. "100" for a Max constraint;
						// converting it to a number is left to the caller.
						constraint = info.Constraints[index].Value;
					}
				}
			}

			return constraint;
		}

		/// <summary>
		/// Entry point when the caller holds an attribute description; it shares its order of
		/// checks with the element-based overload below.
		/// </summary>
		public static bool IsValidTowardConstraints(object value, IAttributeInfo attrInfo, out HmiMultiLanguageString invalidReason)
		{
			// A null value is accepted before anything else; this also keeps null away from
			// ContainsBlockedChars, which throws on null.
			if (value == null)
			{
				invalidReason = null;
				return true;
			}

            // The out parameter must be assigned on every path, so it is cleared here before the
            // early returns below.
            invalidReason = null;

            // The control-character check runs before the attribute check, so a string with a
            // blocked character is rejected even when no constraints are defined.
            if (ContainsBlockedChars(value))
            {
                invalidReason = new HmiMultiLanguageString(StringResource.GetString(StringResourceID.BlockedChars));
                return false;
            }

			// With no attribute description or an empty constraint collection there is nothing to
			// test, so the value counts as valid and invalidReason stays null.
			if (attrInfo == null || attrInfo.Constraints.Count == 0)
			{
				return true;
			}

			// The attribute's declared data type decides which typed checker the dispatcher uses
			// for the constraints.
			return IsValidTowardConstraints(value, attrInfo.Constraints, attrInfo.DataType, out invalidReason);
		}

		/// <summary>
		/// Same sequence as the attribute-based overload, but the constraints and data type come
		/// from an element description; the parameter order differs so the two overloads stay
		/// distinct.
		/// </summary>
		public static bool IsValidTowardConstraints(IElementInfo elementInfo, object value, out HmiMultiLanguageString invalidReason)
        {
            if (value == null)
            {
                invalidReason = null;
                return true;
            }

            invalidReason = null;

            // As in the other overload, blocked characters are tested before the element
            // description, so they are reported even without constraints.
            if (ContainsBlockedChars(value))
            {
                invalidReason = new HmiMultiLanguageString(StringResource.GetString(StringResourceID.BlockedChars));
                return false;
            }

            // A missing element description or an empty constraint collection means the value
            // passes unchecked.
            if (elementInfo == null || elementInfo.Constraints.Count == 0)
            {
                return true;
            }

            return IsValidTowardConstraints(value, elementInfo.Constraints, elementInfo.DataType, out invalidReason);
        }

        /// <summary>
        /// Works in two passes over the data type: the first switch maps it to the CLR type a boxed
        /// value must have, the second unboxes the value and calls the matching typed checker.
        /// </summary>
        static private bool IsValidTowardConstraints(object value, IConstraintInfoCollection constraints, IDataTypeInfo dataType, out HmiMultiLanguageString invalidReason)
		{
			bool valueIsValid = false;

			invalidReason = null;

			Type expectedValueType;

			// Only the listed data types get a check; any other type leaves this switch through
			// the default case with a valid result.
			switch (dataType.Type)
			{
				case Siemens.Automation.ObjectFrame.Meta.DataType.String:
					expectedValueType = typeof(string);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.SByte:
					expectedValueType = typeof(SByte);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Int16:
					expectedValueType = typeof(Int16);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Int32:
					expectedValueType = typeof(Int32);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Int64:
					expectedValueType = typeof(Int64);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Byte:
					expectedValueType = typeof(Byte);
					break;

                case Siemens.Automation.ObjectFrame.Meta.DataType.UInt16:
					expectedValueType = typeof(UInt16);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.UInt32:
					expectedValueType = typeof(UInt32);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.UInt64:
					expectedValueType = typeof(UInt64);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Double:
					expectedValueType = typeof(Double);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Decimal:
					expectedValueType = typeof(Decimal);
					break;

				// Data types without a typed checker, such as booleans if the meta model defines
				// them, are accepted without looking at the constraints.
				default:
					return true;
			}

			// Unboxing needs the exact type, so a boxed Int32 cast to Int16 would throw
			// InvalidCastException; for example a boxed int 5 against an Int16 attribute fails
			// this test and is returned as valid without range checks.
			if (!expectedValueType.IsAssignableFrom(value.GetType()))
			{
				return true;
			}

			// After the type test each cast below is known to succeed, and each case stores the
			// typed checker's result, which replaces the false set at the start.
			switch (dataType.Type)
			{
				// The as-cast cannot yield null here because the type test above already required
				// a string; valueIsValid keeps its initial false only if it did.
				case Siemens.Automation.ObjectFrame.Meta.DataType.String:
					string stringValue = value as string;
					if (stringValue != null)
					{
						valueIsValid = StringIsValidTowardConstraint(stringValue, constraints, out invalidReason);
					}
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.SByte:
					// Each numeric case unboxes to the type matched in the first switch and hands
					// over the out parameter, so the typed checker's message reaches the public
					// caller unchanged.
					valueIsValid = SByteIsValidTowardConstraint((SByte)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Int16:
					valueIsValid = Int16IsValidTowardConstraint((Int16)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Int32:
					valueIsValid = Int32IsValidTowardConstraint((Int32)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Int64:
					valueIsValid = Int64IsValidTowardConstraint((Int64)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Byte:
					valueIsValid = ByteIsValidTowardConstraint((Byte)value, constraints, out invalidReason);
					break;

                case Siemens.Automation.ObjectFrame.Meta.DataType.UInt16:
					valueIsValid = UInt16IsValidTowardConstraint((UInt16)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.UInt32:
					// The unboxed UInt32 widens implicitly to the UInt64 parameter of
					// UInt32IsValidTowardConstraint.
					valueIsValid = UInt32IsValidTowardConstraint((UInt32)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.UInt64:
					valueIsValid = UInt64IsValidTowardConstraint((UInt64)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Double:
					// Double values reach a checker that parses its limits with the invariant
					// culture, like the decimal one.
					valueIsValid = DoubleIsValidTowardConstraint((Double)value, constraints, out invalidReason);
					break;

				case Siemens.Automation.ObjectFrame.Meta.DataType.Decimal:
					valueIsValid = DecimalIsValidTowardConstraint((decimal)value, constraints, out invalidReason);
					break;

				default:
					valueIsValid = true;
					break;
			}

			return valueIsValid;
		}

        /// <summary>
        /// Returns a value whether a decimal is valid.
        /// </summary>
        public static bool DecimalIsValidTowardConstraint(decimal value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // Each of the three 32-bit parts is -1, so all 96 bits of the integer are set with
            // scale 0; the pair equals decimal.MinValue and decimal.MaxValue, the defaults shown
            // in the message when only one limit is given.
            decimal minimum = new decimal(-1, -1, -1, true, 0);
            decimal maximum = new decimal(-1, -1, -1, false, 0);
            invalidReason = null;
            bool valueIsValid = true;

            // Every Min and Max entry is applied, so with two Min entries both must hold, while
            // the message shows whichever Min came last; entries of other types are skipped.
            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        decimal minValue;
                        // NumberStyles.Number allows signs, a decimal point and thousands
                        // separators but no exponent, so a limit such as "1E3" fails to parse and
                        // is ignored.
                        if (decimal.TryParse(constraintInfo.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out minValue))
                        {
                            minimum = minValue;
                            // Parsing uses the invariant culture, so a constraint such as "1.5"
                            // parses the same under a comma-decimal culture.
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        decimal maxValue;
                        if (decimal.TryParse(constraintInfo.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            // The message is built once after the loop, from the last parsed limits or the
            // defaults; e.g. value 150 with Min "0" and Max "100" fails the Max test and reports 0
            // and 100.
            if (!valueIsValid)
            {
                // Only the failing case sets invalidReason, so on success the caller gets null as
                // set above.
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether a byte is valid.
        /// </summary>
        public static bool ByteIsValidTowardConstraint(byte value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // The defaults cover the whole byte range, so a missing Min or Max cannot reject any
            // byte.
            byte minimum = 0;
            byte maximum = 255;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        byte minValue;
                        // The culture-dependent overload is used for the integer types; text
                        // outside the byte range or with a fraction, such as "-1" or "2.5", fails
                        // to parse and the constraint is ignored.
                        if (byte.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        byte maxValue;
                        if (byte.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            // Example: value 10 with only Max "5" fails, and the message shows the default 0 with
            // 5.
            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether a double is valid.
        /// </summary>
        public static bool DoubleIsValidTowardConstraint(double value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // Double.MinValue is the most negative finite double, so the defaults span every
            // finite value.
            double minimum = Double.MinValue;
            double maximum = Double.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        double minValue;
                        // Float with AllowThousands accepts exponents and group separators under
                        // the invariant culture, e.g. "1,000.5" parses to 1000.5.
                        if (double.TryParse(constraintInfo.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minValue))
                        {
                            minimum = minValue;
                            // Any comparison with NaN is false, so a NaN value fails the first
                            // parsed limit it meets.
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        double maxValue;
                        if (double.TryParse(constraintInfo.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                // G17 prints enough digits to round-trip the double, so a limit of 0.1 appears as
                // 0.10000000000000001 rather than a rounded form.
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString("G17"), maximum.ToString("G17"));
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether an UInt64 is valid.
        /// </summary>
        public static bool UInt64IsValidTowardConstraint(UInt64 value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // An unsigned minimum of zero cannot reject any value, so only parsed constraints can
            // make the result false.
            UInt64 minimum = 0;
            UInt64 maximum = UInt64.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        UInt64 minValue;
                        if (UInt64.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        UInt64 maxValue;
                        if (UInt64.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether a UInt32 is valid.
        /// </summary>
        public static bool UInt32IsValidTowardConstraint(UInt64 value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // The bounds are UInt32 while the value parameter is UInt64; each comparison widens
            // the bound to UInt64 before comparing.
            UInt32 minimum = 0;
            UInt32 maximum = UInt32.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        UInt32 minValue;
                        // A limit that does not fit in UInt32, for example a negative or a larger
                        // number, fails to parse and is ignored.
                        if (UInt32.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        UInt32 maxValue;
                        if (UInt32.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether a UInt16 is valid.
        /// </summary>
        public static bool UInt16IsValidTowardConstraint(UInt16 value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            UInt16 minimum = 0;
            UInt16 maximum = UInt16.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        UInt16 minValue;
                        if (UInt16.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        UInt16 maxValue;
                        if (UInt16.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether an Int64 is valid.
        /// </summary>
        public static bool Int64IsValidTowardConstraint(Int64 value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // Int64 defaults cover the whole range; the message shows -9223372036854775808 or
            // 9223372036854775807 for a side that has no parsed limit.
            Int64 minimum = Int64.MinValue;
            Int64 maximum = Int64.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        Int64 minValue;
                        // Limits are parsed with the current culture's integer rules, so a value
                        // with a decimal point is skipped instead of being rounded.
                        if (Int64.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        Int64 maxValue;
                        if (Int64.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether an Int32 is valid.
        /// </summary>
        public static bool Int32IsValidTowardConstraint(Int32 value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // Example: value -5 with only Min "0" fails, and the message shows 0 and 2147483647.
            Int32 minimum = Int32.MinValue;
            Int32 maximum = Int32.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        Int32 minValue;
                        if (Int32.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        Int32 maxValue;
                        if (Int32.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether an Int16 is valid.
        /// </summary>
        public static bool Int16IsValidTowardConstraint(Int16 value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            Int16 minimum = Int16.MinValue;
            Int16 maximum = Int16.MaxValue;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        Int16 minValue;
                        if (Int16.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        Int16 maxValue;
                        if (Int16.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether an SByte is valid.
        /// </summary>
        public static bool SByteIsValidTowardConstraint(SByte value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            //set constraints to the widest possible limits
            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            // The defaults span the full signed byte range of -128 to 127, so only parsed limits
            // can reject a value.
            SByte minimum = SByte.MinValue; ;
            SByte maximum = SByte.MaxValue; ;
            invalidReason = null;
            bool valueIsValid = true;

            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.Min:
                        SByte minValue;
                        if (SByte.TryParse(constraintInfo.Value, out minValue))
                        {
                            minimum = minValue;
                            valueIsValid &= (value >= minValue);
                        }
                        break;

                    case ConstraintType.Max:
                        SByte maxValue;
                        if (SByte.TryParse(constraintInfo.Value, out maxValue))
                        {
                            maximum = maxValue;
                            valueIsValid &= (value <= maxValue);
                        }
                        break;
                }
            }

            if (!valueIsValid)
            {
                invalidReason = StringResource.GetGetMinMaxLimitString(minimum.ToString(), maximum.ToString());
            }

            return valueIsValid;
        }

        /// <summary>
        /// Returns a value whether a string is valid.
        /// </summary>
        public static bool StringIsValidTowardConstraint(string value, IConstraintInfoCollection iConstraintInfoCollection, out HmiMultiLanguageString invalidReason)
        {
            // Unlike the numeric checkers, this one rejects null input; the dispatcher only calls
            // it with a non-null string.
            if (value == null)
            {
                throw new ArgumentNullException("value", "The argument can not be null.");
            }

            if (iConstraintInfoCollection == null)
            {
                throw new ArgumentNullException("iConstraintInfoCollection", "The argument can not be null.");
            }

            invalidReason = null;
            bool valueIsValid = true;

            // MaxLength and Pattern entries are evaluated in collection order; entries of any
            // other type, including Min or Max, have no effect on strings.
            foreach (IConstraintInfo constraintInfo in iConstraintInfoCollection)
            {
                switch (constraintInfo.ConstraintType)
                {
                    case ConstraintType.MaxLength:

                        int maxLength;
                        // A MaxLength that does not parse as an int is ignored, so the length
                        // stays unlimited by that entry.
                        if (int.TryParse(constraintInfo.Value, out maxLength))
                        {
                            // Length counts UTF-16 code units, so a character outside the basic
                            // plane counts as two; e.g. a 12-character string with MaxLength "10"
                            // fails here.
                            if (value.Length > maxLength)
                            {
                                string error = StringResource.GetString(StringResourceID.MaxLengthCharacters);
                                error = string.Format(error, maxLength);

                                invalidReason = new HmiMultiLanguageString(error);
                                // Set directly rather than combined, which has the same effect
                                // since a false result stays false through the rest of the loop.
                                valueIsValid = false;
                            }
                        }

                        break;

                    case ConstraintType.Pattern:

                        // An empty or null pattern is skipped instead of being passed to Regex.
                        if (!string.IsNullOrEmpty(constraintInfo.Value))
                        {
                            // IsMatch finds the pattern anywhere in the string unless it is
                            // anchored, so "[0-9]" matches "a1b"; a failed match makes the result
                            // false without setting invalidReason, and an invalid pattern makes
                            // Regex throw ArgumentException.
                            valueIsValid &= System.Text.RegularExpressions.Regex.IsMatch(value, constraintInfo.Value);
                        }
                        break;
                }
            }

            // With several MaxLength failures invalidReason holds the message of the last one,
            // while the result is false if any test failed.
            return valueIsValid;
        }

        /// <summary>
        /// Returns whether the handed over object is forbidden in names.
        /// </summary>
        /// <param name="valueToValidate">object which has to be validated</param>
        /// <returns>true, if object contains an invalid character</returns>
        private static bool ContainsBlockedChars(object valueToValidate)
        {
            // Both public callers return early on null, so this throw is reached only from a new
            // caller that skips that check.
            if (valueToValidate == null)
            {
                throw new ArgumentNullException("valueToValidate");
            }

            // Only strings are inspected; boxed numbers and other objects become null here and
            // count as having no blocked characters.
            string stringValue = valueToValidate as string;

            // An empty string has nothing to inspect and is not blocked.
            if (string.IsNullOrEmpty(stringValue))
            {
                return false;
            }

            foreach (char c in stringValue) // string is implicitly convertible to IEnumerable<char>
            {
                // Tab, line feed and carriage return are both control and whitespace characters
                // and pass, while a character such as U+0000 or U+0007 is control only and blocks
                // the value at the first occurrence.
                if (char.IsControl(c) && !char.IsWhiteSpace(c))
                { 
                    return true;
                }
            }

            // Reached only when no character in the string was a non-whitespace control character.
            return false;
        }
		#endregion
		#endregion
	}
}
