/*
 * Static helpers turn the raw strings of setting definitions into typed values for the settings
 * service. Setting paths are split and joined on '/', scope and type names are matched exactly and
 * case-sensitively against fixed sets of names, and a SettingType is mapped to the CLR type of its
 * value. Unknown names or types raise SettingsMetaException instead of falling back to a default;
 * the one exception is an empty or null scope, which means User. The methods keep no state and can
 * be called in any order.
 */
using System;


using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
   internal static class Conversion 
   {
      /// <summary>
      /// Returns the ID unchanged, with no trimming, validation or null check.
      /// </summary>
      internal static string ReadSettingID(string settingId)
      {
         return settingId;
      }

      internal static string[] SplitSettingID(string settingId)
        {
            // Without this check, an empty ID would split into one empty segment, because
            // "".Split('/') yields [""]; here it yields a zero-length array instead. A null ID
            // throws NullReferenceException at Length.
            if (settingId.Length == 0)
            {
                return new string[0];
            }

            // Example: "General/Application/ImportTriggered" gives ["General", "Application",
            // "ImportTriggered"]. A leading, trailing or doubled '/' produces empty segments, and
            // they are kept.
            return settingId.Split('/');
        }

        internal static string CombinePath(string prefix, string suffix)
        {
            // An empty side is dropped instead of producing a stray '/'. For example, ("", "A")
            // gives "A", ("A", null) gives "A", and ("General", "Application") gives
            // "General/Application". If both sides are empty, the suffix is returned as it is, so
            // null can come back.
            if (string.IsNullOrEmpty(prefix))
            {
              return suffix;
            }
            if (string.IsNullOrEmpty(suffix))
            {
              return prefix;
            }

            return prefix + "/" + suffix;
        }

        internal static string ReadName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new SettingsMetaException("The parameter 'name' is null or empty");
            }

            return name;
        }

        internal static TreeSettingScopes ToTreeSettingScopes(string scope)
        {
            // A missing scope counts as User, the same as the explicit "User" name.
            if (String.IsNullOrEmpty(scope))
            {
                return TreeSettingScopes.User;
            }

            switch (scope)
            {
                case "Installation":
                    return TreeSettingScopes.Installation;
                case "User":
                    return TreeSettingScopes.User;
                case "AllUsers":
                    return TreeSettingScopes.AllUsers;
                default:
                    throw new SettingsMetaException("Unknown Setting scope. Only User and Installation is allowed.");
            }
        }

        internal static SettingScope ToSettingScope(TreeSettingScopes scopes)
        {
            // Scopes are tested as flags in priority order. A value that carries both the
            // Installation and Environment bits maps to Installation, and a value with neither bit
            // falls through to User.
            if ((scopes & TreeSettingScopes.Installation) == TreeSettingScopes.Installation)
            {
                return SettingScope.Installation;
            }
            else if ((scopes & TreeSettingScopes.Environment) == TreeSettingScopes.Environment)
            {
                return SettingScope.Environment;
            }
            else
            {
                return SettingScope.User;
            }
        }
        
        internal static SettingType ToSettingType(string type)
        {
            // Matching is exact and case-sensitive, so "int" or "string" throw. A null type also
            // reaches the default branch and throws.
            switch (type)
            {
                case "Int":
                    return SettingType.Int;
                case "Long":
                    return SettingType.Long;
                case "Double":
                    return SettingType.Double;
                case "Bool":
                    return SettingType.Bool;
                case "Binary":
                    return SettingType.Binary;
                case "String":
                    return SettingType.String;
                case "StringArray":
                    return SettingType.StringArray;
                case "MultiLanguageString":
                    return SettingType.MultiLanguageString;
                case "MultiLanguageIcon":
                    return SettingType.MultiLanguageIcon;
                case "Color":
                    return SettingType.Color;
                case "MultiLanguageStringEnum":
                    return SettingType.MultiLanguageStringEnum;
                case "Path":
                    return SettingType.Path;
                default:
                    throw new SettingsMetaException("Unknown SettingsType in XmlFile");
            }
        }

        internal static Type ToClrType(SettingType type)
        {
            // Several setting types share a CLR type: MultiLanguageString and MultiLanguageIcon
            // both give ResourceIdentifier, MultiLanguageStringEnum gives Int32, and Path gives a
            // plain string. The CLR type alone therefore cannot tell these setting types apart.
            switch(type)
            {
                case SettingType.String:
                    return typeof(String);
                case SettingType.Bool:
                    return typeof(Boolean);
                case SettingType.Int:
                    return typeof(Int32);
                case SettingType.Long:
                    return typeof(Int64);
                case SettingType.Double:
                    return typeof(Double);
                case SettingType.Binary:
                    return typeof(Byte[]);
                case SettingType.MultiLanguageString:
                    return typeof(Basics.Resources.ResourceIdentifier);
                case SettingType.MultiLanguageIcon:
                    return typeof(Basics.Resources.ResourceIdentifier);
                case SettingType.MultiLanguageStringEnum:
                    return typeof(Int32);
                case SettingType.StringArray:
                    return typeof(string[]);
                case SettingType.Color:
                    return typeof(System.Drawing.Color);
                case SettingType.Path:
                    return typeof(string);
                default:
                    throw new SettingsMetaException("Unknown SettingsType. Cannot Convert Setting into CLRType.");
            }
        }

   }
}
