using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Loads what an HMI object owns from the host store.
    /// </summary>
    public interface IHmiObjectNavigation
    {
        ICoreCluster LoadCluster(LoadParams loadParams);
    }
}
