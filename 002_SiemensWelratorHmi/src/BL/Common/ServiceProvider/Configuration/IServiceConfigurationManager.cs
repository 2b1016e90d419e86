using System.Collections.Generic;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration
{
    /// <summary>
    /// Gives the configured service entries that apply to a context configuration.
    /// </summary>
    internal interface IServiceConfigurationManager
    {
        IEnumerable<ClassConfigurationType> GetConfigurationEntries(ContextConfiguration contextConfiguration);
    }
}
