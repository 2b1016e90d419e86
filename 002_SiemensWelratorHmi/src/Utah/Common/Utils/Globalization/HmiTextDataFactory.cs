using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Globalization;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;
using Siemens.Automation.ObjectFrame.NameService;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Helps to create a HMI Text and a HMI Text Category without referenceing HMI Text/HMI Text Category classes as ccprojects
    /// </summary>
    public static class HmiTextDataFactory
    {
        #region Constants
        
        /// <summary>
        /// MUDI Id of the CoreTextExtendedData attribute
        /// </summary>
        private const string s_CoreTextExtendedData = "Siemens.Automation.ObjectFrame.ICoreTextExtendedData";

        /// <summary>
        /// Name of the contructor parameter attribute -> Default Text
        /// </summary>
        private const string s_ParamsDefaultText = "DefaultText";
        
        /// <summary>
        /// Name of the contructor parameter attribute -> Formatted Default Text
        /// </summary>
        private const string s_ParamsFormattedDefaultText = "FormattedDefaultText";
        
        /// <summary>
        /// Name of the contructor parameter attribute -> Category
        /// </summary>
        private const string s_ParamsCategory = "Category";
        #endregion
        #region	 Constructors
        
        /// <summary>
        /// Creates full HMI Text Data in local context with a TextCategory which will be searched automatically.
        /// </summary>
        /// <param name="parent">The parent in which context the data should be created. The UIContext of this parent is taken. This parameter is obligatory because it defines also the context in which the category will be taken.</param>
        /// <param name="pePropertyName">Property name in peCoreObject to point the created instance</param>
        /// <param name="defaultText">Default Text of the HMI Text Data</param>
        /// <param name="categoryName">Category attribute content in which category will be searched and in case of error created</param>
        /// <param name="additionalInitializer">Additional initializer attribute</param>
        /// <returns>The proper HMI text data</returns>
        public static ICoreText Create(ICoreObject parent, string pePropertyName, string defaultText, string categoryName, KeyValuePair<string, Dictionary<string, object>> additionalInitializer)
        {
            // Passing null lets the main overload fall back to the name service of the parent's
            // context.
            return Create(parent, pePropertyName, defaultText, categoryName, null, additionalInitializer);
        }

        /// <summary>
        /// Creates full HMI Text Data in local context with a TextCategory which will be searched automatically.
        /// </summary>
        /// <param name="parent">The parent in which context the data should be created. The UIContext of this parent is taken. This parameter is obligatory because it defines also the context in which the category will be taken.</param>
        /// <param name="pePropertyName">Property name in peCoreObject to point the created instance</param>
        /// <param name="defaultText">Default Text of the HMI Text Data</param>
        /// <param name="categoryName">Category attribute content in which category will be searched and in case of error created</param>
        /// <returns>The proper HMI text data</returns>
        public static ICoreText Create(ICoreObject parent, string pePropertyName, string defaultText, string categoryName)
        {
            // A default KeyValuePair has a null key, so GetParams adds no additional initializer.
            return Create(parent, pePropertyName, defaultText, categoryName, null, new KeyValuePair<string, Dictionary<string, object>>());
        }

        /// <summary>
        /// Creates full HMI Text Data in local context with a TextCategory which will be searched automatically.
        /// </summary>
        /// <param name="parent">The parent in which context the data should be created. The UIContext of this parent is taken. This parameter is obligatory because it defines also the context in which the category will be taken.</param>
        /// <param name="pePropertyName">Property name in peCoreObject to point the created instance</param>
        /// <param name="defaultText">Default Text of the HMI Text Data</param>
        /// <param name="category">Category attribute content in which category will be searched and in case of error created</param>
        /// <param name="nameService">Name service to be used or null for default name service</param>
        /// <param name="additionalInitializer">Additional initializer attribute</param>
        /// <returns>The proper HMI text data</returns>
        public static ICoreText Create(ICoreObject parent, string pePropertyName, string defaultText, string category, INameService nameService, KeyValuePair<string, Dictionary<string, object>> additionalInitializer)
        {
            if (parent == null)
            {
                throw new System.ArgumentNullException("parent");
            }
            if (parent.Context == null)
            {
                throw new System.ArgumentException("The context of the parent is null.");
            }

            // An empty or null category name falls back to the runtime text category.
            if (string.IsNullOrEmpty(category))
            {
                category = "HMIRuntimeTC";
            }

            if (nameService == null)
            {
                nameService = HmiTextHelper.GetNameService(parent.Context);
            }

            // The parent is also used as the text category's parent, so the category lookup is
            // scoped to the parent's context.
            CreateParams createParams = GetParams(defaultText, category, parent.Context, additionalInitializer, nameService, parent);

            ICoreText createdHmiTextData = CreateHmiTextData(parent, pePropertyName, createParams);
            return createdHmiTextData;
        }

        /// <summary>
        /// Creates full HMI Text Data
        /// </summary>
        /// <param name="parent">Parent</param>
        /// <param name="pePropertyName">Property name in peCoreObject to point the created instance</param>
        /// <param name="defaultText">Default Text of the HMI Text Data</param>
        /// <param name="coreTextCategory">HMI Text Category</param>
        /// <returns>The proper HMI text data</returns>
        public static ICoreText Create(ICoreObject parent, string pePropertyName, string defaultText, ICoreObject coreTextCategory)
        {
            if (parent == null)
            {
                throw new System.ArgumentNullException("parent");
            }

            if (coreTextCategory == null)
            {
                throw new System.ArgumentNullException("coreTextCategory");
            }

            // The category object is used as given, and no lookup or creation happens in this
            // overload.
            CreateParams createParams = GetParams(defaultText, coreTextCategory, new KeyValuePair<string, Dictionary<string, object>>());

            ICoreText createdHmiTextData = CreateHmiTextData(parent, pePropertyName, createParams);
            return createdHmiTextData;
        }

        /// <summary>
        /// Creates an instance of a HMI Text Data.
        /// </summary>
        private static ICoreText CreateHmiTextData(ICoreObject parent, string pePropertyName, ICreateParams createParams)
        {
            // The relation is chosen by the marker in pePropertyName. "...:RelationId" names the
            // relation explicitly. "AttributeSet.Property" links the child through a parent
            // property. Otherwise the best matching relation to HmiTextData is searched.
            IObjectTypeInfo hmiTextDataObjectType = parent.Context.Meta.GetObjectType(HmiTextData.TypeId);
            bool needsStrategy = true;


            //there is a special marking in PeChildRelationName:
            //1. :RelationId -> this means that there is a separate option provided by an unknown extension provider
            //2. .PropertyName -> the parent's pePropertyName becomes a child -> there is a reference set to the parent in the child
            int index = pePropertyName.LastIndexOf(':');
            if (index != -1)
            {
                //search for relation info
                IRelationInfo relationInfo = parent.Context.Meta.GetRelation(pePropertyName.Substring(index + 1));
                // When the named relation is unknown, needsStrategy stays true and the best-match
                // search is used instead.
                if (relationInfo != null)
                {
                    createParams.ChildRelationId = relationInfo.Id;

                    needsStrategy = false;
                }
            }
            else
            {
                // For example, "Attrs.Caption" gives the attribute set "Attrs" and the property
                // "Caption". LastIndexOf means that a dotted attribute set keeps all of its dots.
                index = pePropertyName.LastIndexOf('.');

                if (index != -1)
                {
                    createParams.ParentToChildPropertyLinkAttributeSet = pePropertyName.Substring(0, index);
                    createParams.ParentToChildPropertyLinkAttribute = pePropertyName.Substring(index + 1);

                    needsStrategy = false;
                }
            }

            if (needsStrategy)
            {
                //search for the best matching relation
                IRelationInfo relationInfo = parent.GetObjectType().GetBestMatchingRelation(hmiTextDataObjectType, RelationRole.Target);
                if (relationInfo != null)
                {
                    createParams.ChildRelationId = relationInfo.Id;
                }
            }

            // The "as" cast yields null instead of throwing if the created instance does not
            // implement ICoreText.
            ICoreText createdHmiTextData = parent.Context.CreateInstance(hmiTextDataObjectType, parent, createParams) as ICoreText;
            return createdHmiTextData;
        }

        /// <summary>
        /// Gets create parameters
        /// </summary>
        /// <param name="defaultText">Default Text of the HMI Text Data</param>
        /// <param name="category">Category</param>
        /// <param name="additionalInitializer">Additional initializer attribute</param>
        /// <returns>Create parameters</returns>
        private static CreateParams GetParams(string defaultText, ICoreObject category, KeyValuePair<string, Dictionary<string, object>> additionalInitializer)
        {
            // The category may lack the ICoreTextCategory attribute set; then it is treated as
            // unformatted and no formatted default text is stored.
            ICoreTextCategory attributeSet = category.GetAttributeSet(typeof(ICoreTextCategory)) as ICoreTextCategory;

            // Every text gets the ICoreTextExtendedData entry holding the category and the plain
            // default text. The default text is converted to plain text first, so formatted input
            // is stored without markup.
            Dictionary<string, Dictionary<string, object>> initializer = new Dictionary<string, Dictionary<string, object>>(2);
            initializer.Add(s_CoreTextExtendedData, new Dictionary<string, object>(1));
            initializer[s_CoreTextExtendedData].Add(s_ParamsCategory, category);

            string defaultTextPlainText = FormattedTextHelper.GeneratePlainTextFromFormattedText(defaultText);
            initializer[s_CoreTextExtendedData].Add(s_ParamsDefaultText, defaultTextPlainText);

            if (attributeSet != null && attributeSet.IsFormatted)
            {
                // The compression format depends on the project compatibility version, so packed
                // text must be produced with the strategy of that project.
                IFtmlCompressionStrategy compressionStrategy = FtmlCompressionFactory.GetStrategy(GetProjectCompatibilityVersion(category));
                initializer[s_CoreTextExtendedData].Add(s_ParamsFormattedDefaultText,
                    compressionStrategy.Pack(FormattedTextHelper.GenerateFormattedTextFromPlainText(defaultText)));
            }

            // A key equal to the ICoreTextExtendedData id makes Add throw, because that entry
            // already exists.
            if (!string.IsNullOrEmpty(additionalInitializer.Key))
            {
                initializer.Add(additionalInitializer.Key, additionalInitializer.Value);
            }

            CreateParams createParams = new CreateParams
            {
                Initializer = initializer
            };

            return createParams;
        }

        /// <summary>
        /// Gets create parameters
        /// </summary>
        /// <param name="defaultText">Default Text of the HMI Text Data</param>
        /// <param name="categoryName">Category name.</param>
        /// <param name="peCoreContext">Based Pe Core Context for creating HmiTextCategory in Non Working Context.</param>
        /// <param name="additionalInitializer">Additional initializer attribute</param>
        /// <param name="nameService">Name service</param>
        /// <param name="textCategoryParent">Text category's parent</param>
        /// <returns>Create parameters</returns>
        private static CreateParams GetParams(string defaultText, string categoryName, ICoreContext peCoreContext, KeyValuePair<string, Dictionary<string, object>> additionalInitializer, INameService nameService, ICoreObject textCategoryParent)
        {
            // A missing category is created on demand, tied to the parent's device if it has one.
            // Without a device, it is created as a project-level category.
            ICoreObject category = HmiTextCategoryService.GetCategory(categoryName, peCoreContext, nameService, textCategoryParent);

            if (category == null)
            {
                ICoreObject peDevice = null;
                IHmiObject device = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(textCategoryParent).Device;
                if (device != null)
                {
                    peDevice = device.CoreObject;
                }
                category = HmiTextCategoryFactory.Create(peCoreContext, peDevice, categoryName);
            }

            return GetParams(defaultText, category, additionalInitializer);
        }
        /// <summary>
        /// Gets The HMI Object's project version. 
        /// </summary>
        /// <returns>The version value</returns>
        private static Version GetProjectCompatibilityVersion(ICoreObject coreObject)
        {
            Version compatibilityVersion = null;
            // This assumes the object's persistence is an IDlc; the cast throws otherwise. A null
            // version is passed on when the service cannot be loaded.
            IReleaseManagementService releaseManagementService = (IReleaseManagementService)((IDlc)coreObject.Persistence).WorkingContext.DlcManager.Load(s_ReleaseManagementServiceId);
            if (releaseManagementService != null)
            {
                compatibilityVersion = releaseManagementService.ProjectCompatibilityVersion;
            }

            return compatibilityVersion;
        }
        #endregion
        #region Constants
        /// <summary>
        /// mudi ID of the release manager service
        /// </summary>
        private const string s_ReleaseManagementServiceId = "Siemens.Automation.CommonServices.ReleaseManagement.ReleaseManagementService";

        #endregion
    }

}
