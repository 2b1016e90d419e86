namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// HMI settings of the context.
    /// </summary>
    public interface IHmiSettingsService
    {
        /// <summary>The host object the HMI settings hang below.</summary>
        Siemens.Automation.ObjectFrame.ICoreObject SettingsObject { get; }
    }
}
