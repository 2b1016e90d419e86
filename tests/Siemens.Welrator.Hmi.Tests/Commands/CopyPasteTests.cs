/*
 * Copies HMI objects with the formatter service's Edit.Copy formatter, then pastes them with the
 * project merger that the service returns for the rendered data object. CreateFolder registers a
 * folder type once per store, with a deep owning relation to the HMI base type, so copied objects
 * can be placed beneath a folder. Copy renders the selection and returns the merger. The tests
 * paste two widgets into another folder and check which targets refuse a paste.
 */
using System;
using System.Collections;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Commands
{
    // HMI objects copied to a clipboard data object by the formatter service's formatter and
    // pasted by its project merger, as the HMI manager context gives the service; the host registers a
    // folder type whose objects hold any HMI object.
    public class CopyPasteTests
    {
        private static ICoreObject CreateFolder(ProjectContext project, string name, ICoreObject parent = null)
        {
            // The type is registered only on the first call. Later calls in the same project reuse
            // it together with its Items relation.
            IObjectTypeInfo folderType = project.Store.MetaSystem.GetObjectType("Test.Folder");
            if (folderType == null)
            {
                folderType = project.RegisterType("Test.Folder");
                // Items is an owner-to-children relation with many entries to the HMI base type,
                // so a folder can hold any HMI object. IsDeep is set on it.
                IObjectTypeInfo hmiBase = project.Store.MetaSystem.GetObjectType(HmiBase.FullName);
                ((RelationInfo)project.Store.MetaSystem.RegisterRelation(folderType, "Items", hmiBase, Cardinality.Many, RelationRole.OwnerChildren)).IsDeep = true;
            }
            // Without a parent, the folder goes under the store's environment root.
            return project.Store.CreateInstance(folderType, parent ?? project.Store.EnvironmentRootObject, new CreateParams { Name = name });
        }

        private static IProjectMerger Copy(ProjectContext project, params ICoreObject[] objects)
        {
            var formatterService = (FormatterService)project.Context.GetService(typeof(IFormatterService));
            var formatter = (UtahFormatter)formatterService.GetFormatter(project.Context, "Edit.Copy");
            // AddRootObjects takes HMI objects, hence the mapping from core objects. It and
            // RenderData both report success as a bool.
            Assert.True(formatter.AddRootObjects(objects.Select(project.HmiObject).ToList()));
            Assert.True(formatter.RenderData());
            // No merger plug-in of this program knows the host's clipboard data, and none was created.
            Assert.False(formatterService.IsDataObjectSupported(formatter.DataObject, project.Context));
            // The merger belongs to the rendered data object; every paste check in the tests goes
            // through it.
            return formatterService.GetProjectMerger(project.Context, formatter.DataObject);
        }

        [Fact]
        public void TwoObjectsAreCopiedAndPastedIntoAnotherFolderWithUniqueNames()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject source = CreateFolder(project, "Source");
                ICoreObject target = CreateFolder(project, "Target");
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject motor = project.Store.CreateInstance(type, source, new CreateParams { Name = "Motor" });
                ICoreObject pump = project.Store.CreateInstance(type, source, new CreateParams { Name = "Pump" });

                IProjectMerger merger = Copy(project, motor, pump);
                HmiObjectHandle targetHandle = project.Context.GetHandle(target);
                // Root object infos are computed for the target, then passed to both the check and
                // the paste.
                IList rootObjectInfos = merger.GetRootObjectInfosDeviceSpecific(targetHandle, (Type)null);
                Assert.Equal(CanPasteResults.AsChild, merger.CanPasteObjects(targetHandle, null, rootObjectInfos));
                IList pasted = merger.PasteObjects(targetHandle, rootObjectInfos);

                // Each pasted item is mapped back to its HMI object to read the name it got.
                var names = pasted.Cast<object>().Select(p => HmiObjectConstants.GetHmiObjectFromObject(p)).Select(h => h.Name).ToList();
                Assert.Equal(2, names.Count);
                // Every copy must sit directly under the target folder.
                Assert.All(pasted.Cast<object>(), p => Assert.Same(target, HmiObjectConstants.GetHmiObjectFromObject(p).CoreObject.GetParent()));
                // Neither copy keeps its source name, while the original Motor keeps its own.
                Assert.DoesNotContain("Motor", names);
                Assert.DoesNotContain("Pump", names);
                Assert.Equal("Motor", project.HmiObject(motor).Name);
            }
        }

        [Fact]
        public void ATargetThatRefusesAndTheCopiedObjectItselfCannotBePastedInto()
        {
            using (var project = new ProjectContext())
            {
                ICoreObject source = CreateFolder(project, "Source");
                ICoreObject widget = project.CreateObject(project.RegisterType("Test.Widget"), "Motor");

                IProjectMerger merger = Copy(project, source);
                HmiObjectHandle widgetHandle = project.Context.GetHandle(widget);
                // The widget type registers no relation that holds HMI objects, so it refuses the
                // paste.
                Assert.Equal(CanPasteResults.Impossible, merger.CanPasteObjects(widgetHandle, null, merger.GetRootObjectInfosDeviceSpecific(widgetHandle, (Type)null)));
                HmiObjectHandle sourceHandle = project.Context.GetHandle(source);
                // A copied folder cannot be pasted into itself.
                Assert.Equal(CanPasteResults.Impossible, merger.CanPasteObjects(sourceHandle, null, merger.GetRootObjectInfosDeviceSpecific(sourceHandle, (Type)null)));
                // A different folder accepts the same copy as a child. The infos computed for the
                // source handle are reused here.
                Assert.Equal(CanPasteResults.AsChild, merger.CanPasteObjects(project.Context.GetHandle(CreateFolder(project, "Other")), null, merger.GetRootObjectInfosDeviceSpecific(sourceHandle, (Type)null)));
            }
        }
    }
}
