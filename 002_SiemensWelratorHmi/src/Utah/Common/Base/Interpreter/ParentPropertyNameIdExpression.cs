/*
 * Yields the first entry of the target's public ParentProperties string array, found by reflection
 * on the runtime type. Returns null when that property is absent, is not a string array, or is
 * empty.
 */
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class ParentPropertyNameIdExpression : IdentifierExpression
    {
        internal ParentPropertyNameIdExpression(Token token)
            : base(token)
        {
        }
        internal override object GetValue(IHmiObject target)
        {
            object result = null;
            PropertyInfo prop = target.GetType().GetProperty("ParentProperties");
            if (null != prop)
            {
                string[] parentProperties = prop.GetValue(target, null) as string[];
                if (null != parentProperties && 0 != parentProperties.Length)
                {
                    result = parentProperties[0];
                }
            }
            return result;
        }
    }
}
