#region namespaces

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Reflection;

using Siemens.Welrator.Hmi.Utah.Objects;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Common.Base;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
    /// <summary>
    /// DynamicHelper provides static methods to handle dynamzation of properties
    /// </summary>
    public static class DynamicHelper
    {
        /// <summary>
        /// This is the fixed chunk length that StringToStringArray uses when it splits long text.
        /// </summary>
        private const int StringArrayItemMaxLength = 128;

        #region Public Methods

        /// <summary>
        /// Gets the localized property name value.
        /// </summary>		
        public static string GetLocalizedPropertyNameValue(IHmiObject hmiObject, DynamicTypeXML dynamicType, string fallbackName)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException ("hmiObject");
            }

            // An empty name is rejected too, because every case below derives the display name
            // from it.
            if (String.IsNullOrEmpty (fallbackName))
            {
                throw new ArgumentNullException ("fallbackName");
            }

            // The object must also implement IPropertyAccess; otherwise this cast throws
            // InvalidCastException.
            IPropertyAccess hmiObjectPr = (IPropertyAccess)hmiObject;

            string displayName = null;

            switch(dynamicType)
            {
                case DynamicTypeXML.Simple:
                    // Property tags yield an empty display name, not a localized one.
                    if (fallbackName.StartsWith ("PropertyTag")) //for BarChart.
                    {
                        displayName = String.Empty;
                    }
                    else
                    {
                        displayName = hmiObjectPr.GetDisplayName(fallbackName);

                        if (String.IsNullOrEmpty (displayName))
                        {
                            // The fallback name is passed as the localizer's default, so a name
                            // missing from the localizer still yields some text.
                            displayName = StringLocalizer.GetPropertyDisplayName (hmiObject.SubType,
                                                                                  fallbackName,
                                                                                  fallbackName);
                        }
                    }
                    break;
                case DynamicTypeXML.IIText:
                case DynamicTypeXML.Animation:
                    displayName = hmiObjectPr.GetDisplayName(fallbackName);

                    if (String.IsNullOrEmpty (displayName))
                    {
                        displayName = StringLocalizer.GetPropertyDisplayName (hmiObject.SubType,
                                                                              fallbackName,
                                                                              fallbackName);
                    }
                    break;
                case DynamicTypeXML.EventHandler:
                    displayName = hmiObjectPr.GetDisplayName(fallbackName);

                    if (String.IsNullOrEmpty (displayName))
                    {
                        // Event names can come back empty, so the raw fallback name is used as the
                        // last resort.
                        displayName = StringLocalizer.GetEventDisplayName(hmiObject.SubType, fallbackName);
                        if (String.IsNullOrEmpty(displayName))
                        {
                            displayName = fallbackName;
                        }
                    }
                    break;
                case DynamicTypeXML.ArrayElement:

                    // The name must contain an underscore; with none, LastIndexOf returns -1 and
                    // the Substring call below throws ArgumentOutOfRangeException. The last
                    // underscore is used, so "Fill_Color_3" splits into "Fill_Color" and "3".
                    int pos = fallbackName.LastIndexOf('_');

                    string propName = fallbackName.Substring(0, pos);
                    string indexString = fallbackName.Substring(pos+1);
                    StringBuilder displayNameBuilder = new StringBuilder();

                    displayName = hmiObjectPr.GetDisplayName(propName);

                    if (String.IsNullOrEmpty (displayName))
                    {
                        displayNameBuilder.Append(StringLocalizer.GetPropertyDisplayName (hmiObject.SubType,
                                                                                          propName,
                                                                                          propName));
                    }
                    else
                    {
                        displayNameBuilder.Append(displayName);
                    }

                    // The localized index text is appended straight after the property name with
                    // no separator, so any spacing must come from the localized string itself.
                    displayNameBuilder.Append(StringLocalizer.GetString(hmiObject.SubType, indexString));

                    displayName = displayNameBuilder.ToString();

                    break;
                default:
                    // Any other enum value, including one added later, fails here instead of
                    // returning null.
                    throw new ArgumentException("This case is not implemented yet.", dynamicType.ToString());
            }

            return displayName;
        }

        /// <summary>
        /// Gets the hmi object out of the specified selectedObject. <br></br>
        /// This method is designed to resolve multiple selected objects too. <br></br>
        /// Please note that this method always returns the underlying object.
        /// ---> no GetBaseHmiObject necessary!
        /// </summary>
        /// <param name="selectedObject">Selected object to resolve</param>
        /// <returns>
        /// Requested <see cref="IHmiObject"/>-Object. <br></br>
        /// Type of return value is <see langword="null"/> if specified HMI object is null.</returns>		
        public static IHmiObject GetHmiObjectFromObject (object selectedObject)
        {
            IHmiObject hmiObject;

            // do the cast and return it
            hmiObject = HmiObjectConstants.GetHmiObjectFromObject(selectedObject);

            // if the casting was not successful, we are
            // trying to resolve a possible hmiobject out of
            // the specified selectedobject
            if (hmiObject == null)
            {
                // Designer components that are not HMI objects themselves can still reach one
                // through an IUtahSite site.
                IComponent component = selectedObject as IComponent;
                if (component != null)
                {
                    IUtahSite site = component.Site as IUtahSite;
                    if (site != null)
                    {
                        hmiObject = site.HmiObject;
                    }
                }
            }   
     
            if (hmiObject != null)
            {
                // The base object is always returned, so callers do not need to call
                // GetBaseHmiObject themselves.
                return hmiObject.BaseHmiObject;
            }
            else
            {
                // hmiObject is null here, so an unresolvable selection returns null rather than
                // throwing.
                return hmiObject;
            }
        }
        /// <summary>
        /// Read the involved properties of the given hmiObject from the attribute attached to the given type.
        /// </summary>
        /// <param name="hmiObject">The hmi object to be checked</param>
        /// <param name="attrType"> The attribute type</param>
        /// <exception cref="System.ArgumentNullException"/>
        /// <returns>The involved property list</returns>
        public static string[] GetAppearanceInfluencedProperties(IHmiObject hmiObject, System.Type attrType)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            if (null == attrType)
            {
                throw new ArgumentNullException("attrType");
            }

            string[] properties = null;
            IDynamicAppearanceInfluencedProperties intf = hmiObject as IDynamicAppearanceInfluencedProperties;
            if (intf != null)
            {
                //If the hmiObject implemented the IDynamicAppearanceInfluencedProperties
                //interface, call its method directly.
                properties = intf.GetAppearanceInfluencedProperties(attrType);
            }
            else if (hmiObject != null && hmiObject.Proxy != null)
            {
                //Otherwise, let's read the attributes attached to the object class
                AnimationAppearanceAttribute attribute = (AnimationAppearanceAttribute)Attribute.GetCustomAttribute(hmiObject.Proxy.GetType(),
                                                                                                                      attrType);

                if (attribute != null)
                {
                    properties = attribute.GetInvolvedProperties();
                }
            }

            // Null is returned when the object neither implements the interface nor has a proxy,
            // or when the proxy class carries no matching attribute.
            return properties;
        }

        /// <summary>
        /// Generates a string representation out of StringArray.
        /// </summary>
        /// <param name="stringArray">The string data to convert</param>
        /// <returns>The specified StringArray as string</returns>
        public static string StringArrayToString(StringArray stringArray)
        {
            StringBuilder builder = new StringBuilder();

            if ((stringArray) != null)
            {
                foreach (var item in stringArray)
                {
                    // Items are joined with no separator, so this exactly reverses
                    // StringToStringArray's fixed-length split.
                    builder.Append(item);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Generates StringArray out of given string.
        /// </summary>
        /// <param name="stringData">String to convert to StringArray</param>
        /// <returns>"Converted" string as StringArray</returns>
        public static StringArray StringToStringArray(string stringData)
        {
            StringArray stringArray = new StringArray();

			// A null or empty input gives an empty StringArray rather than null, and
			// StringArrayToString turns that back into an empty string.
			if (!String.IsNullOrEmpty(stringData))
            {
                int startPos = 0, stringDataLength = stringData.Length;
                while (startPos < stringDataLength)
                {
                    int partLength = stringData.Length - startPos;

                    // Each chunk is capped at 128 characters, so a 300-character string yields
                    // chunks of 128, 128 and 44, and the loop ends once startPos reaches 300.
                    partLength = (partLength > DynamicHelper.StringArrayItemMaxLength) ?
                        DynamicHelper.StringArrayItemMaxLength :
                        partLength;

                    string newString = stringData.Substring(startPos, partLength);

                    stringArray.Add(newString);
                    startPos += partLength;
                }
            }

            return stringArray;
        }

        /// <summary>
        /// Identifies if the specified control is prefixed with "Dyn."
        /// </summary>
        public static bool IsDynamicControl (Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control", "Parameter Control control is null");
            }

            // Only string tags are checked; a null tag or a tag of another type counts as not
            // dynamic.
            string tag = control.Tag as string;
            if (tag != null && tag.StartsWith("Dyn."))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolve the property name out of a full property name.
        /// The full property name identifies the tab and property.
        /// Therefore the name is concatenated like this:
        ///     Dyn." + TABNAME + "." + PROPERTYNAME     
        ///     or if it's a nested property by using
        ///     Dyn." + TABNAME + "." + PARENTPROPERTY + "." + PROPERTYNAME   
        /// </summary>
        public static string GetDynamicPropertyName(string propertyName)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName", "Parameter string propertyName is null");
            }

            if (propertyName.StartsWith("Dyn."))
            {
                // The segment after the tab: "Dyn.General.Width" yields "Width", a nested
                // "Dyn.General.Font.Size" its parent property "Font".
                return propertyName.Split('.')[2];
            }

            // Names without the "Dyn." prefix are passed through unchanged.
            return propertyName;
        }

        #endregion
    }
}
