/*
 * Reads the GroupId entry of the target's Properties dictionary, found by reflection. It reports
 * Guid as its comparison type, so the other operand's text is converted to a Guid before
 * comparing. Yields null when the property is missing or is not an IDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class UniqueGroupIdExpression : IdentifierExpression
    {
        internal UniqueGroupIdExpression(Token token)
            : base(token)
        {
        }

        public override Type GetTargetType(IHmiObject target)
        {
            return typeof(Guid);
        }

        internal override object GetValue(IHmiObject target)
        {
            object result = null;
            PropertyInfo prop = target.GetType().GetProperty("Properties");
            if (null != prop)
            {
                IDictionary properties = prop.GetValue(target, null) as IDictionary;
                if (null != properties)
                {
                    result = properties["GroupId"];
                }
            }
            return result;
        }
    }
}
