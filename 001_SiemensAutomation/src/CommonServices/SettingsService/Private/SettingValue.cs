/*
 * Decides whether a setting's new value equals its old one by dispatching on SettingType to a
 * comparison suited to the stored CLR type. Every type except strings and paths returns false when
 * the old value is null, and strings and paths treat two nulls as equal. A null new value paired
 * with a non-null old value throws in the casting comparers.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
   #region Namespaces

   using System;
   using System.Drawing;

   #endregion Namespaces

   internal static class SettingValue
   {
      internal static bool IsSettingEqual(SettingType type, object oldValue, object newValue)
      {
         switch (type)
         {
            case SettingType.String:
               return IsStringEqual(oldValue, newValue);

            case SettingType.Bool:
               return IsBooleanEqual(oldValue, newValue);

            case SettingType.Int:
               // The value is unboxed to int here, and MultiLanguageStringEnum below does the
               // same; a boxed long would make the cast throw InvalidCastException.
               return IsNumberEqual<int>(oldValue, (newValue));

            case SettingType.Long:
               return IsNumberEqual<long>(oldValue, newValue);
              
            case SettingType.Double:
               return IsNumberEqual<double>(oldValue, newValue);
              

            case SettingType.Binary:
               return IsBinaryArrayEqual(oldValue, newValue);

            case SettingType.MultiLanguageString:
               // Uses the old value's own Equals; a null old value gives false.
               return (oldValue != null && oldValue.Equals(newValue));

            case SettingType.MultiLanguageIcon:
               return (oldValue != null && oldValue.Equals(newValue));

            case SettingType.MultiLanguageStringEnum:
               return IsNumberEqual<int>(oldValue, (newValue));

            case SettingType.StringArray:
               return IsStringArrayEqual(oldValue, newValue);


            case SettingType.Color:
               return IsColorEqual(oldValue, newValue);

            case SettingType.Path:
               return IsStringEqual(oldValue, newValue);

            default:
               // Any SettingType not listed throws rather than returning false.
               throw new SettingsMetaException("Unknown SettingsType. Cannot Convert Setting into CLRType.");

         }
      }


      private static bool IsNumberEqual<T>(object oldValue, object newValue)
      {
         if (oldValue == null)
         {
            return false;
         }
         // Both values are unboxed to T, so a null newValue throws NullReferenceException.
         // Example: boxed 3 and 3 with T = int give true, and for double, Equals treats NaN as
         // equal to NaN.
         return ((T)oldValue).Equals((T)newValue);
      }

      private static bool IsStringEqual(object oldValue, object newValue)
      {
         // InvariantCulture comparison is culture-aware but case-sensitive, so "a" and "A" differ,
         // while two nulls compare as equal.
         return (string.Compare((string)oldValue, (string)newValue, StringComparison.InvariantCulture) == 0);
      }

      private static bool IsBooleanEqual(object oldValue, object newValue)
      {
         if (oldValue == null)
         {
            return false;
         }

         return ((bool)oldValue == (bool)newValue);
      }

      private static bool IsBinaryArrayEqual(object oldValue, object newValue)
      {
         if (oldValue == null)
         {
            return false;
         }
         bool isEqual = true;
         var oldValueByteArray = (byte[])oldValue;
         var valueByteArray = (byte[])newValue;
         // Lengths are compared first, then bytes in order, stopping at the first mismatch: {1,2}
         // against {1,3} returns false at index 1.
         if (oldValueByteArray.Length != valueByteArray.Length)
            isEqual = false;
         else
         {
            for (int i = 0; i < oldValueByteArray.Length; i++)
            {
               if (oldValueByteArray[i] != valueByteArray[i])
               {
                  isEqual = false;
                  break;
               }
            }
         }

         return isEqual;
      }
      private static bool IsStringArrayEqual(object oldValue, object newValue)
      {
         if (oldValue == null)
         {
            return false;
         }
         var isEqual = true;
         var oldValueArray = (string[])oldValue;
         var valueArray = (string[])newValue;
         if (oldValueArray.Length != valueArray.Length)
            isEqual = false;
         else
         {
            for (int i = 0; i < oldValueArray.Length; i++)
            {
               // Elements use the same invariant comparison as IsStringEqual, so null elements at
               // the same index count as equal.
               if (string.Compare(oldValueArray[i], valueArray[i], StringComparison.InvariantCulture) != 0)
               {
                  isEqual = false;
                  break;
               }
            }
         }

         return isEqual;
      }

      private static bool IsColorEqual(object oldValue, object newValue)
      {
         if (oldValue == null)
         {
            return false;
         }
         var oldClrColor = (Color)oldValue;
         var clrColor = (Color)newValue;
         // Color.Equals also compares the color's name and kind, so a named color and an ARGB
         // color with the same channels are not equal.
         return (oldClrColor.Equals(clrColor));
      }

   }
}
