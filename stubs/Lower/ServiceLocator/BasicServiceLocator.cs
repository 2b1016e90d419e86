// Stand-in for Siemens.Automation.ServiceLocator.BasicServiceLocator of the host's service locator:
// creates the class that [ImplementedBy(assembly, type)] on the requested interface names.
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
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }
    }
}
