/*
 * Creates an object for an interface type. It reads the BindToImplementationAttribute on that
 * interface, loads the named assembly, resolves the named type and instantiates it. The generic
 * overload only casts the result of the Type-based one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Activation

{
   [Private]
   static class ImplementationActivator
   {
      public static T CreateInstance<T>() where T : class
      {
         return (T)CreateInstance(typeof(T));
      }

      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Does not change behavior, a general exception may still be thrown")]
      internal static object CreateInstance(Type interfaceType)
      {
         if(!interfaceType.IsInterface)
         {
            throw new ArgumentException("Type has to be an interface type");
         }

         // Only an attribute declared on the interface itself is read, because inherit is false.
         var bindingAttribute = interfaceType.GetCustomAttribute<BindToImplementationAttribute>(false);
         if(bindingAttribute == null)
         {
            throw new ArgumentException("Interface " + interfaceType.FullName + " does not have a BindToImplementationAttribute Attribute");
         }

         var assembly = AssemblyHelper.LoadAssembly(bindingAttribute.AssemblyFileName);
         // With throwOnError set to true, an unknown type name throws here instead of returning
         // null.
         var implementationType = assembly.GetType(bindingAttribute.TypeName, true);
         // Rejects a type that lists none of its interfaces as the requested one, so the cast in
         // the generic overload succeeds for any type that gets past this check.
         if (implementationType.GetInterfaces().All(t => t != interfaceType))
         {
            throw new ArgumentException("Type " + bindingAttribute.TypeName + " does not implement provided interface " + interfaceType.FullName);
         }


         // Activator.CreateInstance(Type) needs a public parameterless constructor on the
         // implementation type.
         return Activator.CreateInstance(implementationType);
      }
   }
}
