/*
 * Works through a ProjectContext, whose HMI context and working context give access to the
 * services under test. The first test checks the helper service's mappings between host objects,
 * HMI objects and handles. The second records a change through the change list router and shows
 * that the entry is only kept once the target's change list is valid. The third finds the import
 * finalizers registered for IImportFinalize, runs the single one, and sees the HMI cache emptied.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.DataExchange.Import;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ChangeList;
using Siemens.Automation.ObjectFrame.ChangeList.Data;
using Siemens.Welrator.Hmi.Global.BL.Common.ChangeList;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Commands
{
    // The helper service maps host objects to HMI objects; a change is recorded in the change list
    // of its target through the change list router the program resolves; an import is finalised through the
    // HMI import finalizer the host runs.
    public class ChangeListAndImportTests
    {
        [Fact]
        public void TheHelperServiceMapsHostObjectsToHmiObjects()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject coreObject = project.CreateObject(project.RegisterType("Test.Widget"), "First");
                IHmiHelperService helper = project.Context.HmiHelperService;

                IHmiObject hmiObject = helper.GetHmiObjectFromCoreObject(coreObject);
                // The helper must hand back the same HMI object the project maps the core object
                // to.
                Assert.Same(project.HmiObject(coreObject), hmiObject);
                Assert.Same(coreObject, helper.GetCoreObjectFromObject(hmiObject, true));
                Assert.Same(coreObject, helper.GetHandleFromObject(hmiObject).CoreObject);
                // A plain name string is not an HMI object, so the look-up gives null.
                Assert.Null(helper.GetHmiObjectFromObject("First"));
            }
        }

        [Fact]
        public void AChangeIsRecordedInTheChangeListOfItsTarget()
        {
            using (var project = new ProjectContext())
            {
                var type = project.RegisterType("Test.Widget");
                ICoreObject device = project.CreateObject(type, "Device");
                ICoreObject changed = project.CreateObject(type, "Motor");
                // The change list of the device, which is the target the router records into
                // below.
                IChangeList changeList = Es2rtConstants.GetChangeList(project.WorkingContext, device, true);
                var router = project.WorkingContext.DlcResolver.Get<IChangeListRouter>(typeof(IChangeListRouter).FullName);

                router.AddChangeListEntry(changed, device, ChangeType.Modify, "Name");
                // The list is not yet valid, so the entry is not counted and the checked size
                // stays 0.
                Assert.Equal(0, Es2rtConstants.GetCheckedChangeListSize(changeList));

                changeList.Valid = true;
                router.AddChangeListEntry(changed, device, ChangeType.Modify, "Name");
                // The same call after Valid is set gives a size of 1.
                Assert.Equal(1, Es2rtConstants.GetCheckedChangeListSize(changeList));
            }
        }

        [Fact]
        public void AnImportIsFinalisedThroughTheHmiImportFinalizer()
        {
            using (var project = new ProjectContext())
            {
                project.CreateObject(project.RegisterType("Test.Widget"), "First");
                // The import service must be reachable from the project's HMI context.
                Assert.NotNull(((IHmiServiceProvider)project.Context).GetService("Siemens.Welrator.Hmi.Utah.Common.Base.IHmiImportService"));

                // Every DLC registered for the interface is loaded and ordered by priority.
                // Exactly one is expected, so finalizers[0] is the HMI finalizer.
                var finalizers = project.WorkingContext.DlcManager.FindDlcMetaInfos(new DlcLoadFilter { InterfaceIds = new[] { typeof(IImportFinalize).FullName } })
                    .Select(info => (IImportFinalize)project.WorkingContext.DlcManager.Load(info.ServiceId, true)).OrderBy(f => f.Priority).ToList();
                Assert.Single(finalizers);

                IHmiCacheService cache = project.Context.HmiCacheService;
                // The cache entry disappearing after Process is how the test sees that the
                // finalizer ran.
                cache.Add("Imported", 1);
                Assert.Equal(1, cache.GetCachedObject("Imported"));

                finalizers[0].Process();
                // ImportEnd reached the project (its HMI cache is cleared).
                Assert.Null(cache.GetCachedObject("Imported"));
            }
        }
    }
}
