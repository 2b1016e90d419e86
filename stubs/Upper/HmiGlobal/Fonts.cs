// Stand-in for the attribute set of the HMI's host type of font lists
// (Siemens.Welrator.Hmi.Utah.Globalization.IHmiFontListAttributes). Registered with each store by HmiHostTypes.
namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    using Siemens.Automation.ObjectFrame;

    public interface IHmiFontListAttributes : IAttributeSet
    {
        bool IsSetAfterUseSameFont { get; set; }
        float ScalingFactor { get; set; }
    }
}
