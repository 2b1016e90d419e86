// Stand-in for the HMI curve data type (Siemens.Welrator.Hmi.Utah.Curve.HmiCurveData): the HMI type of a
// trend's curve data, which the command builder recognises by its type name.
namespace Siemens.Welrator.Hmi.Utah.Curve
{
    public class HmiCurveData
    {
    }
}
