/*
 * Maps HMI text properties onto the relations and attributes of the underlying core objects, and
 * reads or writes localized text in plain or compressed formatted form.
 * GetRelationForTextProperties calls BuildPEPropertyNameForTextProperties for a qualified name,
 * then picks a lookup path from that name's shape. OnDeviceTypeChanged updates the formatting
 * flags of a device's linked text categories and adds the runtime text categories when they are
 * missing. BrowsableTypeInfo is a fixed-answer IBrowsableTypeInfo for a single type name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Globalization;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    public static class HmiTextHelper
    {
        #region Fields
        /// <summary>
        /// Name of the DLC that GetNameService loads through the DLC manager.
        /// </summary>
        internal const string s_NameService = "Siemens.Automation.ObjectFrame.NameService";
        #endregion

        #region Methods
        public static IRelationInfo GetRelationForTextProperties(IHmiObject hmiObject, string propertyName)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            if (hmiObject == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            //The relation will be created based on a PE property name, for instance "TextList:HMIText01TextList", so we need to build a valid property name
            string peRelationPropertyName = BuildPEPropertyNameForTextProperties(hmiObject, propertyName);
            IRelationInfo relationInfo = null;
            // Starts as true so that, when no specific relation is found by name, the method falls
            // back to the best matching relation to the text data type.
            bool isTypeText = true;
            //Example: peRelationPropertyName: "TextList_Fix:ProgressBackColor_Fix"
            int separatorIndex = peRelationPropertyName.LastIndexOf(':');
            // A colon means the name ends in a relation name, e.g. "TextList:HMIText01TextList"
            // looks up the relation "HMIText01TextList"; if that lookup returns null the type
            // fallback still runs.
            if (separatorIndex != -1)
            {
                //Get the relation for Attribute (Type)
                relationInfo = hmiObject.CoreObject.Context.Meta.GetRelation(peRelationPropertyName.Substring(separatorIndex + 1));
                if (relationInfo != null)
                {
                    isTypeText = false;
                }
            }
            else
            {
                // With a dot, e.g. "Set.Attr", the part before the last dot names the attribute
                // set and the rest names the attribute; an empty name from the builder has neither
                // separator and goes straight to the type fallback.
                int dotPos = peRelationPropertyName.LastIndexOf('.');
                if (dotPos != -1)
                {
                    string attributeSetName = peRelationPropertyName.Substring(0, dotPos);
                    string attributeName = peRelationPropertyName.Substring(dotPos + 1);
                    // A missing attribute set or attribute leaves relationInfo null.
                    IAttributeSetInfo attSetInfo = hmiObject.CoreObject.GetObjectType().AttributeSets[attributeSetName];
                    if (attSetInfo != null)
                    {
                        IAttributeInfo attInfo = attSetInfo.Attributes[attributeName];
                        if (attInfo != null)
                        {
                            relationInfo = attInfo.GetRelationTo(hmiObject.CoreObject.Context.Meta.GetObjectType(HmiTextData.FullName));
                        }
                    }
                    // Set whether or not the attribute was found, so the dot path never falls back
                    // and may return null.
                    isTypeText = false;
                }
            }

            if (isTypeText)
            {
                IObjectTypeInfo targetType = hmiObject.CoreObject.Context.Meta.GetObjectType(HmiTextData.TypeId);
                // Accepts a relation in either direction between the object's type and the text
                // data type.
                relationInfo = hmiObject.CoreObject.GetObjectType().GetBestMatchingRelation(targetType, RelationRole.Referenced | RelationRole.Referencing);
            }

            return relationInfo;
        }

        /// <summary>
        /// Returns an empty string when the object is null or the property name is null or empty,
        /// which GetRelationForTextProperties then resolves through its type fallback.
        /// </summary>
        public static string BuildPEPropertyNameForTextProperties(IHmiObject hmiObject, string propertyName)
        {
            string result = string.Empty;
            if ((hmiObject != null) && (!String.IsNullOrEmpty(propertyName)))
            {
                bool mappingNameFound = false;
                PropertyDescriptor pd;
                // With an instance proxy, only the proxy's descriptor is consulted; otherwise the
                // object itself is tried first and its base HMI object second.
                if (hmiObject.InstanceProxy != null)
                {
                    pd = ((IPropertyAccess)hmiObject.InstanceProxy).GetPropertyDescriptor(propertyName);
                }
                else
                {
                    pd = ((IPropertyAccess)hmiObject).GetPropertyDescriptor(propertyName);
                    if (pd == null)
                    {
                        pd = ((IPropertyAccess)hmiObject.BaseHmiObject).GetPropertyDescriptor(propertyName);
                    }
                }

                if (pd != null)
                {
                    // An explicit PropertyMappingName attribute on the descriptor overrides every
                    // other way of building the name.
                    PropertyMappingName mappingName = pd.Attributes[typeof(PropertyMappingName)] as PropertyMappingName;
                    if (mappingName != null)
                    {
                        result = mappingName.MappingName;
                        mappingNameFound = true;
                    }
                }

                if (!mappingNameFound)
                {
                    // A name that already contains a dot is taken as qualified and returned
                    // unchanged.
                    if (!(propertyName.Contains(".")))
                    {
                        // Try to find core attribute for real HMI attribute.
                        HmiAttributeInfo coreAttrInfo;
                        if (hmiObject.Manager.MapToCoreAttribute(propertyName, out coreAttrInfo))
                        {
                            result = coreAttrInfo.FullName;
                        }

                        // If the core attribute was moved to the expando set, or no core attribute
                        // was mapped, the name comes from the relation configuration keyed by
                        // property name and the object's type id.
                        if (TextDataAccessConfiguration.FixedAttributesMovedToExpando.Contains(result) || string.IsNullOrEmpty(result))
                        {
                            result = TextDataAccessConfiguration.GetRelationNameByPropertyName(propertyName, hmiObject.CoreObject.GetObjectType().Id);
                        }
                    }
                    else
                    {
                        result = propertyName;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a text to a coretext object.
        /// </summary>
        /// <param name="coreText">The coretext which is filled.</param>
        /// <param name="text">The text to write to the corect text object.</param>
        /// <param name="culture">The culture of the text.</param>
        /// <param name="isFormatted">If true the text will be formatted.</param>
        /// <param name="compressionStrategy">The ftml compression strategy.</param>
        public static void WriteCoreText(ICoreText coreText, string text, CultureInfo culture, bool isFormatted, IFtmlCompressionStrategy compressionStrategy)
        {
            if (compressionStrategy == null)
            {
                throw new ArgumentNullException("compressionStrategy");
            }
            if (coreText == null)
            {
                throw new ArgumentNullException("coreText");
            }

            // In the formatted case both the packed formatted text and its derived plain text are
            // written for the same culture, so plain text readers stay in step with the formatted
            // content.
            if (isFormatted)
            {
                //Convert the text into formatted text.
                string generatedFormattedText = FormattedTextHelper.GenerateFormattedTextFromPlainText(text);
                //Write formatted text to the PE object.
                coreText.SetFormattedText(culture, compressionStrategy.Pack(generatedFormattedText));
                // Generate plain text. It is needed for example in the plain text textbox, the faceplate tooltips and so the plain text of formatted text has to be updated.
                text = FormattedTextHelper.GeneratePlainTextFromFormattedText(generatedFormattedText);
                coreText[culture] = text;
            }
            else
            {
                //Delete formatted text and write the given text as plain text.
                text = FormattedTextHelper.GeneratePlainTextFromFormattedText(text);
                coreText[culture] = text;
            }
        }

        /// <summary>
        /// Reads a text from a coretext object.
        /// </summary>
        /// <param name="coreText">The coretext.</param>
        /// <param name="culture">The culture code.</param>
        /// <param name="isFormatted">If true the text is in formatted form.</param>
        /// <param name="compressionStrategy">The ftml compression strategy.</param>
        /// <returns>The plain text representation or formatted text representation acoording to the isFormatted parameter.</returns>
        public static string ReadCoreText(ICoreText coreText, CultureInfo culture, bool isFormatted, IFtmlCompressionStrategy compressionStrategy)
        {
            if (coreText == null)
            {
                throw new ArgumentNullException("coreText");
            }
            if (compressionStrategy == null)
            {
                throw new ArgumentNullException("compressionStrategy");
            }
            //Return a formatted or plain text.
            if (isFormatted)
            {
                // Unpack mirrors the Pack in WriteCoreText, so formatted text round-trips when the
                // same compression strategy is passed to both methods.
                return compressionStrategy.Unpack(coreText.GetFormattedText(culture));
            }
            return coreText[culture];
        }


        public static INameService GetNameService(ICoreContext peCoreContext)
        {
            INameService result = null;
            // Returns null unless the context is an IDlc with a working context and a DLC manager,
            // or when the loaded DLC is not an INameService.
            IDlc dlc = peCoreContext as IDlc;
            if ((peCoreContext != null) && (dlc != null) && (dlc.WorkingContext != null) && (dlc.WorkingContext.DlcManager != null))
            {
                result = dlc.WorkingContext.DlcManager.Load(s_NameService) as INameService;
            }
            return result;
        }

        public static void OnDeviceTypeChanged(ICoreContext peCoreContext, IHmiObject device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (peCoreContext == null)
            {
                throw new ArgumentNullException("peCoreContext");
            }

            // A device without a target object is left unchanged.
            ICoreObject coreObject = device.Target;
            if (coreObject == null)
            {
                return;
            }

            bool runtimeText01Found = false;

            // The using block disposes the linked-object collection once the categories have been
            // updated.
            using (ICoreObjectCollection textCategories = coreObject.GetLinkedObjects(CoreTarget.TextCategories, GetLinkedObjectsFlags.ReferencingLinks))
            {
                if ((textCategories != null) && textCategories.Count > 0)
                {
                    foreach (ICoreObject co in textCategories)
                    {
                        // Categories whose name cannot be resolved are skipped and do not count
                        // toward finding the runtime text category.
                        string categoryName = HmiTextCategoryService.GetCategoryNameFromCoreTextCategory(co);
                        if (!string.IsNullOrEmpty(categoryName))
                        {
                            // Only the presence of the first runtime text category is tracked; its
                            // result decides whether both runtime categories are created below.
                            if (categoryName == "HMIScreenTC_RuntimeText01")
                            {
                                runtimeText01Found = true;
                            }

                            // update IsFormatted and IsMultiLine of the text categories
                            ICoreTextCategory ctc = co.GetAttributeSet(typeof(ICoreTextCategory)) as ICoreTextCategory;
                            if (ctc != null)
                            {
                                // IsFormatted and IsMultiLine are copied from the category info
                                // the device reports for that name, so they follow the new device
                                // type.
                                ITextCategoryInfo textCategoryInfoObject = HmiTextCategoryService.GetTextCategoryInfo(device, categoryName);
                                ctc.IsFormatted = textCategoryInfoObject.IsFormatted;
                                ctc.IsMultiLine = textCategoryInfoObject.IsMultiLine;
                            }
                        }
                    }
                }
            }

            // Both runtime text categories are created together, under the same HMI screen object
            // type, and are attached to device.CoreObject.
            if (!runtimeText01Found)
            {
                // we have no text category runtime text set, we need to add them 
                IObjectTypeInfo oti = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_screen");
                // RuntimeText01
                HmiTextCategoryFactory.Create(peCoreContext, device.CoreObject, oti, "HMI screen", "RuntimeText01", false, true);
                // RuntimeText02
                oti = peCoreContext.Meta.GetObjectType("Siemens.Welrator.Hmi.Utah.Globalization.HMI_screen");
                HmiTextCategoryFactory.Create(peCoreContext, device.CoreObject, oti, "HMI screen", "RuntimeText02", false, true);
            }
        }
        #endregion
    }


    /// <summary>
    /// Minimal IBrowsableTypeInfo: it reports no base types and no icon, and returns the raw type
    /// and attribute names as localized names.
    /// </summary>
    class BrowsableTypeInfo : IBrowsableTypeInfo
    {
        private readonly string m_BrowsableTypeName;

        /// <summary>
        /// Rejects a null or empty type name, so TypeName is never empty.
        /// </summary>
        internal BrowsableTypeInfo(string browsableTypeName)
        {
            if (String.IsNullOrEmpty(browsableTypeName))
            {
                throw new ArgumentNullException("browsableTypeName");
            }
            m_BrowsableTypeName = browsableTypeName;
        }

        #region IBrowsableTypeInfo members

        public string TypeName
        {
            get { return m_BrowsableTypeName; }
        }

        public IBrowsableTypeInfo[] GetBaseTypes()
        {
            return null;
        }

        public string GetNameOfNameAttribute()
        {
            // The name attribute is always the core object's Name attribute, whatever the type
            // name.
            return "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
        }

        public MultiLanguageString GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(TypeName);
        }

        public MultiLanguageString GetLocalizedAttributeName(string attributeName)
        {
            return new MultiLanguageString(attributeName);
        }

        public ImageResource GetIcon()
        {
            return null;
        }

        #endregion IBrowsableTypeInfo members
    }
}
