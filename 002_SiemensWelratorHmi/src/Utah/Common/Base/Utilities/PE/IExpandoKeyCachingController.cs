using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE
{
    /// <summary>
    /// Switches the caching of expando attribute names on and off.
    /// </summary>
    public interface IExpandoKeyCachingController
    {
        /// <summary>Raised when caching is switched on.</summary>
        event EventHandler CachingActivated;

        bool IsActivated { get; }

        void Activate();

        void Deactivate();
    }
}
