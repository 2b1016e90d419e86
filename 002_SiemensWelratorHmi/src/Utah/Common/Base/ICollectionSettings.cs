using Siemens.Automation.Basics.FileService;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Defines a service used to manage/maintain different container types for Hmi objects.
    /// </summary>
    public interface ICollectionSettings
    {
        /// <summary>
        /// Must be called for a scenario before GetSetting can return parameters for it; path is
        /// where that scenario's settings are read from.
        /// </summary>
        void InitializeUsageScenario(string scenario, FilePath path);

        /// <summary>
        /// Returns a set of IHmiCollecitonParams for the given parameters.
        /// </summary>
        /// <param name="scenario">
        /// Represents the current scenario. This might be 'delta' or 'waterfall' or something else.
        /// </param>
        /// <param name="typeId">
        /// Simple string, representing the type of the given Hmi Object.
        /// </param>
        /// <returns>
        /// Returns the appropriate IHmiCollectionParams. Can be null.
        /// </returns>
        IHmiObjectCollectionParams GetSetting(string scenario, string typeId);
    }
}
