namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// The host type that stores an HMI device, and the relations that lead to it.
    /// </summary>
    public static class HmiDeviceData
    {
        /// <summary>Full name of the host type.</summary>
        public const string FullName = "Siemens.Welrator.Hmi.Utah.Device.HmiDeviceData";

        /// <summary>The relations of other host types that lead to a device.</summary>
        public static class InRelations
        {
            /// <summary>From the HMI application (the device's target) to its device.</summary>
            public const string HmiDevice = "HmiDevice";
        }
    }
}
