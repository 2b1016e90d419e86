using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Common.Base.Openness;
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Openness
{
    // Job 50: the error notification factory, loaded by its id, hands an Openness client the errors,
    // warnings and property name of a notification through its property accessor.
    public class ErrorNotificationTests
    {
        [Fact]
        public void ANotificationReachesTheClientThroughThePropertyAccessor()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            try
            {
                var factory = (IHmiOpennessFactory)root.DlcManager.Load("Siemens.Welrator.Hmi.Common.Base.Openness.ErrorNotificationDLC");
                IHmiOpennessPropertyAccessor accessor = factory.GetPropertyAccessor();
                var notification = new ApiErrorNotification("Name") { Errors = new List<string> { "Name exists" }, Warnings = new List<string>() };

                Assert.Equal(new[] { "Name exists" }, (IList<string>)accessor.GetPropertyAdapterValue(notification, "Errors").PropertyValue);
                Assert.Empty((IList<string>)accessor.GetPropertyAdapterValue(notification, "Warnings").PropertyValue);
                Assert.Equal("Name", accessor.GetPropertyAdapterValue(notification, "PropertyName").PropertyValue);
                Assert.Null(accessor.GetPropertyAdapterValue(notification, "Other"));
                // The factory offers nothing but the accessor.
                Assert.Throws<NotSupportedException>(() => factory.GetObjectValidator());
            }
            finally
            {
                root.Close();
            }
        }
    }
}
