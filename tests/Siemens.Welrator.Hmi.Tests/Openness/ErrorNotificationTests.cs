/*
 * Tests of the Openness error notifications in two places. First, the error notification factory's
 * property accessor reads the errors, warnings and property name of an ApiErrorNotification.
 * Second, CoreObjectOpennessValidator turns a host attribute that breaks its Max constraint into
 * one such notification. The first test builds its own root WorkingContext, and the second uses a
 * ProjectContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Common.Base.Openness;
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Openness
{
    // The error notification factory, loaded by its id, hands an Openness client the errors,
    // warnings and property name of a notification through its property accessor.
    public class ErrorNotificationTests
    {
        [Fact]
        public void ANotificationReachesTheClientThroughThePropertyAccessor()
        {
            // The assembly resolver is set up before the root context is built. The context is
            // closed in finally, so a failed assertion still releases it.
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            try
            {
                var factory = (IHmiOpennessFactory)root.DlcManager.Load("Siemens.Welrator.Hmi.Common.Base.Openness.ErrorNotificationDLC");
                IHmiOpennessPropertyAccessor accessor = factory.GetPropertyAccessor();
                var notification = new ApiErrorNotification("Name") { Errors = new List<string> { "Name exists" }, Warnings = new List<string>() };

                // Each known property name maps to the matching notification field. Errors and
                // Warnings come back as string lists.
                Assert.Equal(new[] { "Name exists" }, (IList<string>)accessor.GetPropertyAdapterValue(notification, "Errors").PropertyValue);
                Assert.Empty((IList<string>)accessor.GetPropertyAdapterValue(notification, "Warnings").PropertyValue);
                Assert.Equal("Name", accessor.GetPropertyAdapterValue(notification, "PropertyName").PropertyValue);
                // An unknown property name gives a null adapter rather than an exception.
                Assert.Null(accessor.GetPropertyAdapterValue(notification, "Other"));
                // The factory offers nothing but the accessor.
                Assert.Throws<NotSupportedException>(() => factory.GetObjectValidator());
            }
            finally
            {
                root.Close();
            }
        }

        [Fact]
        public void AHostAttributeOutsideItsRangeIsNotifiedAsAnError()
        {
            using (var project = new ProjectContext())
            {
                MetaSystem meta = project.Store.MetaSystem;
                ((AttributeSetInfo)meta.RegisterAttributeSet(typeof(IPumpAttributes))).AddConstraint("Speed", "Max", ConstraintType.Max, "100");
                ICoreObject pump = project.Store.CreateInstance(meta.RegisterObjectType("Test.Pump", null, typeof(IPumpAttributes).FullName), project.Store.EnvironmentRootObject);
                // The map sends Speed to Speed, so the notification's PropertyName is the
                // attribute name.
                IHmiOpennessObjectValidator validator = new CoreObjectOpennessValidator(new Dictionary<string, string> { { "Speed", "Speed" } });
                List<ApiErrorNotification> errors;

                validator.Validate(pump, out errors);
                // The default speed of 0 is in range, and errors comes back null rather than as an
                // empty list.
                Assert.Null(errors);
                ((IPumpAttributes)pump.GetAttributeSet(typeof(IPumpAttributes))).Speed = 150;
                validator.Validate(pump, out errors);
                // Speed 150 is above the Max of 100. That yields exactly one notification, naming
                // Speed and holding one non-empty message.
                Assert.Equal("Speed", errors.Single().PropertyName);
                Assert.NotEmpty(errors.Single().Errors.Single());
            }
        }

        /// <summary>An attribute set of the host type the validator is tried on.</summary>
        public interface IPumpAttributes
        {
            int Speed { get; set; }
        }
    }
}
