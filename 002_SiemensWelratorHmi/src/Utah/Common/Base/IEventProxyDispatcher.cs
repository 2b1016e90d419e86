using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Passes the events an event proxy receives on to the proxy's real listener.
    /// </summary>
    public interface IEventProxyDispatcher
    {
        void DispatchEvent(EventProxyDefinitionBase eventProxy, object sender, EventArgs args);
    }
}
