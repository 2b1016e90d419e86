namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Maps colors and images to what a device can show.
    /// </summary>
    public interface IColorService
    {
    }
}
