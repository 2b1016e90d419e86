/*
 * Adds two object extensions: Is, a type test using the is operator, and As, which casts or
 * returns default(T), including for null.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Extensions
{
  [PublicUse]
  public static class TypeExtensions
  {
    public static bool Is<T>(this object @object)
    {
      return @object is T;
    }

    public static T As<T>(this object @object)
    {
      if (@object.Is<T>())
      {
        return (T)@object;
      }

      return default(T);
    }
  }
}
