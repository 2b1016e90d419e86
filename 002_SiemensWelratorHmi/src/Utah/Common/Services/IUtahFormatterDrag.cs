namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// A formatter that can start a drag and drop session with the objects it formats.
    /// </summary>
    public interface IUtahFormatterDrag
    {
    }
}
