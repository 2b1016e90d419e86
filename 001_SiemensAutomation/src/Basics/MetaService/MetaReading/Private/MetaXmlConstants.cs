#pragma warning disable 1591 ///suppress XML comments - this is an internal constant class

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
    internal static class XmlConstants
    {
        internal const string BaseMetaTargetNamespace = @"http://www.siemens.com/Automation/2009/Meta/Base";

        internal const string BaseMetaSchemaAssemblyName = "Siemens.Automation.Basics.dll";
        internal const string BaseMetaSchemaResourceId = "Siemens.Automation._Schema.Meta.Automation-2009-Meta-Base.xsd";

        internal static class Attribute
        {
            internal const string Name = "name";
            internal const string Version = "version";
        }

        internal static class Element
        {
            internal const string MetaRoot = "Meta";
            internal const string Service = "Service";
            internal const string Package = "Package";
            internal const string PackageContainer = "PackageContainer";
        }
    }

    /// <summary>
    /// Values start at 1, so a default-initialized BaseMode (0) matches neither member.
    /// </summary>
    internal enum BaseMode
    {
        Extend = 1,
        Replace = 2
    }
}
