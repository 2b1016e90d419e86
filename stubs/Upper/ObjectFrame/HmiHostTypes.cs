// Stand-in for the host object model's meta of the types that the HMI code asks the store for by name:
// the text categories (HmiTextCategoryService.GetCategoryNames) held by the project (CoreDataContainer)
// and by each target (CoreTarget), and the HMI device (HmiDeviceData: device attributes, the device
// proxy's password provider name, the cryptography business logic) reached from its HMI application
// (HmiApplicationData, with the application attributes that tell its runtime),
// with its font lists (font items per culture) and font items, which the objects that use them reference
// (ExpandoReferencesInverse: the objects whose attributes hold the object); and the HMI's text objects
// (HmiTextData, a text type created with its category and default text) that every HMI object (HmiBase)
// owns.
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Globalization;
using Siemens.Welrator.HwConfiguration.Hmi.Model;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Registers the HMI's host types with each meta system.</summary>
    public static class HmiHostTypes
    {
        /// <summary>The base type of text categories.</summary>
        public const string TextCategoryTypeName = "Siemens.Automation.ObjectFrame.CoreTextCategory";

        /// <summary>The host type of HMI devices.</summary>
        public const string DeviceTypeName = "Siemens.Welrator.Hmi.Utah.Device.HmiDeviceData";

        /// <summary>The device attribute set: the device's certificate and the password provider its proxy names.</summary>
        public const string DeviceAttributesName = "Siemens.Welrator.Hmi.Utah.Device.IHmiDeviceAttributes";

        /// <summary>The host type of HMI applications, the targets of HMI devices; its application attributes tell its runtime.</summary>
        public const string ApplicationTypeName = "Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationData";

        /// <summary>The business logic factory (DLC id) that gives devices their password handling.</summary>
        public const string CryptographyFactoryId = "Siemens.Welrator.Hmi.BL.Common.Security.HmiCryptographyBusinessLogicFactory";

        /// <summary>The host types of font lists and font items.</summary>
        public const string FontListTypeName = "Siemens.Welrator.Hmi.Utah.Globalization.HmiFontListData";
        public const string FontItemTypeName = "Siemens.Welrator.Hmi.Utah.Globalization.HmiFontItemData";

        /// <summary>The relation of an object to the objects whose attributes reference it.</summary>
        public const string ExpandoReferencesInverse = "ExpandoReferencesInverse";

        /// <summary>The attribute set a text object is created with: its category and default texts.</summary>
        public const string TextExtendedDataName = "Siemens.Automation.ObjectFrame.ICoreTextExtendedData";

        /// <summary>The relation of every HMI object to the texts it owns.</summary>
        public const string HmiTextsRelation = "HmiTexts";

        private static readonly string[] s_TextCategoryTypeNames =
        {
            "Siemens.Welrator.Hmi.Utah.Globalization.HMI_comment", "Siemens.Welrator.Hmi.Utah.Globalization.HMI_runtime",
            "Siemens.Welrator.Hmi.Utah.Globalization.HMI_system_event", "Siemens.Welrator.Hmi.Utah.Globalization.HMI_screen",
            "Siemens.Welrator.AlarmServices.ObjectFrame.Private.AlarmTextCategory"
        };

        internal static void Register(MetaSystem meta)
        {
            IObjectTypeInfo category = meta.RegisterObjectType(TextCategoryTypeName, null, typeof(ICoreTextCategory).FullName);
            foreach (string categoryType in s_TextCategoryTypeNames) { meta.RegisterObjectType(categoryType, category); }
            meta.RegisterRelation(meta.RegisterObjectType(CoreDataContainer.FullName, null), "Categories", category, Cardinality.Many, RelationRole.OwnerChildren);
            IObjectTypeInfo target = meta.RegisterObjectType(CoreTarget.FullName, null);
            meta.RegisterRelation(target, "TextCategories", category, Cardinality.Many, RelationRole.OwnerChildren);

            meta.RegisterAttributeSet(DeviceAttributesName, false, "Certificate", "PasswordEncryptionProvider");
            var device = (ObjectTypeInfo)meta.RegisterObjectType(DeviceTypeName, null, DeviceAttributesName);
            device.AddBusinessLogic(CryptographyFactoryId);
            meta.RegisterAttributeSet(typeof(IHmiApplicationAttributes));
            meta.RegisterRelation(meta.RegisterObjectType(ApplicationTypeName, target, typeof(IHmiApplicationAttributes).FullName), "HmiDevice", device, Cardinality.One, RelationRole.Referencing);

            meta.RegisterAttributeSet(typeof(IHmiFontListAttributes));
            meta.RegisterAttributeSet(typeof(ICoreMultiCultureObjectInternalData).FullName, true);
            IObjectTypeInfo item = meta.RegisterObjectType(FontItemTypeName, null);
            IObjectTypeInfo list = meta.RegisterObjectType(FontListTypeName, null, typeof(IHmiFontListAttributes).FullName, typeof(ICoreMultiCultureObjectInternalData).FullName);
            meta.RegisterRelation(item, ExpandoReferencesInverse, null, Cardinality.Many, RelationRole.Referenced);
            meta.RegisterRelation(list, ExpandoReferencesInverse, null, Cardinality.Many, RelationRole.Referenced);
            meta.RegisterRelation(device, "DeviceToHmiFontList", list, Cardinality.Many, RelationRole.OwnerChildren);
            meta.RegisterRelation(device, "ParentToHmiFontItem", item, Cardinality.Many, RelationRole.OwnerChildren);

            meta.RegisterAttributeSet(TextExtendedDataName, false, "Category", "DefaultText", "FormattedDefaultText");
            IObjectTypeInfo text = meta.RegisterObjectType(HmiTextData.FullName, meta.GetObjectType(CoreText.FullName), TextExtendedDataName);
            IObjectTypeInfo hmiBase = meta.RegisterObjectType("Siemens.Welrator.Hmi.Utah.Common.Base.HmiBase", null);
            meta.RegisterRelation(hmiBase, HmiTextsRelation, text, Cardinality.Many, RelationRole.OwnerChildren | RelationRole.Target);
        }
    }
}
