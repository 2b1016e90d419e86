/*
 * Tests working contexts, mostly through the StartedContext helper, which gives a root and opens
 * child contexts. They cover service lookup through the parent, services promoted to the root,
 * close events, the binder's choice of constructor, a DLC whose Attach looks up another service,
 * and enumerations of services that must end. Each child is closed before the helper is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Child contexts, services found in and promoted to the parent, close events.
    public class WorkingContextTests
    {
        /// <summary>
        /// Never bound in the binder, so the TwoConstructors constructor that takes it cannot be
        /// satisfied.
        /// </summary>
        private sealed class Needed
        {
        }

        private sealed class TwoConstructors
        {
            public TwoConstructors() { }
            public TwoConstructors(Needed needed) { }
        }

        /// <summary>
        /// A DLC whose Attach asks for another service that is not attached yet.
        /// </summary>
        private sealed class NeedingDlc : IDlc
        {
            /// <summary>
            /// Holds whatever GetService returned during Attach.
            /// </summary>
            public object Found { get; private set; }
            public IWorkingContext WorkingContext { get; private set; }
            public string ClassName => nameof(NeedingDlc);
            public PreDetachResults CanUnload => PreDetachResults.CanClose;

            public bool Attach(IWorkingContext workingContext)
            {
                WorkingContext = workingContext;
                Found = workingContext.GetService(typeof(Needed));
                return true;
            }

            public void PostAttach() { }
            public void PreDetach() { }
            public void Detach() { }
            public IDlc Clone(IWorkingContext workingContext) => null;
        }

        [Fact]
        public void AChildFindsTheServiceOfItsParent()
        {
            using (var started = new StartedContext())
            {
                var service = new object();
                started.Root.AddService(typeof(StartedContext), service);
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                Assert.Same(service, library.GetService(typeof(StartedContext)));
                // With false, the lookup stays in the child's own context and finds nothing there,
                // while the default lookup above reached the parent's service.
                Assert.Null(library.GetService(typeof(StartedContext), false));
                library.Close();
            }
        }

        [Fact]
        public void APromotedServiceIsAddedToTheRoot()
        {
            using (var started = new StartedContext())
            {
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                var service = new object();
                // With true, the service is added to the root, where a lookup with false finds it.
                library.AddService(typeof(StartedContext), service, true);
                Assert.Same(service, started.Root.GetService(typeof(StartedContext), false));
                library.Close();
            }
        }

        [Fact]
        public void CloseRaisesClosingThenClosedAndASecondCloseFails()
        {
            using (var started = new StartedContext())
            {
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                var events = new List<string>();
                library.WorkingContextClosingEvent += (s, e) => events.Add("closing");
                library.WorkingContextClosedEvent += (s, e) => events.Add("closed");
                Assert.True(library.Close());
                // Closing raises the closing event before the closed event.
                Assert.Equal(new[] { "closing", "closed" }, events);
                // A second close of the same context throws.
                Assert.ThrowsAny<System.Exception>(() => library.Close());
            }
        }

        [Fact]
        public void AConstructorWithUnboundParametersGivesWayToTheDefaultOne()
        {
            IBinder binder = Binder.Create();
            binder.Bind<TwoConstructors, TwoConstructors>();
            // Resolving works although one constructor needs the unbound Needed, so the
            // parameterless one is used.
            Assert.NotNull(binder.Resolver.Get<TwoConstructors>());
        }

        [Fact]
        public void AServiceWhoseAttachAsksForAnotherIsAttached()
        {
            using (var started = new StartedContext())
            {
                var needed = new Needed();
                var dlc = new NeedingDlc();
                // Needed is added first, so the DLC's Attach can find it when NeedingDlc is added.
                started.Root.AddService(typeof(Needed), needed);
                started.Root.AddService(typeof(NeedingDlc), dlc);
                Assert.Same(dlc, started.Root.GetService(typeof(NeedingDlc)));
                // Attach ran and got the registered Needed instance.
                Assert.Same(needed, dlc.Found);
            }
        }

        [Fact]
        public void ANonFlatEnumerationOfARootWithoutServicesIsEmpty()
        {
            // Built directly rather than through StartedContext, so the finally block closes it.
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            try
            {
                // A root without services yields nothing.
                Assert.False(root.GetEnumerator(false, true).MoveNext());
            }
            finally
            {
                root.Close();
            }
        }

        [Fact]
        public void ANonFlatEnumerationOfAChildEnds()
        {
            using (var started = new StartedContext())
            {
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                library.AddService(typeof(StartedContext), new object());
                IEnumerator services = library.GetEnumerator(false, true);
                int count = 0;
                // The cap of 1000 stops an enumeration that never ends; InRange then needs at
                // least the added service and an end below the cap.
                while (count < 1000 && services.MoveNext())
                {
                    count++;
                }
                Assert.InRange(count, 1, 999);
                library.Close();
            }
        }
    }
}
