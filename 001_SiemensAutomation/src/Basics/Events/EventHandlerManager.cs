/*
 * Creates BaseEventHandler instances for an event-args type, taking the handler class from an
 * explicit argument, from a registry keyed by the args type's FullName, or from a class emitted at
 * run time. RegisterEventHandler fills that registry, and CreateInstance adds each emitted class
 * to it, so each args type gets at most one emitted class. Emitted classes live in one dynamic
 * module created on first need; their HandleEventImpl passes its arguments on to the non-public
 * HandleEvent of the base class. One shared instance is reached through Instance.
 */
using System;
using System.Collections;
using System.Reflection.Emit;
using System.Reflection;

namespace Siemens.Automation.Basics.Events
{
    internal class EventHandlerManager : IEventHandlerManager
    {
        /// <summary>
        /// LazyThreadSafetyMode.None builds the instance on first access without any locking.
        /// </summary>
        private static readonly Lazy<EventHandlerManager> s_Instance = new Lazy<EventHandlerManager>(
            () => new EventHandlerManager(),
            System.Threading.LazyThreadSafetyMode.None);

        private EventHandlerManager(){}
        internal static EventHandlerManager Instance{get{return s_Instance.Value;}}

        private ModuleBuilder typeModule;

        /// <summary>
        /// Only the first registration for a FullName counts: registering the same args type twice
        /// returns true, then false, and keeps the first handler type. The handler type is not
        /// checked here; CreateInstance later builds it through Activator with one EventTargets
        /// argument.
        /// </summary>
        public bool RegisterEventHandler(Type eventArgsType, Type eventHandlerType)
        {
            bool registered = false;
            if (types.Contains(eventArgsType.FullName) == false)
            {
                types.Add(eventArgsType.FullName, eventHandlerType);
                registered = true;
            }
            return registered;
        }

        /// <summary>
        /// Maps an args FullName to a handler Type and holds both registered and emitted types.
        /// </summary>
        private Hashtable types = new Hashtable();

        /// <summary>
        /// Creates a handler for a specific type of event arguments data
        /// </summary>
        /// <param name="eventArgsType">Type of event argument data</param>
        /// <param name="handlerType">Type of the desired event handler type. If this argument is null the 
        /// event handler type will be generated via emit</param>
        /// <returns>new event handler object</returns>
        public BaseEventHandler
            CreateInstance(
            Type eventArgsType,
            Type handlerType,
            EventTargets targets)
        {
            if (null == eventArgsType)
            {
                throw new ArgumentNullException("eventArgsType");
            }

            // An explicit handler type bypasses the registry and is not added to it.
            if (null == handlerType)
            {
                //try to find the type using the type hashtable
                handlerType = (types[eventArgsType.FullName] as Type);
            }

            if (null == handlerType)
            {
                // The dynamic assembly is created once with Run access, so the generated types
                // exist only in memory for this process.
                if (null == (Module) typeModule)
                {
                    AssemblyName assemblyName = new AssemblyName();
                    assemblyName.Name = "EventHandlerAssembly";
                    AssemblyBuilder assemblyBuilder =
                        AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
                    typeModule = assemblyBuilder.DefineDynamicModule("EventHandlerModule");
                }

                // The generated type name uses the FullName, so argument types with the same
                // short Name in different namespaces get distinct names in the one module.
                TypeBuilder typeBuilder = typeModule.DefineType("EventHandler_For_" + eventArgsType.FullName,
                    TypeAttributes.Public,
                    typeof (BaseEventHandler));

                // The signature must match the non-public BaseEventHandler constructor that takes
                // EventTargets, because the emitted body calls that constructor directly.
                Type[] constructorParameters = {typeof (EventTargets)};
                ConstructorBuilder constructorBuilder =
                    typeBuilder.DefineConstructor(
                        MethodAttributes.Public,
                        CallingConventions.Standard,
                        constructorParameters);

                ConstructorInfo baseConstructor =
                    typeof (BaseEventHandler).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic,
                                                             null,
                                                             constructorParameters,
                                                             null);

                ILGenerator ilGenerator = constructorBuilder.GetILGenerator();
                // The IL loads this and the targets argument, calls the base constructor and
                // returns.
                ilGenerator.Emit(OpCodes.Ldarg_0);
                ilGenerator.Emit(OpCodes.Ldarg_1);
                ilGenerator.Emit(OpCodes.Call, baseConstructor);
                ilGenerator.Emit(OpCodes.Ret);

                // define the method
                MethodBuilder methodBuilder = typeBuilder.DefineMethod(
                    "HandleEventImpl",
                    MethodAttributes.Public,
                    typeof (void),
                    new[] {typeof (object), eventArgsType});

                // The first non-public instance method named HandleEvent becomes the call target
                // of the emitted method.
                MemberInfo[] baseMembers = typeof (BaseEventHandler).FindMembers(MemberTypes.Method,
                    BindingFlags.NonPublic | BindingFlags.Instance,
                    Type.FilterName,
                    "HandleEvent");
                MethodInfo baseMethodInfo = null;

                if (null != baseMembers && baseMembers.Length != 0)
                {
                    baseMethodInfo = baseMembers[0] as MethodInfo;
                }

                ilGenerator = methodBuilder.GetILGenerator();

                // The emitted body passes this, the sender and the typed args straight to
                // HandleEvent and adds no logic of its own.
                ilGenerator.Emit(OpCodes.Ldarg_0);
                ilGenerator.Emit(OpCodes.Ldarg_1);
                ilGenerator.Emit(OpCodes.Ldarg_2);
                ilGenerator.Emit(OpCodes.Call, baseMethodInfo);
                ilGenerator.Emit(OpCodes.Ret);

                handlerType = typeBuilder.CreateType();
                // Caching under the FullName lets a later request for the same args type reuse
                // this class, so no duplicate type name is defined in the module.
                types.Add(eventArgsType.FullName, handlerType);
            }

            BaseEventHandler eventHandler = null;
            if (null != handlerType)
            {
                // Whichever type was resolved needs a public constructor taking EventTargets;
                // emitted types provide one, and registered or explicit types must provide it
                // themselves.
                eventHandler = (BaseEventHandler) Activator.CreateInstance(
                    handlerType,
                    new object[] {targets});
            }

            return eventHandler;
        }
    }
}
