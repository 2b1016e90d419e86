/*
 * Each test opens a ProjectContext and uses one or more services. The error, customization and
 * applicable types services come from the HMI context. The key generator and settings services are
 * loaded by id from the working context's DlcManager. The command processor and access control
 * come from a Persistence child context. The tests check that error categories are reused for
 * equal text, that keys round-trip through numbers, and that an authorisation includes the HMI
 * provider's answer. They also check that a change in a screen's cluster stamps the screen, that
 * read-only persistence shows in the working context, that customization settings round-trip, and
 * that closing the applicable types service writes its layout setting.
 */
using System;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.AccessControl;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.BL.Common.Extensions;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Commands
{
    // The HMI services as the project's HMI manager context gives them, and the DLCs of Hmi.Commands.xml
    // loaded by id, in a project opened as the start opens it.
    public class HmiServicesTests
    {
        [Fact]
        public void AnErrorCategoryIsRegisteredOnceAndFoundAgain()
        {
            using (var project = new ProjectContext())
            {
                var errors = (ErrorService)project.Context.GetService(typeof(IErrorService));

                int valves = errors.RegisterCategory(new MultiLanguageString("Valves"));
                // The same text returns the id of the first registration; a different text gets a
                // different id.
                Assert.Equal(valves, errors.RegisterCategory(new MultiLanguageString("Valves")));
                Assert.NotEqual(valves, errors.RegisterCategory(new MultiLanguageString("Pumps")));
            }
        }

        [Fact]
        public void ARandomKeyStandsForANumberAndBack()
        {
            using (var project = new ProjectContext())
            {
                var keys = project.WorkingContext.DlcManager.Load("Siemens.Welrator.Hmi.Utah.Common.Services.KeyGeneratorService", true).GetService<IKeyGeneratorService>();

                string key = keys.GetRandomKey();
                // Generated keys contain none of the characters '.', '[', ']' or '\'.
                Assert.Equal(-1, key.IndexOfAny(new[] { '.', '[', ']', '\\' }));
                // A random key maps to a number and back to the same text.
                Assert.Equal(key, keys.IntToKey(keys.KeyToInt(key)));
                Assert.Equal(127 * 127 + 5, keys.KeyToInt(keys.IntToKey(127 * 127 + 5)));
                // 126 still fits in one character and 127 needs two, so the key length grows with
                // the number.
                Assert.Equal(1, keys.IntToKey(126).Length);
                Assert.Equal(2, keys.IntToKey(127).Length);
                // A number this large is refused with an ArgumentException instead of producing a
                // key.
                Assert.Throws<ArgumentException>(() => { keys.IntToKey(260144641); });
            }
        }

        [Fact]
        public void ACommandIsAuthorisedThroughTheHmiAccessControlProvider()
        {
            using (var project = new ProjectContext())
            {
                // A Persistence child of the project's working context. Its DLCs provide the
                // command processor and access control, and it is closed before the project.
                var persistence = new WorkingContext(project.WorkingContext, WorkingContextEnvironment.Persistence, null);
                persistence.AutoLoadDlcs();
                var processor = (ICommandProcessor)persistence.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true);
                var accessControl = (IAccessControl)persistence.DlcManager.Load("Siemens.Automation.CommonServices.AccessControl", true);

                // Authorisation is requested for a newly created Hmi.Rename command and collects
                // the answer of each access control provider.
                AccessControlResult result = accessControl.RequestAuthorization(processor.CreateCommand("Hmi.Rename"));

                AccessControlProviderResult providerResult;
                // The HMI provider is looked up by its id in the result. Both its own answer and
                // the combined answer must be full access.
                Assert.True(result.TryGetProviderResult("Siemens.Welrator.Hmi.Utah.Common.Base.AccessControlProviderBL", out providerResult));
                Assert.Equal(AccessRight.FullAccess, providerResult.Access);
                Assert.Equal(AccessRight.FullAccess, result.Access);
                persistence.Close();
            }
        }

        [Fact]
        public void AChangeInsideAScreensClusterStampsTheScreen()
        {
            using (var project = new ProjectContext())
            {
                // The host's screen type owns its cluster; the items in it name the container change notifier.
                var screenType = (ObjectTypeInfo)project.Store.MetaSystem.RegisterObjectType("Siemens.Welrator.Hmi.Utah.GraphX.HmiScreenData", null);
                // Items created beneath a screen of this type fall in the screen's cluster.
                screenType.IsClusterOwner = true;
                var itemType = (ObjectTypeInfo)project.RegisterType("Test.ScreenItem");
                // The notifier is attached to the item type by its full type name.
                itemType.AddBusinessLogic("Siemens.Welrator.Hmi.Utah.Common.Base.ContainerChangeNotifier");
                ICoreObject screen = project.CreateObject(screenType, "Main");
                ICoreObject item = project.Store.CreateInstance(itemType, screen, new CreateParams { Name = "Button" });

                // Only the item is renamed, through its HMI object; the screen is never touched
                // directly.
                project.HmiObject(item).Name = "Renamed";

                // A modified time other than default shows that the screen was stamped.
                Assert.NotEqual(default(DateTime), screen.GetAttributeSet<ICoreAttributes>().ModifiedTime);
            }
        }

        [Fact]
        public void AReadOnlyProjectIsReadOnlyInItsWorkingContext()
        {
            using (var project = new ProjectContext())
            {
                // The working context starts writable. Setting IsReadOnly on the store's
                // persistence is then reflected by the working context's check.
                Assert.False(project.WorkingContext.IsPersistenceReadOnly());
                ((CorePersistence)project.Store.Persistence).IsReadOnly = true;
                Assert.True(project.WorkingContext.IsPersistenceReadOnly());
            }
        }

        [Fact]
        public void CustomizationSettingsAreKept()
        {
            using (var project = new ProjectContext())
            {
                var customization = (CustomizationService)project.Context.GetService(typeof(ICustomizationService));
                // The two colours have different alpha values, so the check covers the whole ARGB
                // value.
                var colors = new[] { Color.FromArgb(255, 10, 20, 30), Color.FromArgb(128, 1, 2, 3) };

                customization.SaveSetting(CustomizationTypes.User, "LastOpenedDirectory", @"C:\Projects");
                customization.SaveSetting(CustomizationTypes.User, "CustomColors", (object)colors);

                Assert.Equal(@"C:\Projects", customization.GetSettingString(CustomizationTypes.User, "LastOpenedDirectory"));
                // The array is compared element by element after being cast back from object.
                Assert.Equal(colors, (Color[])customization.GetSetting(CustomizationTypes.User, "CustomColors"));
            }
        }

        [Fact]
        public void BrowsingInfosAreReadWithTheEmbeddedSchema()
        {
            using (var project = new ProjectContext())
            {
                var applicableTypes = (IApplicableTypesService)project.Context.GetService(typeof(IApplicableTypesService));

                // A type without browsing info gives an empty result rather than null.
                Assert.True(applicableTypes.GetBrowsingInfo("Siemens.Welrator.Hmi.Utah.Tag.HmiTag").IsEmpty);

                // Closing stores the picker layouts in a setting made from the shipped template.
                Assert.Equal(PreDetachResult.CanClose, ((ILoadable)applicableTypes).PreDetach(true));
                // The settings service, loaded by id from the same working context, shows that the
                // setting now exists.
                var settings = (ISettingsService)project.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService", true);
                Assert.True(settings.SettingExists("Welrator/ObjectBrowsing/LayoutSessionStatesV131"));
            }
        }
    }
}
