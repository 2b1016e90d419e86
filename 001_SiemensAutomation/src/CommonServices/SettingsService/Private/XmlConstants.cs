/*
 * Collects the literal strings of the settings XML formats: two target namespaces, each paired
 * with the embedded schema resource id that describes it, plus nested classes for element names,
 * attribute names, scope values and type names. Each value is the exact text that appears in the
 * XML or names a resource, so renaming one stops existing files and schemas from matching.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    static class XmlConstants
    {
        internal const string SettingsMetaTargetNamespace = "http://www.siemens.com/Automation/2009/Meta/Settings";
        /// <summary>
        /// Only the meta schema has an assembly constant here; the data schema resource id has no
        /// paired assembly name.
        /// </summary>
        internal const string SettingsMetaSchemaAssemblyName = @"Siemens.Automation.Basics.dll";
        internal const string SettingsMetaSchemaResourceId = @"Siemens.Automation._Schema.Meta.Automation-2009-Meta-Settings.xsd";

        internal const string SettingsDataTargetNamespace = "http://www.siemens.com/Automation/2009/SettingsData";
        internal const string SettingsDataSchemaResourceId = @"Siemens.Automation._Schema.SettingsData.Automation-2009-SettingsData.xsd";

        /// <summary>
        /// Name of the attribute that declares a default XML namespace.
        /// </summary>
        internal const string XmlDefaultNamespaceAttribute = @"xmlns";

        /// <summary>
        /// Element names, from the Settings root element down to setting nodes, setting templates
        /// and settings.
        /// </summary>
        internal static class Element
        {
            internal const string SettingsRoot = "Settings";
            internal const string SettingNode = "SettingNode";
            internal const string SettingTemplate = "SettingTemplate";
            internal const string Setting = "Setting";
        }

        /// <summary>
        /// Attribute names that appear on those elements.
        /// </summary>
        internal static class Attribute
        {
            internal const string Name = "name";
            internal const string Scope = "scope";
            internal const string Template = "template";
            internal const string Version = "version";

            // special attributes used to avoid additional file storage differences
            internal const string ChangeCounter = "changeCounter";

            internal const string AssemblyName = "assemblyName";

            internal const string Type = "type";

            internal const string ResourceId = "resourceId";

            internal const string Key = "key";
            internal const string Default = "default";

            // includes handling of the homedir within the "special path"
            internal const string DeploymentIdentifier = "deploymentIdentifier";
            internal const string DeploymentFile = "delpoymentFile";
            internal const string Reloadable = "reloadable";
        }

        /// <summary>
        /// Scope values as written in the scope attribute. Unlike the SettingScope and
        /// TreeSettingScopes enums, this class has no Environment entry.
        /// </summary>
        internal static class SettingScope
        {
            internal const string Installation = "Installation";
            internal const string User = "User";
			internal const string AllUsers = "AllUsers";
        }

        /// <summary>
        /// Type names as written in the type attribute. The public SettingType enum has a member
        /// for every one of them except ResourceIdentifier.
        /// </summary>
        internal static class SettingType
        {
            internal const string Int = "Int";
            internal const string Long = "Long";
            internal const string Double = "Double";
            internal const string String = "String";
            internal const string StringArray = "StringArray";
            internal const string Bool = "Bool";
            internal const string Binary = "Binary";
            internal const string MultiLanguageString = "MultiLanguageString";
            internal const string MultiLanguageIcon = "MultiLanguageIcon";
            internal const string MultiLanguageStringEnum = "MultiLanguageStringEnum";
            internal const string Color = "Color";
            internal const string ResourceIdentifier = "ResourceIdentifier";
            internal const string Path = "Path";
        }
    }
}
