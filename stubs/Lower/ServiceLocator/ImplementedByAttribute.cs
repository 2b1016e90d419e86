// Stand-in for Siemens.Automation.ServiceLocator.ImplementedByAttribute of the host's service locator:
// names the assembly and the class that implement an interface.
using System;

namespace Siemens.Automation.ServiceLocator
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ImplementedByAttribute : Attribute
    {
        public ImplementedByAttribute(string assemblyName, string typeName)
        {
            AssemblyName = assemblyName;
            TypeName = typeName;
        }

        public string AssemblyName { get; }

        public string TypeName { get; }
    }
}
