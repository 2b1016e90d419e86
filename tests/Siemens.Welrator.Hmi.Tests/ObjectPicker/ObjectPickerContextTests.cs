/*
 * Each test gets fresh application and project working contexts and the project's object store;
 * xUnit disposes them after the test. The tests register their own object types in the store's
 * meta system and create plain instances under the environment root through Create. Then they
 * build a picker context around one of those objects and check what it offers. For the tag picker
 * that is the list filter; for the area picker it is the collection of root objects.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.BL.Common.ObjectPicker;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.ObjectPicker
{
    // The object picker contexts that the frame opens with objects of the project's store: the tag
    // picker's list leaves out instances of a type, the area picker offers the plant hierarchy's root nodes.
    public class ObjectPickerContextTests : IDisposable
    {
        private readonly WorkingContext m_root;
        private readonly WorkingContext m_project;
        /// <summary>
        /// The project's object store whose meta system the tests register their types in.
        /// </summary>
        private readonly CoreContext m_store;

        public ObjectPickerContextTests()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            m_root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            m_project = new WorkingContext(m_root, WorkingContextEnvironment.Project, null);
            m_root.AutoLoadDlcs();
            m_project.AutoLoadDlcs();
            // Loaded from the project context after both contexts have loaded their DLCs.
            m_store = (CoreContext)m_project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
        }

        public void Dispose()
        {
            m_project.Close();
            m_root.Close();
        }

        /// <summary>
        /// Every object is made directly under the store's environment root with no create
        /// parameters.
        /// </summary>
        private ICoreObject Create(IObjectTypeInfo type)
        {
            return m_store.CreateInstance(type, m_store.EnvironmentRootObject, null);
        }

        [Fact]
        public void TheTagPickersListLeavesOutInstancesOfAType()
        {
            IObjectTypeInfo tagType = m_store.MetaSystem.RegisterObjectType("Test.Tag", null);
            ICoreObject tag = Create(tagType);
            // Becomes an instance of the tag through InstanceOf on the next statement; the filter
            // must then reject it.
            ICoreObject instance = Create(tagType);
            ((ICoreAttributes)instance.GetAttributeSet(typeof(ICoreAttributes))).InstanceOf = tag;

            // The picker is built around the tag itself.
            IBrowsingFilter filter = new TagObjectPickerContext(tag).ListFilter;

            Assert.True(filter.MatchesFilter(tag));
            Assert.False(filter.MatchesFilter(instance));
        }

        [Fact]
        public void TheAreaPickerOffersThePlantHierarchysRootNodes()
        {
            MetaSystem meta = m_store.MetaSystem;
            IObjectTypeInfo projectType = meta.RegisterObjectType("Test.Project", null);
            IObjectTypeInfo cpmType = meta.RegisterObjectType("Test.Cpm", null);
            IObjectTypeInfo nodeType = meta.RegisterObjectType("Test.CpmNode", null);
            // The relation names are the path the area picker follows: project via CpmData to the
            // plant data, then CpmHierarchyRootChildren to its root nodes.
            meta.RegisterRelation(projectType, "CpmData", cpmType, Cardinality.One, RelationRole.Referenced);
            meta.RegisterRelation(cpmType, "CpmHierarchyRootChildren", nodeType, Cardinality.Many, RelationRole.Referenced);
            ICoreObject project = Create(projectType);
            ICoreObject emptyProject = Create(projectType);
            ICoreObject cpm = Create(cpmType);
            ICoreObject first = Create(nodeType);
            ICoreObject second = Create(nodeType);
            // The second project gets no CpmData link, so it stands for a project without plant
            // data.
            project.AddLink("CpmData", cpm);
            cpm.AddLink("CpmHierarchyRootChildren", first);
            // Links are added first, then second; the assert below expects that order back.
            cpm.AddLink("CpmHierarchyRootChildren", second);

            var offered = new AreaObjectPickerContext(project).RootObjectCollection;

            Assert.Equal(new[] { first, second }, offered.Cast<ICoreObject>());
            // A project without plant data offers nothing; none at all is refused when the picker reads it.
            Assert.Empty(new AreaObjectPickerContext(emptyProject).RootObjectCollection);
            Assert.Throws<ArgumentNullException>(() => new AreaObjectPickerContext(null).RootObjectCollection);
        }
    }
}
