/*
 * Serves as the base for property accessors whose subclasses build the getter and setter
 * delegates. Each delegate is created on first access and kept in a field. The static factory
 * sorts properties by their index parameters: an indexer gets an accessor that carries the index
 * parameter types, and any other property gets one without them. The public lookup goes through
 * the base-class cache when caching is enabled.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Reflection
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Reads and writes a property through compiled delegates; indexed properties take their index
    /// values with each call.
    /// </summary>
    public abstract class PropertyAccessor : MemberAccessor
    {
        private Delegate m_getter;
        private Delegate m_setter;

        protected PropertyAccessor(PropertyInfo property, Type declaringType, Type[] parameterTypes)
            : base(property, declaringType, parameterTypes)
        {
        }

        public abstract object Get(object instance, params object[] indexerParameters);

        public abstract void Set(object instance, object value, params object[] indexerParameters);

        protected abstract Delegate CreateGetter();

        protected abstract Delegate CreateSetter();

        /// <summary>The getter, compiled on first use.</summary>
        protected Delegate Getter
        {
            // Built on the first read and reused afterwards. If CreateGetter returns null, it is
            // called again on the next read.
            get { return m_getter ?? (m_getter = CreateGetter()); }
        }

        /// <summary>The setter, compiled on first use.</summary>
        protected Delegate Setter
        {
            get { return m_setter ?? (m_setter = CreateSetter()); }
        }

        /// <summary>The accessor of a property; cached while caching is enabled.</summary>
        public static PropertyAccessor GetPropertyAccessor(PropertyInfo property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            if (CachingEnabled)
            {
                return (PropertyAccessor)GetCreateAccessor(property);
            }

            // With caching off, every call builds a new accessor.
            return CreatePropertyAccessor(property);
        }

        internal static PropertyAccessor CreatePropertyAccessor(PropertyInfo property)
        {
            ParameterInfo[] indexParameters = property.GetIndexParameters();
            // An indexer such as this[int, string] yields the parameter types {int, string}. A
            // plain property has zero index parameters and falls through to the second branch.
            if (indexParameters.Length > 0)
            {
                var parameterTypes = new Type[indexParameters.Length];
                for (var i = 0; i < indexParameters.Length; i++)
                {
                    parameterTypes[i] = indexParameters[i].ParameterType;
                }

                return new IndexerAccessor(property.DeclaringType, parameterTypes)
                {
                    MemberInfo = property
                };
            }

            return new SimplePropertyAccessor(property.DeclaringType)
            {
                MemberInfo = property
            };
        }
    }
}
