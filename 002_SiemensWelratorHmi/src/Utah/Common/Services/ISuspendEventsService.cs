using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Raises events now, or holds them back while events are suspended.
    /// </summary>
    public interface ISuspendEventsService
    {
        void Raise(EventHandler handler, object sender, EventArgs args);
    }
}
