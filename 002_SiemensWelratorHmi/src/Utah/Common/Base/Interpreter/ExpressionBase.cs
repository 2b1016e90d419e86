/*
 * Base for leaf operands of a filter expression. GetValue supplies the raw value, which by default
 * is the token text. Evaluate then converts that value to the type the enclosing comparison
 * requests. The conversion depends on the requested type: a number token becomes bool by being
 * nonzero, a string is parsed into DateTime or resolved into a Type, and anything else goes
 * through a TypeConverter kept for the last type used. GetTargetType returns null here, so a
 * comparison takes its type from the other operand.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{

    abstract class ExpressionBase : IExpression
    {
        protected Token token;

        /// <summary>
        /// Type the cached converter was built for. GetConverter rebuilds the converter only when a
        /// different type is asked for, so switching between two types rebuilds it on each switch.
        /// </summary>
        private Type converterType;

        private TypeConverter converter;

        internal ExpressionBase(Token token)
        {
            this.token = token;
        }

        public virtual object Evaluate(Type resultType, IHmiObject target)
        {
            object result = GetValue(target);
            // No conversion happens when no type is requested or the value is null; the value is
            // returned as it is.
            if (null != resultType && null != result)
            {
                if (result.GetType() != resultType)
                {
                    if (typeof(bool) == resultType && TokenTypes.Number == token.TokenType)
                    {
                        // Parses the token text, not the converted value. For example, 0 becomes
                        // false, while 5 or -1 become true.
                        int intVal = Int32.Parse(token.Value);
                        result = (0 != intVal);
                    }
                    else if (typeof(DateTime) == resultType)
                    {
                        result = DateTime.Parse(result as string, CultureInfo.InvariantCulture);
                    }
                    else if(typeof(Type).IsAssignableFrom(resultType))
                    {
                        result = TypeResolver.Resolve(result as string);
                    }
                    else
                    {
                        // The general conversion uses the invariant culture, like the DateTime
                        // parse above.
                        result = GetConverter(resultType).ConvertFrom(null, CultureInfo.InvariantCulture, result);
                    }
                }
            }
            return result;
        }

        public virtual Type GetTargetType(IHmiObject target)
        {
            return null;
        }

        public virtual string Text
        {
            get
            {
                return token.Value;
            }
        }

        internal virtual object GetValue(IHmiObject target)
        {
            string value = token.Value;
            if(null == value || 0 == String.Compare(value, "NULL", true, CultureInfo.InvariantCulture))
            {
                // NULL in any letter case, or no text at all, reads as an empty string.
                return "";
            }
            return token.Value;
        }

        internal TypeConverter GetConverter(Type type)
        {
            if (this.converterType != type)
            {
                this.converter = TypeDescriptor.GetConverter(type);
                this.converterType = type;
            }
            return this.converter;
        }

        internal Token Token
        {
            get
            {
                return token;
            }
        }

    }
}
