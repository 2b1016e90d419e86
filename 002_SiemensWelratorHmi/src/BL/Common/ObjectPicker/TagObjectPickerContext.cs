using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.ObjectPicker
{
    /// <summary>
    /// Object picker context which disables Trefs for filtering of the correct tag types.
    /// Because of this, a tag cannot be referenced to another tag which is set in a different UTAH DLC and other way around.  
    /// </summary>
    public class TagObjectPickerContext : ObjectPickerContext
    {
        private IBrowsable m_browsable = null;
        private BrowsingContext m_treeBrowsingContext;
        private ObjectPickerTreeOption m_treeoption;
        /// <summary>
        /// Null until first read; assigning null brings back a fresh TagBrowsingFilter on the next
        /// read.
        /// </summary>
        private IBrowsingFilter m_listFilter;

        /// <summary>
        /// Initializes a new TagObjectPickerContext
        /// </summary>
        /// <param name="browsableObject">The project or any other browsable object to be used in dialog.</param>
        public TagObjectPickerContext(IBrowsable browsableObject)
        {
            // Tree scopes for the tag picker; array elements and full project navigator mode are
            // included so member tags can be reached.
            m_treeBrowsingContext = new BrowsingContext("ProjectNavigator", 
                new[] { "HmiObjectPickerTreeView" , "ArrayElement", "ProjectNavigatorFullMode", "ObjectPickerTreeView" });
            m_treeoption = ObjectPickerTreeOption.None;

            m_browsable = browsableObject;
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.ListFilter" />
        /// </summary>
        public override IBrowsingFilter ListFilter
        {
            get
            {
                if (m_listFilter == null)
                {
                    m_listFilter = new TagBrowsingFilter();
                }
                return m_listFilter;
            }
            set
            {
                m_listFilter = value;
            }
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.RootObjectCollection"/>
        /// </summary>
        public override IBrowsableCollection RootObjectCollection
        {
            get
            {
                // New single-entry collection on each read, same as in the alarm picker.
                return new BrowsableCollection(new IBrowsable[] { m_browsable });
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
            return new[] { "HmiObjectPickerListView", "ArrayElement", "ObjectPickerListView" };
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.ConstrainTypes"/>
        /// </summary>
        public override string[] ConstrainTypes()
        {
            // Plain HMI tags plus array and structure member tags from the plant model can be
            // selected.
            return new string[]
            {
                "Siemens.Simatic.Hmi.Utah.Tag.HmiTagData",
                "Siemens.Automation.Simatic.CPM.HMI.Model.CpmHmiArrayMemberTagData",
                "Siemens.Automation.Simatic.CPM.HMI.Model.CpmHmiStructureMemberTagData"
            };
        }
    }
}
