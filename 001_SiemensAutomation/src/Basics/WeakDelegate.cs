using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Implements an automatic mechanism to detect when target objects of published events are destroyed so the delegate
    /// will be no longer invoked in this case. It could be used to implement the weak event pattern.
    /// The instances of this class hold a weak reference to a delegate‘s target object if the target is not static,
    /// and a reference to the method being delegated to by the delegate. Derived classes call the protected
    /// <see cref="FunctionPtr"/> property to access the pointer of the underlying method. When the target object
    /// has been collected, the property <see cref="IsAlive"/> is false, so one can remove this weak delegate from the
    /// delegate list owned by the pattern implementation which causes it to be automatically released when no one
    /// references this instance anymore.
    /// </summary>
    [PublicUse]
    public abstract class WeakDelegate : ICloneable
    {
        #region Constructors

        /// <summary>
        /// Parametrized constructor initializes this delegate‘s method, if any, and its target object, if any.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Delegate is null.
        /// </exception>
        protected WeakDelegate(Delegate d)
        {
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }

            // The method is kept strongly; only the target is held weakly, so a static delegate
            // (null target) never becomes dead.
            m_Method = d.Method;
            if (d.Target != null)
            {
                // The hash is captured now because the target may be collected later, and Equals
                // and GetHashCode must stay stable after that.
                m_Target = new WeakReference(d.Target);
                m_AuxValue = d.Target.GetHashCode();
            }
        }

        #endregion

        #region Delegate

        /// <summary>
        /// Returns true if the <see cref="Target"/> is null or wraps an object which is still alive.
        /// </summary>
        public bool IsAlive
        {
            get { return (m_Target == null) || m_Target.IsAlive; }
        }

        /// <summary>
        /// Returns the object that wraps the target object of this delegate if any and otherwise null.
        /// </summary>
        public WeakReference Target
        {
            get { return m_Target; }
        }

        /// <summary>
        /// Invokes the method associated with this delegate.
        /// </summary>
        /// <param name="args"> Arguments forwarded to the associated method </param>
        /// <returns> Result of the invocation </returns>
        public object DynamicInvoke(object[] args)
        {
            return DynamicInvokeImpl(args);
        }

        #endregion // Delegate

        #region Common

        /// <summary>
        /// Returns a value indicating whether two instances of WeakDelegate are the same.
        /// </summary>
        /// <param name="obj1"> Instance of WeakDelegate </param>
        /// <param name="obj2"> Instance of WeakDelegate </param>
        /// <returns> True if the two instances are the same </returns>
        public static bool operator==(WeakDelegate obj1, WeakDelegate obj2)
        {
            object o1 = obj1;
            object o2 = obj2;

            // Both operands are cast to object so these comparisons do not recurse into this
            // operator.
            if (o1 == null && o2 == null)
            {
                return true;
            }

            return
                ((o1 != null) && (o2 != null)) ? o1.Equals(o2) : false;
        }

        /// <summary>
        /// Returns a value indicating whether two instances of WeakDelegate are not the same.
        /// </summary>
        /// <param name="obj1"> Instance of WeakDelegate </param>
        /// <param name="obj2"> Instance of WeakDelegate </param>
        /// <returns> True if the two instances are not the same </returns>
        public static bool operator!=(WeakDelegate obj1, WeakDelegate obj2)
        {
            object o1 = obj1;
            object o2 = obj2;

            if (o1 == null && o2 == null)
            {
                return false;
            }

            return
                ((o1 == null) || (o2 == null)) ? true : !o1.Equals(o2);
        }

        #endregion // Common

        #region ICloneable

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns> Cloned instance of WeakDelegate </returns>
        public virtual object Clone()
        {
            // The shallow copy shares the same WeakReference and cached function pointer with the
            // original.
            return MemberwiseClone();
        }

        #endregion // ICloneable

        #region object

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // return false if not valid object
            if (obj == null)
            {
                return false;
            }

            // return false if not of correct type
            WeakDelegate objWeakDelegate = (obj as WeakDelegate);
            // Casting to WeakDelegate selects the overloaded operator, which treats a null operand
            // as unequal to a non-null one.
            if (objWeakDelegate == (WeakDelegate) null)
            {
                return false;
            }

            // return false if only one is static
            if (IsStatic ^ objWeakDelegate.IsStatic)
            {
                return false;
            }

            // return false if methods are different
            if (!m_Method.Equals(objWeakDelegate.m_Method))
            {
                return false;
            }

            // return false if target and auxValue are different
            if (IsStatic)
            {
                // static method, so compare only types
                return (GetType() == obj.GetType());
            }
            else
            {
                // instance method, so do more checks before comparing the targets
                if (m_AuxValue != objWeakDelegate.m_AuxValue)
                {
                    return false;
                }

                // we may have WeakReferences to null
                Object obj1 = Target.Target;
                Object obj2 = objWeakDelegate.Target.Target;

                if ((obj1 != obj2))
                {
                    return false;
                }

                // compare types only if not failed yet
                return (GetType() == obj.GetType());
            }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // This mirrors Equals, so equal instances get equal hashes even after their targets
            // are collected.
            if (m_Target != null)
            {
                return m_AuxValue ^ m_Method.GetHashCode();
            }
            else
            {
                return m_Method.GetHashCode();
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override String ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}({1}.{2})",
                                 GetType().Name,
                                 m_Method.ReflectedType.FullName,
                                 m_Method.Name);
        }

        #endregion // object

        /// <summary>
        /// Returns the method associated with this delegate.
        /// </summary>
        public MethodInfo Method
        {
            get { return m_Method; }
        }

        /// <summary>
        /// Returns true if the target is strongly typed and static.
        /// </summary>
        public bool IsStatic
        {
            get { return null == m_Target; }
        }

        /// <summary>
        /// Provides access to the pointer (handle) of the underlying method. The pointer is determined on first
        /// access and cached afterwards.
        /// </summary>
        protected IntPtr FunctionPtr
        {
            get
            {
                // determine the function pointer on first access
                if (m_FunctionPtr == IntPtr.Zero)
                {
                    m_FunctionPtr = m_Method.MethodHandle.GetFunctionPointer();
                }

                return m_FunctionPtr;
            }
        }

        /// <summary>
        /// This method must not call the <see cref="DynamicInvoke"/> method, this would lead to a
        /// stack overflow. It is implementation specific what arguments it accepts and how it will throw
        /// exceptions.
        /// How to throw it:
        ///   1. It could just catch <see cref="TargetInvocationException"/>, rethrowing of the inner exception.
        ///   2. It could handle <see cref="TargetInvocationException"/>, wrap it into derived class
        ///      and throw the wrapping exception instead of the inner one.
        ///   3. It could catch all exceptions from being handled on top level to wrap them.
        /// </summary>
        /// <param name="args"> Array containing parameters which will be forwarded as arguments to the associated method </param>
        /// <returns> Result of the invocation </returns>
        protected virtual object DynamicInvokeImpl(object[] args)
        {
            object result = null;
            // A collected target makes the call a no-op that returns null instead of throwing.
            if (m_Target != null)
            {
                object target = m_Target.Target;
                if (null != target)
                {
                    result = m_Method.Invoke(target, args);
                }
            }
            else
            {
                result = m_Method.Invoke(null, args);
            }

            return result;
        }

        /// <summary>
        /// Creates new instance of a class derived from the given invokerBaseClass by dynamically implementing all of their virtual instance methods in a way, in which the invokerBaseClass defines via the method's MethodInfo, which implementation to invoke.
        /// </summary>
        /// <param name="invokerBaseClass"> Derived instance of the invokerBaseClass </param>
        /// <returns> Instance of the derived class </returns>
        protected static object CreateUnsafeInvokerClass(Type invokerBaseClass)
        {
            if (invokerBaseClass == null)
            {
                throw new ArgumentNullException("invokerBaseClass");
            }

            // The generated type is created inside the manager's Begin/End bracket, and the
            // instance is built before EndCodeGeneration.
            DynamicCodeManager manager = DynamicCodeManager.GetManager();
            ModuleBuilder moduleBuilder = manager.BeginCodeGeneration();

            string className = GetUniqueClassName(invokerBaseClass);
            TypeBuilder typeBuilder = moduleBuilder.DefineType(
                className, TypeAttributes.Public | TypeAttributes.Sealed, invokerBaseClass);

            // Only public instance methods declared directly on the base class get an override;
            // each must end with an IntPtr parameter that is the function pointer.
            foreach (MethodInfo methodPrototype in invokerBaseClass.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                CreateUnsafeInvoker(typeBuilder, methodPrototype);
            }

            ConstructorBuilder constructorBuilder = typeBuilder.DefineConstructor(
                MethodAttributes.Public, CallingConventions.Standard, null);

            ILGenerator constructorGenerator = constructorBuilder.GetILGenerator();
            constructorGenerator.Emit(OpCodes.Ret);

            Type createdType = typeBuilder.CreateType();
            object result = createdType.GetConstructor(Type.EmptyTypes).Invoke(null);

            manager.EndCodeGeneration(moduleBuilder);
            return result;
        }

        /// <summary>
        /// Emits an override that forwards all arguments except the last to the function pointer
        /// held in that last argument via calli, so no reflection is used per call.
        /// </summary>
        private static void CreateUnsafeInvoker(TypeBuilder typeBuilder, MethodInfo methodPrototype)
        {
            ParameterInfo[] parameters = methodPrototype.GetParameters();
            Type[] parameterTypes = new Type[parameters.Length];
            for (int idx = 0; idx < parameterTypes.Length; ++idx)
            {
                parameterTypes[idx] = parameters[idx].ParameterType;
            }

            MethodBuilder methodBuilder = typeBuilder.DefineMethod(methodPrototype.Name,
                                                                   MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                                                                   CallingConventions.Standard | CallingConventions.HasThis,
                                                                   methodPrototype.ReturnType, parameterTypes);

            // duplicate parameters
            ILGenerator generator = methodBuilder.GetILGenerator();
            // Argument 0 is the invoker instance itself and is skipped; the final argument loaded
            // is the function pointer that calli consumes.
            for (int it = 1; it <= parameterTypes.Length; ++it)
            {
                Ldarg(generator, it);
            }

            // The calli signature excludes the trailing pointer parameter; a prototype with no
            // parameters would make this length negative.
            Type[] signature = new Type[parameterTypes.Length - 1];
            Array.Copy(parameterTypes, 0, signature, 0, parameterTypes.Length - 1);

            SignatureHelper signatureHelper = SignatureHelper.GetMethodSigHelper(typeBuilder.Module,
                                                                                 methodPrototype.ReturnType, signature);

            generator.Emit(OpCodes.Calli, signatureHelper);
            generator.Emit(OpCodes.Ret);
        }

        private static void Ldarg(ILGenerator generator, int parameterNumber)
        {
            switch (parameterNumber)
            {
                case 0:
                    generator.Emit(OpCodes.Ldarg_0);
                    break;

                case 1:
                    generator.Emit(OpCodes.Ldarg_1);
                    break;

                case 2:
                    generator.Emit(OpCodes.Ldarg_2);
                    break;

                case 3:
                    generator.Emit(OpCodes.Ldarg_3);
                    break;

                default:
                    // Ldarg_S takes an unsigned byte, so this path only covers parameter numbers 4
                    // to 255.
                    generator.Emit(OpCodes.Ldarg_S, (byte)parameterNumber);
                    break;
            }
        }

        private static string GetUniqueClassName(Type invokerBaseClass)
        {
            // The Interlocked counter keeps type names unique within the shared dynamic module,
            // even when creations run at the same time.
            int count = System.Threading.Interlocked.Increment(ref s_UnsafeInvokerCount);
            return "WeakMulticastDelegate.Invoker" + count.ToString(CultureInfo.InvariantCulture) + "." + invokerBaseClass.Name +
                   "Impl";
        }

        private readonly MethodInfo m_Method;

        private readonly WeakReference m_Target;
        private IntPtr m_FunctionPtr;

        // aux member to store the hashcode of the target of the m_Target in case it is not static
        private readonly int m_AuxValue;

        /// <summary>
        /// Static member used to create different class names for each dynamically generated type (per module).
        /// </summary>
        private static int s_UnsafeInvokerCount;
    }
}
