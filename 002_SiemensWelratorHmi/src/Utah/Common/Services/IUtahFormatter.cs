namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Formats HMI objects for the clipboard and drag and drop.
    /// </summary>
    public interface IUtahFormatter
    {
        bool SetBaseData(object o);
    }
}
