namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// HMI settings of the context.
    /// </summary>
    public interface IHmiSettingsService
    {
    }
}
