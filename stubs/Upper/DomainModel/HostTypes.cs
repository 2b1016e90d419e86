// Stand-ins for host object types that part 002 names by their type data (full name, type id, relations):
// Siemens.Automation.DomainModel (basic data types, library master copies), the HMI screen module, UDT
// and screen instance version types, and the hardware configuration's HMI module device data. Type and
// relation ids follow from the full names (MetaSystem.TypeIdOf, MetaSystem.RelationIdOf), so they are
// known before the types are registered.
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.DomainModel
{
    public static class BasicDataTypeData
    {
        public const string FullName = "Siemens.Automation.DomainModel.BasicDataTypeData";
        public static readonly int TypeId = MetaSystem.TypeIdOf(FullName);
    }

    public static class LibraryMasterCopyData
    {
        public const string FullName = "Siemens.Automation.DomainModel.LibraryMasterCopyData";
        public static readonly int TypeId = MetaSystem.TypeIdOf(FullName);
        public static readonly RelationId VisibleParts = MetaSystem.RelationIdOf(FullName + ".VisibleParts");
    }
}

namespace Siemens.Welrator.Hmi.Utah.Modules.ScreenModules
{
    public static class HmiScreenModuleVersionData
    {
        public const string FullName = "Siemens.Welrator.Hmi.Utah.Modules.ScreenModules.HmiScreenModuleVersionData";
    }
}

namespace Siemens.Welrator.Hmi.Utah.Tag
{
    public static class HmiUdtVersionData
    {
        public const string FullName = "Siemens.Welrator.Hmi.Utah.Tag.HmiUdtVersionData";
    }
}

namespace Siemens.Welrator.Hmi.Utah.GraphX
{
    public static class HmiScreenInstanceVersion
    {
        public const string FullName = "Siemens.Welrator.Hmi.Utah.GraphX.HmiScreenInstanceVersion";
    }
}

namespace Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Devices
{
    public static class HmiModuleDeviceData
    {
        public const string FullName = "Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Devices.HmiModuleDeviceData";
    }
}

namespace Siemens.Automation.DomainModel
{
    public static class FolderData
    {
        public const string FullName = "Siemens.Automation.DomainModel.FolderData";
        public static readonly int TypeId = MetaSystem.TypeIdOf(FullName);
    }
}

// Stand-in for the HMI device DLC attributes (Siemens.Welrator.Hmi.Utah.Device.Dlc.Common): a property of a
// device proxy whose value is read from another property of the referenced device.
namespace Siemens.Welrator.Hmi.Utah.Device.Dlc.Common
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class DeviceTReferenceAttribute : System.Attribute
    {
        public DeviceTReferenceAttribute(string referencedPropertyName) { ReferencedPropertyName = referencedPropertyName; }

        public string ReferencedPropertyName { get; private set; }
    }
}

// Stand-in for the library import state (Siemens.Automation.CommonServices.Library.ILibraryImportActiveStateProvider):
// whether a library import runs.
namespace Siemens.Automation.CommonServices.Library
{
    public interface ILibraryImportActiveStateProvider
    {
        bool IsImportActive { get; }
    }
}
