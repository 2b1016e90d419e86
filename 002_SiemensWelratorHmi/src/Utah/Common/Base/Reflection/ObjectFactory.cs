/*
 * Builds instances of a type by reflection, either through one chosen constructor or, when built
 * from a type, through Activator, which picks a constructor that fits the arguments. The internal
 * factory method records the constructor's parameter types, or an empty list for a type, and
 * stores the member itself as MemberInfo. CreateInstance then checks which kind of member it
 * holds.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Reflection
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Creates instances of a type, through a given constructor or the one that fits the arguments.
    /// </summary>
    public sealed class ObjectFactory : MemberAccessor
    {
        private ObjectFactory(Type declaringType, Type[] parameterTypes)
            : base(null, declaringType, parameterTypes)
        {
        }

        /// <summary>Creates an instance with the given constructor arguments.</summary>
        public object CreateInstance(params object[] arguments)
        {
            var constructor = MemberInfo as ConstructorInfo;
            if (constructor != null)
            {
                return constructor.Invoke(arguments);
            }
            // Reached when the factory was made from a Type. MemberInfo is then the type itself,
            // so the cast above yields null, and binding also searches non-public instance
            // constructors.
            return Activator.CreateInstance(DeclaringType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments, null);
        }

        internal static ObjectFactory CreateObjectFactory(MemberInfo member)
        {
            var constructor = member as ConstructorInfo;
            if (constructor != null)
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                var parameterTypes = new Type[parameters.Length];
                for (var i = 0; i < parameters.Length; i++)
                {
                    parameterTypes[i] = parameters[i].ParameterType;
                }

                return new ObjectFactory(constructor.DeclaringType, parameterTypes) { MemberInfo = constructor };
            }

            var type = member as Type;
            if (type == null)
            {
                throw new ArgumentException("Only types and constructors have object factories.", "member");
            }

            return new ObjectFactory(type, Type.EmptyTypes) { MemberInfo = type };
        }
    }
}
