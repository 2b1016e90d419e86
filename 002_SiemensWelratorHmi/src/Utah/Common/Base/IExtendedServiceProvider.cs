/*
 * Groups getters for the services a context relies on: device proxies, naming, formatting,
 * dynamics, manager host, eventing, event suspension, configuration and common object IDs.
 * IContext inherits it, so every context exposes these directly.
 */
using Siemens.Automation.Basics.Events;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IExtendedServiceProvider
    {
        IDeviceProxyService DeviceProxyService { get; }

        INameService PeNameService { get; }

        IFormatterService FormatterService { get; }

        ICoreDynamicService DynamicService { get; }

        IManagerHost ManagerHost { get; }

        IEventManager EventManager { get; }

        ISuspendEventsService SuspendEventsService { get; }

        IConfiguration ConfigurationService { get; }

        ICommonObjectIdService CommonObjectIdService { get; }
    }
}
