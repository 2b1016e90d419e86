using System;
using System.Reflection;
using System.Reflection.Emit;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// class to manage all of the dynamic type in the dynamic assembly
    /// </summary>
    [PublicUse]
    public sealed class DynamicCodeManager
    {
        /// <summary>
        /// Private so the single static instance is the only one.
        /// </summary>
        private DynamicCodeManager()
        {
            m_WriteAssembly = false;
        }

        /// <summary>
        /// get the singleton dynamic code manager
        /// </summary>
        /// <returns>a dynamic code manager</returns>
        public static DynamicCodeManager GetManager()
        {
            return s_Instance;
        }

        /// <summary>
        /// begin to generate code in a dynamic single module of a transient assembly
        /// </summary>
        /// <returns>a module builder that can be used to generate the code</returns>
        public ModuleBuilder BeginCodeGeneration()
        {
            // The assembly and module are created once on first call; later calls return the same
            // builder, so all generated types share one module.
            if (m_ModuleBuilder == null)
            {
                AssemblyName assemblyName = new AssemblyName();
                assemblyName.Name = s_DynamicAssemblyName;
                // Run only unless m_WriteAssembly is set, which never happens in this class, so
                // the assembly is never saved.
                m_AssemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName,
                    m_WriteAssembly ? AssemblyBuilderAccess.RunAndSave : AssemblyBuilderAccess.Run);
                m_ModuleBuilder = m_AssemblyBuilder.DefineDynamicModule(s_DynamicAssemblyName + ".dll");
            }
            return m_ModuleBuilder;
        }

        /// <summary>
        /// end the generation of code base on the module builder
        /// </summary>
        /// <param name="updatedBuilder">the module builder used to generate the code before</param>
        public void EndCodeGeneration(ModuleBuilder updatedBuilder)
        {
        }

        private readonly static string s_DynamicAssemblyName = "DynamicAssembly";

        private AssemblyBuilder m_AssemblyBuilder;

        private ModuleBuilder m_ModuleBuilder;

        private bool m_WriteAssembly;

        private static DynamicCodeManager s_Instance = new DynamicCodeManager();
    }
}
