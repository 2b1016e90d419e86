/*
 * Supplies resource managers and looks up display strings for enum fields. UtahResourceManager
 * only forwards to ResourceManager. UtahResourceManagerHelper keeps static per-type caches of
 * ResourceManager instances built two different ways. It also keeps a list of types whose lookups
 * threw, so later lookups skip them. GetEnumString tries the enum type's own resources first; only
 * if that was skipped or threw does it try the type of the context's instance, and it returns the
 * field name itself when nothing yields a string.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;

    public class UtahResourceManager : ResourceManager
    {
        public UtahResourceManager(Type t)
            : base(t)
        {
        }

        public UtahResourceManager(string s, Assembly a)
            : base(s, a)
        {
        }

        public UtahResourceManager(string s, Assembly a, Type t)
            : base(s, a, t)
        {
        }

        public override string GetString(string name, CultureInfo culture)
        {
            return base.GetString(name, culture);
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            return base.GetObject(name, culture);
        }
    }

    public class UtahResourceManagerHelper
    {
        /// <summary>
        /// Managers built from a type's full name and assembly, used for the first enum lookup.
        /// </summary>
        private static readonly IDictionary<Type, ResourceManager> s_AssemblyDependentResourceManagers;
        /// <summary>
        /// Managers built with the Type constructor, used for the context-instance fallback.
        /// </summary>
        private static readonly IDictionary<Type, ResourceManager> s_ExistingManagers;
        /// <summary>
        /// Types whose lookups threw; nothing removes entries, so a listed type is never looked up
        /// again.
        /// </summary>
        private static readonly List<Type> s_MissingResources;

        static UtahResourceManagerHelper()
        {
            s_AssemblyDependentResourceManagers = new Dictionary<Type, ResourceManager>();
            s_ExistingManagers = new Dictionary<Type, ResourceManager>();
            s_MissingResources = new List<Type>();
        }

        public static ResourceManager AssemblyDependentResourceManager(Type type)
        {
            // Get the resource manager for a particular type
            ResourceManager localResourceManager = null;

            if (type != null)
            {
                // when file is not found a missingmfestmanagerresource exception is thrown and not executed
                if (!s_AssemblyDependentResourceManagers.TryGetValue(type, out localResourceManager) || (localResourceManager == null))
                {
                    localResourceManager = new ResourceManager(type.FullName, type.Assembly);
                    // Creating the manager does not load resources; a missing resource file shows
                    // up only when GetString is called, which is where GetEnumString catches it.
                    s_AssemblyDependentResourceManagers[type] = localResourceManager;
                }
            }

            return localResourceManager;
        }

        public static ResourceManager CachedResourceManager(Type type)
        {
            // Get the resource manager for a particular type
            ResourceManager localResourceManager = null;

            if (type != null)
            {
                // when file is not found a missingmfestmanagerresource exception is thrown and not executed
                if (!s_ExistingManagers.TryGetValue(type, out localResourceManager) || (localResourceManager == null))
                {
                    localResourceManager = new ResourceManager(type);
                    s_ExistingManagers.Add(type, localResourceManager);
                }
            }

            return localResourceManager;
        }

        public static bool HasMissingResource(Type type)
        {
            bool hasMissingResource = false;
            if (s_MissingResources != null)
            {
                // Only non-null types are ever added, so a null type is reported as not missing.
                hasMissingResource = s_MissingResources.IndexOf(type) > -1;
            }
            return hasMissingResource;
        }

        private static void SetMissingResource(Type type)
        {
            s_MissingResources.Add(type);
        }

        public static string GetEnumString(ITypeDescriptorContext context, Type enumType, string fieldName)
        {
            // A null culture lets ResourceManager use the current UI culture.
            return GetEnumString(context, enumType, fieldName, null);
        }

        public static string GetEnumString(ITypeDescriptorContext context, Type enumType, string fieldName, CultureInfo culture)
        {
            if (fieldName == null)
            {
                throw new ArgumentNullException("fieldName", "fieldName must not be null");
            }

            string result = fieldName;
            // A null or non-enum type returns the field name unchanged, without any lookup.
            if ((enumType != null) && (enumType.IsEnum))
            {
                bool success = true;
                try
                {
                    if (!HasMissingResource(enumType))
                    {
                        result = AssemblyDependentResourceManager(enumType).GetString(fieldName, culture);
                        // The flag means the fallback is still needed: it is cleared once the
                        // first lookup ran without throwing, even if that lookup returned null.
                        success = false;
                    }
                }
                catch (MissingManifestResourceException)
                {
                    SetMissingResource(enumType);
                }
                catch (Exception e)
                {
                    if ((e is OutOfMemoryException) || (e is StackOverflowException))
                    {
                        // Only these two are rethrown; any other failure marks the type as missing
                        // and moves on to the fallback.
                        throw;
                    }
                    else
                    {
                        SetMissingResource(enumType);
                    }
                }

                if (success)
                {
                    try
                    {
                        if ((context != null) && (context.Instance != null))
                        {
                            // enumType now names the instance's type, so a failure below records
                            // that type, not the enum.
                            enumType = context.Instance.GetType();
                            if (!HasMissingResource(enumType))
                            {
                                result = CachedResourceManager(enumType).GetString(fieldName, culture);
                            }
                        }
                    }
                    catch (MissingManifestResourceException)
                    {
                        SetMissingResource(enumType);
                    }
                    catch (Exception e)
                    {
                        if ((e is OutOfMemoryException) || (e is StackOverflowException))
                        {
                            throw;
                        }
                        else
                        {
                            SetMissingResource(enumType);
                        }
                    }
                }
                // Example: an enum field Red with no entry in its resources gets null from
                // GetString, no fallback runs, and "Red" is returned.
                if (result == null)
                {
                    result = fieldName;            // Just return something instead of returning null
                }
            }

            return result;
        }
    }
}
