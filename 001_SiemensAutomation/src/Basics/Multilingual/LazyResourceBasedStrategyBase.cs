using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Strategy that finds the assembly, type and id of a resource string only when it is first read.
   /// </summary>
   [Serializable]
   internal abstract class LazyResourceBasedStrategyBase : ISerializable
   {
      /// <summary>
      /// The serialization name of the throw-on-error flag.
      /// </summary>
      protected const string ThrowOnErrorValueName = "ThrowOnError";

      private readonly bool m_ThrowOnError;

      protected LazyResourceBasedStrategyBase(bool throwOnError)
      {
         m_ThrowOnError = throwOnError;
      }

      /// <summary>
      /// Gets whether a missing resource throws.
      /// </summary>
      protected bool ThrowOnError
      {
         get { return m_ThrowOnError; }
      }

      public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

      public abstract string GetResourceId();

      public abstract Assembly GetAssembly();

      public abstract string GetAssemblyName();

      public abstract string GetTypeName();

      public abstract bool IsInitialized();

      public abstract void Uninitialize();

      protected internal abstract string GetUriBase();
   }
}
