namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// What a color picker shows beside the colors of an ICustomColorProvider.
    /// </summary>
    public class ColorPickerInfo
    {
    }
}
