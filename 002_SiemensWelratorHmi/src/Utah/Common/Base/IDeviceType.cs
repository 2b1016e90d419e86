using Siemens.Welrator.HwConfiguration.Hmi.Model;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Type and runtime of a device; during migration only the internal type may be known.
    /// </summary>
    public interface IDeviceType
    {
        /// <summary>
        /// The system.Type of the Device
        /// </summary>
        System.Type DeviceType { get; }

        /// <summary>
        /// Internal device type; while it is null, Runtime is Unknown.
        /// </summary>
        System.Type DeviceTypeInternal { get; }

        /// <summary>
        /// The Runtime in the following cases <p></p>
        /// idendified Runtime for the device <p></p>
        /// Unknown , if  DeviceTypeInternal is null <p></p>
        /// DeviceInMigration , if DeviceType is null and DeviceTypeInternal is not null <p></p>
        /// </summary>
        HmiApplicationRtId Runtime { get; }

        /// <summary>
        /// True when DeviceType is null but DeviceTypeInternal is set.
        /// </summary>
        bool DeviceInMigration { get; }

        /// <summary>
        /// Identifier of the corresponding project type.
        /// </summary>
        object DeviceTypeIdentifier { get; }

    }
}
