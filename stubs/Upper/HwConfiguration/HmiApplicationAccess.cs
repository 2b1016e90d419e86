// Stand-ins for host contracts that the HMI browsing utilities call: the HMI software application of a target
// (Siemens.Welrator.HwConfiguration.Model), the alarm services (Siemens.Welrator.AlarmServices.Interfaces),
// library copies by instance with their versions (Siemens.Automation.CommonServices.Library) and the attribute
// set of persistent expando data (Siemens.Automation.ObjectFrame). Interfaces only: no host service that
// implements them is loaded here.
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.HwConfiguration.Hmi.Model;

namespace Siemens.Welrator.HwConfiguration.Model
{
    public interface IHmiSwApplicationAttributes
    {
        HmiApplicationRtId HmiRuntimeId { get; }
    }

    public interface IHmiApplicationAccess
    {
        IHmiSwApplicationAttributes HmiSwApplicationAttributes { get; }
    }
}

namespace Siemens.Welrator.AlarmServices.Interfaces.AlarmClasses
{
    public interface IAlarmClass
    {
        ICoreObject CoreObject { get; }
    }

    public interface IAlarmClassManager
    {
        IAlarmClass CreateAlarmClass(ICoreObject parent, string name);
    }
}

namespace Siemens.Welrator.AlarmServices.Interfaces
{
    public interface IAlarmServices
    {
        AlarmClasses.IAlarmClassManager AlarmClassManager { get; }
    }
}

namespace Siemens.Automation.CommonServices.Library
{
    /// <summary>The version of a library object, read through its property adapters.</summary>
    public interface ILibraryVersion
    {
        IPropertyAdapter GetAdapter(string name);
    }

    /// <summary>An object copied by instance from a library type, possibly of a version of it.</summary>
    public interface IByCopyInstanceObject
    {
        bool HasVersion();

        ILibraryVersion GetVersion();
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The attribute set of the persistent expando data of an object.</summary>
    public interface IPersistentExpandoData : IAttributeSet
    {
    }
}

namespace Siemens.Welrator.HwConfiguration.Hmi.Model
{
    /// <summary>The host type of the hardware configuration's devices, and its relation to their device items.</summary>
    public static class DeviceData
    {
        public const string FullName = "Siemens.Welrator.HwConfiguration.Hmi.Model.DeviceData";
        public static readonly Siemens.Automation.ObjectFrame.Meta.RelationId DeviceItems = Siemens.Automation.ObjectFrame.Meta.MetaSystem.RelationIdOf(FullName + ".DeviceItems");
    }
}
