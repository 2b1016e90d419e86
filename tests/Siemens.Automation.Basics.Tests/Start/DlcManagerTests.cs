/*
 * Loads DLCs from the registry of a freshly started root context and checks the ways the
 * DlcManager resolves them: by service id, by the fixed id the registry assigns, and by interface
 * through the resolver. It also checks how sharing of instances follows the mode a DLC is
 * registered with. Each test builds its own StartedContext in a using block, so the root is closed
 * even when an assertion fails. Child contexts are closed explicitly before that.
 */
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // DLCs of the registry (out/Meta/DlcManager) loaded by id, fixed id and interface.
    public class DlcManagerTests
    {
        private const string BulkServiceId = "Siemens.Automation.Basics.BulkService";
        /// <summary>
        /// The last test uses this entry as one registered for the whole application, so one
        /// instance is shared by every context.
        /// </summary>
        private const string ApplicationSingletonId = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.GarbageCollectionReaction";

        [Fact]
        public void ADlcIsLoadedByIdFixedIdAndInterface()
        {
            using (var started = new StartedContext())
            {
                IDlcManager dlcManager = started.Root.DlcManager;
                // True asks for an exception rather than null when the id cannot be loaded. All
                // three look-ups below must return this same instance.
                IDlc byId = dlcManager.Load(BulkServiceId, true);
                Assert.IsAssignableFrom<IBulkService>(byId);
                // This is the number the registry file gives the service; DlcRegistrySchemaTests
                // reads the same value from the file.
                Assert.Equal(0x000F0001, dlcManager.LookUpFixedServiceId(BulkServiceId).Id);
                Assert.Same(byId, dlcManager.Load<IBulkService>(dlcManager.LookUpFixedServiceId(BulkServiceId)));
                Assert.Same(byId, started.Root.DlcResolver.Get<IBulkService>());
            }
        }

        [Fact]
        public void AnUnknownIdIsReportedOrGivesNull()
        {
            using (var started = new StartedContext())
            {
                // The bool decides how a missing id is reported: true throws a DlcManagerException
                // or a subtype (hence ThrowsAny), and false returns null.
                Assert.ThrowsAny<DlcManagerException>(() => started.Root.DlcManager.Load("Siemens.Automation.Basics.NoSuchDlc", true));
                Assert.Null(started.Root.DlcManager.Load("Siemens.Automation.Basics.NoSuchDlc", false));
            }
        }

        [Fact]
        public void AContextSingletonIsSharedInItsContextOnly()
        {
            using (var started = new StartedContext())
            {
                // A Library child of the root. A context singleton loaded through it must be a
                // different instance from the root's.
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                IDlc inRoot = started.Root.DlcManager.Load(BulkServiceId, true);
                Assert.Same(inRoot, started.Root.DlcManager.Load(BulkServiceId, true));
                Assert.NotSame(inRoot, library.DlcManager.Load(BulkServiceId, true));
                // Closed before the root, which StartedContext.Dispose closes when the using block
                // ends.
                library.Close();
            }
        }

        [Fact]
        public void AnApplicationSingletonIsSharedByAllContexts()
        {
            using (var started = new StartedContext())
            {
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                Assert.Same(started.Root.DlcManager.Load(ApplicationSingletonId, true), library.DlcManager.Load(ApplicationSingletonId, true));
                library.Close();
            }
        }
    }
}
