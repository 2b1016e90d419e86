/*
 * Finds a manual class for a text category and copies its settings into a TextCategoryData. The
 * constructor looks the class up on the core device first, under the prefixed category name. If
 * that fails, it falls back to a static name-to-type cache that maps only "HMICommentTC" to a
 * type. Fill then copies the class's HmiTextCharacterRestrictionAttribute and reads its public
 * properties by reflection. It also reads the length and multiline limits from the restriction, so
 * the restriction step has to run before those two assignments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Welrator.Hmi.Utah.Globalization;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Device.Dlc.Common;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;
using System.Linq;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// This class reads from the proxy manual class. 
    /// </summary>
    internal class TextCategoryManualClassReader
    {
        #region Private consts

        private const char s_FontStyleSeparator = ';';

        /// <summary>
        /// Entries are separated by ';', a type is separated from its parameters by '|', and
        /// parameters by ','. For example, "A|p1,p2;B" gives type A with parameters ["p1","p2"] and
        /// type B with null parameters.
        /// </summary>
        private const char s_FieldInfoTypeSeparator = ';';

        private const char s_FieldInfoTypesAndParametersSeparator = '|';

        private const char s_FieldInfoParameterSeparator = ',';

        /// <summary>
        /// Prepended to the category name to form the device lookup key, so category "X" becomes
        /// "Siemens.Welrator.Hmi.Utah.Globalization.X".
        /// </summary>
        private const string s_ManualClassNamePrefix = "Siemens.Welrator.Hmi.Utah.Globalization.";

        #endregion

        #region Members

        /// <summary>
        /// A null value here is what DoesNotExist reports, and Fill refuses to run in that case.
        /// </summary>
        private Type m_manualClass;
        /// <summary>
        /// Set to true only when the device returned a class. Fill uses it to choose between the
        /// Device and Project target types.
        /// </summary>
        private bool m_isDeviceDependent;

        #endregion

        #region Constructors

        /// <summary>
        /// Gets access to the proxy manual class.
        /// </summary>
        /// <param name="coreDevice">Core device object</param>
        /// <param name="categoryName">Category name</param>
        internal TextCategoryManualClassReader(ICoreObject coreDevice, string categoryName)
        {
            string manualclassReference = s_ManualClassNamePrefix + categoryName;

            // Try device dependent
            if (coreDevice != null)
            {
                // A device-specific manual class takes precedence over the device-independent
                // mapping.
                this.m_manualClass = coreDevice.GetManualClass(manualclassReference);
            }

            //Try device independent
            if (this.m_manualClass != null)
            {
                this.m_isDeviceDependent = true;
            }
            else
            {
                // Reached when there is no device or the device has no such class. The flag then
                // stays false, so the category is treated as a project category.
                MapProjectDependentTextCategory(categoryName);
            }
        }

        /// <summary>
        /// Gets access to the manual class. For now valid only for device independent text categories.
        /// </summary>
        internal TextCategoryManualClassReader(string categoryName)
        {
            // Without a device, only the device-independent mapping is consulted.
            MapProjectDependentTextCategory(categoryName);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Checks if the expected manual class exists in the environment.
        /// </summary>
        public bool DoesNotExist
        {
            get
            {
                return this.m_manualClass == null;
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Fills the text category data with the values specified in the proxy manual class. 
        /// </summary>
        /// <param name="textCategoryData">Text category to be filled</param>
        internal void Fill(TextCategoryData textCategoryData)
        {
            if (this.DoesNotExist)
            {
                // Callers are expected to check DoesNotExist first, because this exception is the
                // only outcome for an unknown category.
                throw new InvalidOperationException("Operation is not possible: the manual class does not exist in the device proxy!");
            }

            textCategoryData.TextCategoryTargetType = this.m_isDeviceDependent ? TextCategoryTargetType.Device : TextCategoryTargetType.Project;

            // Must come before the two casts below. They expect HmiTextCharacterRestriction to
            // hold a UserRestrictionsAttribute by the time they run.
            this.FillCharacterRestrictionAttribute(textCategoryData);
            this.FillProperties(textCategoryData);
            textCategoryData.MaxLength = ((UserRestrictionsAttribute)textCategoryData.HmiTextCharacterRestriction).MaxTextLength;
            textCategoryData.IsMultiLine = ((UserRestrictionsAttribute)textCategoryData.HmiTextCharacterRestriction).IsMultiline;
        }

        #endregion
        #region Private methods
        /// <summary>
        /// Reads the property value. 
        /// </summary>
        private void FillProperties(TextCategoryData textCategoryData)
        {
            PropertyInfo[] classProperties = this.m_manualClass.GetProperties();

            foreach (PropertyInfo property in classProperties)
            {
                // Passing the Type object as the target works for static properties, whose target
                // argument is ignored.
                object value = property.GetValue(this.m_manualClass, null);

                // Property names that are not listed are skipped. Each listed value must be boxed
                // as exactly the cast type (string, bool or short), or an InvalidCastException is
                // thrown. A boxed int for MaxFieldInfoCount, for example, would fail.
                switch (property.Name)
                {
                    case "FieldInfos":
                        this.FillFieldInfos(textCategoryData, (string)value);
                        break;

                    case "FontStyles":
                        // Empty entries are kept, so "Bold;;Italic" gives three entries, one of
                        // them empty.
                        textCategoryData.GetFontStyles = SplitIntoList((string)value, s_FontStyleSeparator);
                        break;

                    case "IsCapitalLetters":
                        textCategoryData.IsCapitalLetters = (bool)value;
                        break;

                    case "IsFormatted":
                        textCategoryData.IsFormatted = (bool)value;
                        break;

                    case "MaxFieldInfoCount":
                        textCategoryData.MaxFieldInfoCount = (short)value;
                        break;

                    case "IsParentValidation":
                        textCategoryData.IsParentValidation = (bool)value;
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Reads character restriction attribute attached to the manual class
        /// </summary>
        private void FillCharacterRestrictionAttribute(TextCategoryData textCategoryData)
        {
            // Only attributes declared directly on the class are returned, because inherited ones
            // are excluded by the false argument.
            object[] attributes = this.m_manualClass.GetCustomAttributes(false);

            if (attributes != null && attributes.Length > 0)
            {
                foreach (object attribute in attributes)
                {
                    HmiTextCharacterRestrictionAttribute characterRestrictionAttribute = attribute as HmiTextCharacterRestrictionAttribute;

                    if (characterRestrictionAttribute != null)
                    {
                        // No break follows, so if several restriction attributes are present, the
                        // last one enumerated wins.
                        textCategoryData.HmiTextCharacterRestriction = characterRestrictionAttribute;
                    }
                }
            }

        }

        /// <summary>
        /// List of the field infos as a text
        /// </summary>
        /// <param name="textCategoryData">Text category to be filled</param>
        /// <param name="fieldInfoTypesText">Field info type as a text</param>
        private void FillFieldInfos(TextCategoryData textCategoryData, string fieldInfoTypesText)
        {
            // Empty segments from doubled or trailing separators are skipped by the check below.
            // For example, "A;;B;" adds only A and B.
            foreach (string fieldInfoTypeText in SplitIntoList(fieldInfoTypesText, s_FieldInfoTypeSeparator))
            {
                if (!String.IsNullOrEmpty(fieldInfoTypeText))
                {
                    // If field info contains parameters
                    if (fieldInfoTypeText.Contains(s_FieldInfoTypesAndParametersSeparator))
                    {
                        // Find index of the closing tag of the field info type
                        int fieldInfoTypeStartIndex = fieldInfoTypeText.LastIndexOf(s_FieldInfoTypesAndParametersSeparator);

                        // Gets the field info parameters
                        IList<string> fieldInfoParams = SplitIntoList(fieldInfoTypeText.Substring(fieldInfoTypeStartIndex + 1), s_FieldInfoParameterSeparator);

                        // Gets the field info type name
                        string fieldInfoType = fieldInfoTypeText.Remove(fieldInfoTypeStartIndex);

                        // Uses the last '|' in the entry, so "Tag|a,b" gives type "Tag" and
                        // parameters ["a","b"].
                        AddFieldInfoType(fieldInfoType, fieldInfoParams, textCategoryData);
                    }
                    else
                    {
                        // A null parameter list marks a field type that has no parameters.
                        AddFieldInfoType(fieldInfoTypeText, null, textCategoryData);
                    }
                }
            }

        }

        /// <summary>
        /// Adds field info type
        /// </summary>
        private static void AddFieldInfoType(string fieldInfoType, IList<string> fieldInfoParams, TextCategoryData textCategoryData)
        {
            // The three collections are created on first use, so a category without field infos
            // leaves them null.
            if (textCategoryData.GetFieldInfos == null)
            {
                textCategoryData.GetFieldInfos = new List<string>();
            }

            textCategoryData.GetFieldInfos.Add(fieldInfoType);


            // Adds supported domain types 
            if (textCategoryData.SupportedDomainTypes == null)
            {
                textCategoryData.SupportedDomainTypes = new List<DomainType>();
            }

            // The name must match a DomainType member exactly, including case. Any other name
            // makes Enum.Parse throw an ArgumentException and stops the fill.
            DomainType domainType = (DomainType)Enum.Parse(typeof(DomainType), fieldInfoType);

            textCategoryData.SupportedDomainTypes.Add(domainType);

            // Adds domain types and parameters to the dictionary
            if (textCategoryData.DomainTypesWithParameters == null)
            {
                textCategoryData.DomainTypesWithParameters = new Dictionary<DomainType, IList<string>>();
            }

            // Dictionary.Add throws if the same domain type appears twice in the FieldInfos text.
            // By then the first two collections have already received the duplicate.
            textCategoryData.DomainTypesWithParameters.Add(domainType, fieldInfoParams);

        }

        /// <summary>
        /// Separates the list of items separated with separators and creates the list of items
        /// </summary>
        private static IList<String> SplitIntoList(string text, char separator)
        {
            IList<String> list = new List<String>();


            // String.Split never returns null, and an empty input yields a single empty element. A
            // null text would throw before this point.
            String[] works = text.Split(separator);

            if (works != null)
            {
                foreach (String work in works)
                {
                    list.Add(work);
                }
            }
            return list;
        }

        private void MapProjectDependentTextCategory(string categoryName)
        {
            Type manualClass;

            // A cached null is also returned here, so a name that was not found earlier is not
            // looked up again.
            if (s_DeviceIndependentCategoryCache.TryGetValue(categoryName, out manualClass))
            {
                this.m_manualClass = manualClass;
            }
            else
            {
                // This is the only category name that maps to a type. Every other name is cached
                // with a null type, which makes DoesNotExist true.
                if (categoryName == "HMICommentTC")
                {
                    this.m_manualClass = typeof(HMICommentTC);
                }

                s_DeviceIndependentCategoryCache.Add(categoryName, this.m_manualClass);
            }
        }
        #endregion
        /// <summary>
        /// Static, so the cache is shared by all readers for the lifetime of the process, and an
        /// entry is never replaced after it is added.
        /// </summary>
        private static IDictionary<string, Type> s_DeviceIndependentCategoryCache = new Dictionary<string, Type>();

    }
}
