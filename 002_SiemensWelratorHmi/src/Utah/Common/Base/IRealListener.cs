using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The object an event proxy passes its events on to.
    /// </summary>
    public interface IRealListener
    {
        void HandleEvent(string eventId, object sender, EventArgs args);
    }
}
