using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Services
{
    // The HMI cache, as the project's HMI manager context gives it, keeps its objects per type
    // and device, refuses a key twice and lets nothing in once its context is gone.
    public class HmiCacheServiceTests
    {
        [Fact]
        public void ObjectsAreKeptPerTypeAndDeviceAndAKeyOnlyOnce()
        {
            IHmiCacheService cache;
            using (var project = new ProjectContext())
            {
                cache = (IHmiCacheService)project.Context.GetService(typeof(IHmiCacheService));
                var device = new DeviceId(typeof(HmiUnknown), typeof(string));
                cache.Add("Fonts", "shared");
                cache.Add(typeof(HmiUnknown), "Fonts", "per type");
                cache.Add(typeof(HmiUnknown), device, "Fonts", "per device");

                Assert.Equal("shared", cache.GetCachedObject("Fonts"));
                Assert.Equal("per type", cache.GetCachedObject(typeof(HmiUnknown), "Fonts"));
                Assert.Equal("per device", cache.GetCachedObject(typeof(HmiUnknown), device, "Fonts"));
                Assert.Throws<ArgumentException>(() => cache.Add(typeof(HmiUnknown), "Fonts", "again"));

                Assert.True(cache.Remove(typeof(HmiUnknown), "Fonts"));
                object value;
                Assert.False(cache.TryGetCachedObject(typeof(HmiUnknown), "Fonts", out value));
                Assert.Equal("per device", cache.GetCachedObject(typeof(HmiUnknown), device, "Fonts"));
            }

            // The closed context detached the cache: adds are dropped.
            cache.Add("Fonts", "late");
            Assert.Null(cache.GetCachedObject("Fonts"));
        }
    }
}
