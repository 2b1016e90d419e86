// Stand-in for Siemens.Automation.ServiceLocator.BasicServiceLocator of the host's service locator:
// creates the class that [ImplementedBy(assembly, type)] on the requested interface names. Of the given
// arguments, the locator passes as many leading ones as the class's widest fitting constructor takes.
using System;
using System.Linq;
using System.Reflection;

namespace Siemens.Automation.ServiceLocator
{
    public static class BasicServiceLocator
    {
        public static T CreateInstance<T>() where T : class
        {
            return CreateInstance<T>(null);
        }

        public static T CreateInstance<T>(object[] args) where T : class
        {
            var attribute = (ImplementedByAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ImplementedByAttribute), false);
            if (attribute == null)
            {
                throw new InvalidOperationException($"{typeof(T).FullName} names no implementation ([ImplementedBy] is missing).");
            }
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies()
                                    .FirstOrDefault(a => string.Equals(a.GetName().Name, attribute.AssemblyName, StringComparison.OrdinalIgnoreCase))
                                ?? Assembly.Load(attribute.AssemblyName);
            Type type = assembly.GetType(attribute.TypeName, true);
            args = args ?? new object[0];
            ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(c => Fits(c.GetParameters(), args))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new MissingMethodException($"{type.FullName} has no constructor that takes the given {args.Length} arguments.");
            }
            return (T)constructor.Invoke(args.Take(constructor.GetParameters().Length).ToArray());
        }

        private static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length > args.Length)
            {
                return false;
            }
            for (int i = 0; i < parameters.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType;
                if (args[i] == null ? parameterType.IsValueType : !parameterType.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
