/*
 * Builds and caches compiled delegates that call methods and indexers with plain object arguments,
 * so a call does not go through reflection's Invoke. A caller asks MethodInvoker.GetMethodInvoker
 * for a MethodInfo. When caching is on, it reads the shared static cache in MemberAccessor under a
 * lock; CreateAccessor is handed to that cache and picks an accessor kind from the member type.
 * CreateMethodInvoker picks ActionInvoker for void methods and FunctionInvoker for all others.
 * Each subclass compiles its expression tree into a delegate only when that delegate is first
 * requested. Accessors compare and hash by the MemberInfo they wrap.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Reflection
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
    using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;

    /// <summary>
    /// Delegate shapes the compiled lambdas are cast to. The instance comes as object, each index
    /// or method argument is one slot of the object array in parameter order, and the setter takes
    /// the new value as a separate argument.
    /// </summary>
    internal delegate object IndexerGetter(object instance, object[] indexArguments);
    internal delegate void IndexerSetter(object instance, object value, object[] indexArguments);
    internal delegate void AnyAction(object target, object[] arguments);
    internal delegate object AnyFunction(object target, object[] arguments);

    /// <summary>
    /// Reads and writes an indexed property. The base constructor gets a null member, so MemberInfo
    /// must be assigned before a delegate is built, because CreateGetter and CreateSetter cast it
    /// to PropertyInfo.
    /// </summary>
    internal sealed class IndexerAccessor : PropertyAccessor
    {
        internal IndexerAccessor(Type instanceType, Type[] parameterTypes)
            : base(null, instanceType, parameterTypes)
        {
        }

        public override void Set(object instance, object value, params object[] indexerParameters)
        {
            ((IndexerSetter)this.Setter)(instance, value, indexerParameters);
        }

        /// <summary>
        /// The index arguments are passed through unchanged, so their count and types must match
        /// the parameter types given at construction; the compiled lambda casts each slot.
        /// </summary>
        public override object Get(object instance, params object[] indexerParameters)
        {
            return ((IndexerGetter)this.Getter)(instance, indexerParameters);
        }

        protected override Delegate CreateGetter()
        {
            var pi = (PropertyInfo)this.MemberInfo;
            var mi = pi.GetGetMethod(true);
            var instanceParam = Expression.Parameter(typeof(object), "instance");
            var indexArgumentsParam = Expression.Parameter(typeof(object[]), "indexArguments");
            // One conversion per index parameter. For an indexer this[int row, string col], slot 0
            // is converted to int and slot 1 to string, and a slot whose value does not fit fails
            // when the delegate runs.
            var indexArgumentExpresions = new UnaryExpression[this.GetParameterTypes().Length];

            for (int i = 0; i < this.GetParameterTypes().Length; i++)
            {
                indexArgumentExpresions[i] =
                    Expression.Convert(
                        Expression.ArrayIndex(indexArgumentsParam, Expression.Constant(i)),
                        this.GetParameterTypes()[i]);
            }

            // The instance is cast to DeclaringType so the getter method can be bound to it.
            var instanceExpression = Expression.Convert(instanceParam, this.DeclaringType);

            var call = Expression.Call(instanceExpression, mi, indexArgumentExpresions);

            // The result is converted to object, so value-type property values come back boxed.
            return Expression.Lambda<IndexerGetter>(
                Expression.Convert(call, typeof(object)), 
                instanceParam,
                indexArgumentsParam).Compile();
        }

        protected override Delegate CreateSetter()
        {
            var pi = (PropertyInfo)this.MemberInfo;
            var mi = pi.GetSetMethod(true);
            var instanceParam = Expression.Parameter(typeof(object), "instance");
            var valueParam = Expression.Parameter(typeof(object), "value");
            var indexArgumentsParam = Expression.Parameter(typeof(object[]), "indexArguments");
            // One slot more than the index count, because an indexer's set accessor takes the
            // index arguments first and the new value last. For this[int row, string col], slots 0
            // and 1 hold the indices and slot 2 holds the value converted to PropertyType.
            var indexArgumentExpresions = new UnaryExpression[this.GetParameterTypes().Length + 1];

            for (int i = 0; i < this.GetParameterTypes().Length; i++)
            {
                indexArgumentExpresions[i] =
                    Expression.Convert(
                        Expression.ArrayIndex(indexArgumentsParam, Expression.Constant(i)),
                        this.GetParameterTypes()[i]);
            }

            indexArgumentExpresions[this.GetParameterTypes().Length] = Expression.Convert(valueParam, pi.PropertyType);
            
            var instanceExpression = Expression.Convert(instanceParam, this.DeclaringType);
            var call = Expression.Call(instanceExpression, mi, indexArgumentExpresions);

            var result = Expression.Lambda<IndexerSetter>(
                call,
                instanceParam,
                valueParam,
                indexArgumentsParam);

            return result.Compile();
        }
    }

    internal sealed class FunctionInvoker : MethodInvoker
    {
        internal FunctionInvoker(Type instanceType, Type[] parameterTypes)
            : base(null, instanceType, parameterTypes)
        {
        }

        public override object Invoke(object instance, params object[] parameters)
        {
            return ((AnyFunction)this.Invoker)(instance, parameters);
        }

        protected override Delegate CreateInvoker()
        {
            var mi = (MethodInfo)this.MemberInfo;
            var instanceParam = Expression.Parameter(typeof(object), "target");
            var argumentsParam = Expression.Parameter(typeof(object[]), "arguments");
            var methodArgumentExpresions = new UnaryExpression[this.GetParameterTypes().Length];

            for (int i = 0; i < this.GetParameterTypes().Length; i++)
            {
                Type paramType = this.GetParameterTypes()[i];

                // Expression.Convert cannot target a by-ref type, so ref and out parameters are
                // converted to their element type and the call receives the value held in that
                // array slot.
                if (paramType.IsByRef)
                {
                    paramType = paramType.GetElementType() ?? paramType;
                }

                methodArgumentExpresions[i] =
                    Expression.Convert(
                        Expression.ArrayIndex(argumentsParam, Expression.Constant(i)),
                        paramType);
            }

            // Static methods get a null instance expression, so the target argument is ignored for
            // them.
            UnaryExpression instanceExpression = (mi.IsStatic) ? null : Expression.Convert(instanceParam, this.DeclaringType);
            var call = Expression.Call(instanceExpression, mi, methodArgumentExpresions);

            // Boxing the return value to object lets one delegate shape serve every return type.
            // For int Add(int a, int b), Invoke(obj, new object[] { 2, 3 }) unboxes both slots to
            // int and returns a boxed 5.
            return Expression.Lambda<AnyFunction>(
                Expression.Convert(call, typeof(object)),
                instanceParam,
                argumentsParam).Compile();
        }
    }

    internal sealed class ActionInvoker : MethodInvoker
    {
        internal ActionInvoker(Type instanceType, Type[] parameterTypes)
            : base(null, instanceType, parameterTypes)
        {
        }

        public override object Invoke(object instance, params object[] parameters)
        {
            ((AnyAction)this.Invoker)(instance, parameters);
            // Void methods have no result, so Invoke reports null.
            return null;
        }

        protected override Delegate CreateInvoker()
        {
            MethodInfo mi = (MethodInfo)this.MemberInfo;
            var instanceParam = Expression.Parameter(typeof(object), "instance");
            var argumentsParam = Expression.Parameter(typeof(object[]), "parameters");

            var methodArgumentExpresions = new UnaryExpression[this.GetParameterTypes().Length];

            for (int i = 0; i < this.GetParameterTypes().Length; i++)
            {
                Type paramType = this.GetParameterTypes()[i];
                if (paramType.IsByRef)
                {
                    paramType = paramType.GetElementType() ?? paramType;
                }

                methodArgumentExpresions[i] = Expression.Convert(
                    Expression.ArrayIndex(argumentsParam, Expression.Constant(i)), paramType);
            }

            UnaryExpression instanceExpression = (mi.IsStatic) ? null : Expression.Convert(instanceParam, this.DeclaringType);
            var call = Expression.Call(instanceExpression, mi, methodArgumentExpresions);

            // The call is not wrapped in a conversion, since a void call has no value to box.
            return Expression.Lambda<AnyAction>(
                call,
                instanceParam,
                argumentsParam).Compile();
        }
    }

    public abstract class MemberAccessor
    {
        /// <summary>
        /// Shared by every accessor kind and keyed by MemberInfo. Reads through GetCreateAccessor
        /// and writes from the constructor both lock on the cache object itself.
        /// </summary>
        private static readonly Cache<MemberInfo, MemberAccessor> s_AccessorCache;
        private readonly Type[] s_ParameterTypes;
        private readonly Type s_DeclaringType;

        static MemberAccessor()
        {
            // CreateAccessor is handed to the cache as its factory and 1024 as its size, and
            // caching starts switched on.
            s_AccessorCache = new Cache<MemberInfo, MemberAccessor>(CreateAccessor, 1024);
            CachingEnabled = true;
        }

        protected MemberAccessor(MemberInfo member, Type declaringType, Type[] parameterTypes)
        {
            // Only accessors built with a member register themselves, and a new registration
            // replaces any earlier entry for that member. The method invokers here pass null and
            // set MemberInfo afterwards, so they skip this block.
            if (member != null)
            {
                this.MemberInfo = member;
                if (CachingEnabled)
                {
                    lock (s_AccessorCache)
                    {
                        s_AccessorCache[member] = this;
                    }
                }
            }

            this.s_DeclaringType = declaringType;

            // A null list is turned into an empty array, so subclasses can read the Length of
            // GetParameterTypes without a null check.
            if (parameterTypes == null)
            {
				parameterTypes = Type.EmptyTypes;
            }

            this.s_ParameterTypes = parameterTypes;
        }

        /// <summary>
        /// Zero switches caching off and clears the cache, a positive size switches caching back on
        /// and resizes the cache, and a negative size throws. While caching is off, the getter
        /// reports 0 whatever the cache's capacity is.
        /// </summary>
        public static int CacheSize
        {
            get
            {
                if (!CachingEnabled)
                {
                    return 0;
                }

                return s_AccessorCache.Capacity;
            }

            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                if (value == 0)
                {
                    CachingEnabled = false;
                    s_AccessorCache.Clear();
                    return;
                }

                CachingEnabled = true;
                s_AccessorCache.Capacity = value;
            }
        }

        public static bool CachingEnabled
        {
            get; set;
        }

        public static CacheBehavior CacheBehavior
        {
            get
            {
                return s_AccessorCache.Behavior;
            }

            set
            {
                s_AccessorCache.Behavior = value;
            }
        }

        protected Type DeclaringType
        {
            get
            {
                return this.s_DeclaringType;
            }
        }

        protected Type[] GetParameterTypes()
        {
            return this.s_ParameterTypes;
        }

        protected MemberInfo MemberInfo
        {
            get; set;
        }

        /// <summary>
        /// Equality follows the wrapped MemberInfo, which is also the cache's key, so two accessors
        /// for the same member compare equal whatever their class.
        /// </summary>
        public override bool Equals(object obj)
        {
            MemberAccessor other = obj as MemberAccessor;

            return other != null && object.Equals(other.MemberInfo, this.MemberInfo);
        }

        public override int GetHashCode()
        {
            if (this.MemberInfo == null)
            {
                return base.GetHashCode();
            }

            return this.MemberInfo.GetHashCode();
        }

        public override string ToString()
        {
            if (this.MemberInfo == null)
            {
                return base.ToString();
            }

            // Gives the member kind followed by its reflection text, for example "Method: " and
            // then the method signature.
            return this.MemberInfo.MemberType + ": " + this.MemberInfo.ToString();
        }

        /// <summary>
        /// Reads the cache under the same lock the constructor uses when it writes to it.
        /// </summary>
        protected static MemberAccessor GetCreateAccessor(MemberInfo memberInfo)
        {
            lock (s_AccessorCache)
            {
                return s_AccessorCache[memberInfo];
            }
        }

        /// <summary>
        /// Checks run in this order: methods, properties, types and constructors, then fields.
        /// ConstructorInfo is not a MethodInfo, so constructors reach the ObjectFactory branch. Any
        /// other member kind throws NotSupportedException.
        /// </summary>
        private static MemberAccessor CreateAccessor(MemberInfo member)
        {
            var method = member as MethodInfo;

            if (method != null)
            {
                return MethodInvoker.CreateMethodInvoker(method);
            }

            var property = member as PropertyInfo;
            if (property != null)
            {
                return PropertyAccessor.CreatePropertyAccessor(property);
            }

            if (member is Type || member is ConstructorInfo)
            {
                return ObjectFactory.CreateObjectFactory(member);
            }

            var field = member as FieldInfo;
            if (field != null)
            {
                return FieldAccessor.CreateFieldAccessor(field);
            }

            throw new NotSupportedException("Caching " + member.MemberType + " is not supported.");
        }
    }

    public abstract class MethodInvoker : MemberAccessor
    {
        private Delegate m_invoker;

        public abstract object Invoke(object instance, params object[] parameters);

        protected abstract Delegate CreateInvoker();

        protected MethodInvoker(MethodInfo method, Type declaringType, Type[] parameterTypes)
            : base(method, declaringType, parameterTypes)
        {
        }

        /// <summary>
        /// Built on first use by the subclass's CreateInvoker and kept for every later call, so the
        /// expression is compiled once per invoker.
        /// </summary>
        protected Delegate Invoker
        {
            get { return m_invoker ?? (m_invoker = CreateInvoker()); }
        }

        public static MethodInvoker GetMethodInvoker(MethodInfo method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            // With caching on, the cached accessor for this method is cast to MethodInvoker.
            // Otherwise every call makes a new invoker with its own compiled delegate.
            if (CachingEnabled)
            {
                return (MethodInvoker)GetCreateAccessor(method);
            }

            return CreateMethodInvoker(method);
        }

        internal static MethodInvoker CreateMethodInvoker(MethodInfo method)
        {
            ParameterInfo[] paramInfos = method.GetParameters();
            var paramTypes = new Type[paramInfos.Length];
            
            for (var i = 0; i < paramInfos.Length; i++)
            {
                paramTypes[i] = paramInfos[i].ParameterType;
            }
            
            // The return type alone picks the subclass: void methods get ActionInvoker and all
            // others get FunctionInvoker. MemberInfo is set by the initializer after the base
            // constructor has run with null, so that constructor does not write the new invoker
            // into the cache.
            if (method.ReturnType == typeof(void))
            {
                return new ActionInvoker(method.DeclaringType, paramTypes)
                {
                    MemberInfo = method
                };
            }

            return new FunctionInvoker(method.DeclaringType, paramTypes)
            {
                MemberInfo = method
            };
        }
    }
}
