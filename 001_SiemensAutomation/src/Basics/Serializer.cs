/*
 * Converts objects of a reference type T to and from byte arrays using BinaryFormatter. The public
 * overloads route through two private helpers that handle null and the MemoryStream. A null input
 * gives null output in both directions. The overload that takes a SerializationBinder lets the
 * caller's binder decide which Type each serialized type name maps to.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Siemens.Automation.Basics
{
   internal static class Serializer<T> where T : class
   {
      public static byte[] Serialize(T serializableObject)
      {
         return Serialize(new BinaryFormatter(), serializableObject);
      }

      [System.Obsolete("Stop using this method overload immediately!!! Using this method is very dangerous because it uses BinaryFormatter internally, which can expose your code to serious deserialization vulnerabilities. To fix this, either stop using the BinaryFormatter by switching to another serializer format, or use the other Deserialize method overload by specifying a custom SerializationBinder implementation that restricts the deserialized types to only trusted ones. For details about the security risks involved in using BinaryFormatter and how to mitigate them, see https://learn.microsoft.com/en-us/dotnet/standard/serialization/binaryformatter-security-guide. For details on how to implement a custom SerializationBinder, see https://code.example/bestpracticesamples/ysmitigation.")]
      public static T Deserialize(byte[] serializedObject)
      {
         return Deserialize(new BinaryFormatter(), serializedObject);
      }

      public static T Deserialize(byte[] serializedObject, SerializationBinder binder)
      {
         if (binder == null)
         {
            // The binder is checked before any bytes are read.
            throw new System.ArgumentNullException("binder");
         }
         BinaryFormatter formatter = new BinaryFormatter{Binder = binder};
         return Deserialize(formatter, serializedObject);
      }

      private static T Deserialize(IFormatter formatter, byte[] serializedObject)
      {
         if (serializedObject == null)
         {
            // Because T is constrained to a class, default(T) is null here.
            return default(T);
         }
         using (var stream = new MemoryStream(serializedObject))
         {
            // If the stream holds an object of another type, this cast throws
            // InvalidCastException.
            return (T)formatter.Deserialize(stream);
         }
      }

      static private byte[] Serialize(IFormatter formatter, object serializableObject)
      {
         if (serializableObject == null)
         {
            return null;
         }
         byte[] serializedObject = null;

         using (MemoryStream memoryStream = new MemoryStream())
         {
            formatter.Serialize(memoryStream, serializableObject);
            // Copies the stream into an array of exactly its length, reading at most 32 KiB per
            // call and taking progress from the stream's Position. For example, a 70000-byte
            // result is read as 32768, then 32768, then 4464 bytes.
            long streamLength = memoryStream.Length;
            serializedObject = new byte[streamLength];
            memoryStream.Position = 0;
            int totalBytes = 0;
            while (totalBytes < streamLength)
            {
               memoryStream.Read(serializedObject, totalBytes, (int)System.Math.Min(32 * 1024, streamLength - totalBytes));
               totalBytes = (int)memoryStream.Position;
            }
         }
         return serializedObject;
      }
   }
}
