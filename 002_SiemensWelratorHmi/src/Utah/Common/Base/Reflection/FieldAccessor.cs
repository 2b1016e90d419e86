/*
 * Wraps a FieldInfo so that a field's value can be read and written on a given instance by
 * reflection. Instances come only from the internal factory method, which rejects a null field.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Reflection
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Reads and writes a field.
    /// </summary>
    public sealed class FieldAccessor : MemberAccessor
    {
        /// <summary>
        /// A field takes no arguments, so the base gets an empty list of parameter types.
        /// </summary>
        private FieldAccessor(FieldInfo field)
            : base(field, field.DeclaringType, Type.EmptyTypes)
        {
        }

        public object Get(object instance)
        {
            return ((FieldInfo)MemberInfo).GetValue(instance);
        }

        public void Set(object instance, object value)
        {
            ((FieldInfo)MemberInfo).SetValue(instance, value);
        }

        internal static FieldAccessor CreateFieldAccessor(FieldInfo field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }

            return new FieldAccessor(field);
        }
    }
}
