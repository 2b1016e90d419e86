namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Chooses the merger plugin that pastes or drops data into a target; the formatter service
    /// creates one of each configured selector type.
    /// </summary>
    public interface IMergerPluginSelector
    {
    }
}
