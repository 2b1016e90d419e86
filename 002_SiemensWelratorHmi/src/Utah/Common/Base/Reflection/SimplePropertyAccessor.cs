using System;
using System.Linq.Expressions;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Reflection
{
    /// <summary>
    /// SimplePropertyAccessor reads or writes a simple property using cached delegates.
    /// </summary>
    internal sealed class SimplePropertyAccessor : PropertyAccessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimplePropertyAccessor"/> class.
        /// </summary>
        /// <param name="instanceType">The type of object which holds the property being accessed.</param>
        internal SimplePropertyAccessor(Type instanceType)
            : base(null, instanceType, null)
        {
        }


        /// <summary>
        /// The property's setter delegate.
        /// </summary>
        private delegate void PropertySetter(object instance, object value);


        /// <summary>
        /// The property's getter delegate.
        /// </summary>
        private delegate object PropertyGetter(object instance);


        #region PropertyAccessor Methods

        /// <summary>Sets the property's value.</summary>
        /// <param name="instance">The object whose property will be set.</param>
        /// <param name="value">The property's new value.</param>
        /// <param name="indexerParameters">Indexer parameters (will be ignored).</param>
        public override void Set(object instance, object value, params object[] indexerParameters)
        {
            ((PropertySetter)Setter)(instance, value);
        }


        /// <summary>Gets the property's value.</summary>
        /// <param name="instance">The object whose property will be gotten.</param>
        /// <param name="indexerParameters">Indexer parameters (will be ignored).</param>
        /// <returns>The property's current value.</returns>
        public override object Get(object instance, params object[] indexerParameters)
        {
            // The cast holds because CreateGetter builds exactly a PropertyGetter; any other
            // delegate type there would fail here with InvalidCastException.
            return ((PropertyGetter)Getter)(instance);
        }


        /// <summary>
        /// Creates the property getter delegate.
        /// </summary>
        /// <returns>
        /// The property getter delegate.
        /// </returns>
        protected override Delegate CreateGetter()
        {
            // Passing true also finds non-public getters, so private and internal properties can
            // be read.
            MethodInfo getMethod = ((PropertyInfo)MemberInfo).GetGetMethod(true);
            ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
            // A static property gets a null instance expression, and the instance argument is then
            // ignored.
            UnaryExpression instanceCast = getMethod.IsStatic ? null : Expression.Convert(instance, DeclaringType);
            MemberExpression property = Expression.Property(instanceCast, (PropertyInfo)MemberInfo);
            // Boxing to object lets one delegate signature serve value-type and reference-type
            // properties alike.
            UnaryExpression propertyCast = Expression.Convert(property, typeof(object));

            Expression<PropertyGetter> lambda;
            // The instance parameter must be the same expression object used inside the body, or
            // the lambda has an unbound parameter.
            lambda = Expression.Lambda<PropertyGetter>(propertyCast, instance);  // instance => (object)instance.Property

            return lambda.Compile();
        }


        /// <summary>
        /// Creates the property setter delegate.
        /// </summary>
        /// <returns>
        /// The property setter delegate.
        /// </returns>
        protected override Delegate CreateSetter()
        {
            PropertyInfo property = (PropertyInfo)MemberInfo;
            // Passing true also finds non-public setters, so a private setter can still be
            // written.
            MethodInfo setMethod = property.GetSetMethod(true);

            ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
            ParameterExpression value = Expression.Parameter(typeof(object), "value");
            // As with the getter, a static setter ignores the instance argument.
            UnaryExpression instanceCast = setMethod.IsStatic ? null : Expression.Convert(instance, DeclaringType);
            // This cast unboxes or casts the value. A wrong type throws InvalidCastException, and
            // null for a value-type property throws NullReferenceException when the delegate runs.
            UnaryExpression valueCast = Expression.Convert(value, property.PropertyType);

            Expression<PropertySetter> lambda;
            // The setter method is called directly, so any logic in the property's set accessor
            // runs.
            lambda = Expression.Lambda<PropertySetter>(Expression.Call(instanceCast, setMethod, valueCast), instance, value);  // (instance, value) => instance.Property = (PropertyType)value

            return lambda.Compile();
        }

        #endregion
    }
}
