namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    using System;
    using Siemens.Welrator.Hmi.Utah.Common.Base;
    using Siemens.Automation.Basics;
    using System.ComponentModel;


    /// <summary>
    /// The class StringLocalizer provide associate services to localize hmi object
    /// For example , we can get resource of property(name and displayname and etc) from 
    /// according hmiType by call GetString , GetTypeDisplayName and more services in this class
    /// </summary>
    public class StringLocalizer
    {
        #region  private field
        /// <summary>
        /// the suffix string of tag name 
        /// </summary>
        private const string s_TagSuffix = "Tag";

        /// <summary>
        /// the suffix string of resource string name 
        /// </summary>
        private const string s_NameResourceSuffix = "_Name";


        /// <summary>
        /// the key of dynamic resource , used to get dynamic resource from localizer
        /// </summary>
        private const string s_DynamicsResourceKey = "DisplayDynamic";

        /// <summary>
        /// the namespace of common dynamic in Utah
        /// </summary>
        private const string s_DynamicsNamespaceInfix = ".Dynamics.PropertyViews.";
        #endregion
        /// <summary>
        /// default constructor
        /// </summary>
        private StringLocalizer()
        {
        }

        /// <summary>
        /// gets the localizable string for the given resource id
        /// </summary>
        /// <param name="t">The type to load the resources for</param>
        /// <param name="resId">The resource identifier</param>
        /// <returns>The localized resource string</returns>
        public static string GetString(Type t, string resId)
        {           
            // A new localizer is created on each call; nothing is cached.
            PropertyDescriptorLocalizer localizer = new PropertyDescriptorLocalizer(t, null);

            return localizer.GetString(resId);
        }
        #region  GetString related
        /// <summary>
        /// gets the localizable string for the given resource id
        /// </summary>
        /// <param name="hmiObject">The Object to load the resources for</param>
        /// <param name="resId">The resource identifier</param>
        /// <returns>The localized resource string</returns>
        public static string GetString(IHmiObject hmiObject, string resId)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            string localizedString = null;

            // A property-specific localizer wins; if it is missing or yields nothing, the object's
            // SubType resources are tried.
            PropertyDescriptorLocalizer localizer = GetPropertyDescriptorLocalizerForPropertyDescriptor(hmiObject, resId);

            if (localizer != null)
            {
                localizedString = localizer.GetString(resId);
            }

            //in some case, we need string from layer of subtype(factory or example in property of dynamic)
            if (string.IsNullOrEmpty(localizedString))
            {
                localizedString = GetString(hmiObject.SubType, resId);
            }

            return localizedString;
        }
        #endregion
        #region GetTypeDisplayName related
        /// <summary>
        /// gets the localizable type display name for the specified type
        /// </summary>
        /// <param name="t">The type to get the display name for</param>
        /// <returns>The localized type display name</returns>
        public static string GetTypeDisplayName(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            PropertyDescriptorLocalizer localizer = new PropertyDescriptorLocalizer(t, null);

            string displayName = localizer.TypeDisplayName;

            // Falls back to the plain CLR type name when no localized name exists.
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = t.Name;
            }

            return displayName;
        }

        #endregion
        #region GetPropertyDiaplayName related

        /// <summary>
        /// gets the localizable property display name for the given property
        /// </summary>
        /// <param name="t">The target type</param>
        /// <param name="propertyName">The name of the property</param>
        /// <returns>The localized property display name</returns>
        /// <seealso cref="PropertyDescriptorLocalizer"/>
        public static string GetPropertyDisplayName(Type t, string propertyName)
        {
            return GetPropertyDisplayName(t, propertyName, propertyName);
        }

        /// <summary>
        /// gets the localizable property display name for the given property
        /// </summary>
        /// <param name="hmiObject">The Object</param>
        /// <param name="propertyName">The name of the property</param>
        /// <returns>The localized property display name</returns>
        public static string GetPropertyDisplayName(IHmiObject hmiObject, string propertyName)
        {
            return GetPropertyDisplayName(hmiObject, propertyName, propertyName);
        }

        /// <summary>
        /// gets the localizable property display name for the given property
        /// </summary>
        /// <param name="t">The target type</param>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="fallbackName">The fallback name for localized text</param>
        /// <returns>The localized property display name</returns>
        /// <seealso cref="PropertyDescriptorLocalizer"/>
        public static string GetPropertyDisplayName(Type t, string propertyName, string fallbackName)
        {
            PropertyDescriptorLocalizer localizer = new PropertyDescriptorLocalizer(t, null);

            // Lookup order: "<name>_Name", then the name without a trailing "Tag" plus "_Name"
            // (e.g. "ColorTag" tries "Color_Name"), then the shared dynamics type, then
            // fallbackName.
            string displayName = localizer.GetString(propertyName + s_NameResourceSuffix);

            if (string.IsNullOrEmpty(displayName) && propertyName != null && propertyName.EndsWith(s_TagSuffix))
            {
                displayName = localizer.GetString(propertyName.Substring(0, propertyName.Length - s_TagSuffix.Length) + s_NameResourceSuffix);
            }

            if (string.IsNullOrEmpty(displayName))
            {
                // Very, very, very special case for special dynamic properties that exist once and get attached in different
                // classes. We don't want each class having a copy of all the properties so we put the properties in their own class.
                // And we want each property to find its own dynamic localizer.
                Type dynamicType = TypeResolver.Resolve(s_DynamicsNamespaceInfix + propertyName);
                if (dynamicType != null)
                {
                    PropertyDescriptorLocalizer dynamicLocalizer = new PropertyDescriptorLocalizer(dynamicType, null);
                    displayName = dynamicLocalizer.GetString(s_DynamicsResourceKey);


                }
            }

            if (string.IsNullOrEmpty(displayName))
            {
                displayName = fallbackName;
            }

            return displayName;
        }

        /// <summary>
        /// gets the localizable property display name for the given property
        /// </summary>
        /// <param name="hmiObject">The target object</param>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="fallbackName">The fallback name for localized text</param>
        /// <returns>The localized property display name</returns>
        /// <seealso cref="PropertyDescriptorLocalizer"/>
        public static string GetPropertyDisplayName(IHmiObject hmiObject, string propertyName, string fallbackName)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            string displayName = null;

            PropertyDescriptorLocalizer localizer = GetPropertyDescriptorLocalizerForPropertyDescriptor(hmiObject, propertyName);

            if (localizer != null)
            {
                displayName = localizer.GetString(propertyName + s_NameResourceSuffix);

                if (string.IsNullOrEmpty(displayName) && propertyName != null && propertyName.EndsWith(s_TagSuffix))
                {
                    displayName = localizer.GetString(propertyName.Substring(0, propertyName.Length - s_TagSuffix.Length) + s_NameResourceSuffix);
                }
            }

            // The SubType fallback also applies the dynamics lookup and fallbackName, so this
            // overload only returns null or empty if fallbackName is.
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = GetPropertyDisplayName(hmiObject.SubType, propertyName, fallbackName);
            }


            return displayName;
        }
		#endregion
		#region GetMultilingualPropertyDiaplayName related

        /// <summary>
        /// Gets the localizable property display name for the given property.
        /// </summary>
        /// <param name="t">The target type.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="fallbackName">The fallback name for localized text.</param>
        /// <returns>The localized property display name.</returns>
        public static HmiMultiLanguageString GetMultilingualPropertyDisplayName(Type t, string propertyName, string fallbackName)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            PropertyDescriptorLocalizer localizer = new PropertyDescriptorLocalizer(t, null);

            HmiMultiLanguageString multilingualString = localizer.GetMultilingualString(propertyName + s_NameResourceSuffix);

            // Here null, not an empty string, marks a missing resource; propertyName was already
            // checked for null, so EndsWith is reached only with a name.
            if (multilingualString == null && propertyName.EndsWith(s_TagSuffix))
            {
                multilingualString = localizer.GetMultilingualString(propertyName.Substring(0, propertyName.Length - s_TagSuffix.Length) + s_NameResourceSuffix);
            }

            if (multilingualString == null)
            {
                // The fallback is wrapped as a single-text multilingual string.
                multilingualString = new HmiMultiLanguageString(fallbackName);
            }

            return multilingualString;
        }

        /// <summary>
        /// Gets the localizable property display name for the given property.
        /// </summary>
        /// <param name="hmiObject">The target object.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="fallbackName">The fallback name for localized text.</param>
        /// <returns>The localized property display name.</returns>
        public static HmiMultiLanguageString GetMultilingualPropertyDisplayName(IHmiObject hmiObject, string propertyName, string fallbackName)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            PropertyDescriptorLocalizer localizer = GetPropertyDescriptorLocalizerForPropertyDescriptor(hmiObject, propertyName);

            HmiMultiLanguageString multilingualString = null;
            if (localizer != null)
            {
                multilingualString = localizer.GetMultilingualString(propertyName + s_NameResourceSuffix);

                if (multilingualString == null && propertyName.EndsWith(s_TagSuffix))
                {
                    multilingualString = localizer.GetMultilingualString(propertyName.Substring(0, propertyName.Length - s_TagSuffix.Length) + s_NameResourceSuffix);
                }
            }

            if (multilingualString == null)
            {
                // The SubType overload always returns a non-null result because it ends with the
                // fallbackName wrapper.
                multilingualString = GetMultilingualPropertyDisplayName(hmiObject.SubType, propertyName, fallbackName);
            }

            return multilingualString;
        }
        #endregion
        #region GetMultiLingualEventDisplayName related
        /// <summary>
        /// Gets the localizable event display name for the given event.
        /// </summary>
        /// <param name="t">The target type.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <param name="defaultName">The default name for localized text.</param>
        /// <returns>The localized event display name.</returns>
        /// <seealso cref="PropertyDescriptorLocalizer"/>
        public static HmiMultiLanguageString GetMultiLingualEventDisplayName(Type t, string eventName, string defaultName)
        {
            PropertyDescriptorLocalizer localizer = new PropertyDescriptorLocalizer(t, null);

            // Event resources use the "<event>_EventName" key, with no "Tag" stripping.
            HmiMultiLanguageString eventDisplayName = localizer.GetMultilingualString(eventName + "_EventName");

            if (eventDisplayName == null)
            {
                eventDisplayName = new HmiMultiLanguageString(defaultName);
            }

            return eventDisplayName;
        }

        /// <summary>
        /// Gets the localizable event display name for the given event.
        /// </summary>
        /// <param name="t">The target type.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <returns>The localized event display name.</returns>
        /// <seealso cref="PropertyDescriptorLocalizer"/>
        public static string GetEventDisplayName(Type t, string eventName)
        {
            return GetEventDisplayName(t, eventName, eventName);
        }

        /// <summary>
        /// Gets the localizable event display name for the given event.
        /// </summary>
        /// <param name="hmiObject">The target Hmi Object.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <returns>The localized event display name.</returns>
        public static string GetEventDisplayName(IHmiObject hmiObject, string eventName)
        {
            return GetEventDisplayName(hmiObject, eventName, eventName);
        }

        /// <summary>
        /// Gets the localizable event display name for the given event.
        /// </summary>
        /// <param name="t">The target type.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <param name="fallbackName">The fallback name for localized text.</param>
        /// <returns>The localized event display name.</returns>
        public static string GetEventDisplayName(Type t, string eventName, string fallbackName)
        {
            PropertyDescriptorLocalizer localizer = new PropertyDescriptorLocalizer(t, null);

            string displayName = localizer.GetString(eventName + "_EventName");

            if (string.IsNullOrEmpty(displayName))
            {
                displayName = fallbackName;
            }

            return displayName;
        }

        /// <summary>
        /// Gets the localizable event display name for the given event.
        /// </summary>
        /// <param name="hmiObject">The target IHmiObject.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <param name="fallbackName">The fallback name for localized text.</param>
        /// <returns>The localized property display name.</returns>
        public static string GetEventDisplayName(IHmiObject hmiObject, string eventName, string fallbackName)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            string displayName = null;

            PropertyDescriptorLocalizer localizer = GetPropertyDescriptorLocalizerForPropertyDescriptor(hmiObject, eventName);

            if (localizer != null)
            {
                displayName = localizer.GetString(eventName + "_EventName");
            }

            if (string.IsNullOrEmpty(displayName))
            {
                // The SubType lookup already falls back to eventName, so the last fallbackName
                // check takes effect only when eventName is null or empty.
                displayName = GetEventDisplayName(hmiObject.SubType, eventName);
            }

            if (string.IsNullOrEmpty(displayName))
            {
                displayName = fallbackName;
            }

            return displayName;
        }
        #endregion

        /// <summary>
        /// Get PropertyDescriptorLocalizer
        /// </summary>
        /// <param name="hmiObject">IHmiObject</param>
        /// <param name="resId">resId is like Property.Name</param>
        /// <returns>PropertyDescriptorLocalizer</returns>
        private static PropertyDescriptorLocalizer GetPropertyDescriptorLocalizerForPropertyDescriptor(IHmiObject hmiObject, string resId)
        {
            PropertyDescriptorLocalizer localizer = null;
            // The descriptor named resId on the proxy may carry its own localizer; descriptors
            // without one give null, and callers then fall back to SubType.
            IExtendedPropertyDescriptorLocalizer extendedPropertyDescriptorLocalizer = TypeDescriptor.GetProperties(hmiObject.Proxy)[resId] as IExtendedPropertyDescriptorLocalizer;
            if (extendedPropertyDescriptorLocalizer != null)
            {
                localizer = extendedPropertyDescriptorLocalizer.GetPropertyDescriptorLocalizer();
            }

            return localizer;
        }
    }
}
