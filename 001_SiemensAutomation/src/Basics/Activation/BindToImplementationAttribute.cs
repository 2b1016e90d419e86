/*
 * Marks an interface with the assembly file name and type name of its implementation.
 * ImplementationActivator reads these two values to load that type and create an instance of it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Activation
{
   // ReSharper disable once InconsistentNaming
   [Private]
   [AttributeUsage(AttributeTargets.Interface)]
   class BindToImplementationAttribute : Attribute
   {
      public string AssemblyFileName
      {
         get;
      }

      public string TypeName
      {
         get;
      }

      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Does not change behavior, a general exception may still be thrown")]
      public BindToImplementationAttribute(string assemblyFileName, string typeName)
      {
         // Both names must be non-blank, and each failure names its own parameter. The properties
         // are set only after both checks pass.
         if (string.IsNullOrWhiteSpace(assemblyFileName))
         {
            throw new ArgumentException("Value cannot be null or whitespace.", "assemblyFileName");
         }
         if (string.IsNullOrWhiteSpace(typeName))
         {
            throw new ArgumentException("Value cannot be null or whitespace.", "typeName");
         }

         AssemblyFileName = assemblyFileName;
         TypeName = typeName;
      }
   }
}
