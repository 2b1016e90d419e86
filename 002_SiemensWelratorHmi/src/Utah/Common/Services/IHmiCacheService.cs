using System;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Cache of objects per context, kept by key and optionally by HMI subtype.
    /// </summary>
    public interface IHmiCacheService
    {
        /// <summary>The context the cache belongs to.</summary>
        IContext Context { get; }

        void Add(string key, object value);

        void Add(Type subType, string key, object value);

        void Add(Type subType, DeviceId deviceId, string key, object value);

        bool Remove(string key);

        bool Remove(Type subType, string key);

        bool Remove(Type subType, DeviceId deviceId, string key);

        void Clear();

        object GetCachedObject(string key);

        object GetCachedObject(Type subType, string key);

        object GetCachedObject(Type subType, DeviceId deviceId, string key);

        bool TryGetCachedObject(string key, out object value);

        bool TryGetCachedObject(Type subType, string key, out object value);

        bool TryGetCachedObject(Type subType, DeviceId deviceId, string key, out object value);
    }
}
