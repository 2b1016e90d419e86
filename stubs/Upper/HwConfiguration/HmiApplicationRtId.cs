// Stand-in for the hardware configuration's HMI model (Siemens.Welrator.HwConfiguration.Hmi.Model):
// the runtime kinds an HMI device can have.
namespace Siemens.Welrator.HwConfiguration.Hmi.Model
{
    public enum HmiApplicationRtId
    {
        Unknown,
        all,
        Runtime,
        HmiRuntime,
        HMIBaseRtId,
        HmiTargetRtId,
        UART,
        WebCombinedSystemAccess
    }
}
