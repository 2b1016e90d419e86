// Stand-in for Siemens.Automation.Utilities.DynamicConfiguration.IDynamicConfiguration of the host's
// dynamic configuration: the configuration side of an area access (its root folder).
namespace Siemens.Automation.Utilities.DynamicConfiguration
{
    public interface IDynamicConfiguration
    {
        string RootDirectory { get; }
    }
}
