using System;
using System.Globalization;
using System.Resources;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Reads one string of a string table, reporting a missing table or id as an error text.
   /// </summary>
   internal static class ResourceLookup
   {
      public static bool TryGetString(ResourceManager manager, string resourceId, string tableName, CultureInfo culture,
                                      out string value, out string errorMessage)
      {
         try
         {
            value = manager.GetString(resourceId, culture);
         }
         catch (MissingManifestResourceException)
         {
            value = null;
         }
         if (value == null)
         {
            errorMessage = string.Format(CultureInfo.InvariantCulture, "Resource '{0}' not found in '{1}'", resourceId, tableName);
            return false;
         }
         errorMessage = null;
         return true;
      }
   }
}
