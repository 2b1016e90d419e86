using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ObjectPicker;

namespace Siemens.Welrator.Hmi.BL.Common.ObjectPicker
{
    /// <summary>
    /// Object picker context for alarm objects
    /// </summary>
    public class AlarmObjectPickerContext : ObjectPickerContext
    {
        /// <summary>
        /// Stored as given; a null object gives a root collection holding one null entry.
        /// </summary>
        private IBrowsable m_browsable = null;
        private BrowsingContext m_treeBrowsingContext;
        private ObjectPickerTreeOption m_treeoption;        

        /// <summary>
        /// Instance field despite the s_ prefix; both scopes are passed to the tree browsing
        /// context.
        /// </summary>
        private readonly string[] s_Scope = new[] { "HmiObjectPickerTreeView", "ObjectPickerTreeView" };

        /// <summary>
        /// Initializes a new AlarmObjectPickerContext
        /// </summary>
        /// <param name="browsableObject">The project or any other browsable object to be used in dialog.</param>
        public AlarmObjectPickerContext(IBrowsable browsableObject)
        {
            m_treeBrowsingContext = new BrowsingContext("ProjectNavigator", s_Scope);
            m_treeoption = ObjectPickerTreeOption.None;

            m_browsable = browsableObject;
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.RootObjectCollection" />
        /// </summary>
        public override IBrowsableCollection RootObjectCollection
        {
            get
            {
                // A new single-entry collection is made on every read; nothing is cached.
                return new BrowsableCollection(new IBrowsable[] { m_browsable });
            }
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.TreeBrowsingContext" />
        /// </summary>
        public override BrowsingContext TreeBrowsingContext
        {
            get { return m_treeBrowsingContext; }
        }

        /// <summary>
        /// <see cref="ObjectPickerContext.TreeOptions" />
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
            return new[] { "HmiObjectPickerListView"  , "ArrayElement", "ObjectPickerListView" };
        }

        /// <summary>
        /// <see cref="Siemens.Automation.FrameApplication.ObjectPicker.ObjectPickerContext.ConstrainTypes"/>
        /// </summary>
        public override string[] ConstrainTypes()
        {
            // Only alarm class objects can be selected in this picker.
            return new[] { "Siemens.Simatic.Hmi.Utah.Alarm.HmiAlarmClassData" };
        }
    }
}
