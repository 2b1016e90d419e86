/*
 * Configures an object picker that lists the CPM hierarchy root nodes of a project rather than the
 * project itself. The roots are found by following the project's CpmData relation and then the
 * root's CpmHierarchyRootChildren relation; they are built on first access and then cached. The
 * tree shows root and child levels within a CPM-specific browsing scope, and selection is
 * constrained to CpmHierarchyNodeData objects.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ObjectPicker;

namespace Siemens.Welrator.Hmi.BL.Common.ObjectPicker
{
    /// <summary>
    /// An ObjectPickerContext which contains cpm object filter functionality.
    /// </summary>
    public class AreaObjectPickerContext : ObjectPickerContext
    {
        private const string s_cpmRelationName = "CpmData";
        private const string s_hieararchyRelationName = "CpmHierarchyRootChildren";

        /// <summary>
        /// Expected to be the project. Null is accepted here and only fails, with
        /// ArgumentNullException, on the first RootObjectCollection access.
        /// </summary>
        private ICoreObject m_coreObject = null;
        private BrowsingContext m_treeBrowsingContext;
        private ObjectPickerTreeOption m_treeoption;
        private IBrowsableCollection m_rootObjectCollection;

        private readonly string[] s_Scope = new[] { "CpmPlantObjectObjectPickerTreeView" };

        /// <summary>
        /// Initializes a new cpm object filter context.
        /// </summary>
        /// <param name="coreObject">The <see cref="ICoreObject"/> that will be used for filtering.</param>
        public AreaObjectPickerContext(ICoreObject coreObject)
        {
            m_treeBrowsingContext = new BrowsingContext("ProjectNavigator", s_Scope);
            // The flags combine, so both the root level and the child level are enabled, unlike
            // the None used by the alarm and tag picker contexts.
            m_treeoption = ObjectPickerTreeOption.RootLevel | ObjectPickerTreeOption.ChildLevel;

            m_coreObject = coreObject;
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.RootObjectCollection"/>
        /// </summary>
        public override IBrowsableCollection RootObjectCollection
        {
            get
            {
                // An empty result is non-null and is cached too, so the hierarchy is queried only
                // once per context even if it was missing at that time.
                if (m_rootObjectCollection == null)
                    m_rootObjectCollection = GetHierarchy(m_coreObject);
                return m_rootObjectCollection;
            }
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.TreeBrowsingContext"/>
        /// </summary>
        public override BrowsingContext TreeBrowsingContext
        {
            get { return m_treeBrowsingContext; }
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.TreeOptions"/>
        /// </summary>
        public override ObjectPickerTreeOption TreeOptions
        {
            get { return m_treeoption; }
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.GetGenericBrowserListViewScopes"/>
        /// </summary>
        public override string[] GetGenericBrowserListViewScopes()
        {
            return new[] { "CpmPlantObjectObjectPickerListView" };
        }

        /// <summary>
        /// <see cref="Siemens.Automation.FrameApplication.ObjectPicker.ObjectPickerContext.ConstrainTypes"/>
        /// </summary>
        public override string[] ConstrainTypes()
        {
            return new[] { "Siemens.Automation.Simatic.CPM.Model.CpmHierarchyNodeData" };
        }

        /// <summary>
        /// Gets the cpm hierarchy from the project.
        /// </summary>
        /// <param name="project">Project which contains the cpm hierarchy.</param>
        /// <returns>Collection containing the cpm root children.</returns>
        private static IBrowsableCollection GetHierarchy(ICoreObject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            BrowsableCollection returnCollection = new BrowsableCollection();

            // A missing CpmData link yields an empty collection rather than an error, so a project
            // without this link shows no roots.
            ICoreObject cpmRoot = project.GetLinkedObject(s_cpmRelationName, NavigationFlags.AllPlantLinkObjects);
            if (cpmRoot == null)
            {
                return returnCollection;
            }

            // A null relation result also yields an empty collection.
            ICoreObjectCollection rootNodes = cpmRoot.GetLinkedObjects(s_hieararchyRelationName, NavigationFlags.AllPlantLinkObjects);
            if (rootNodes == null)
            {
                return returnCollection;
            }

            // Root nodes are copied in the order the relation returns them; their children are not
            // added here.
            foreach (ICoreObject rootNode in rootNodes)
            {
                returnCollection.Add(rootNode);
            }

            return returnCollection;
        }
    }
}
